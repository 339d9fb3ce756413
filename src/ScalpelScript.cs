/*
 * Moves the scalpel with the sensor's first tracked position unless LineTracing has snapped it.
 * When a Joy-Con is present, it also rotates it by the controller's orientation.
 */
using UnityEngine;
using HoloPlaySDK;

public class ScalpelScript : MonoBehaviour {
	private Vector3 lastPosition;
	public bool snap;
	private bool rotateWithJoyCon = false;
	[SerializeField] private Vector3 rotAdjust;
	private Vector3 rotationWithJoyCon = new Vector3(180, 0, 90), positionWithJoyCon = new Vector3(0, .35f, -2.4f);
	
	void Start () {
		if (JoyconManager.Instance.j.state != Joycon.state_.NO_JOYCONS) {
			rotateWithJoyCon = true;
			// In Joy-Con mode the first child gets a fixed offset and rotation.
			transform.GetChild(0).localPosition = positionWithJoyCon;
			transform.GetChild(0).localEulerAngles = rotationWithJoyCon;
			Debug.Log("YOYO JOYCON GO");
		}
	}
	
	void Update () {
		if (!snap) {
			// Index 0 is passed to GetWorldPos. While snap is true the position is left to
			// LineTracing.
			transform.position = RealsenseCalibrator.Instance.GetWorldPos(0);
		}
		if (rotateWithJoyCon) {
			if (JoyconManager.Instance.j.GetButtonDown(Joycon.Button.DPAD_DOWN))
				JoyconManager.Instance.j.Recenter();
			// rotAdjust is applied on top of the controller rotation.
			transform.rotation = Quaternion.Euler(rotAdjust) * JoyconManager.Instance.j.GetVector();
		}
	}

	private void Rotate() {
		Quaternion rotation = transform.rotation;
		Quaternion delta = Quaternion.FromToRotation(lastPosition, transform.position);
		Quaternion target = rotation * delta;
		lastPosition = transform.position;

		transform.rotation = target;
	}
}
