// Stand-in for the Unity player loop (not Unity API): whoever plays the host runs frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		internal class Routine {
			public IEnumerator steps;
			public float resumeAt;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// One frame as Unity runs it: Awake for every new script, then Start, Update, coroutines,
		// LateUpdate, the destroys and a scene load asked for during the frame.
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			// Awake waits for the start of the next frame here, while Unity runs it as soon as the
			// object is created or loaded.
			foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken)) {
				if (Live(script)) {
					script.awoken = true;
					Send(script, "Awake");
				}
			}
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started)) {
				if (Live(script)) {
					script.started = true;
					Send(script, "Start");
				}
			}
			Call("Update");
			foreach (MonoBehaviour script in Scripts()) {
				foreach (Routine routine in script.routines.ToList()) {
					if (Live(script) && script.routines.Contains(routine) && routine.frame < Time.frameCount && Time.time >= routine.resumeAt)
						Step(script, routine);
				}
			}
			Call("LateUpdate");
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
			if (SceneManager.toLoad >= 0) {
				foreach (GameObject obj in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
					DestroyNow(obj);
				SceneManager.Build(SceneManager.toLoad);
			}
		}

		public static void Quit() {
			Call("OnApplicationQuit", false);
		}

		public static void Reset() {
			foreach (GameObject obj in objects.ToList())
				DestroyNow(obj);
			destroyQueue.Clear();
			SceneManager.toLoad = -1;
			Time.time = 0;
		}

		internal static void Step(MonoBehaviour script, Routine routine) {
			routine.frame = Time.frameCount;
			// Any yielded value other than WaitForSeconds, a nested coroutine included, resumes
			// next frame here, whereas Unity waits for a yielded coroutine to finish.
			if (!routine.steps.MoveNext())
				script.routines.Remove(routine);
			else
				routine.resumeAt = Time.time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
		}

		// A message goes to the method of that name, public or not, declared here or in a base class.
		internal static void Send(MonoBehaviour script, string message, params object[] args) {
			Type type = script.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				messages[(type, message)] = method;
			}
			try {
				method?.Invoke(script, args);
			}
			catch (TargetInvocationException e) {
				// As in Unity, a script's exception is logged and the frame goes on.
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		internal static IEnumerable<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>
		/// Only destruction and activeInHierarchy are checked, so a disabled script still gets
		/// Update here, unlike Unity.
		/// </summary>
		static bool Live(MonoBehaviour script) => !script.destroyed && script.gameObject.activeInHierarchy;

		static void Call(string message, bool activeOnly = true) {
			foreach (MonoBehaviour script in Scripts()) {
				if (!activeOnly || Live(script))
					Send(script, message);
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed)
				return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToList())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList())
					DestroyNow(c);
				go.transform.parent = null;
				objects.Remove(go);
			}
			else if (obj is Component c) {
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour script && script.awoken)
					Send(script, "OnDestroy");
			}
			obj.destroyed = true;
		}
	}
}
