// Stand-in for Unity's time, randomness, log, attributes and the components that only keep what
// the game sets (UnityEngine is not available here: no rendering, physics or audio).
using System;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Collider : Component {
		public bool isTrigger;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class MeshCollider : Collider { }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Animator : Component {
		public string state;
		public void Play(string stateName) {
			state = stateName;
		}
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		Material ownMaterial;
		public Material material => ownMaterial ??= new Material { name = sharedMaterial.name + " (Instance)", color = sharedMaterial.color };
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[0];
		public int positionCount {
			get { return positions.Length; }
			set { Array.Resize(ref positions, value); }
		}
		public void SetPosition(int index, Vector3 position) {
			positions[index] = position;
		}
	}

	public class Mesh : Object {
		Vector3[] points = new Vector3[0];
		public Vector3[] vertices {
			get { return (Vector3[])points.Clone(); }
			set { points = (Vector3[])value.Clone(); }
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop, isPlaying;
		public void Play() {
			isPlaying = true;
		}
		public void Stop() {
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component {
		public int emitted;
		public void Emit(int count) {
			emitted += count;
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		static int active;
		internal static int toLoad = -1;
		public static int sceneCountInBuildSettings;
		// Set by the host (not Unity API): builds the scene of that index.
		public static Action<int> sceneBuilder;

		public static Scene GetActiveScene() => new Scene { buildIndex = active };

		public static void LoadScene(int sceneBuildIndex) {
			toLoad = sceneBuildIndex;
		}

		internal static void Build(int sceneBuildIndex) {
			active = sceneBuildIndex;
			toLoad = -1;
			sceneBuilder(sceneBuildIndex);
		}
	}
}
