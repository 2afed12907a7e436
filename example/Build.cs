// Small helpers the example's scene builders share: they make objects as a scene file would hold them.
using UnityEngine;

public static class Build {
	// A new active object in the scene, optionally under a parent, at a local position, with a tag and layer.
	public static GameObject Obj (string name, Transform parent = null, Vector3 localPos = default, string tag = null, int layer = 0) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPos;
		if (tag != null) go.tag = tag;
		go.layer = layer;
		return go;
	}

	// A box collider of the given size on the object.
	public static BoxCollider Box (GameObject go, Vector3 size) {
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	// A blank placeholder for missing art.
	public static Texture2D Tex (string name) {
		return new Texture2D(1, 1) { name = name };
	}

	// A GUITexture object placed in screen fractions (0..1), as Unity places GUI elements.
	public static GUITexture Gui (string name, Transform parent, float x = 0, float y = 0) {
		var gui = Obj(name, parent, new Vector3(x, y, 0)).AddComponent<GUITexture>();
		gui.texture = Tex(name);
		return gui;
	}
}
