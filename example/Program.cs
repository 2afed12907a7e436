// The example player: it does the engine's part for the game's scripts. It builds the scenes in code,
// starts the main menu, then reads commands from standard input, one a line, and prints what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stands in for the engine: each command queues input through Host, then steps frames so the
/// scripts react before the next line is read.
/// </summary>
static class Program {
	const string Usage = @"Commands (screen points in pixels, y up from the bottom-left; the screen is 1280x720):
  tap X Y              a finger down and up at a point (2 frames)
  down ID X Y          finger ID (0, 1, ...: some scripts index touches by it) goes down (1 frame);
  move ID X Y, up ID   moves it, lifts it (1 frame each)
  key NAME             a key pressed and let go (2 frames), e.g. key e, key left shift, key tab, key r
  keydown NAME, keyup NAME    a key held, let go (1 frame each)
  mouse N down|up      mouse button N (0 left, 1 right) held, let go (1 frame)
  axis NAME VALUE      Horizontal, Vertical, Mouse X or Mouse Y set until changed (1 frame)
  press TEXT [#N]      the GUI button or toggle with that text, the N-th where it repeats (2 frames)
  slider N VALUE       the N-th GUI slider set to VALUE (2 frames)
  run N                N frames (30 a second);  wait S: S seconds of game time
  send OBJECT MESSAGE [NUMBER]   SendMessage to the named object (1 frame)
  load SCENE           SceneMainMenu, SceneStage1..4 or SceneOthers
  screen               what the last frame shows;  help;  quit";

	/// <summary>
	/// Finger IDs put down by down and not yet lifted by up; tap takes the lowest ID not in here,
	/// so with 0 and 1 held a tap uses finger 2 and never lifts a held finger.
	/// </summary>
	static readonly HashSet<int> fingers = new HashSet<int>();

	static void Main () {
		// F already parses with the invariant culture; setting it here also makes ToString print
		// 0.50 rather than 0,50 on a comma locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Host.PrefsFile = Environment.GetEnvironmentVariable("PREFS_FILE") ?? "player.prefs";
		// Set before the menu loads, so scripts sizing things from Screen.height and Show's
		// on-screen test both use 1280x720.
		Screen.width = 1280;
		Screen.height = 720;
		Host.Seed(1);
		Host.LoadLevel(Scenes.Menu);
		Host.Step(1);
		Console.WriteLine("Main menu loaded. Type help for the commands.");
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are skipped, so a command script can carry
			// notes.
			if (line == "" || line.StartsWith("#")) continue;
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (line == "quit") break;
			// Bad input prints a ? line and the loop goes on: a missing word throws
			// IndexOutOfRangeException, a bad number FormatException, and axis with no value gives
			// Substring a length of -1; any other exception ends the program.
			try { Run(line); } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { Console.WriteLine("? " + line + "  (type help)"); }
		}
	}

