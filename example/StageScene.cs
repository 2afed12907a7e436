// The four stage scenes (one builder serves all four maps): a flat ground with a few crates, the spawn,
// way and ambush points, StageCam and the GameModeSelector with its eight match prefabs. Each match
// (GameRuelsSelector) holds, inactive until its points are chosen, the ScoreKeeper, the player (body on
// layer 9, camera with Weapons and the eight guns, HUD in "GUIs") and a ToAwakeTimer per bot.
// Tags: team A's targets are "AllyPos", team B's "EnemyPos" (PlayerDamageReceiver looks the killer up
// there); bot body parts "Enemy" on layer 12; team B's lock-on boxes "LockOn" on layer 11.
using System.Collections.Generic;
using UnityEngine;
using Make = Build;

public static class StageScene {
	const string ATag = "AllyPos", BTag = "EnemyPos";

	// The prefabs a scene shares between its matches.
	class Shared { public GameObject blood, sparks, report, killCam, player; }

	// name, team A size (player included), team B size, kill-streak mode; in GameModeSelector's field order.
	static readonly (string name, int a, int b, bool hc)[] Modes = {
		("TDM 1 vs 1", 1, 1, false), ("TDM 2 vs 2", 2, 2, false), ("TDM 3 vs 3", 3, 3, false), ("TDM 4 vs 4", 4, 4, false),
		("KillStreak 1 vs 1", 1, 1, true), ("KillStreak 1 vs 2", 1, 2, true), ("KillStreak 1 vs 3", 1, 3, true), ("KillStreak 1 vs 4", 1, 4, true) };

	// The guns in StartMenu's numbering: name, fireRate, damage, recoil, range, ADS field of view, ADS speed,
	// look sensitivity in ADS, rounds a pull, magazine, reload time.
	static readonly (string name, float rate, float dmg, float recoil, float range, float fov, float adsSpeed, float sensADS, int pellets, int mag, float reload)[] Guns = {
		("ACR", 0.1f, 30, 0.4f, 120, 40, 5, 9, 1, 30, 2), ("AK-47M", 0.11f, 34, 0.6f, 100, 45, 5, 9, 1, 30, 2.2f),
		("AS-VAL", 0.07f, 24, 0.5f, 60, 45, 6, 9, 1, 20, 1.8f), ("M249", 0.08f, 30, 0.9f, 110, 45, 3, 8, 1, 100, 4.5f),
		("SPAS-12", 0.8f, 18, 3, 25, 50, 5, 10, 8, 8, 3), ("Tac-50", 1.4f, 150, 0.05f, 500, 15, 3, 3, 1, 5, 3.5f),
		("USP", 0.25f, 28, 0.4f, 50, 50, 6, 10, 1, 12, 1.5f), ("Knife", 0.5f, 100, 0, 2.5f, 60, 5, 22.5f, 1, 0, 1) };

	// A bot's bones (the ragdoll, index 10 the head, which SearchTarget looks from): name, parent bone (-1 the
	// root), position from the root's foot, size, damage multiplier of the hit box on it.
	static readonly (string name, int parent, Vector3 pos, Vector3 size, float mult)[] Bones = {
		("Pelvis", -1, new Vector3(0, 1, 0), new Vector3(0.4f, 0.3f, 0.25f), 1),
		("ThighL", 0, new Vector3(-0.12f, 0.7f, 0), new Vector3(0.16f, 0.4f, 0.16f), 0.6f),
		("CalfL", 1, new Vector3(-0.12f, 0.28f, 0), new Vector3(0.14f, 0.45f, 0.14f), 0.5f),
		("ThighR", 0, new Vector3(0.12f, 0.7f, 0), new Vector3(0.16f, 0.4f, 0.16f), 0.6f),
		("CalfR", 3, new Vector3(0.12f, 0.28f, 0), new Vector3(0.14f, 0.45f, 0.14f), 0.5f),
		("UpperArmL", 9, new Vector3(-0.3f, 1.42f, 0), new Vector3(0.14f, 0.32f, 0.14f), 0.6f),
		("ForearmL", 5, new Vector3(-0.3f, 1.12f, 0), new Vector3(0.12f, 0.3f, 0.12f), 0.5f),
		("UpperArmR", 9, new Vector3(0.3f, 1.42f, 0), new Vector3(0.14f, 0.32f, 0.14f), 0.6f),
		("ForearmR", 7, new Vector3(0.3f, 1.12f, 0), new Vector3(0.12f, 0.3f, 0.12f), 0.5f),
		("Spine", 0, new Vector3(0, 1.37f, 0), new Vector3(0.42f, 0.45f, 0.25f), 1.2f),
		("Head", 9, new Vector3(0, 1.75f, 0), new Vector3(0.24f, 0.28f, 0.24f), 2.5f) };

