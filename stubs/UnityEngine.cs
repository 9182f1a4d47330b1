// Stand-in for the Unity engine (UnityEngine), not the engine itself: only the members that src/ and
// example/ call, with a plain frame loop (Engine) in place of Unity's player. It prints one line for
// what a player would see or hear, or what leaves the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	/// <summary>
	/// The host: the loaded scene's objects, the frame loop (0.02 s of game time a frame), coroutines,
	/// Unity's messages called by reflection, and the printed lines.
	/// </summary>
	public static class Engine {

		public static List<string> log = new List<string>();
		static double time;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int levelToLoad = -1;
		internal static AsyncOperation async;
		static bool loading;
		static List<GameObject> doomed = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

		class Routine { public Component owner; public IEnumerator body; public string name; public double wake; public bool done; }

		public static void Print(string line) {
			log.Add(line);
			Console.WriteLine(line);
		}

		public static void Frame() {
			// Each frame advances game time by a fixed 0.02 s, whereas Unity's frame time varies
			// from frame to frame.
			time += 0.02;
			var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => m.enabled).ToList();
			foreach (var m in live) if (started.Add(m)) Send(m, "Start", null);
			foreach (var m in live) Send(m, "Update", null);
			foreach (var r in routines.ToArray()) if (time >= r.wake - 1e-4) Step(r);
			routines.RemoveAll(r => r.done);
			Input.mouseButton0Down = false;
			Input.keyDown = null;
			foreach (var g in doomed) {
				g.transform.parent?.children.Remove(g.transform);
				Unload(g);
			}
			doomed.Clear();
			if (levelToLoad >= 0 || async != null && async.allowSceneActivation) Load(levelToLoad >= 0 ? levelToLoad : async.level);
		}

		static void Load(int index) {
			levelToLoad = -1;
			async = null;
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			awoken.Clear();
			started.Clear();
			Application.loadedLevel = index;
			loading = true;
			Application.buildList[index].build();
			loading = false;
			Print("[scene] " + index + " " + Application.buildList[index].name + " loaded");
			foreach (var g in objects.ToArray()) Wake(g);
		}

		/// <summary>Takes an object and its children out of the loaded scene, as a prefab asset is.</summary>
		public static void Unload(GameObject g) {
			objects.Remove(g);
			foreach (Transform child in g.transform) Unload(child.gameObject);
		}

		internal static void Destroy(GameObject g) => doomed.Add(g);

		/// <summary>Awake, once, for each script of an active object of the scene and of its children.</summary>
		internal static void Wake(GameObject g) {
			if (loading || !objects.Contains(g) || !g.activeInHierarchy) return;
			foreach (var m in g.GetComponents<MonoBehaviour>()) if (awoken.Add(m)) Send(m, "Awake", null);
			foreach (Transform child in g.transform) Wake(child.gameObject);
		}

		internal static object Call(MonoBehaviour m, string method, object arg) {
			for (var t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				var info = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (info != null) return info.Invoke(m, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[] { arg }, null);
			}
			return null;
		}

		/// <summary>A Unity message: a method returning IEnumerator runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour m, string method, object arg) {
			if (Call(m, method, arg) is IEnumerator body) StartRoutine(m, body, null);
		}

		/// <summary>Runs to the first yield at once, as Unity does.</summary>
		internal static void StartRoutine(Component owner, IEnumerator body, string name) {
			var r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Step(r);
		}

		internal static void StopRoutine(Component owner, string name) {
			foreach (var r in routines) if (r.owner == owner && r.name == name) r.done = true;
		}

		static void Step(Routine r) {
			if (r.done || !objects.Contains(r.owner.gameObject) || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) {
				r.done = true;
				return;
			}
			r.wake = time + Math.Max((r.body.Current as WaitForSeconds)?.seconds ?? 0, 0.01);
		}
	}

	public class Object {

		/// <summary>
		/// Only a GameObject can be destroyed here: passing a component fails the cast, whereas
		/// Unity's Destroy removes just that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

		/// <summary>
		/// A copy of the object with its children and components; references inside it point into the
		/// copy, and lists are copied.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object>();
			Map((GameObject)original, map);
			foreach (var pair in map)
				for (var t = pair.Key.GetType(); t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
			var copy = (GameObject)map[original];
			copy.name += "(Clone)";
			copy.transform.parent = null;
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Engine.objects.AddRange(map.Values.OfType<GameObject>());
			Engine.Wake(copy);
			return copy;
		}

		static void Map(GameObject g, Dictionary<object, object> map) {
			map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
			foreach (var c in g.GetComponents<Component>()) map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
			foreach (Transform child in g.transform) Map(child.gameObject, map);
		}

		static object Copy(object value, Dictionary<object, object> map) {
			if (value != null && map.TryGetValue(value, out var mapped)) return mapped;
			if (!(value is IList list)) return value;
			var copy = (IList)(value is Array array ? Array.CreateInstance(array.GetType().GetElementType(), array.Length) : Activator.CreateInstance(value.GetType()));
			for (int i = 0; i < list.Count; i++) {
				if (copy.IsFixedSize) copy[i] = Copy(list[i], map);
				else copy.Add(Copy(list[i], map));
			}
			return copy;
		}
	}

	public class GameObject : Object {

		public string name;
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			// Every object gets a RectTransform, whereas Unity gives an object made with new
			// GameObject(name) a plain Transform.
			transform = AddComponent<RectTransform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public void SetActive(bool value) {
			activeSelf = value;
			Engine.Wake(this);
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (var m in GetComponents<MonoBehaviour>()) Engine.Send(m, methodName, value);
		}

		/// <summary>Finds an active object of the loaded scene by name.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

		public void StartCoroutine(string methodName) => Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, null), methodName);

		/// <summary>Stops only the coroutines started with this name, as Unity does.</summary>
		public void StopCoroutine(string methodName) => Engine.StopRoutine(this, methodName);
	}

	public class Transform : Component, IEnumerable {

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// The parent's rotation is ignored, whereas Unity's rotation combines the rotations of all
		/// parents.
		/// </summary>
		public Quaternion rotation => localRotation;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// The local position is kept as it is, whereas Unity's SetParent(parent) changes the local
		/// position so that the world position stays the same.
		/// </summary>
		public void SetParent(Transform newParent) {
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			Engine.Wake(gameObject);
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public override string ToString() => $"({x}, {y})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	/// <summary>Keeps the Euler angles it is given and reports them in 0 to 360, as Unity does.</summary>
	public struct Quaternion {
		Vector3 euler;

		public Vector3 eulerAngles {
			get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
			set => euler = value;
		}

		static float Wrap(float angle) => (angle % 360 + 360) % 360;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		public bool allowSceneActivation = true;
		internal int level;
	}

	/// <summary>The host sets a tap or a key for one frame.</summary>
	public static class Input {
		public static bool mouseButton0Down;
		public static string keyDown;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButton0Down;
		public static bool GetKeyDown(string name) => keyDown == name;
	}

	public static class Application {

		/// <summary>The scenes in build order, each with what lays out its objects.</summary>
		public static List<(string name, Action build)> buildList = new List<(string name, Action build)>();

		public static int loadedLevel { get; internal set; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.levelToLoad = index;

		public static void LoadLevel(string name) => LoadLevel(buildList.FindIndex(s => s.name == name));

		/// <summary>
		/// The scene loads whole at the end of the frame once allowSceneActivation is true, whereas
		/// Unity loads it over several frames.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) => Engine.async = new AsyncOperation { level = buildList.FindIndex(s => s.name == name) };
	}

	/// <summary>In memory, so each run starts with nothing saved.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static string GetString(string key) => prefs.TryGetValue(key, out var value) ? value : "";

		public static void SetString(string key, string value) {
			prefs[key] = value;
			Engine.Print($"[prefs] {key} = {value}");
		}

		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void Save() { }

		public static void DeleteAll() => prefs.Clear();
	}

	public static class Debug {
		/// <summary>The stand-in is a release build.</summary>
		public static bool isDebugBuild => false;
		public static void Log(object message) => Engine.Print("[log] " + message);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class Animator : Behaviour {

		public string state = "";
		/// <summary>The clips' animation events, registered by the scene: each calls a method of this object's scripts.</summary>
		public List<(string clip, float time, string method)> events = new List<(string clip, float time, string method)>();
		List<string> trueBools = new List<string>();
		int plays;

		/// <summary>
		/// The layer and normalizedTime arguments are ignored: events fire at their clip time from
		/// the moment of the call, whereas Unity starts the state at normalizedTime on the given
		/// layer.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) {
			state = stateName;
			plays++;
			Engine.Print($"[anim] {gameObject.name}: {stateName}");
			foreach (var e in events) if (e.clip == stateName) Engine.StartRoutine(this, Fire(e.time, e.method, plays), null);
		}

		IEnumerator Fire(float time, string method, int play) {
			yield return new WaitForSeconds(time);
			if (enabled && plays == play) gameObject.SendMessage(method);
		}

		public void SetBool(string name, bool value) {
			trueBools.Remove(name);
			if (value) trueBools.Add(name);
		}

		public bool GetBool(string name) => trueBools.Contains(name);
	}

	public class ParticleSystem : Component {
		public void Play() => Engine.Print("[particles] " + gameObject.name);
	}

	public class AudioSource : Behaviour {
		public void Play() => Engine.Print("[sound] " + gameObject.name);
	}

	public class Collider2D : Behaviour { }
}
