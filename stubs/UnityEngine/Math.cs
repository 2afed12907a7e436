// A plain stand-in for the Unity engine: vectors, quaternions, Mathf, colours, rects, rays and Random.
using System;
using System.Globalization;

namespace UnityEngine {

/// <summary>
/// Holds a subset of Unity's Vector2: magnitude, normalized, one, up, Dot and Lerp are not defined
/// in this stub.
/// </summary>
public struct Vector2 {
	public float x, y;
	public Vector2 (float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator - (Vector2 a) { return new Vector2(-a.x, -a.y); }
	public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator * (float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator / (Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
	// Unity's equality: the difference is within a hair.
	public static bool operator == (Vector2 a, Vector2 b) { float dx = a.x - b.x, dy = a.y - b.y; return dx * dx + dy * dy < 9.99999944E-11f; }
	public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
	public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	public override string ToString () { return "(" + Mathf.Text(x, "F1") + ", " + Mathf.Text(y, "F1") + ")"; }
}

/// <summary>
/// Holds a subset of Unity's Vector3: Lerp, MoveTowards, Angle, Normalize and the indexer are not
/// defined in this stub.
/// </summary>
public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3 (float x, float y) { this.x = x; this.y = y; z = 0; }

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }

	public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator * (float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	// Unity's equality: the difference is within a hair (Weapons' ADS loops wait on it).
	public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
	public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

	public float sqrMagnitude { get { return x * x + y * y + z * z; } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }

	public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	public override string ToString () { return "(" + Mathf.Text(x, "F1") + ", " + Mathf.Text(y, "F1") + ", " + Mathf.Text(z, "F1") + ")"; }
}

// Unity's rotations: left-handed axes, angles in degrees, Euler applied Z, then X, then Y.
public struct Quaternion {
	/// <summary>
	/// Unity's AngleAxis, Angle, Lerp, FromToRotation and RotateTowards are not defined in this
	/// stub.
	/// </summary>
	public float x, y, z, w;
	public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion operator * (Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator * (Quaternion q, Vector3 v) {
		// v + 2w(q x v) + 2 q x (q x v)
		float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
		return new Vector3(
			v.x + q.w * tx + q.y * tz - q.z * ty,
			v.y + q.w * ty + q.z * tx - q.x * tz,
			v.z + q.w * tz + q.x * ty - q.y * tx);
	}

	public static Quaternion Euler (float x, float y, float z) {
		double hx = x * Math.PI / 360, hy = y * Math.PI / 360, hz = z * Math.PI / 360;
		var qx = new Quaternion((float)Math.Sin(hx), 0, 0, (float)Math.Cos(hx));
		var qy = new Quaternion(0, (float)Math.Sin(hy), 0, (float)Math.Cos(hy));
		var qz = new Quaternion(0, 0, (float)Math.Sin(hz), (float)Math.Cos(hz));
		return qy * qx * qz;
	}
	public static Quaternion Euler (Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

	// Each angle in 0..360.
	public Vector3 eulerAngles {
		get {
			double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
			if (n == 0) return Vector3.zero;
			double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
			double m12 = 2 * (qy * qz - qw * qx), m02 = 2 * (qx * qz + qw * qy), m22 = 1 - 2 * (qx * qx + qy * qy);
			double m10 = 2 * (qx * qy + qw * qz), m11 = 1 - 2 * (qx * qx + qz * qz);
			double ax, ay, az, s = -m12;
			if (Math.Abs(s) > 0.999999) {
				// Straight up or down: the roll goes into the yaw.
				ax = s > 0 ? Math.PI / 2 : -Math.PI / 2; az = 0;
				ay = Math.Atan2(-2 * (qx * qz - qw * qy), 1 - 2 * (qy * qy + qz * qz));
			} else { ax = Math.Asin(s); ay = Math.Atan2(m02, m22); az = Math.Atan2(m10, m11); }
			return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
		}
		set { this = Euler(value); }
	}
	static float Wrap (double radians) {
		double d = radians * 180 / Math.PI % 360;
		if (d <= 0) d += 360;
		float f = (float)d;
		return f >= 360 ? 0 : f;
	}

	public static Quaternion Inverse (Quaternion q) {
		float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
		if (n == 0) return identity;
		return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
	}

	static Quaternion Normalize (Quaternion q) {
		float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return n < 1E-12f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
	}

	// t is clamped to 0..1; the inputs are normalised first and the short way round is taken.
	public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		a = Normalize(a); b = Normalize(b);
		double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
		if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
		double wa, wb;
		if (dot > 0.9995) { wa = 1 - t; wb = t; }
		else {
			double angle = Math.Acos(dot), sin = Math.Sin(angle);
			wa = Math.Sin((1 - t) * angle) / sin; wb = Math.Sin(t * angle) / sin;
		}
		return Normalize(new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w)));
	}

	public static Quaternion LookRotation (Vector3 forward) { return LookRotation(forward, Vector3.up); }
	public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) {
		Vector3 f = forward.normalized;
		// A zero forward gives identity here with no message, where Unity also logs that the look
		// rotation viewing vector is zero.
		if (f.sqrMagnitude == 0) return identity;
		Vector3 r = Vector3.Cross(upwards, f);
		if (r.sqrMagnitude < 1E-10f) {
			// Looking along up: keep the yaw at 0, as near as can be.
			Vector3 alt = Math.Abs(f.y) > 0.5f ? new Vector3(0, 0, f.y > 0 ? -1 : 1) : Vector3.up;
			r = Vector3.Cross(alt, f);
		}
		r = r.normalized;
		Vector3 u = Vector3.Cross(f, r);
		// Columns r, u, f of the rotation matrix.
		float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
		float trace = m00 + m11 + m22;
		Quaternion q;
		if (trace > 0) {
			float s = (float)Math.Sqrt(trace + 1) * 2;
			q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
		} else if (m00 > m11 && m00 > m22) {
			float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
			q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
		} else if (m11 > m22) {
			float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
			q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
		} else {
			float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
			q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
		}
		return Normalize(q);
	}
}

/// <summary>
/// Holds a subset of Unity's Mathf: Cos, Sqrt, Floor, Pow, Approximately and others are not defined
/// in this stub.
/// </summary>
public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Infinity = float.PositiveInfinity;
	public const float Deg2Rad = PI / 180;

