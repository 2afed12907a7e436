// The rules and branches the game rests on, a group a test.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play {
	static void Send (string message, object value) => Find("ScoreKeeper").SendMessage(message, value);
	static string[] Board () { Host.KeyDown("tab"); Host.Step(1); var d = Host.Drawn.ToArray(); Host.KeyUp("tab"); Host.Step(1); return d; }

	[Fact] // ScoreKeeper: a team kill costs the killer's team a point and the killer two kills; the game ends exactly at the points to win.
	public void TeamKillPenaltyAndWinCheck () {
		Match("2 vs 2");
		Send("BTeamDead", new[] { 3, 2 });
		Send("PlayerDead", 1);
		Send("ATeamDead", new[] { 2, 1 });
		var board = Board();
		foreach (var line in new[] { "Label: Team A : 0", "Label: Team B : 1", "Label: [A1] : -1 / 1", "Label: [B4] : -1 / 0", "Label: [B3] : 1 / 0", "Label: [A0] : 0 / 0" })
			Assert.Contains(line, board);
		for (int i = 0; i < 4; i++) Send("BTeamDead", new[] { 0, 3 });
		Host.Step(1);
		Assert.DoesNotContain("Box: -- Game Over --", Host.Drawn);
		Send("BTeamDead", new[] { 0, 3 });
		Host.Step(1);
		Assert.Contains("Box: YOUR TEAM WON!", Host.Drawn);
		Match();
		for (int i = 0; i < 5; i++) Send("ATeamDead", new[] { 1, 0 });
		Host.Step(1);
		Assert.Contains("Box: YOUR TEAM LOST", Host.Drawn);
	}

	[Fact] // Statistics: K/D and W/L keep two decimals, rounded, and a zero death or loss count as one; zero kills or wins give 0.
	public void RatiosRoundAndCountZeroAsOne () {
		foreach (var (k, d, w, l, kd, wl) in new[] { (5, 0, 2, 3, "5", "0.67"), (0, 3, 0, 0, "0", "0") }) {
			PlayerPrefs.SetInt("Kill", k); PlayerPrefs.SetInt("Death", d); PlayerPrefs.SetInt("Win", w); PlayerPrefs.SetInt("Lose", l);
			Menu();
			Assert.Equal((kd, wl), (Get<TextMesh>("K/D").text, Get<TextMesh>("W/L").text));
		}
	}

	[Fact] // StartMenu: each lock opens exactly at its all-time kills; the slots run Primary, Secondary, Tertiary and start over.
	public void WeaponLocksAndSlotOrder () {
		var needs = new[] { ("ACR", 50), ("SPAS-12", 100), ("Tac-50", 100), ("AS-VAL", 75), ("M249", 25), ("AK-47M", 0), ("USP", 0), ("Knife", 0) };
		foreach (int kills in new[] { 24, 25, 49, 50, 74, 75, 99, 100 }) {
			PlayerPrefs.SetInt("AllTimeKill", kills);
			Menu();
			TapObject("DM");
			foreach (var (gun, need) in needs) {
				Host.Press(gun); Host.Step(1);
				Assert.Contains("Texture: " + gun + (kills < need ? " (locked)" : ""), Host.Drawn);
			}
		}
		Host.Press("Pre"); Host.Step(1);
		Assert.Contains("Box: Primary", Shown);
		for (int i = 0; i < 3; i++) { Host.Press("USP"); Host.Press("OK"); }
		TapObject("DM"); Host.Step(1);
		Assert.Contains("Box: Primary", Shown);
	}

	[Fact] // WeaponRack: the saved sensitivity and smoothing come back; a zero or missing sensitivity falls back to 1 with smoothing on.
	public void SavedAimSettingsAndFallback () {
		foreach (var (sensi, smooth, expected) in new[] { (0.7f, 1, (0.7f, true)), (0f, 0, (1f, true)) }) {
			PlayerPrefs.SetFloat("SquadStrike.AdjustSensi", sensi);
			PlayerPrefs.SetInt("SquadStrike.AimSoothing", smooth);
			WeaponRack.adjustSensi = 2; WeaponRack.aimSmoothing = !expected.Item2;
			Menu();
			Assert.Equal(expected, (WeaponRack.adjustSensi, WeaponRack.aimSmoothing));
		}
	}

	[Fact] // FPSTouchPad: raw output without smoothing, a growing multiplier with it that a still frame resets, and the dead zone.
	public void TouchPadDeadZoneAndSmoothing () {
		Load(Scenes.Others);
		var pad = Get<FPSTouchPad>("TouchPad");
		float x = 1000;
		float Drag (float dx) { x += dx; Host.TouchMove(0, new Vector2(x, 360)); Host.Step(1); return pad.position.x; }
		Host.TouchDown(0, new Vector2(x, 360)); Host.Step(1);
		WeaponRack.aimSmoothing = false; WeaponRack.adjustSensi = 0.5f;
		Assert.Equal(30, Drag(4), 3);
		WeaponRack.aimSmoothing = true;
		Host.Step(1);
		Assert.Equal(0, pad.position.x);
		Assert.Equal(2, Drag(4), 3);
		Assert.Equal(4 * (1 + 4 * 15 * 0.029411765f) * 0.5f, Drag(4), 3);
		Host.Step(1);
		Assert.Equal(2, Drag(4), 3);
		pad.deadZone = new Vector2(3, 3);
		Host.Step(1);
		Assert.Equal(0, Drag(2));
		Assert.NotEqual(0, Drag(8));
		Host.TouchUp(0); Host.Step(1);
	}

	[Fact] // DamageReciever: no damage while protected; death needs HP below zero and is scored once; HP regrows after a pause.
	public void BotProtectionDeathAndRegrowth () {
		var sk = Match();
		var bot = Bot(sk);
		void Hit (float d) { bot.gameObject.SendMessage("ApplyDamage", new[] { d, 0f }); Host.Step(1); }
		Wait(1.5f);
		Hit(50);
		Assert.Equal(100, bot.HP);
		Wait(2);
		Hit(100);
		Assert.Equal((0f, 0), (bot.HP, sk.ATeamPoints));
		Wait(6.5f);
		Assert.InRange(bot.HP, 1, 5);
		Hit(bot.HP + 1);
		Hit(10);
		Assert.Equal(1, sk.ATeamPoints);
	}

	[Fact] // PlayerDamageReceiver: protection at start, the HP text's padding, "--- %" only below zero, regrowth after a pause.
	public void PlayerProtectionHpTextAndRegrowth () {
		Match();
		Object.Destroy(Find("Timer B1"));
		var player = Get<PlayerDamageReceiver>("Player");
		void Hit (float d) { player.gameObject.SendMessage("ApplyDamage", new[] { d, 1f }); Host.Step(1); }
		Hit(50);
		Assert.Equal("100 %", Text("HPText"));
		Wait(2);
		Hit(45.5f);
		Assert.Equal(" 54 %", Text("HPText"));
		Hit(50);
		Assert.Equal("  4 %", Text("HPText"));
		Wait(11);
		Assert.InRange(player.HP, 7, 11);
		Assert.Matches(@"^  [789] %$", Text("HPText"));
		Hit(player.HP);
		Assert.Equal("  0 %", Text("HPText"));
		Hit(1.5f);
		Assert.Equal("--- %", Text("HPText"));
		Assert.Contains("You Are Dead", Log);
	}

	[Fact] // Gun: the chambered round still fires after the magazine; a pull on an empty gun hits nothing; reload refills the magazine only.
	public void EmptyGunAndReload () {
		WeaponRack.priWep = 6;
		Match();
		Look(0, 40);
		Host.MouseDown(0);
		for (int i = 0; i < 150 && Text("AmmoText") != "0"; i++) Host.Step(1);
		Host.MouseUp(0); Host.Step(1);
		Assert.NotNull(Find("Sparks(Clone)"));
		Wait(1.1f);
		Host.MouseDown(0); Host.Step(1); Host.MouseUp(0); Host.Step(1);
		Assert.Null(Find("Sparks(Clone)"));
		Assert.Equal("0", Text("AmmoText"));
		Key("r");
		Wait(1.6f);
		Assert.Equal("12", Text("AmmoText"));
		Host.MouseDown(0); Host.Step(1); Host.MouseUp(0); Host.Step(1);
		Assert.NotNull(Find("Sparks(Clone)"));
		Assert.Equal("11", Text("AmmoText"));
	}

	[Fact] // DampingChild: the gun's roll follows the yaw gap but stays within 15 degrees either side.
	public void GunRollIsClamped () {
		Match();
		var gun = Find("AK-47M").transform;
		Look(30, 0);
		Assert.Equal(345, gun.localEulerAngles.z, 2);
		Wait(1);
		Look(-30, 0);
		Assert.Equal(15, gun.localEulerAngles.z, 2);
		Wait(1);
		Look(4, 0);
		Assert.InRange(gun.localEulerAngles.z, 350, 359);
	}

	[Fact] // Spawner: an interval of zero spawns nothing until it is set again.
	public void ZeroIntervalSpawnsNothing () {
		Host.LoadLevel(Scenes.Others);
		var spawner = Get<Spawner>("MeleeSpawner");
		spawner.interval = 0;
		Host.Step(30);
		Assert.Null(Find("Melee(Clone)"));
		spawner.interval = 5;
		Host.Step(3);
		Assert.NotNull(Find("Melee(Clone)"));
	}

	[Fact] // ToAwakeTimer: a soldier index of zero leaves the soldier's own index; another overrides it.
	public void ZeroSoldierIndexKeepsTheSoldiers () {
		Load(Scenes.Stages[0]);
		Host.Press("2 vs 2"); Host.Press("5 Kill");
		var sk = Object.FindObjectsOfType(typeof(ScoreKeeper)).Cast<ScoreKeeper>().Single();
		Get<ToAwakeTimer>("Timer A1").soldierIndex = 0;
		foreach (var bot in Bots(sk)) bot.GetComponent<NavFollowSoldier3>().soldierIndex = 9;
		Wait(2);
		Assert.Equal(new[] { 9, 2, 3 }, Bots(sk).Select(b => b.GetComponent<DamageReciever>().soldierIndex));
	}
}