	static void Run (string line) {
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// rest keeps everything after the command word with its inner spaces, so names such as
		// left shift or Mouse X pass whole.
		string rest = line.Substring(w[0].Length).Trim();
		float F (int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0]) {
		case "help": Console.WriteLine(Usage); break;
		case "tap":
			int id = 0;
			while (fingers.Contains(id)) id++;
			Host.TouchDown(id, new Vector2(F(1), F(2)));
			Host.TouchUp(id);
			Host.Step(2);
			break;
		// down records the ID for tap to avoid; adding an ID already held leaves the set
		// unchanged.
		case "down": fingers.Add(int.Parse(w[1])); Host.TouchDown(int.Parse(w[1]), new Vector2(F(2), F(3))); Host.Step(1); break;
		case "move": Host.TouchMove(int.Parse(w[1]), new Vector2(F(2), F(3))); Host.Step(1); break;
		case "up": fingers.Remove(int.Parse(w[1])); Host.TouchUp(int.Parse(w[1])); Host.Step(1); break;
		case "key": Host.KeyDown(rest); Host.KeyUp(rest); Host.Step(2); break;
		case "keydown": Host.KeyDown(rest); Host.Step(1); break;
		case "keyup": Host.KeyUp(rest); Host.Step(1); break;
		case "mouse":
			if (w[2] == "down") Host.MouseDown(int.Parse(w[1])); else Host.MouseUp(int.Parse(w[1]));
			Host.Step(1);
			break;
		// The axis name is rest up to its last space and the value is the last word: axis Mouse X
		// 0.5 gives Mouse X and 0.5.
		case "axis": Host.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), F(w.Length - 1)); Host.Step(1); break;
		case "press":
			// A trailing #N picks the N-th button with that text: press Play #2 finds " #" at 4,
			// so n is 2 and the text Play; without it n stays 1.
			int n = 1, hash = rest.LastIndexOf(" #");
			if (hash > 0) { n = int.Parse(rest.Substring(hash + 2)); rest = rest.Substring(0, hash); }
			if (!Host.Press(rest, n)) Console.WriteLine("(no button \"" + rest + "\" on the screen)");
			Host.Step(1);
			break;
		case "slider": if (!Host.SetSlider(int.Parse(w[1]), F(2))) Console.WriteLine("(no slider " + w[1] + ")");
			Host.Step(1);
			break;
		case "run": Host.Step(int.Parse(w[1])); break;
		case "wait": Host.RunSeconds(F(1)); break;
		case "send":
			// Looked up by object name; with a fourth word, that word's float goes along with the
			// message.
			var target = GameObject.Find(w[1]);
			if (!target) Console.WriteLine("(no object " + w[1] + ")");
			else {
				if (w.Length > 3) target.SendMessage(w[2], F(3)); else target.SendMessage(w[2]);
				Host.Step(1);
			}
			break;
		case "load": Host.LoadLevel(rest); Host.Step(1); break;
		case "screen": Show(); break;
		// Unknown commands throw, so Main prints the ? line.
		default: throw new FormatException();
		}
	}

	// What the last frame shows: the GUI drawn, the texts, the GUI textures, in a stage the player's view and the
	// awake soldiers, and the menu's 3D buttons.
	static void Show () {
		Console.WriteLine("--- " + Host.LoadedLevel + ", time " + Time.time.ToString("0.00") + " ---");
		foreach (var d in Host.Drawn) Console.WriteLine("  " + d);
		// Disabled GUITexts are left out; every TextMesh is listed, which includes the menu's
		// statistics figures.
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText))) if (t.enabled) Console.WriteLine("  text " + t.name + ": " + t.text);
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) Console.WriteLine("  " + t.name + ": " + t.text);
		foreach (GUITexture g in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture))) {
			if (!g.enabled) continue;
			Rect r = Host.ScreenRect(g);
			Console.WriteLine("  [" + g.name + "] at " + P(r.x) + "," + P(r.y) + " size " + P(r.width) + "x" + P(r.height) + " alpha " + g.color.a.ToString("0.00"));
		}
		var player = GameObject.FindWithTag("Player");
		if (Host.LoadedLevel == Scenes.Others && player) {
			string near = "";
			// Agents and zombies are listed together, since zombie bodies in SceneOthers carry no
			// NavMeshAgent; each distance is to the player, to one decimal.
			foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(NavMeshAgent)).Concat(UnityEngine.Object.FindObjectsOfType(typeof(Zombie))))
				near += "  " + c.name + " " + Vector3.Distance(c.transform.position, player.transform.position).ToString("0.0") + " m";
			Console.WriteLine("  Player HP " + player.GetComponent<PlayerDamageReciever>().HP.ToString("0") + "; enemies:" + near);
		}
		var cam = Camera.main;
		// In a stage the main camera's parent is the player's body: heading is the body's yaw, and
		// pitch is the camera's local x turned by DeltaAngle into -180..180, so 350 reads -10.0.
		if (Array.IndexOf(Scenes.Stages, Host.LoadedLevel) >= 0) {
			if (cam) {
				Transform body = cam.transform.parent;
				Console.WriteLine("  view: field of view " + cam.fieldOfView.ToString("0.0") + ", player at " + V(body.position) + ", heading " + body.eulerAngles.y.ToString("0.0")
					+ ", pitch " + Mathf.DeltaAngle(0, cam.transform.localEulerAngles.x).ToString("0.0"));
			}
			foreach (DamageReciever d in UnityEngine.Object.FindObjectsOfType(typeof(DamageReciever)))
				Console.WriteLine("  " + d.name + " at " + V(d.transform.position) + ", HP " + d.HP.ToString("0"));
		}
		if (Host.LoadedLevel != Scenes.Menu || !cam) return;
		string taps = "";
		foreach (var name in MenuScene.Tappable) {
			var go = GameObject.Find(name);
			// A button not found gives a zero point whose z of 0 fails the test below; one behind
			// the camera has negative z and is dropped too, as are points off the screen.
			Vector3 p = go ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
			if (p.z > 0 && p.x >= 0 && p.x < Screen.width && p.y >= 0 && p.y < Screen.height) taps += "  " + name + " " + P(p.x) + " " + P(p.y);
		}
		Console.WriteLine("  3D buttons, tap at:" + taps);
	}
	static string P (float f) { return Mathf.RoundToInt(f).ToString(); }
	static string V (Vector3 v) { return v.x.ToString("0.0") + " " + v.y.ToString("0.0") + " " + v.z.ToString("0.0"); }
}