	static readonly Quaternion FaceB = Quaternion.Euler(0, 180, 0);

	public static void Build () {
		var ground = Make.Obj("Ground", null, new Vector3(0, -0.5f, 0));
		Make.Box(ground, new Vector3(80, 1, 80));
		foreach (var p in new[] { new Vector3(-9, 1, -2), new Vector3(9, 1, 3), new Vector3(-8, 1, 7), new Vector3(8, 1, -7) })	// clear of the spawn lanes
			Make.Box(Make.Obj("Crate", null, p), new Vector3(2, 2, 2));

		for (int i = 0; i < 4; i++) {
			float x = -4.5f + 3 * i;
			Make.Obj("SpawnA" + i, null, new Vector3(x, 0, -12), "SpawnerA");
			Make.Obj("SpawnB" + i, null, new Vector3(x, 0, 12), "SpawnerB").transform.rotation = FaceB;
		}
		for (int i = 0; i < 3; i++) {
			Make.Obj("AmbushA" + i, null, new Vector3(-6 + 6 * i, 0, -5), "AmbushAPoint");
			Make.Obj("AmbushB" + i, null, new Vector3(-6 + 6 * i, 0, 5), "AmbushBPoint").transform.rotation = FaceB;
		}
		foreach (var p in new[] { new Vector3(-10, 0, -8), new Vector3(10, 0, -8), new Vector3(-12, 0, 0), new Vector3(12, 0, 0), new Vector3(-10, 0, 8), new Vector3(10, 0, 8), new Vector3(0, 0, 0) })
			Make.Obj("WayPoint", null, p, "WayPoint");

		var stageCam = Make.Obj("StageCam", null, new Vector3(0, 18, -24));
		stageCam.AddComponent<Camera>();
		stageCam.transform.LookAt(Vector3.zero);

		var s = new Shared {
			blood = Effect("Blood", null), sparks = Effect("Sparks", null), report = Effect("SoundReport", "SoundReport"),
			killCam = Make.Obj("KillCam") };
		s.killCam.AddComponent<Camera>();
		s.killCam.AddComponent<SmoothFollow>();
		Host.Prefab(s.killCam);
		s.player = Host.Prefab(Player(null, s));

		var matches = new List<GameObject>();
		foreach (var m in Modes) matches.Add(Match(m.name, m.a, m.b, m.hc, s));
		var selector = Make.Obj("GameModeSelector").AddComponent<GameModeSelector>();
		selector.TDM1vs1 = matches[0]; selector.TDM2vs2 = matches[1]; selector.TDM3vs3 = matches[2]; selector.TDM4vs4 = matches[3];
		selector.HC1vs1 = matches[4]; selector.HC1vs2 = matches[5]; selector.HC1vs3 = matches[6]; selector.HC1vs4 = matches[7];
	}

	// Blood, sparks and gunfire reports: short-lived prefabs that KillTimer removes after a second.
	static GameObject Effect (string name, string tag) {
		var go = Make.Obj(name, null, default, tag);
		go.AddComponent<KillTimer>().time = 1;
		return Host.Prefab(go);
	}

