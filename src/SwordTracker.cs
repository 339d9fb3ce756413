using UnityEngine;

public class SwordTracker : MonoBehaviour {
	public Transform baseObj, sword, swordDirectionPivot;
	Vector3 vel;
	public float distBasedMult = 0.3f, swordLookOffset = 2, drag = 0.3f, maxVel = 5;
	
	void Start () {
		
	}
	
	void Update () {
		Vector3 pos = baseObj.position;
		float initZ = pos.z;
		sword.position = pos;
		pos.z = transform.position.z;
		float dist = Vector3.Distance(pos, transform.position);
		// The pull, the cap, the drag and the turn are per frame at 60 frames a second; frames
		// scales them to this frame's length.
		float frames = Time.deltaTime * 60;
		// The pull grows with the square of distance, since the offset is multiplied by distance
		// again.
		vel += (pos - transform.position) * dist * distBasedMult * frames;
		// The speed is capped at maxVel.
		if (vel.sqrMagnitude > maxVel * maxVel) {
			vel = vel.normalized * maxVel;
		}
		transform.position += vel * frames;
		vel *= Mathf.Pow(drag, frames);
		Vector3 lookTo = transform.position;
		lookTo.z = initZ + swordLookOffset;
		sword.transform.LookAt(lookTo);
		// This reduces to the direction of vel; zero velocity gives a zero vector.
		Vector3 swordPlayerNoZ = (transform.position + vel - transform.position).normalized;
		// With no direction the pivot keeps its rotation.
		if (swordPlayerNoZ.sqrMagnitude > 0) {
			swordDirectionPivot.localRotation = Quaternion.Slerp(swordDirectionPivot.localRotation, Quaternion.LookRotation(swordPlayerNoZ, Vector3.forward), 1 - Mathf.Pow(.8f, frames));
		}
	}
}
