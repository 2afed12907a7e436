// A plain stand-in for the Unity engine: the frame loop, scenes, messages, coroutines, invokes,
// Instantiate and Destroy, time, screen, saved preferences and the host's side of it all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

/// <summary>
/// Runs a frame loop that imitates Unity's. The host registers scene builders and steps frames.
/// Runtime wakes scripts and calls their Start, invoke, update and GUI methods by reflection. It
/// then advances coroutines, applies queued destroys and loads a pending level. Time, PlayerPrefs
/// and the other static classes hold the shared state that these steps read and write.
/// </summary>
public static class Time {
	public static float time, deltaTime, timeScale = 1;
}

public static class Screen {
	/// <summary>
	/// These are fixed sizes unless the host sets them, unlike Unity, which reports the window's
	/// size.
	/// </summary>
	public static int width = 1280, height = 720;
}

public static class Application {
	public static void LoadLevel (string name) { Runtime.pendingLevel = name; }
	/// <summary>
	/// Only logs the address, while Unity opens it in a browser.
	/// </summary>
	public static void OpenURL (string url) { Host.Log("OpenURL: " + url); }
	/// <summary>
	/// Writes the drawn text lines from Host.Drawn rather than an image, unlike Unity, which saves
	/// a PNG.
	/// </summary>
	public static void CaptureScreenshot (string filename) { File.WriteAllLines(filename, Host.Drawn); }
}

public static class Debug {
	internal static int linesDrawn;
	/// <summary>
	/// Only counts the lines, while Unity draws them in the scene view.
	/// </summary>
	public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration = 0) { linesDrawn++; }
}

public static class PlayerPrefs {
	static Dictionary<string, string> values;
	static string loadedFrom;