	// One match prefab: its root holds GameRuelsSelector, whose awakeObjs (ScoreKeeper first, the player,
	// the bot timers) wait inactive under it.
	static GameObject Match (string name, int nA, int nB, bool hardcore, Shared s) {
		var root = Make.Obj(name);
		var rules = root.AddComponent<GameRuelsSelector>();
		var awake = new List<GameObject>();

		var skObj = Make.Obj("ScoreKeeper", root.transform);
		var sk = skObj.AddComponent<ScoreKeeper>();
		sk.hardcore = hardcore;
		sk.PlayerPrefab = s.player;
		sk.scoreBoardButton = Make.Gui("ScoreBoardButton", skObj.transform);
		sk.pauseButton = Make.Gui("PauseButton", skObj.transform);
		sk.SBKill = new int[nA + nB];
		sk.SBDeath = new int[nA + nB];
		sk.ATeamIndex = new int[nA];
		sk.BTeamIndex = new int[nB];
		awake.Add(skObj);

		var player = Player(root.transform, s);
		awake.Add(player);
		var aMates = new List<Transform> { player.transform };
		var bMates = new List<Transform>();
		for (int i = 0; i < nA + nB; i++) {
			bool aTeam = i < nA;
			if (aTeam) sk.ATeamIndex[i] = i; else sk.BTeamIndex[i - nA] = i;
			if (i == 0) continue;	// the player
			var timer = Make.Obj("Timer " + (aTeam ? "A" : "B") + i, root.transform);
			var bot = Bot(timer.transform, i, aTeam, s);
			var t = timer.AddComponent<ToAwakeTimer>();
			t.awakeOBJ = bot;
			t.soldierIndex = i;
			t.awakeTime = 1 + 0.5f * (aTeam ? i : i - nA);
			(aTeam ? aMates : bMates).Add(bot.transform);
			awake.Add(timer);
		}
		sk.ATeamMates = aMates.ToArray();
		sk.BTeamMates = bMates.ToArray();
		foreach (var go in awake) go.SetActive(false);
		rules.awakeObjs = awake.ToArray();
		return Host.Prefab(root);
	}