	public static float Sin (float f) { return (float)Math.Sin(f); }
	public static float Abs (float f) { return Math.Abs(f); }
	public static int Abs (int i) { return Math.Abs(i); }
	public static float Sign (float f) { return f >= 0 ? 1 : -1; }
	public static int RoundToInt (float f) { return (int)Math.Round(f); }
	public static float Min (float a, float b) { return a < b ? a : b; }
	public static float Max (float a, float b) { return a > b ? a : b; }
	public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	public static int Clamp (int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	public static float Clamp01 (float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
	public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float Repeat (float t, float length) { return t - (float)Math.Floor(t / length) * length; }
	public static float DeltaAngle (float current, float target) {
		float d = Repeat(target - current, 360);
		return d > 180 ? d - 360 : d;
	}
	public static float LerpAngle (float a, float b, float t) {
		float d = Repeat(b - a, 360);
		if (d > 180) d -= 360;
		return a + d * Clamp01(t);
	}
	// Numbers as Unity 4 prints them: a negative that rounds to zero prints without its sign.
	internal static string Text (float f, string format) {
		string s = f.ToString(format, CultureInfo.InvariantCulture);
		return s.StartsWith("-") && s.Trim('-', '0', '.') == "" ? s.Substring(1) : s;
	}
}

/// <summary>
/// Only red, green and blue are named here; Unity's Color also has white, black, clear, grey and
/// others, and a Lerp.
/// </summary>
public struct Color {
	public float r, g, b, a;
	public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color (float r, float g, float b) : this(r, g, b, 1) {}
	public static Color red { get { return new Color(1, 0, 0, 1); } }
	public static Color green { get { return new Color(0, 1, 0, 1); } }
	public static Color blue { get { return new Color(0, 0, 1, 1); } }
}

public struct Rect {
	public float x, y, width, height;
	public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains (Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	public override string ToString () {
		return "(left:" + Mathf.Text(x, "F2") + ", top:" + Mathf.Text(y, "F2") + ", width:" + Mathf.Text(width, "F2") + ", height:" + Mathf.Text(height, "F2") + ")";
	}
}

public struct Ray {
	public Vector3 origin;
	Vector3 dir;
	public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
	public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
}

public struct RaycastHit {
	public Vector3 point, normal;
	public float distance;
	public Collider collider;
	/// <summary>
	/// Gives the collider's own transform; Unity gives the transform of the collider's attached
	/// Rigidbody when there is one.
	/// </summary>
	public Transform transform { get { return collider == null ? null : collider.transform; } }
}

// One System.Random behind all of it; Host.Seed makes runs repeatable.
public static class Random {
	/// <summary>
	/// Numbers come from System.Random, not Unity's generator, so a given seed gives other
	/// sequences than in Unity, and Unity's public seed setting is not defined here.
	/// </summary>
	static System.Random rng = new System.Random();
	internal static void Seed (int seed) { rng = new System.Random(seed); }

	// max is left out; with max below min the range runs (max, min].
	public static int Range (int min, int max) {
		if (min == max) return min;
		return min < max ? rng.Next(min, max) : min - rng.Next(0, min - max);
	}
	// Both ends in.
	public static float Range (float min, float max) { return min + (max - min) * value; }
	public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
	public static Vector3 insideUnitSphere {
		get {
			while (true) {
				var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				if (v.sqrMagnitude <= 1) return v;
			}
		}
	}
}
}
