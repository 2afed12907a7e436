// A plain stand-in for the Unity engine: the immediate-mode GUI, recorded line by line each frame for the host, which can press its buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityEngine {
	public class GUIStyle { public int fontSize; }

	public class GUISkin : Object {
		public Font font;
		public GUIStyle box = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle();
	}

	public class Font : Object {}
	public class Texture : Object {}
	public class Texture2D : Texture {
		public Texture2D() {}
		public Texture2D(int width, int height) {}
	}

	public static class GUI {
		static GUISkin current, standard;
		public static GUISkin skin {
			get { return current ? current : (standard ?? (standard = new GUISkin())); }
			set { current = value; }
		}

		public static void Box(Rect position, string text) { Add("Box: " + Flat(text)); }
		public static bool Button(Rect position, string text) { Add("Button: " + Flat(text)); return Take(text); }
		public static bool Button(Rect position, Texture image) { Add("Button: [" + Name(image) + "]"); return Take(Name(image)); }
		public static void DrawTexture(Rect position, Texture image) { if (image) Add("Texture: " + Name(image)); }

		// The frame's record: a stack of open layout groups; a horizontal group's items end as one line.
		class Group { public bool row; public List<string> lines = new List<string>(); }
		static readonly List<Group> open = new List<Group> { new Group() };
		// A press queued by the host for this frame, and a slider set.
		internal static string pressText;
		internal static int pressOccurrence, pressSeen, sliderOrder, sliderCount;
		internal static bool pressTaken, sliderTaken;
		internal static float sliderValue;

		internal static void NewFrame() {
			open.Clear(); open.Add(new Group());
			pressSeen = 0; sliderCount = 0;
		}
		internal static void EndFrame() {
			while (open.Count > 1) Close();
			Host.Drawn = open[0].lines.ToArray();
			open[0] = new Group();
		}
		internal static void Add(string line) { open[open.Count - 1].lines.Add(line); }
		internal static void Open(bool row) { open.Add(new Group { row = row }); }
		internal static void Close() {
			if (open.Count < 2) return;
			Group g = open[open.Count - 1];
			open.RemoveAt(open.Count - 1);
			if (!g.row) foreach (string l in g.lines) Add(l);
			else if (g.lines.Count > 0) Add(string.Join(" | ", g.lines));
		}
		// True for the control that the queued press falls on: the occurrence-th with that text.
		internal static bool Take(string text) {
			if (pressText == null || pressTaken || (text != pressText && Flat(text) != pressText)) return false;
			return pressTaken = ++pressSeen == pressOccurrence;
		}
		internal static bool Toggle(bool value, string text) {
			Add("Toggle: " + (value ? "[x] " : "[ ] ") + Flat(text));
			return Take(text) ? !value : value;
		}
		internal static float Slider(float value, float left, float right) {
			int n = ++sliderCount;
			Add("Slider " + n + ": " + Num(value) + " (" + Num(left) + ".." + Num(right) + ")");
			if (n != sliderOrder || sliderTaken) return value;
			sliderTaken = true;
			return Math.Clamp(sliderValue, Math.Min(left, right), Math.Max(left, right));
		}
		internal static string Flat(string s) { return s == null ? "" : Regex.Replace(s, @"\s*[\r\n]+\s*", " "); }
		static string Num(float f) { return f.ToString(CultureInfo.InvariantCulture); }
		static string Name(Texture t) { return t ? t.name ?? "" : ""; }
	}

	public class GUILayoutOption {}

	public static class GUILayout {
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { GUI.Open(false); }
		public static void EndArea() { GUI.Close(); }
		public static void BeginHorizontal() { GUI.Open(true); }
		public static void EndHorizontal() { GUI.Close(); }
		public static void BeginVertical() { GUI.Open(false); }
		public static void EndVertical() { GUI.Close(); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Add("Box: " + GUI.Flat(text)); }
		public static void Label(string text, params GUILayoutOption[] options) { if (!string.IsNullOrEmpty(text)) GUI.Add("Label: " + GUI.Flat(text)); }
		public static bool Button(string text, params GUILayoutOption[] options) { GUI.Add("Button: " + GUI.Flat(text)); return GUI.Take(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(value, text); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.Slider(value, leftValue, rightValue); }
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public bool HitTest(Vector3 screenPosition) {
			Rect r = Host.ScreenRect(this);
			return screenPosition.x >= r.x && screenPosition.x < r.x + r.width && screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
		}
	}

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class TextMesh : Component { public string text = ""; }

	public static partial class Host {
		// What the last frame's OnGUI calls drew, a line each, in order.
		public static IReadOnlyList<string> Drawn { get; internal set; } = new string[0];

		// Runs one frame with a press on the occurrence-th Button or Toggle whose text (a texture button: its texture's name) is `text`; true if one took it.
		public static bool Press(string text, int occurrence = 1) {
			GUI.pressText = text; GUI.pressOccurrence = occurrence; GUI.pressTaken = false;
			try { Step(1); return GUI.pressTaken; } finally { GUI.pressText = null; }
		}

		// Runs one frame in which the order-th HorizontalSlider (1-based) is dragged to value; true if there was one.
		public static bool SetSlider(int order, float value) {
			GUI.sliderOrder = order; GUI.sliderValue = value; GUI.sliderTaken = false;
			try { Step(1); return GUI.sliderTaken; } finally { GUI.sliderOrder = 0; }
		}

		// Where a GUITexture lies on the screen, in pixels, y up from the bottom-left.
		public static Rect ScreenRect(GUITexture g) {
			Vector3 p = g.transform.position;
			return new Rect(p.x * Screen.width + g.pixelInset.x, p.y * Screen.height + g.pixelInset.y, g.pixelInset.width, g.pixelInset.height);
		}
	}
}
