/*
 * When the winning object, or a collider whose parent is it, enters this trigger, the object is
 * stopped and a win is reported.
 */
using UnityEngine;

public class Success : MonoBehaviour {
	[SerializeField] protected GameObject winningObject;

	protected virtual void OnTriggerEnter(Collider col) {
		if (col.transform.parent != null) {
			if (col.gameObject == winningObject || col.transform.parent.gameObject == winningObject) {
				winningObject.GetComponent<GrabObject>().ReleaseOnSuccess();
				ScoreHolder.GetInstance().Live();
			}
		}
		else if (col.gameObject == winningObject) {
			winningObject.GetComponent<GrabObject>().ReleaseOnSuccess();
			ScoreHolder.GetInstance().Live();
			// Only the branch for colliders without a parent deactivates this trigger.
			gameObject.SetActive(false);
		}
	}
}
