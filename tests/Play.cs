// Shared test helpers: a fresh engine state per test, the example's scenes, and input the way a player gives it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable {
	protected readonly List<string> Log = new List<string>();
	readonly string prefs = Path.GetTempFileName();

	protected Play () {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Log = Log.Add;
		Host.LogError = e => { };
		Host.PrefsFile = prefs;
		Host.FrameTime = 1 / 30f;
		Screen.width = 1280; Screen.height = 720;
		Scenes.Register();
		Host.Register("Blank", () => { });
		Host.LoadLevel("Blank");
		for (int f = 0; f < 4; f++) Host.TouchUp(f);
		foreach (var k in new[] { "e", "r", "tab", "left shift", "mouse 0", "mouse 1" }) Host.KeyUp(k);
		foreach (var a in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }) Host.SetAxis(a, 0);
		Host.Step(2);
		Host.LoadLevel("Blank");
		foreach (WeaponRack r in UnityEngine.Object.FindObjectsOfType(typeof(WeaponRack))) UnityEngine.Object.Destroy(r.gameObject);
		Host.Step(1);
		Time.timeScale = 1;
		WeaponRack.priWep = 1; WeaponRack.secWep = 6; WeaponRack.terWep = 7;
		WeaponRack.adjustSensi = 1; WeaponRack.aimSmoothing = true;
		Host.Seed(1);
	}
	public void Dispose () { File.Delete(prefs); }

	protected static string Shown => string.Join("\n", Host.Drawn);
	protected static GameObject Find (string name) => GameObject.Find(name);
	protected static T Get<T> (string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	protected static string Text (string name) => Get<GUIText>(name).text;
	protected static void Wait (float seconds) => Host.RunSeconds(seconds);
	protected static void Load (string scene) { Host.LoadLevel(scene); Host.Step(2); }
	protected static void Menu (int timesPlayed = 3) { PlayerPrefs.SetInt("timesPlayed", timesPlayed); Load(Scenes.Menu); }

	protected static void Tap (Vector3 p) { Host.TouchDown(0, new Vector2(p.x, p.y)); Host.TouchUp(0); Host.Step(2); }
	protected static void TapObject (string name) => Tap(Camera.main.WorldToScreenPoint(Find(name).transform.position));
	protected static Vector2 Centre (string gui) { Rect r = Host.ScreenRect(Get<GUITexture>(gui)); return new Vector2(r.x + r.width / 2, r.y + r.height / 2); }
	// Holds a finger on a GUITexture button for some frames, then lifts it.
	protected static void Hold (string gui, int frames, int finger = 1) { Host.TouchDown(finger, Centre(gui)); Host.Step(frames); Host.TouchUp(finger); Host.Step(1); }
	protected static void Key (string key) { Host.KeyDown(key); Host.KeyUp(key); Host.Step(2); }
	// Turns the body (x) and pitches the camera (y, down positive) by degrees with the mouse.
	protected static void Look (float yaw, float pitch) {
		float s = 22.5f / 17;
		Host.SetAxis("Mouse X", yaw / s); Host.SetAxis("Mouse Y", -pitch / s); Host.Step(1);
		Host.SetAxis("Mouse X", 0); Host.SetAxis("Mouse Y", 0); Host.Step(1);
	}
	protected static void Fire () => Hold("FireButton", 2);

	protected static Weapons Gunner => Get<Weapons>("Main Camera");
	// Starts a match by its mode button (occurrence 2: KillStreak's "1 vs 1") and points; the bots' damage is set (0: they can't hurt).
	protected static ScoreKeeper Match (string mode = "1 vs 1", int occurrence = 1, string points = "5 Kill", float damage = 0) {
		Load(Scenes.Stages[0]);
		Assert.True(Host.Press(mode, occurrence));
		Assert.True(Host.Press(points));
		var sk = UnityEngine.Object.FindObjectsOfType(typeof(ScoreKeeper)).Cast<ScoreKeeper>().Single();
		foreach (var bot in Bots(sk)) bot.GetComponent<NavFollowSoldier3>().attackDamage = damage;
		Host.Step(3);
		return sk;
	}
	protected static IEnumerable<GameObject> Bots (ScoreKeeper sk) => sk.ATeamMates.Skip(1).Concat(sk.BTeamMates).Select(t => t.gameObject);
	protected static DamageReciever Bot (ScoreKeeper sk, int b = 0) => sk.BTeamMates[b].GetComponent<DamageReciever>();
	// From the first spawn, aims at the first enemy's chest once it stands, protection over, and fires one round.
	protected static DamageReciever ShootBot (ScoreKeeper sk) {
		Wait(3.3f);
		Look(0, 0.55f);
		Fire();
		return Bot(sk);
	}
}
