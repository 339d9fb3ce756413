// Stand-in for the HoloPlay SDK's depth touch (the SDK is not available here): the host hands the
// depth camera's touches to every active target.
using System.Collections.Generic;
using UnityEngine;

namespace HoloPlaySDK {
	public class depthTouch { }

	public class depthTouchTarget : MonoBehaviour {
		public virtual void onDepthTouch(List<depthTouch> touches) { }
	}

	// Where the depth camera last saw each finger, as the host sets it.
	public class RealsenseCalibrator {
		public static RealsenseCalibrator Instance = new RealsenseCalibrator();
		internal Vector3[] fingers = new Vector3[2];

		public Vector3 GetWorldPos(int finger) => fingers[finger];
	}
}