	// The player: "PlayerSet" (PlayerObj) > "Player", the body on layer 9 that bots' rays hit, with the
	// camera (MainCamera, Weapons), the lock-on camera, the target point and the HUD ("GUIs").
	static GameObject Player (Transform parent, Shared s) {
		var root = Make.Obj("PlayerSet", parent);
		var body = Make.Obj("Player", root.transform, new Vector3(0, 1, 0), null, 9);
		Make.Box(body, new Vector3(0.8f, 2, 0.8f));
		body.AddComponent<AudioSource>();
		var cam = Make.Obj("Main Camera", body.transform, new Vector3(0, 0.6f, 0), "MainCamera", 9);
		cam.AddComponent<Camera>().fieldOfView = 60;

		var aim = Make.Obj("AimAssist", cam.transform, default, null, 9);
		var assist = aim.AddComponent<AimAssist>();
		assist.tagetMarker = Make.Obj("TargetMarker", aim.transform, new Vector3(0, 0, 1)).transform;
		var reticleMarker = Make.Obj("ReticleMarker", aim.transform, new Vector3(0, 0, 1));
		reticleMarker.AddComponent<Renderer>().enabled = false;
		assist.reticleMarker = reticleMarker.transform;
		assist.perspectiveCamera = cam.camera;
		var lockCam = Make.Obj("LockOnCamera", body.transform, new Vector3(0, 0.6f, 0), null, 9);
		assist.orthographicCamera = lockCam.AddComponent<Camera>();

		var weaponCam = Make.Obj("WeaponCamera", cam.transform, default, null, 9);
		weaponCam.AddComponent<Camera>().fieldOfView = 60;
		var wBase = Make.Obj("WeaponsBase", weaponCam.transform, default, null, 9);
		var guns = new GameObject[Guns.Length];
		for (int i = 0; i < Guns.Length; i++) {
			var g = Guns[i];
			guns[i] = Make.Obj(g.name, wBase.transform, new Vector3(0.25f, -0.25f, 0.5f), null, 9);
			var gun = guns[i].AddComponent<Gun>();
			gun.knife = i == 7;
			gun.fireRate = g.rate; gun.damage = g.dmg; gun.recoil = g.recoil; gun.range = g.range;
			gun.ADSFOV = g.fov; gun.ADSSpeed = g.adsSpeed; gun.sensitivityDef = 22.5f; gun.sensitivityADS = g.sensADS;
			gun.oneShotValue = g.pellets; gun.mag = gun.magSize = g.mag; gun.chamber = gun.knife ? 0 : 1; gun.reloadTime = g.reload;
			gun.ADSPos = gun.knife ? Vector3.zero : new Vector3(-0.25f, 0.1f, 0.05f);
		}
		var damping = wBase.AddComponent<DampingChild>();
		damping.target = cam.transform;
		damping.gunTrans = guns[WeaponRack.priWep].transform;

		var targetPos = Make.Obj("TargettingPos", body.transform, new Vector3(0, 0.3f, 0), ATag, 9);

		// The HUD: positions in screen fractions; Weapons, ScoreKeeper and the rest lay out the insets.
		var guis = Make.Obj("GUIs", body.transform).transform;
		var joystickGui = Make.Gui("MoveJoystick", guis);
		float h = Screen.height;
		joystickGui.pixelInset = new Rect(h / 15, h / 15, h / 3.5f, h / 3.5f);
		var joystick = joystickGui.gameObject.AddComponent<Joystick>();
		joystickGui.gameObject.AddComponent<JoystickReSize>();
		var padGui = Make.Gui("TouchPad", guis);
		padGui.gameObject.AddComponent<FPSTouchPad>().touchPad = true;

		var weapons = cam.AddComponent<Weapons>();
		weapons.debug = true;
		weapons.touchiPadObj = padGui.gameObject;
		weapons.soundReportPrefab = s.report; weapons.sparksPrefab = s.sparks; weapons.bloodPrefab = s.blood;
		weapons.weaponsBase = wBase; weapons.weaponsCamera = weaponCam; weapons.weapons = guns;
		weapons.fireButton = Make.Gui("FireButton", guis);
		weapons.ADSBotton = Make.Gui("ADSButton", guis);
		weapons.dashButton = Make.Gui("DashButton", guis);
		weapons.reloadButton = Make.Gui("ReloadButton", guis);
		weapons.ammoTextBox = Make.Gui("AmmoBox", guis);
		weapons.changeButton = Text("AmmoText", guis, 0.78f, 0.96f);
		weapons.HPTextBox = Make.Gui("HPBox", guis);
		weapons.reticle = Make.Gui("Reticle", guis, 0.5f, 0.5f);
		assist.reticleObject = weapons.reticle.transform;
		cam.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;

		var walk = body.AddComponent<WalkSound>();
		walk.moveTouchPad = joystick;
		walk.bobbingTrans = cam.transform;
		walk.midpoint = 0.6f;
		var control = body.AddComponent<FirstPersonControl2>();
		control.moveTouchPad = joystick;
		control.forwardSpeed = control.sidestepSpeed = control.backwardSpeed = 5;
		body.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		var motor = body.AddComponent<CharacterMotor>();
		motor.movement.maxForwardSpeed = motor.movement.maxSidewaysSpeed = motor.movement.maxBackwardsSpeed = 5;
		var fps = body.AddComponent<FPS>();
		fps.cameraTrans = cam.transform;
		fps.touchiPadObj = padGui.gameObject;

		var receiver = body.AddComponent<PlayerDamageReceiver>();
		receiver.GUIsTrans = guis;
		receiver.PlayerObj = root;
		receiver.targettingPos = targetPos;
		receiver.mainCam = cam;
		receiver.weapons = weaponCam;
		receiver.lockOnCam = lockCam;
		receiver.killCamPrefab = s.killCam;
		receiver.damageFX = new AudioClip { name = "damageFX" };
		receiver.HPText = Text("HPText", guis, 0, 0);
		receiver.bloodTex = Overlay("BloodTex", guis, new Color(0.6f, 0, 0, 0));
		receiver.vignettionTex = Overlay("VignetteTex", guis, new Color(0, 0, 0, 0));
		receiver.fadeTex = Overlay("FadeTex", guis, new Color(0, 0, 0, 0));
		return root;
	}

