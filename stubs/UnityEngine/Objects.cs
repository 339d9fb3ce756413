// Stand-in for Unity's objects, components, transforms and scripts (UnityEngine is not available
// here): the members the game and the host call; Engine runs them frame by frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static void Destroy(Object obj) {
			Engine.destroyQueue.Add(obj);
		}

		public static GameObject Instantiate(GameObject original) {
			GameObject copy = original.Copy(null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).transform.root.gameObject.kept = true;
		}

		// A destroyed object counts as null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			active = value;
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				Engine.Send(script, methodName, value == null ? new object[0] : new[] { value });
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => c != transform)) {
				Component clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public bool enabled = true;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => InChildren(transform).OfType<T>().ToArray();

		static IEnumerable<Component> InChildren(Transform t) =>
			t.gameObject.components.Concat(t.children.Where(c => c.gameObject.activeSelf).SelectMany(InChildren));

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			return parent == null ? p : parent.TransformPoint(p);
		}

		Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position, new Vector3(0, 1, 0));
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		internal List<Engine.Routine> routines = new List<Engine.Routine>();

		public void StartCoroutine(IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { steps = routine };
			routines.Add(r);
			Engine.Step(this, r);
		}

		public void StopAllCoroutines() {
			routines.Clear();
		}

		internal override Component Clone() {
			MonoBehaviour copy = (MonoBehaviour)base.Clone();
			copy.awoken = copy.started = false;
			copy.routines = new List<Engine.Routine>();
			return copy;
		}
	}
}
