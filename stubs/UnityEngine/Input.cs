// A plain stand-in for the Unity engine: touch, key, mouse and axis input, queued by the host and taken up frame by frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>
	/// Only Tab is defined in this stub; Unity's KeyCode names every key, Tab among them with the
	/// same value 9.
	/// </summary>
	public enum KeyCode { Tab = 9 }

	public struct Touch {
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		// A host event: a finger (down, move, up), a key or mouse button ("mouse 0") going down or up, or an axis set.
		internal enum Kind { TouchDown, TouchMove, TouchUp, KeyDown, KeyUp, Axis }
		struct Event { public Kind kind; public int finger; public string key; public Vector2 pos; public float value; }
		static readonly List<Event> queue = new List<Event>();
		static readonly List<Touch> live = new List<Touch>();		// in the order put down
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static int touchCount { get { return live.Count; } }
		public static Touch[] touches { get { return live.ToArray(); } }
		public static Touch GetTouch(int index) {
			if (index < 0 || index >= live.Count) throw new IndexOutOfRangeException("Index out of bounds.");
			return live[index];
		}
		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(KeyName(key)); }
		public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(KeyName(key)); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		/// <summary>
		/// Returns the last value the host set, unsmoothed, and 0 for an axis never set; Unity
		/// smooths keyboard axes and throws for an axis name that isn't set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }

		static string KeyName(KeyCode key) { return key == KeyCode.Tab ? "tab" : key.ToString().ToLowerInvariant(); }

		internal static void Queue(Kind kind, int finger, string key, Vector2 pos, float value) {
			queue.Add(new Event { kind = kind, finger = finger, key = key, pos = pos, value = value });
		}

		// This frame's state from the queue: each finger and each key takes at most its first queued event; axes take all.
		internal static void NewFrame() {
			live.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < live.Count; i++) {
				Touch t = live[i];
				t.phase = TouchPhase.Stationary; t.deltaPosition = new Vector2();
				live[i] = t;
			}
			down.Clear(); up.Clear();
			HashSet<int> fingers = new HashSet<int>();
			HashSet<string> keys = new HashSet<string>();
			List<Event> later = new List<Event>();
			foreach (Event e in queue) {
				if (e.kind == Kind.Axis) { axes[e.key] = e.value; continue; }
				bool touch = e.kind <= Kind.TouchUp;
				if (touch ? !fingers.Add(e.finger) : !keys.Add(e.key)) { later.Add(e); continue; }
				if (touch) ApplyTouch(e);
				else if (e.kind == Kind.KeyDown) { if (held.Add(e.key)) down.Add(e.key); }
				else if (held.Remove(e.key)) up.Add(e.key);
			}
			queue.Clear(); queue.AddRange(later);
		}

		static void ApplyTouch(Event e) {
			int i = live.FindIndex(t => t.fingerId == e.finger);
			if (e.kind == Kind.TouchDown) {
				// tapCount stays 1 in this stub, where Unity counts quick repeated taps.
				if (i < 0) live.Add(new Touch { fingerId = e.finger, tapCount = 1, position = e.pos, phase = TouchPhase.Began });
				return;
			}
			if (i < 0) return;
			Touch f = live[i];
			if (e.kind == Kind.TouchMove) {
				f.deltaPosition = new Vector2(e.pos.x - f.position.x, e.pos.y - f.position.y);
				f.position = e.pos; f.phase = TouchPhase.Moved;
			} else f.phase = TouchPhase.Ended;
			live[i] = f;
		}
	}

	public static partial class Host {
		public static void TouchDown(int fingerId, Vector2 pos) { Input.Queue(Input.Kind.TouchDown, fingerId, null, pos, 0); }
		public static void TouchMove(int fingerId, Vector2 pos) { Input.Queue(Input.Kind.TouchMove, fingerId, null, pos, 0); }
		public static void TouchUp(int fingerId) { Input.Queue(Input.Kind.TouchUp, fingerId, null, new Vector2(), 0); }
		public static void KeyDown(string key) { Input.Queue(Input.Kind.KeyDown, 0, key.ToLowerInvariant(), new Vector2(), 0); }
		public static void KeyUp(string key) { Input.Queue(Input.Kind.KeyUp, 0, key.ToLowerInvariant(), new Vector2(), 0); }
		public static void MouseDown(int button) { Input.Queue(Input.Kind.KeyDown, 0, "mouse " + button, new Vector2(), 0); }
		public static void MouseUp(int button) { Input.Queue(Input.Kind.KeyUp, 0, "mouse " + button, new Vector2(), 0); }
		public static void SetAxis(string axis, float value) { Input.Queue(Input.Kind.Axis, 0, axis, new Vector2(), value); }
	}
}
