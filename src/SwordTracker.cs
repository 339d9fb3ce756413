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
		// The pull grows with the square of distance, since the offset is multiplied by distance
		// again.
		vel += (pos - transform.position) * dist * distBasedMult;
		// The speed is capped at maxVel.
		if (vel.sqrMagnitude > maxVel * maxVel) {
			vel = vel.normalized * maxVel;
		}
		transform.position += vel;
		vel *= drag;
		Vector3 lookTo = transform.position;
		lookTo.z = initZ + (swordLookOffset);
		sword.transform.LookAt(lookTo);
		// This reduces to the direction of vel; zero velocity gives a zero vector.
		Vector3 swordPlayerNoZ = (transform.position + vel - transform.position).normalized;
		swordDirectionPivot.localRotation = Quaternion.Slerp(swordDirectionPivot.localRotation, Quaternion.LookRotation(swordPlayerNoZ, Vector3.forward),.2f);
	}
}
