// Stand-in for the Joy-Con driver (no device here): the host plugs a Joy-Con in, holds it at an
// orientation and presses DPAD_DOWN.
using UnityEngine;

public class Joycon {
	public enum state_ { NOT_ATTACHED, NO_JOYCONS, ATTACHED }
	public enum Button { DPAD_DOWN }

	internal static bool pluggedIn, pressed;
	internal static Quaternion held = Quaternion.identity;
	public state_ state = state_.NOT_ATTACHED;
	Quaternion center = Quaternion.identity;
	bool down;
	public float rumbleLow, rumbleHigh, rumbleAmp;

	public void Attach(byte leds_, bool imu_, bool localize_) {
		state = pluggedIn ? state_.ATTACHED : state_.NO_JOYCONS;
	}

	public void Begin() { }

	public void Update() {
		down = pressed;
		pressed = false;
	}

	public void Detach() {
		state = state_.NOT_ATTACHED;
	}

	public bool GetButtonDown(Button button) => down;

	public Quaternion GetVector() => Quaternion.Inverse(center) * held;

	public void Recenter() {
		center = held;
	}

	public void SetRumble(float low_freq, float high_freq, float amp) {
		rumbleLow = low_freq;
		rumbleHigh = high_freq;
		rumbleAmp = amp;
	}

	public override string ToString() => $"{state}, rumble {rumbleLow} {rumbleHigh} {rumbleAmp}";
}
