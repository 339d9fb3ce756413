/*
 * Traces cuts on the skin: a stroke starts when the first cursor touches the skin inside the edge
 * margin, and ends when it leaves either. Each stroke gets its own LineRenderer, with its points
 * snapped in depth to the nearest tracing-mesh vertex. Every point costs score by its distance
 * from that vertex. RemoveSkin, called once all tracing colliders are hit, clears the strokes,
 * fades the skin and hands the cursors back for grabbing. OnDestroy restores the shared skin
 * color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineTracing : MonoBehaviour {
	[SerializeField] private GameObject tracingMesh;
	private Vector3[] lineVectors;
	private LineRenderer tracingRenderer;
	[SerializeField] private float distBetweenTouches = 0.5f;
	[HideInInspector] public GameObject[] cursorObjs;
	[SerializeField] private GameObject sceneObjectsHolder;
	private Vector3 lastPosition;
	private List<GameObject> allLineRenderers = new List<GameObject>();
	private bool newRenderer = true, hitSkin;
	private int linePositions = 0;
	[SerializeField] private GameObject lineRendObjPrefab;
	[SerializeField] private Transform scalpel;
	private ScalpelScript scalpelScript;
	[SerializeField] private float edgeCutoff = 1;
	private Renderer skinRenderer;
	private AudioSource audioSource;
	[SerializeField] private int touchVertDifference = 5;
	private Vector2 totalDist = Vector2.zero;
	private bool draw = true;
	[SerializeField] Collider[] switchOnCols;

	void Awake () {
		// Vertices are turned into world space once, so later distance checks compare directly
		// against world cursor positions.
		lineVectors = tracingMesh.GetComponent<MeshFilter>().mesh.vertices;
		for (int i = 0; i < lineVectors.Length; i++) {
			lineVectors[i] = tracingMesh.transform.TransformPoint(lineVectors[i]);
		}
		audioSource = GetComponent<AudioSource>();
		cursorObjs = GameObject.FindGameObjectsWithTag("Cursor");
		skinRenderer = GetComponent<Renderer>();
		scalpelScript = scalpel.GetComponent<ScalpelScript>();
	}

	void Start() {
		skinRenderer.sharedMaterial.color = SkinColor.colorThisRound;
		// While tracing, the second cursor is hidden and every cursor is untagged, so
		// Cursor-tagged triggers ignore them until FadeSkin tags them again.
		if (cursorObjs.Length > 1) {
			cursorObjs[1].SetActive(false);
		}
		for (int i = 0; i < cursorObjs.Length; i++) {
			cursorObjs[i].tag = "Untagged";
		}
	}

	void LateUpdate() {
		if (draw) {
			Vector3 fingerPos = cursorObjs[0].transform.position;
			// newRenderer true means no stroke is open. Leaving the range or the skin closes the
			// stroke, so the next touch starts a separate line.
			if (!newRenderer) {
				if (InRange(fingerPos) && hitSkin) {
					TraceFingerPos();
				}
				else {
					QueueNewRenderer();
				}
			}
			else if (InRange(fingerPos) && hitSkin) {
				MakeNewRenderer();
			}
		}
	}

	private void TraceFingerPos() {
		Vector3 fingerPos = cursorObjs[0].transform.position;
		Vector2 closestVector = GetClosestVector(fingerPos);
		// closestVector.y holds the nearest vertex index as a float. Its z puts the point on the
		// tracing surface.
		fingerPos.z = lineVectors[(int)closestVector.y].z;
		// A point is added only after moving more than distBetweenTouches (0.5 by default) since
		// the last one.
		if ((fingerPos - lastPosition).magnitude > distBetweenTouches) {
			tracingRenderer.positionCount ++;
			// The penalty is the distance to the nearest vertex divided by 20 and rounded, so a
			// distance of 45 costs 2 points.
			ScoreHolder.GetInstance().ChangeScore(-Mathf.RoundToInt(closestVector.x/20));
			tracingRenderer.SetPosition(linePositions ++, fingerPos);
			lastPosition = cursorObjs[0].transform.position;
			if (JoyconManager.Instance.j != null)
				JoyconManager.Instance.j.SetRumble(100, 200, .3f);
		}
		// The scalpel follows the snapped point every frame, even when no point is added.
		scalpel.position = fingerPos;
	}

	private bool InRange(Vector3 pos) {
		// localScale is used as a half-extent. With x at 0, scale 5 and cutoff 1, x must lie
		// strictly between -4 and 4. z is not checked.
		if (pos.x < transform.position.x + transform.localScale.x - edgeCutoff && pos.x > transform.position.x - transform.localScale.x + edgeCutoff) {
			if (pos.y < transform.position.y + transform.localScale.y - edgeCutoff && pos.y > transform.position.y - transform.localScale.y + edgeCutoff) {
				return true;
			}
		}
		return false;
	}

	private void MakeNewRenderer() {
		newRenderer = false;
		GameObject newLineRenderer = Instantiate(lineRendObjPrefab);
		tracingRenderer = newLineRenderer.GetComponent<LineRenderer>();
		// Each stroke is kept so RemoveSkin can destroy it.
		allLineRenderers.Add(newLineRenderer);
		newLineRenderer.transform.position = cursorObjs[0].transform.position;
		tracingRenderer.positionCount = 0;
		linePositions = 0;
		audioSource.Play();
	}

	private Vector2 GetClosestVector(Vector3 pos) {
		float closestDist = Mathf.Infinity;
		int index = -1;
		// index stays -1 only if there are no vertices.
		for (int i = 0; i < lineVectors.Length; i++) {
			float dist = (pos - lineVectors[i]).magnitude;
			if (dist < closestDist) {
				closestDist = dist;
				index = i;
			}
		}
		// The distance and the index are packed into one Vector2.
		return new Vector2(closestDist, index);
	}

	public void RemoveSkin() {
		// draw is set to false below, so LateUpdate stops tracing from this call on.
		transform.GetChild(1).GetChild(0).GetComponent<Animator>().Play("Remove");
		if (JoyconManager.Instance.j != null)
			JoyconManager.Instance.j.SetRumble(0, 0 ,0);
		gameObject.GetComponent<MeshCollider>().enabled = false;
		for (int i = 0; i < cursorObjs.Length; i++) {
			cursorObjs[i].SetActive(true);
			cursorObjs[i].GetComponent<Renderer>().enabled = true;
			// Cursor colliders stay off while the skin fades, and FadeSkin turns them back on as
			// solid colliders.
			cursorObjs[i].GetComponent<Collider>().enabled = false;
			cursorObjs[i].GetComponent<SphereCollider>().radius = .5f;
		}
		tracingRenderer = null;
		draw = false;
		audioSource.Stop();
		Debug.Log(totalDist.magnitude);
		for (int last = allLineRenderers.Count - 1; last >= 0; last--) {
			Destroy(allLineRenderers[last]);
		}
		scalpel.gameObject.SetActive(false);
		StartCoroutine(FadeSkin());
	}

	private IEnumerator FadeSkin() {
		yield return new WaitForSeconds(0.3f);
		// From alpha 1 this takes about 20 passes, moving the scene holder back about 2.1 units
		// along z.
		while (skinRenderer.material.color.a > 0.4f) {
			sceneObjectsHolder.transform.position -= new Vector3(0, 0, 0.105f);
			skinRenderer.material.color -= new Color(0, 0, 0, 0.03f);
			yield return new WaitForSeconds(0.01f);
		}
		for (int i = 0; i < cursorObjs.Length; i++) {
			cursorObjs[i].GetComponent<Collider>().enabled = true;
			cursorObjs[i].GetComponent<Collider>().isTrigger = false;
			// Restoring the Cursor tag lets GrabChild react to the cursors again.
			cursorObjs[i].tag = "Cursor";
		}
		for (int i = 0; i < switchOnCols.Length; i++) {
			switchOnCols[i].enabled = true;
		}
	}

	private void QueueNewRenderer() {
		newRenderer = true;
		audioSource.Stop();
	}

	void OnTriggerEnter(Collider col) {
		// Any trigger other than a tracing collider counts as skin contact. The stroke begins at
		// once, without waiting for LateUpdate.
		if (col.gameObject.tag != "TracingCollider") {
			lastPosition = cursorObjs[0].transform.position;
			hitSkin = true;
			// With snap set, ScalpelScript stops following the sensor, and TraceFingerPos places
			// the scalpel instead.
			scalpelScript.snap = true;
			if (newRenderer) {
				MakeNewRenderer();
			}
			TraceFingerPos();
		}
	}

	void OnTriggerExit(Collider col) {
		// Any trigger exit, tracing colliders included, closes the stroke.
		hitSkin = false;
		scalpelScript.snap = false;
		if (JoyconManager.Instance.j != null)
			JoyconManager.Instance.j.SetRumble(0, 0 ,0);
		QueueNewRenderer();
	}

	private void OnDestroy() {
		skinRenderer.sharedMaterial.color = SkinColor.colorThisRound;
	}
}
