// The start (not part of the game): builds a level, then plays the engine's, the depth camera's,
// the display buttons' and the Joy-Con's part from typed commands, on the stand-ins in stubs/.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using HoloPlaySDK;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host {
	public static void Main(string[] args) {
		Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
		Engine.Quit();
	}

	public static void Start(int level) {
		Joycon.pluggedIn = Joycon.pressed = false;
		Joycon.held = Quaternion.identity;
		RealsenseCalibrator.Instance = new RealsenseCalibrator();
		SceneManager.sceneCountInBuildSettings = 2;
		SceneManager.sceneBuilder = index => {
			Console.WriteLine("scene " + index);
			Levels.Build(index);
		};
		SceneManager.Build(level);
	}

	public static void Run(string line) {
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try {
			switch (words[0]) {
			case "finger":
				int finger = int.Parse(words[1]);
				Vector3 seen = Vector(words, 2);
				RealsenseCalibrator.Instance.fingers[finger] = seen;
				GameObject cursor = Engine.objects.FirstOrDefault(o => o.name == "Cursor" + finger);
				if (cursor != null)
					cursor.transform.position = seen;
				break;
			case "touches":
				var touches = Enumerable.Range(0, int.Parse(words[1])).Select(i => new depthTouch()).ToList();
				foreach (depthTouchTarget target in Engine.Scripts().OfType<depthTouchTarget>().Where(t => t.gameObject.activeInHierarchy))
					target.onDepthTouch(touches);
				break;
			case "press":
				HoloPlayButton.Press(words.Length > 1 ? Enum.Parse<HP_Button>(words[1]) : HP_Button.ONE);
				break;
			case "joycon":
				Joycon.pluggedIn = true;
				Joycon.held = Quaternion.Euler(Vector(words, 1));
				break;
			case "dpad":
				Joycon.pressed = true;
				break;
			case "enter":
			case "exit":
			case "hit":
				Collider a = Solid(words[1]), b = Solid(words[2]);
				if (words[0] == "hit") {
					a.gameObject.SendMessage("OnCollisionEnter", Hit(b));
					b.gameObject.SendMessage("OnCollisionEnter", Hit(a));
				}
				else {
					string message = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
					a.gameObject.SendMessage(message, b);
					b.gameObject.SendMessage(message, a);
				}
				break;
			case "send":
				Active(words[1]).SendMessage(words[2]);
				break;
			case "wait":
				for (int frames = (int)Math.Round(Number(words[1]) / 0.02f); frames > 0; frames--)
					Engine.Frame(0.02f);
				break;
			case "show":
				Show(Engine.objects.FirstOrDefault(o => o.name == words[1]) ?? throw new Exception("no object " + words[1]));
				break;
			default:
				throw new Exception("unknown command " + words[0]);
			}
		}
		catch (Exception e) {
			Console.WriteLine("? " + e.Message);
		}
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
	static Vector3 Vector(string[] words, int first) => new Vector3(Number(words[first]), Number(words[first + 1]), Number(words[first + 2]));
	static GameObject Active(string name) => GameObject.Find(name) ?? throw new Exception("no active object " + name);

	static Collider Solid(string name) {
		Collider collider = Active(name).GetComponent<Collider>();
		if (collider == null || !collider.enabled)
			throw new Exception(name + " has no collider switched on");
		return collider;
	}

	static Collision Hit(Collider other) => new Collision {
		gameObject = other.gameObject,
		contacts = new[] { new ContactPoint { point = other.transform.position } }
	};

	// Every field of every component, private ones too, as the Inspector's debug view lists them.
	static void Show(GameObject obj) {
		Transform t = obj.transform;
		Console.WriteLine($"{obj.name} {(obj.activeInHierarchy ? "active" : "inactive")} position {t.position} rotation {t.rotation} scale {t.localScale}");
		foreach (Component c in obj.components.Where(c => c != t)) {
			Console.WriteLine($"  {c.GetType().Name}{(c.enabled ? "" : " (off)")}");
			for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is IEnumerable items && !(value is string)) {
						int i = 0;
						foreach (object item in items)
							Console.WriteLine($"    {f.Name}[{i++}] = {Format(item)}");
					}
					else
						Console.WriteLine($"    {f.Name} = {Format(value)}");
				}
			}
		}
	}

	static string Format(object value) => value switch {
		Material m => m.name + " " + m.color,
		UnityEngine.Object o => o == null ? "null" : o.name,
		IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
		_ => value?.ToString() ?? "null"
	};
}