	// A soldier of team A (ally) or B (enemy), inactive under its timer, facing the other side.
	static GameObject Bot (Transform timer, int index, bool aTeam, Shared s) {
		var bot = Make.Obj("Soldier " + (aTeam ? "A" : "B") + index, timer);
		if (!aTeam) bot.transform.rotation = FaceB;
		var agent = bot.AddComponent<NavMeshAgent>();
		agent.speed = 6;
		agent.stoppingDistance = 3;
		var anim = bot.AddComponent<Animation>();
		anim["run"].wrapMode = WrapMode.Loop;
		anim["idle"].wrapMode = WrapMode.Loop;
		anim["fire"].wrapMode = WrapMode.Once;
		bot.AddComponent<AudioSource>();
		bot.AddComponent<Rigidbody>().isKinematic = true;	// what a shot pelvis pushes (Weapons.ApplyForce on the hit's parent)

		var bones = new GameObject[Bones.Length];
		var hits = new GameObject[Bones.Length];
		for (int i = 0; i < Bones.Length; i++) {
			var b = Bones[i];
			bones[i] = Make.Obj(b.name, bot.transform, b.pos);
			Make.Box(bones[i], b.size);
			bones[i].AddComponent<Rigidbody>().isKinematic = true;
			hits[i] = Make.Obj(b.name + "Hit", bones[i].transform, default, "Enemy", 12);
			Make.Box(hits[i], b.size * 1.1f);
			var child = hits[i].AddComponent<DamageRecieverChild>();
			child.target = bot;
			child.additionalValue = b.mult;
		}
		for (int i = 0; i < Bones.Length; i++)
			if (Bones[i].parent >= 0) bones[i].transform.parent = bones[Bones[i].parent].transform;
		var spine = bones[9].transform;
		var recoil = Make.Obj("Recoil", spine, new Vector3(0.2f, 0, 0.3f));
		var muzzle = Make.Obj("Muzzle", recoil.transform, new Vector3(0, 0, 0.5f));
		var flash = Make.Obj("MuzzleFlash", muzzle.transform);
		flash.SetActive(false);
		var targetPos = Make.Obj("TargettingPos", bot.transform, new Vector3(0, 1.35f, 0), aTeam ? ATag : BTag);

		var nav = bot.AddComponent<NavFollowSoldier3>();
		nav.soldierIndex = index;
		nav.searchTag = aTeam ? BTag : ATag;
		nav.muzzle = muzzle.transform; nav.spine = spine; nav.recoilTrans = recoil.transform;
		nav.muzzleFlashObj = flash;
		nav.bloodPrefab = s.blood; nav.soundReportPrefab = s.report;
		nav.runSound = new AudioClip { name = "run" };
		nav.attackDamage = 8;
		nav.recoil = 2.5f;

		var dmg = bot.AddComponent<DamageReciever>();
		dmg.soldierIndex = index;
		dmg.ATeam = aTeam; dmg.BTeam = !aTeam;
		dmg.ragdollColliders = bones;
		dmg.defRagPos = new Vector3[bones.Length];
		dmg.defRagAng = new Vector3[bones.Length];
		dmg.dmgColliders = hits;
		dmg.muzzleFlashObj = flash;
		dmg.targettingPos = targetPos;
		if (!aTeam) {	// aim assist locks on to enemies only
			dmg.lockOnCollider = Make.Obj("LockOn", bot.transform, new Vector3(0, 1.37f, 0), "LockOn", 11);
			Make.Box(dmg.lockOnCollider, new Vector3(3, 2.6f, 3));
		}
		bot.SetActive(false);
		return bot;
	}

	static GUIText Text (string name, Transform parent, float x, float y) {
		return Make.Obj(name, parent, new Vector3(x, y, 0)).AddComponent<GUIText>();
	}

	// A full-screen overlay centred on the screen (PlayerDamageReceiver sets its inset about the centre).
	static GUITexture Overlay (string name, Transform parent, Color color) {
		var gui = Make.Gui(name, parent, 0.5f, 0.5f);
		gui.color = color;
		return gui;
	}
}
