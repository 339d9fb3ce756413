/*
 * Tells the nearest GrabObject on this object or a parent that a cursor touched it.
 */
using UnityEngine;

public class GrabChild : MonoBehaviour {
	protected virtual void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Cursor") {
			transform.GetComponentInParent<GrabObject>().Grabbed();
		}

	}
}
