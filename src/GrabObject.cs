/*
 * Makes an object follow the cursors once grabbed: Grabbed records the offset between the object
 * and the cursors' mean position, and each Update keeps that offset while held is set. A move
 * larger than positionChangeDiscardThreshold in one frame is undone. ReleaseOnSuccess clears held
 * and zeroes rigidbody motion. Touch counts from onDepthTouch are only stored.
 */
using HoloPlaySDK;
using System.Collections.Generic;
using UnityEngine;

public class GrabObject : depthTouchTarget {
	protected bool held = false;
	protected Vector3 offSet;
	protected Vector3 lastPosition;
	protected int numTouches = 0;
	protected GameObject[] cursors;
	[SerializeField] protected float positionChangeDiscardThreshold = 10f;

	protected virtual void Awake() {
		// The cursor list is taken once here, so objects tagged Cursor later are never added.
		cursors = GameObject.FindGameObjectsWithTag("Cursor");
	}

	// Update is called once per frame
	void Update () {
		MoveObject();
	}

	protected virtual void MoveObject() {
		if (held) {
			transform.position = GetCenterPos() + offSet;
			// With the threshold at 10, a step from (0,0,0) to (12,0,0) has length 12, so the
			// object snaps back to (0,0,0).
			if ((lastPosition - transform.position).magnitude > positionChangeDiscardThreshold) {
				Debug.Log("resetting");
				transform.position = lastPosition;
			}
		}
		lastPosition = transform.position;
	}

	public void ReleaseOnSuccess() {
		held = false;
		Rigidbody rbCheck = GetComponent<Rigidbody>();
		// Without a Rigidbody on this object, every child Rigidbody is stopped instead.
		if (rbCheck == null) {
			Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody rb in rigidbodies) {
				rb.velocity = Vector3.zero;
				rb.angularVelocity = Vector3.zero;
			}
		}
		else {
			rbCheck.velocity = Vector3.zero;
			rbCheck.angularVelocity = Vector3.zero;
		}
	}

	protected Vector3 GetCenterPos() {
		int numC = cursors.Length;
		Vector3 center = Vector3.zero;
		for (int i = 0; i < numC; i++) {
			center += cursors[i].transform.position;
		}
		// Cursors at (0,0,0) and (2,4,0) give a center of (1,2,0).
		return center/numC;
	}

	public override void onDepthTouch(List<HoloPlaySDK.depthTouch> touches) {
		numTouches = touches.Count;
	}

	public void Grabbed() {
		held = true;
		offSet = transform.position - GetCenterPos();
		lastPosition = transform.position;
	}
}
