// Stand-in for the HoloPlay SDK's display buttons (the SDK is not available here): a button the
// host presses is down in the next frame only.
using HoloPlaySDK;
using UnityEngine;

public static class HoloPlayButton {
	static HP_Button pressed;
	static int downFrame = -1;

	internal static void Press(HP_Button button) {
		pressed = button;
		downFrame = Time.frameCount + 1;
	}

	public static bool GetAnyButtonDown(bool includeHome) =>
		downFrame == Time.frameCount && (includeHome || pressed != HP_Button.HOME);
}