	static Dictionary<string, string> Values {
		get {
			if (values == null || loadedFrom != Host.PrefsFile) {
				values = new Dictionary<string, string>();
				loadedFrom = Host.PrefsFile;
				if (loadedFrom != null && File.Exists(loadedFrom))
					foreach (var line in File.ReadAllLines(loadedFrom)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return values;
		}
	}
	/// <summary>
	/// Every change rewrites the whole file at once, while Unity writes preferences on quit or on
	/// PlayerPrefs.Save.
	/// </summary>
	static void Set (string key, string value) {
		Values[key] = value;
		if (loadedFrom != null) File.WriteAllLines(loadedFrom, values.Select(kv => kv.Key + "\t" + kv.Value));
	}
	public static int GetInt (string key) {
		return Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
	}
	public static float GetFloat (string key) {
		return Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
	}
	public static void SetInt (string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
	public static void SetFloat (string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute {
	public readonly Type type;
	public RequireComponent (Type type) { this.type = type; }
}

public class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds (float seconds) { this.seconds = seconds; }
}
/// <summary>
/// A coroutine that yields this resumes on the next frame, just as after yield null, while Unity
/// resumes it at the end of the same frame.
/// </summary>
public sealed class WaitForEndOfFrame {}
public sealed class Coroutine {}

// The host's side: what the example and the tests call to load scenes, step frames and read the screen.
public static partial class Host {
	public static float FrameTime = 1f / 30;
	public static Action<string> Log = Console.WriteLine;
	// Errors are written once each, as Unity's console collapses repeats.
	static readonly HashSet<string> errorsSeen = new HashSet<string>();
	public static Action<string> LogError = message => { if (errorsSeen.Add(message)) Console.Error.WriteLine("Error: " + message); };
	public static string PrefsFile;

	public static string LoadedLevel { get { return Runtime.loadedLevel; } }
	public static void Register (string sceneName, Action build) { Runtime.scenes[sceneName] = build; }
	public static void LoadLevel (string name) { Runtime.Load(name); }
	public static void Step (int frames = 1) { for (int i = 0; i < frames; i++) Runtime.Step(); }
	public static void RunSeconds (float seconds) { Step((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }
	public static void Seed (int seed) { Random.Seed(seed); }

	// Takes a built tree out of the scene: it never runs and is never found, and Instantiate copies it live.
	public static GameObject Prefab (GameObject root) {
		foreach (var go in Runtime.Tree(root)) {
			go.prefab = true;
			Runtime.objects.Remove(go);
		}
		return root;
	}
}

internal static class Runtime {
	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	internal static string pendingLevel, loadedLevel;
	internal static int frame;
	static bool building;
	static readonly List<Routine> routines = new List<Routine>();
	static readonly List<Invocation> invokes = new List<Invocation>();
	static readonly List<Object> toDestroy = new List<Object>();
	static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

	class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; public bool done; }
	class Invocation { public MonoBehaviour owner; public string method; public float next, rate; public int frame; }

	internal static IEnumerable<GameObject> LiveObjects () {
		foreach (var go in objects.ToArray()) if (!go.destroyed && go.activeInHierarchy) yield return go;
	}
	internal static List<Component> LiveComponents (Type type) {
		var found = new List<Component>();
		foreach (var go in LiveObjects())
			foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
		return found;
	}
	internal static IEnumerable<T> Live<T> () where T : Component { return LiveComponents(typeof(T)).Cast<T>(); }

	internal static GameObject Root (GameObject go) {
		while (!(go.transform.parent is null)) go = go.transform.parent.gameObject;
		return go;
	}
	internal static List<GameObject> Tree (GameObject root) {
		var list = new List<GameObject> { root };
		for (int i = 0; i < list.Count; i++) foreach (var c in list[i].transform.children) list.Add(c.gameObject);
		return list;
	}
	internal static Type FindType (string name) {
		foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
			var t = asm.GetType("UnityEngine." + name) ?? asm.GetType(name);
			if (t != null) return t;
		}
		throw new ArgumentException("No component type " + name);
	}

	// Scenes: everything but the objects kept by DontDestroyOnLoad goes, then the builder runs and
	// the new objects wake up.
	internal static void Load (string name) {
		if (!scenes.TryGetValue(name, out var build)) { Host.LogError("Level '" + name + "' couldn't be loaded"); return; }
		foreach (var go in objects.ToArray()) if (!Root(go).keep) DestroyNow(go);
		building = true;
		try { build(); } finally { building = false; }
		loadedLevel = name;
		foreach (var go in objects.ToArray()) if (go.transform.parent is null) Awaken(go);
	}

	internal static void Awaken (GameObject root) {
		if (building) return;
		foreach (var go in Tree(root))
			if (go.activeInHierarchy && !go.destroyed)
				foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b) Awaken(b);
	}
	internal static void Awaken (MonoBehaviour b) {
		if (building || b.awoken) return;
		b.awoken = true;
		Call(b, "Awake");
		Call(b, "Main");
	}

	// One frame, in Unity's order.
	internal static void Step () {
		frame++;
		Input.NewFrame();
		Time.deltaTime = Host.FrameTime * Time.timeScale;
		Time.time += Time.deltaTime;
		var behaviours = Live<MonoBehaviour>().ToList();
		foreach (var b in behaviours)
			if (Runs(b) && !b.started) {
				b.started = true;
				if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
			}
		// Invokes come due after Start, before Update: Zombie's first Update needs the distance that
		// its CheckDistance, invoked from Main at time 0, measures.
		RunInvokes();
		// Called once per frame with that frame's deltaTime, while Unity runs FixedUpdate on its
		// own fixed step, zero or more times a frame.
		Each(behaviours, "FixedUpdate");
		Each(behaviours, "Update");
		foreach (var agent in Live<NavMeshAgent>()) if (agent.enabled) agent.Tick(Time.deltaTime);
		foreach (var anim in Live<Animation>()) if (anim.enabled) anim.Tick(Time.deltaTime);
		Each(behaviours, "LateUpdate");
		GUI.NewFrame();
		// Runs once a frame here, while Unity may call OnGUI several times a frame, once per GUI
		// event.
		Each(behaviours, "OnGUI");
		GUI.EndFrame();
		RunRoutines();
		foreach (var obj in toDestroy.ToArray()) DestroyNow(obj);
		toDestroy.Clear();
		if (pendingLevel != null) {
			var level = pendingLevel;
			pendingLevel = null;
			Load(level);
		}
	}
	static bool Runs (MonoBehaviour b) { return !b.destroyed && b.isEnabled && !b.go.destroyed && b.go.activeInHierarchy; }
	static void Each (List<MonoBehaviour> behaviours, string method) {
		foreach (var b in behaviours)
			if (b.started && Runs(b)) {
				if (method == "OnGUI") GUI.skin = null;
				Call(b, method);
			}
	}

	static MethodInfo Method (Type type, string name, int parameters) {
		if (methods.TryGetValue((type, name, parameters), out var found)) return found;
		for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
		return methods[(type, name, parameters)] = found;
	}
	static object Call (MonoBehaviour b, string name) {
		var m = Method(b.GetType(), name, 0);
		return m == null ? null : Invoke(b, m, null);
	}
	static object Invoke (MonoBehaviour b, MethodInfo m, object[] args) {
		try { return m.Invoke(b, args); }
		catch (TargetInvocationException e) { Error(e.InnerException); return null; }
	}

	static void Error (Exception e) {
		var at = e.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains(" System.")) ?? "";
		Host.LogError(e.GetType().Name + ": " + e.Message + " " + at.Trim());
	}

	internal static void SendMessage (GameObject go, string name, object value, bool hasValue, SendMessageOptions options) {
		bool received = false;
		foreach (var c in go.components.ToArray()) {
			if (!(c is MonoBehaviour b) || b.destroyed) continue;
			var m = Method(b.GetType(), name, 1);
			object[] args = null;
			if (m != null && hasValue && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				args = new[] { value };
			else m = Method(b.GetType(), name, 0);
			if (m == null) continue;
			received = true;
			if (Invoke(b, m, args) is IEnumerator e) StartCoroutine(b, e);
		}
		if (!received && options == SendMessageOptions.RequireReceiver)
			Host.LogError("SendMessage " + name + " has no receiver!");
	}

	// Coroutines run their first part at once, then after the frame's scripts, at most once a frame.
	internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator body) {
		var r = new Routine { owner = owner, body = body };
		Advance(r);
		if (!r.done) routines.Add(r);
		return new Coroutine();
	}
	internal static void StopCoroutines (MonoBehaviour owner) {
		foreach (var r in routines) if (r.owner == owner) r.done = true;
	}
	static void Advance (Routine r) {
		try {
			if (!r.body.MoveNext()) { r.done = true; return; }
		} catch (Exception e) { Error(e); r.done = true; return; }
		r.frame = frame;
		r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : -1;
	}
	static void RunRoutines () {
		foreach (var r in routines.ToArray()) {
			if (r.owner.destroyed || r.owner.go.destroyed || !r.owner.go.activeInHierarchy) r.done = true;
			if (r.done || r.frame >= frame || (r.until >= 0 && Time.time < r.until)) continue;
			Advance(r);
		}
		routines.RemoveAll(r => r.done);
	}

	internal static void AddInvoke (MonoBehaviour owner, string method, float time, float rate) {
		invokes.Add(new Invocation { owner = owner, method = method, next = Time.time + time, rate = rate, frame = frame });
	}
	static void RunInvokes () {
		invokes.RemoveAll(i => i.owner.destroyed || i.owner.go.destroyed);
		foreach (var i in invokes.ToArray()) {
			if (i.frame >= frame || !i.owner.go.activeInHierarchy || Time.time < i.next) continue;
			i.next += i.rate;
			Call(i.owner, i.method);
		}
	}

	internal static void Destroy (Object obj) { if (!(obj is null)) toDestroy.Add(obj); }
	/// <summary>
	/// Only marks and detaches the object. No OnDisable or OnDestroy is sent, unlike Unity.
	/// </summary>
	static void DestroyNow (Object obj) {
		if (obj is Component c && !(obj is Transform)) {
			c.destroyed = true;
			c.go.components.Remove(c);
		} else if ((obj as GameObject ?? (obj as Transform)?.gameObject) is GameObject root && !root.destroyed) {
			root.transform.SetParentRaw(null);
			foreach (var go in Tree(root)) {
				go.destroyed = true;
				foreach (var comp in go.components) comp.destroyed = true;
				objects.Remove(go);
			}
		}
	}

	// Instantiate copies the tree with its components' serialized fields; references into the
	// original tree point at the copy.
	internal static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		var srcRoot = original as GameObject ?? ((Component)original).gameObject;
		var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		var root = CloneTree(srcRoot, map);
		root.name = srcRoot.name + "(Clone)";
		root.transform.localPosition = position;
		root.transform.localRotation = rotation;
		foreach (var pair in map.ToArray())
			if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
		Awaken(root);
		return map[original];
	}
	static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map) {
		var copy = new GameObject(src.name) { tag = src.tag, layer = src.layer };
		copy.activeSelfFlag = src.activeSelfFlag;
		map[src] = copy;
		map[src.transform] = copy.transform;
		copy.transform.localPos = src.transform.localPos;
		copy.transform.localRot = src.transform.localRot;
		copy.transform.localScl = src.transform.localScl;
		foreach (var c in src.components) {
			if (c is Transform || c.destroyed) continue;
			var cc = (Component)Activator.CreateInstance(c.GetType());
			cc.go = copy;
			copy.components.Add(cc);
			map[c] = cc;
		}
		foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
		return copy;
	}
	static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map) {
		if (src is Behaviour b) ((Behaviour)dst).isEnabled = b.isEnabled;
		for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				if (f.IsNotSerialized || !(engine || f.IsPublic)) continue;
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
	}
	static object CopyValue (object value, Dictionary<Object, Object> map) {
		if (value is null) return null;
		if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
		var type = value.GetType();
		if (type.IsValueType || value is string) return value;
		if (value is Array array) {
			var copy = Array.CreateInstance(type.GetElementType(), array.Length);
			for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
			return copy;
		}
		if (value is IList list && type.IsGenericType) {
			var copy = (IList)Activator.CreateInstance(type);
			foreach (var item in list) copy.Add(CopyValue(item, map));
			return copy;
		}
		if (type.IsSerializable && type.Assembly != typeof(object).Assembly) {
			var copy = Activator.CreateInstance(type);
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(copy, CopyValue(f.GetValue(value), map));
			return copy;
		}
		return value;
	}
}
}
