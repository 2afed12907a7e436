// A plain stand-in for the Unity engine: objects, components, game objects and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Imitates Unity's object model. A GameObject registers itself with Runtime when it is built, and
/// it owns its Transform and its component list. Lookups, messages, Instantiate and Destroy all go
/// through Runtime. A destroyed object equals null and tests false.
/// </summary>
public class Object {
	string objectName = "";
	internal bool destroyed;

	public virtual string name { get { return objectName; } set { objectName = value; } }

	static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
	public static implicit operator bool (Object o) { return !IsNull(o); }
	public static bool operator == (Object a, Object b) {
		if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
		return ReferenceEquals(a, b);
	}
	public static bool operator != (Object a, Object b) { return !(a == b); }
	public override bool Equals (object o) { return ReferenceEquals(this, o); }
	public override int GetHashCode () { return base.GetHashCode(); }
	public override string ToString () { return name + " (" + GetType().FullName + ")"; }

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		return Runtime.Instantiate(original, position, rotation);
	}
	public static void Destroy (Object obj) { Runtime.Destroy(obj); }
	/// <summary>
	/// Given a child, this stub keeps the child's whole root tree, unlike Unity, which warns and
	/// keeps nothing when given a child.
	/// </summary>
	public static void DontDestroyOnLoad (Object target) {
		var go = target as GameObject ?? ((Component)target).gameObject;
		Runtime.Root(go).keep = true;
	}
	/// <summary>
	/// Only components are searched, so asking for typeof(GameObject) gives an empty array, unlike
	/// Unity, which returns the active game objects.
	/// </summary>
	public static Object[] FindObjectsOfType (Type type) {
		var found = Runtime.LiveComponents(type);
		var array = Array.CreateInstance(type, found.Count);
		for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
		return (Object[])array;
	}
}

public class MissingReferenceException : Exception {
	public MissingReferenceException (string message) : base(message) {}
}

public class Component : Object {
	internal GameObject go;

	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public string tag { get { return go.tag; } set { go.tag = value; } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

	public Component GetComponent (Type type) { return go.GetComponent(type); }
	public T GetComponent<T> () where T : Component { return go.GetComponent<T>(); }
}

public class Behaviour : Component {
	internal bool isEnabled = true;
	/// <summary>
	/// Only the flag changes here, while Unity also calls OnEnable or OnDisable.
	/// </summary>
	public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;

	public Coroutine StartCoroutine (IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
	public void StopAllCoroutines () { Runtime.StopCoroutines(this); }
	public void InvokeRepeating (string methodName, float time, float repeatRate) {
		Runtime.AddInvoke(this, methodName, time, repeatRate);
	}
	public static void print (object message) { Host.Log(message == null ? "Null" : message.ToString()); }
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool activeSelfFlag = true, prefab, keep;
	readonly Transform ownTransform;

	public int layer;
	public string tag = "Untagged";

	public GameObject () : this("New Game Object") {}
	public GameObject (string name) {
		this.name = name;
		ownTransform = new Transform();
		ownTransform.go = this;
		components.Add(ownTransform);
		Runtime.objects.Add(this);
	}

	public Transform transform { get { return ownTransform; } }
	public bool activeSelf { get { return activeSelfFlag; } }
	public bool activeInHierarchy {
		get { return activeSelfFlag && (ownTransform.parent is null || ownTransform.parent.go.activeInHierarchy); }
	}
	public bool active { get { return activeSelfFlag; } set { SetActive(value); } }
	/// <summary>
	/// OnEnable and OnDisable are never sent here, unlike Unity. Activation only wakes scripts that
	/// are not yet awoken.
	/// </summary>
	public void SetActive (bool value) {
		if (activeSelfFlag == value) return;
		activeSelfFlag = value;
		if (value && !prefab) Runtime.Awaken(this);
	}

	public Animation animation { get { return GetComponent<Animation>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

	public Component AddComponent (string className) { return AddComponent(Runtime.FindType(className)); }
	public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent (Type type) {
		foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
			if (GetComponent(need.type) is null) AddComponent(need.type);
		var c = (Component)Activator.CreateInstance(type);
		c.go = this;
		components.Add(c);
		if (c is MonoBehaviour b && !prefab && activeInHierarchy) Runtime.Awaken(b);
		return c;
	}

	public Component GetComponent (Type type) {
		foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
		return null;
	}
	public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }

	public void SendMessage (string methodName) { Runtime.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
	public void SendMessage (string methodName, object value) { Runtime.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
	public void SendMessage (string methodName, object value, SendMessageOptions options) { Runtime.SendMessage(this, methodName, value, true, options); }

	/// <summary>
	/// Only exact names match here, unlike Unity, which also accepts a path with slashes.
	/// </summary>
	public static GameObject Find (string name) {
		foreach (var go in Runtime.LiveObjects()) if (go.name == name) return go;
		return null;
	}
	/// <summary>
	/// A tag that is not defined gives null here, unlike Unity, which throws.
	/// </summary>
	public static GameObject FindWithTag (string tag) {
		foreach (var go in Runtime.LiveObjects()) if (go.tag == tag) return go;
		return null;
	}
	public static GameObject[] FindGameObjectsWithTag (string tag) {
		var found = new List<GameObject>();
		foreach (var go in Runtime.LiveObjects()) if (go.tag == tag) found.Add(go);
		return found.ToArray();
	}
}

public class Transform : Component {
	internal Vector3 localPos;
	internal Quaternion localRot = Quaternion.identity;
	internal Vector3 localScl = Vector3.one;
	internal Transform parentTransform;
	internal readonly List<Transform> children = new List<Transform>();

	public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
	public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
	public Vector3 localScale { get { return localScl; } set { localScl = value; } }
	public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

	public Vector3 position {
		get {
			// Only this getter checks for destruction, while Unity throws on any access to a
			// destroyed Transform.
			if (destroyed) throw new MissingReferenceException("The object of type 'Transform' has been destroyed but you are still trying to access it.");
			return parentTransform is null ? localPos : parentTransform.TransformPoint(localPos);
		}
		set { localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
		set { localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 lossyScale { get { return parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }
	public Vector3 forward { get { return rotation * Vector3.forward; } }

	// Setting the parent keeps the world pose, as Unity does.
	public Transform parent {
		get { return parentTransform; }
		set {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			SetParentRaw(value);
			position = pos;
			rotation = rot;
			Vector3 ps = value is null ? Vector3.one : value.lossyScale;
			localScl = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
		}
	}
	internal void SetParentRaw (Transform value) {
		if (!(parentTransform is null)) parentTransform.children.Remove(this);
		parentTransform = value;
		if (!(value is null)) value.children.Add(this);
	}
	static float Divide (float a, float b) { return b == 0 ? 0 : a / b; }

	public void LookAt (Transform target) { LookAt(target.position); }
	public void LookAt (Vector3 worldPosition) {
		Vector3 dir = worldPosition - position;
		if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir);
	}
	public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	public Vector3 TransformPoint (Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
	public Vector3 InverseTransformPoint (Vector3 point) {
		Vector3 local = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
		return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
	}
}
}
