// A plain stand-in for the Unity engine: a perspective camera looking along its transform's forward.
using System;

namespace UnityEngine {

// Vertical field of view in degrees, aspect Screen.width / Screen.height, screen pixels from the bottom-left.
public class Camera : Behaviour {
	const float nearClip = 0.3f;
	public float fieldOfView = 60;

	public static Camera main {
		get {
			foreach (var c in Runtime.Live<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
			return null;
		}
	}

	float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
	static float Aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }

	// The camera-space point at depth z under a screen pixel.
	Vector3 Local (Vector3 screen, float z) {
		float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
		return new Vector3(nx * TanHalf * Aspect * z, ny * TanHalf * z, z);
	}

	// From the near plane through the pixel.
	public Ray ScreenPointToRay (Vector3 position) {
		Transform t = transform;
		Vector3 start = t.position + t.rotation * Local(position, nearClip);
		return new Ray(start, start - t.position);
	}
	// Pixel x, pixel y and the depth along the camera's forward.
	public Vector3 WorldToScreenPoint (Vector3 position) {
		Transform t = transform;
		Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
		float sx = p.x / (p.z * TanHalf * Aspect), sy = p.y / (p.z * TanHalf);
		return new Vector3((sx + 1) / 2 * Screen.width, (sy + 1) / 2 * Screen.height, p.z);
	}
	// z is the depth along the camera's forward.
	public Vector3 ScreenToWorldPoint (Vector3 position) {
		Transform t = transform;
		return t.position + t.rotation * Local(position, position.z);
	}
}
}
