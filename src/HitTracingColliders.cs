/*
 * Counts tracing colliders destroyed as the cut passes through them, and tells LineTracing to
 * remove the skin once they are all gone.
 */
using UnityEngine;

public class HitTracingColliders : MonoBehaviour {
	[SerializeField] private Transform colliderHolder;
	private GameObject[] colliders;
	private int collidersHit = 0;
	private int initColliders;
	private LineTracing lineScript;

	// Use this for initialization
	void Awake () {
		colliders = new GameObject[colliderHolder.childCount];
		initColliders = colliders.Length;
		for (int i = 0; i < colliderHolder.childCount; i++) {
			colliders[i] = colliderHolder.GetChild(i).gameObject;
		}
		lineScript = GameObject.Find("OuterBody").GetComponent<LineTracing>();
	}

	private void HitCollider(GameObject obj) {
		Destroy(obj);
		collidersHit ++;
		// Destroy takes effect at the end of the frame, so a childCount of 1 still includes the
		// collider just destroyed, which makes it the last one. The counter is then reset.
		if (collidersHit >= initColliders || colliderHolder.childCount <= 1) {
			lineScript.RemoveSkin();
			collidersHit = 0;
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "TracingCollider") {
			HitCollider(col.gameObject);
		}
	}
}
