// The stage scenes, a match played by touches, keys and the mouse.
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : Play {
	[Fact] // each mode button starts its own match prefab.
	public void GameModeButtonsStartTheirMatch () {
		foreach (var (button, n, match) in new[] { ("1 vs 1", 1, "TDM 1 vs 1"), ("2 vs 2", 1, "TDM 2 vs 2"), ("3 vs 3", 1, "TDM 3 vs 3"), ("4 vs 4 RequireHighSpecs", 1, "TDM 4 vs 4"),
				("1 vs 1", 2, "KillStreak 1 vs 1"), ("1 vs 2", 1, "KillStreak 1 vs 2"), ("1 vs 3", 1, "KillStreak 1 vs 3"), ("1 vs 4", 1, "KillStreak 1 vs 4") }) {
			Load(Scenes.Stages[1]);
			Assert.Contains("Box: -- Game Mode --", Host.Drawn);
			Assert.True(Host.Press(button, n));
			Host.Step(1);
			Assert.NotNull(Find(match + "(Clone)"));
			Assert.Contains("Box: -- Game Ruels --", Host.Drawn);
			Assert.DoesNotContain("Box: -- Game Mode --", Host.Drawn);
		}
	}

	[Fact] // the points set the target and wake the match; soldiers wake after their timers.
	public void PointsToWinWakeTheMatch () {
		var sk = Match("2 vs 2", 1, "10 Kill");
		Assert.Equal(10, sk.pointsToWin);
		Assert.NotNull(Find("Player"));
		Assert.DoesNotContain("Box: -- Game Ruels --", Host.Drawn);
		Assert.Null(Find("Soldier B2"));
		Wait(1);
		Assert.NotNull(Find("Soldier B2"));
		Assert.Null(Find("Soldier A1"));
		Wait(0.5f);
		Assert.Equal(new[] { 1, 3 }, new[] { "Soldier A1", "Soldier B3" }.Select(n => Get<DamageReciever>(n).soldierIndex));
	}

	[Fact] // a shot hits with range falloff and the part's multiplier, uses ammo, leaves blood or sparks; reload refills.
	public void ShootingDamagesUsesAmmoAndReloads () {
		WeaponRack.priWep = 5;
		var sk = Match();
		Assert.Equal("6", Text("AmmoText"));
		var bot = ShootBot(sk);
		float h = (Find("Blood(Clone)").transform.position - Find("Main Camera").transform.position).magnitude;
		Assert.Equal(100 - 150 * (500 - h / 2) / 500 * 1.2f, bot.HP, 2);
		Assert.Equal("5", Text("AmmoText"));
		Look(0, 40);
		Wait(1.5f);
		Fire();
		Assert.NotNull(Find("Sparks(Clone)"));
		Assert.Equal("4", Text("AmmoText"));
		Hold("ReloadButton", 1);
		Wait(3.6f);
		Assert.Equal("6", Text("AmmoText"));
	}

	[Fact] // the ammo box and E flip through primary, secondary and tertiary.
	public void WeaponChangeFlipsToTheNextGun () {
		Match();
		Assert.Equal("31", Text("AmmoText"));
		Hold("AmmoBox", 1);
		Wait(1);
		Assert.Equal(("13", 28f), (Text("AmmoText"), Gunner.damage));
		Assert.Null(Find("AK-47M"));
		Key("e");
		Wait(1);
		Assert.Equal(("-", true), (Text("AmmoText"), Gunner.knife));
		Key("e");
		Wait(1);
		Assert.NotNull(Find("AK-47M"));
		Assert.Equal("31", Text("AmmoText"));
	}

	[Fact] // ADS zooms, slows walking, lowers sensitivity, stops the bob; right mouse undoes it.
	public void AdsZoomsAndSlows () {
		Match();
		var cam = Get<Camera>("Main Camera");
		var walk = Get<WalkSound>("Player");
		Hold("ADSButton", 1);
		Wait(0.5f);
		Assert.Equal((45f, 2f, 0f, 9f), (cam.fieldOfView, Get<FirstPersonControl2>("Player").forwardSpeed, walk.bobbingAmount, Get<FPSTouchPad>("TouchPad").sensitivity));
		Host.MouseDown(1); Host.MouseUp(1); Host.Step(2);
		Wait(0.5f);
		Assert.Equal((60f, 5f, 0.2f, 22.5f), (cam.fieldOfView, Get<FirstPersonControl2>("Player").forwardSpeed, walk.bobbingAmount, Get<FPSTouchPad>("TouchPad").sensitivity));
	}

	[Fact] // holding dash or left shift walks fast with the dash bob and pose; letting go restores.
	public void DashWhileHeld () {
		Match();
		var control = Get<FirstPersonControl2>("Player");
		var weaponsBase = Find("WeaponsBase").transform;
		Host.TouchDown(1, Centre("DashButton"));
		Wait(1);
		Assert.Equal((12f, 0.6f), (control.forwardSpeed, Get<WalkSound>("Player").bobbingSpeed));
		Assert.True((weaponsBase.localPosition - new Vector3(0.02586222f, 0.1259203f, -0.07663918f)).magnitude < 0.01f);
		Host.TouchUp(1); Host.Step(1);
		Assert.Equal((5f, 0.18f), (control.forwardSpeed, Get<WalkSound>("Player").bobbingSpeed));
		Host.KeyDown("left shift"); Host.Step(1);
		Assert.Equal(12f, control.forwardSpeed);
		Host.KeyUp("left shift"); Host.Step(1);
		Assert.Equal(5f, control.forwardSpeed);
		// Dash held while aiming leaves ADS once: the field of view comes back to 60 a step a frame.
		var cam = Get<Camera>("Main Camera");
		Hold("ADSButton", 1);
		Wait(0.5f);
		Host.TouchDown(1, Centre("DashButton")); Host.Step(3);
		Assert.Equal(50f, cam.fieldOfView);
		Wait(1);
		Assert.Equal((60f, false), (cam.fieldOfView, Gunner.ADS));
		Host.TouchUp(1); Host.Step(1);
	}

	[Fact] // aiming beside an enemy within 40 units locks on; the marker moves and the shot turns to it at lock-on damage.
	public void AimAssistLocksOnAndTurnsTheShot () {
		WeaponRack.priWep = 5;
		var sk = Match();
		Wait(3.3f);
		Look(2.4f, 0);
		Assert.True(Find("ReticleMarker").GetComponent<Renderer>().enabled);
		Assert.NotEqual(new Vector3(0, 0, 1), Find("TargetMarker").transform.localPosition);
		Fire();
		Assert.InRange(100 - Bot(sk).HP, 87f, 88.5f);
	}

	[Fact] // a right-half drag turns, the joystick walks with bob and steps, the mouse and keys work in debug mode.
	public void LookAndMove () {
		string errors = "";
		Host.LogError = e => errors += e;
		Match();
		Assert.DoesNotContain("FPSTouchPad", errors);
		var body = Find("Player").transform;
		Host.TouchDown(0, new Vector2(1000, 360)); Host.Step(1);
		for (int i = 1; i <= 3; i++) { Host.TouchMove(0, new Vector2(1000 + 20 * i, 360)); Host.Step(1); }
		Host.TouchUp(0); Host.Step(1);
		Assert.InRange(body.eulerAngles.y, 1f, 90f);
		body.eulerAngles = Vector3.zero;
		float z = body.position.z, bob = 0;
		Vector2 stick = Centre("MoveJoystick");
		Host.TouchDown(1, stick); Host.Step(1);
		Host.TouchMove(1, new Vector2(stick.x, stick.y + 200));
		for (int i = 0; i < 30; i++) { Host.Step(1); bob = Mathf.Max(bob, Mathf.Abs(Find("Main Camera").transform.localPosition.y - 0.6f)); }
		Host.TouchUp(1); Host.Step(1);
		Assert.InRange(body.position.z - z, 4.5f, 5.1f);
		Assert.True(bob > 0.05f);
		Assert.True(body.GetComponent<AudioSource>().plays > 0);
		z = body.position.z;
		Host.SetAxis("Vertical", 1); Host.Step(15); Host.SetAxis("Vertical", 0); Host.Step(1);
		Assert.InRange(body.position.z - z, 2.4f, 2.6f);
		Look(90, 0);
		Assert.InRange(body.eulerAngles.y, 89f, 91f);
	}

	[Fact] // bot fire lowers HP after protection; death shows "--- %", drops the camera, a kill cam follows, B scores, a respawn; kill-streak mode ends.
	public void PlayerIsHitDiesAndRespawns () {
		var sk = Match(damage: 20);
		for (int i = 0; i < 300 && Text("HPText") == "100 %"; i++) Host.Step(1);
		Host.Step(1);
		Assert.Matches(@"^ +\d\d? %$", Text("HPText"));
		Assert.True(Get<GUITexture>("VignetteTex").color.a > 0 && Get<GUITexture>("BloodTex").color.a > 0);
		for (int i = 0; i < 150 && !Log.Contains("You Are Dead"); i++) Host.Step(1);
		Assert.Equal("--- %", Text("HPText"));
		Assert.True(Find("Main Camera").GetComponent<Rigidbody>().forces > 0);
		Wait(2.7f);
		Assert.Equal(Bot(sk).targettingPos.transform, Find("KillCam(Clone)").GetComponent<SmoothFollow>().target);
		Assert.Equal(1, sk.BTeamPoints);
		Wait(3.2f);
		Assert.NotNull(Find("PlayerSet(Clone)"));
		Assert.Equal("100 %", Text("HPText"));
		Match("1 vs 1", 2, damage: 20);
		for (int i = 0; i < 450 && !Host.Drawn.Contains("Box: -- Game Over --"); i++) Host.Step(1);
		Assert.Contains("Box: -- Game Over --", Host.Drawn);
	}

	[Fact] // a bot finds the player by tag and fires; out of range it chases, then stops and fires again.
	public void BotFindsChasesAndFires () {
		var sk = Match(damage: 8);
		Vector2 stick = Centre("MoveJoystick");
		Host.TouchDown(1, stick); Host.Step(1);
		Host.TouchMove(1, new Vector2(stick.x, stick.y - 200));
		Wait(1.7f);
		Host.TouchUp(1);
		var bot = sk.BTeamMates[0].GetComponent<NavFollowSoldier3>();
		Wait(1);
		Assert.True(bot.canFire);
		Assert.Equal("AllyPos", bot.target.tag);
		for (int i = 0; i < 300 && bot.transform.position.z > 11; i++) Host.Step(1);
		Assert.False(bot.canFire);
		for (int i = 0; i < 60 && !bot.canFire; i++) Host.Step(1);
		Assert.InRange((bot.target.position - bot.transform.position).magnitude, 20, 31.7f);
		Assert.NotEqual("100 %", Text("HPText"));
	}

	[Fact] // a killed bot goes ragdoll, the kill and death are scored, then it respawns at its team's spawn, reset.
	public void BotDiesScoresAndRespawns () {
		WeaponRack.priWep = 5;
		var sk = Match();
		var bot = ShootBot(sk);
		Assert.True(bot.ragdollColliders.All(r => r.GetComponent<Collider>().enabled && !r.GetComponent<Rigidbody>().isKinematic));
		Host.KeyDown("tab"); Host.Step(1);
		Assert.Contains("Label: [A0] : 1 / 0", Host.Drawn);
		Assert.Contains("Label: [B3] : 0 / 1", Host.Drawn);
		Host.KeyUp("tab");
		Wait(3.05f);
		Assert.Equal(12, bot.transform.position.z, 1);
		Wait(1);
		Assert.Equal(100, bot.HP);
		Assert.True(bot.ragdollColliders.All(r => !r.GetComponent<Collider>().enabled) && bot.dmgColliders.All(d => d.GetComponent<Collider>().enabled));
	}

	[Fact] // the fifth kill ends the match; Main Menu saves the results and loads the menu; kill-streak mode saves its own.
	public void MatchEndSavesResults () {
		WeaponRack.priWep = 5;
		var sk = Match();
		for (int i = 0; i < 4; i++) Find("ScoreKeeper").SendMessage("BTeamDead", new[] { 0, 1 });
		ShootBot(sk);
		Assert.NotNull(Find("StageCam"));
		foreach (var line in new[] { "Box: -- Game Over --", "Box: YOUR TEAM WON!", "Label: Team A : 5 | Label: Team B : 0", "Label: [A0] : 5 / 0 | Label: [B3] : 0 / 5" })
			Assert.Contains(line, Host.Drawn);
		Assert.True(Host.Press("Main Menu"));
		Assert.Equal(Scenes.Menu, Host.LoadedLevel);
		Assert.Equal(new[] { 1, 0, 5, 0, 5, 0 }, new[] { "Win", "Lose", "Kill", "Death", "AllTimeKill", "AllTimeDeath" }.Select(PlayerPrefs.GetInt));
		Match("1 vs 1", 2);
		for (int i = 0; i < 2; i++) Find("ScoreKeeper").SendMessage("BTeamDead", new[] { 0, 1 });
		Find("ScoreKeeper").SendMessage("PlayerDead", 1);
		Host.Step(1);
		Assert.Contains("Label: Kill : 2", Host.Drawn);
		Assert.True(Host.Press("Main Menu"));
		Assert.Equal(new[] { 2, 1, 7 }, new[] { "KillStreak", "Death", "AllTimeKill" }.Select(PlayerPrefs.GetInt));
	}

	[Fact] // holding the score button or Tab shows the score board.
	public void ScoreBoardWhileHeld () {
		Match();
		Host.TouchDown(1, Centre("ScoreBoardButton")); Host.Step(2);
		Assert.Contains("Box: -- Score Board --", Host.Drawn);
		Assert.Contains("Box: Points To Win : 5", Host.Drawn);
		Host.TouchUp(1); Host.Step(1);
		Assert.DoesNotContain("Box: -- Score Board --", Host.Drawn);
		Host.KeyDown("tab"); Host.Step(1);
		Assert.Contains("Box: -- Score Board --", Host.Drawn);
		Host.KeyUp("tab"); Host.Step(1);
		Assert.DoesNotContain("Box: -- Score Board --", Host.Drawn);
	}

	[Fact] // pause stops time; the aim settings set there are saved for the next start; Resume goes on.
	public void PauseSavesAimSettings () {
		Match();
		Tap(Centre("PauseButton"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Box: -- Pause --", Host.Drawn);
		Assert.True(Host.Press("Aim Smoothing : True"));
		Assert.True(Host.SetSlider(1, 1.5f));
		Assert.True(Host.Press("Resume"));
		Assert.Equal(1, Time.timeScale);
		Host.Step(1);
		Assert.DoesNotContain("Box: -- Pause --", Host.Drawn);
		WeaponRack.adjustSensi = 1; WeaponRack.aimSmoothing = true;
		Menu();
		Assert.Equal((1.5f, false), (WeaponRack.adjustSensi, WeaponRack.aimSmoothing));
	}
}
