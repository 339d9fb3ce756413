/*
 * Declares a struct describing one HID device, whose IntPtr next links to another entry, and a
 * HoloPlay button enum numbered 0 to 4.
 */
using UnityEngine;
using System;

internal struct hid_device_info {
	public string path;
	public ushort vendor_id;
	public ushort product_id;
	public string serial_number;
	public ushort release_number;
	public string manufacturer_string;
	public string product_string;
	public ushort usage_page;
	public ushort usage;
	public int interface_number;
	public IntPtr next;
}

namespace HoloPlaySDK {
	public enum HP_Button {
		ONE = 0,
		TWO = 1,
		FOUR = 2,
		THREE = 3,
		HOME = 4
	};
}
