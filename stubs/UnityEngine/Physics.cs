// A plain stand-in for the Unity engine: colliders, a rigidbody that only records forces, and raycasts.
using System;

namespace UnityEngine {

public class Collider : Component {
	public bool enabled = true;
	// The distance along the ray (unit direction) to this collider, with the normal there; false on a miss or from inside.
	internal virtual bool Intersect (Vector3 origin, Vector3 direction, out float distance, out Vector3 normal) {
		distance = 0; normal = Vector3.zero;
		return false;
	}
}

// A box in its object's local space: the transform's position, rotation and lossyScale apply.
public class BoxCollider : Collider {
	public Vector3 center;
	public Vector3 size = Vector3.one;

	internal override bool Intersect (Vector3 origin, Vector3 direction, out float distance, out Vector3 normal) {
		distance = 0; normal = Vector3.zero;
		Transform t = transform;
		Vector3 s = t.lossyScale;
		if (s.x == 0 || s.y == 0 || s.z == 0) return false;
		Quaternion inv = Quaternion.Inverse(t.rotation);
		// In box space a step of 1 along d' is a step of 1 world unit along the ray.
		Vector3 o = Div(inv * (origin - t.position), s) - center, d = Div(inv * direction, s);
		float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, h = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
		if (Math.Abs(o.x) <= h[0] && Math.Abs(o.y) <= h[1] && Math.Abs(o.z) <= h[2]) return false;
		float near = float.NegativeInfinity, far = float.PositiveInfinity;
		int axis = -1;
		for (int i = 0; i < 3; i++) {
			if (Math.Abs(da[i]) < 1E-12f) {
				if (Math.Abs(oa[i]) > h[i]) return false;
				continue;
			}
			float t1 = (-h[i] - oa[i]) / da[i], t2 = (h[i] - oa[i]) / da[i];
			if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
			if (t1 > near) { near = t1; axis = i; }
			if (t2 < far) far = t2;
			if (near > far) return false;
		}
		if (axis < 0 || near < 0) return false;
		float sign = da[axis] > 0 ? -1 : 1;
		Vector3 n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
		normal = (t.rotation * Div(n, s)).normalized;
		distance = near;
		return true;
	}
	static Vector3 Div (Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
}

// A sphere in its object's local space; its radius grows by the largest scale.
public class SphereCollider : Collider {
	public Vector3 center;
	public float radius = 0.5f;

	internal override bool Intersect (Vector3 origin, Vector3 direction, out float distance, out Vector3 normal) {
		distance = 0; normal = Vector3.zero;
		Transform t = transform;
		Vector3 s = t.lossyScale, c = t.TransformPoint(center);
		float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		Vector3 m = origin - c;
		float cc = m.sqrMagnitude - r * r;
		if (cc <= 0) return false;
		float b = Vector3.Dot(m, direction), disc = b * b - cc;
		if (b > 0 || disc < 0) return false;
		distance = -b - (float)Math.Sqrt(disc);
		normal = (origin + direction * distance - c).normalized;
		return true;
	}
}

// No simulation: it only keeps count of the forces it is given.
public class Rigidbody : Component {
	public bool isKinematic;
	public int forces;
	public void AddForce (Vector3 force) { forces++; }
	public void AddRelativeTorque (Vector3 torque) { forces++; }
	public void AddForceAtPosition (Vector3 force, Vector3 position) { forces++; }
}

public static class Physics {
	public const int DefaultRaycastLayers = ~4;

	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
		hitInfo = new RaycastHit();
		Vector3 dir = direction.normalized;
		if (dir.sqrMagnitude == 0 || distance < 0) return false;
		bool found = false;
		foreach (var c in Runtime.Live<Collider>()) {
			if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
			if (!c.Intersect(origin, dir, out float d, out Vector3 n) || d > distance || (found && d >= hitInfo.distance)) continue;
			found = true;
			hitInfo.distance = d; hitInfo.normal = n; hitInfo.point = origin + dir * d; hitInfo.collider = c;
		}
		return found;
	}
	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
		return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
	}
	public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
		return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
	}
	public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
		return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
	}
	public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
		Vector3 d = end - start;
		return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
	}
}
}
