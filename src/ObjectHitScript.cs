/*
 * Penalizes hits: any collision from a tag not in ignoreTags costs hitHealthCost score, plays a
 * sound and bursts particles at the contact. Explode hides the object and turns off its
 * collisions.
 */
using UnityEngine;

public class ObjectHitScript : MonoBehaviour {
	private Transform particleChild;
	private ParticleSystem particles;
	[SerializeField] private string[] ignoreTags;
	private AudioSource audioSource;
	[SerializeField] private int hitHealthCost = 50;

	// Use this for initialization
	void Start () {
		if (transform.childCount > 0) {
			particleChild = transform.GetChild(0);
			particles = particleChild.GetComponent<ParticleSystem>();
		}
		audioSource = GetComponent<AudioSource>();
	}

	void OnCollisionEnter(Collision col) {
		bool doLose = true;
		for (int i = 0; i < ignoreTags.Length; i++) {
			// One matching tag is enough to skip the penalty.
			if (ignoreTags[i] == col.gameObject.tag) {
				doLose = false;
			}
		}
		if (doLose) {
			// Particles are moved to the first contact point before emitting.
			Vector3 colliderPoint = col.contacts[0].point;
			if (particleChild != null) {
				particleChild.position = colliderPoint;
				particles.Emit(15);
			}
			ScoreHolder.GetInstance().ChangeScore(-hitHealthCost);
			audioSource.Play();
		}
	}

	public void Explode() {
		// Explode reads particleChild, which Start sets only when the object has a child.
		particleChild.localPosition = Vector3.zero;
		particles.Emit(40);
		Collider thisCol = GetComponent<Collider>();
		Collider[] colliders = GetComponentsInChildren<Collider>();
		// If this object has its own collider, only that one is disabled. Otherwise every child
		// collider is.
		if (thisCol == null) {
			foreach (Collider col in colliders) {
				col.enabled = false;
			}
		}
		else {
			thisCol.enabled = false;
		}
		GetComponent<MeshRenderer>().enabled = false;
	}
}
