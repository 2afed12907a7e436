// The scene for the components no stage uses (Scenes.Others), built in code: a player body on layer 9,
// spawners of the four enemy kinds that chase and hurt it, the touch-look variants with their test
// overlays, and the camera and body effects.
using UnityEngine;
using B = Build;

public static class OtherScene {
	public static void Build () {
		// The player: tagged Player on layer 9, a box from y -2 to 2 so the enemies' level rays meet it.
		var player = B.Obj("Player", null, Vector3.zero, "Player", 9);
		B.Box(player, new Vector3(1, 4, 1));
		var blood = B.Gui("Blood", null, 0.5f, 0.5f);
		blood.color = new Color(1, 0, 0, 0);
		player.AddComponent<PlayerDamageReciever>().bloodTex = blood;
		player.AddComponent<RotateForFPS>();
		player.AddComponent<RotateForFPS2>();
		player.AddComponent<RotateForFPS3>();
		B.Obj("PlayerPos", player.transform, new Vector3(0, 1, 0), "EnemyPos");	// NavFollowSoldier2's search tag

		// The camera behind the player: the rig follows the player's turn, damped; the camera shakes for a while.
		var rig = B.Obj("CameraRig", null, new Vector3(0, 3, -8));
		var damp = rig.AddComponent<DampingCamera>();
		damp.target = player.transform;
		damp.fromRotation = Quaternion.LookRotation(new Vector3(1, 0, 1));
		var cam = B.Obj("Main Camera", rig.transform, Vector3.zero, "MainCamera");
		cam.AddComponent<Camera>().fieldOfView = 60;
		var shake = cam.AddComponent<Shake>();
		shake.shake = 1;
		shake.decreaseFactor = 0.5f;

		// The enemies, each copied by its spawner every 20 s from one frame on.
		var melee = Enemy("Melee", 1.5f);
		melee.AddComponent<NavFollow>();
		var soldier = Enemy("Soldier", 0);
		var s1 = soldier.AddComponent<NavFollowSoldier>();
		Arms(soldier, out s1.muzzle, out s1.spine);
		s1.attackRange = 8; s1.fireRate = 1;
		var soldier2 = Enemy("Soldier2", 0);
		var s2 = soldier2.AddComponent<NavFollowSoldier2>();
		Arms(soldier2, out s2.muzzle, out s2.spine);
		s2.attackRange = 8; s2.fireRate = 1; s2.searchTag = "EnemyPos";
		var bloodFx = B.Obj("BloodFX");
		bloodFx.AddComponent<KillTimer>().time = 1;
		s2.bloodPrefab = Host.Prefab(bloodFx);
		var zombie = B.Obj("Zombie");
		var z = zombie.AddComponent<Zombie>();
		z.animObj = B.Obj("ZombieModel", zombie.transform);
		z.animObj.AddComponent<Animation>();
		// Zombie blends anims[2] while chasing and anims[7] close by.
		z.anims = System.Array.ConvertAll(new[] { "idle", "walk01", "run", "headbutt", "scratchidle", "walk02", "standup", "attack" }, n => new AnimationClip { name = n });
		z.animSpeed = new float[] { 1, 1, 1, 1, 1, 1, 1, 1 };
		Spawner("MeleeSpawner", new Vector3(0, 0, 14), melee);
		Spawner("SoldierSpawner", new Vector3(-14, 0, 6), soldier);
		Spawner("Soldier2Spawner", new Vector3(14, 0, 6), soldier2);
		Spawner("ZombieSpawner", new Vector3(6, 0, -5), zombie);

		// Touch-look overlays: Tester shows RotateForFPS2 and sets the time scale; Tester2 turns its
		// object by a touch pad on the right half.
		B.Obj("Tester").AddComponent<Tester>().player = player;
		var pad = B.Gui("TouchPad", null);
		pad.gameObject.AddComponent<FPSTouchPad>().touchPad = true;
		var spinner = B.Obj("Spinner", null, new Vector3(-3, 1, 3));
		spinner.AddComponent<Tester2>().touchiPadObj = pad.gameObject;

		// A sign that faces the camera, and an object that moves itself to the origin on waking.
		B.Obj("Sign", null, new Vector3(3, 1, 3)).AddComponent<BillBoard>();
		var holder = B.Obj("Holder", null, new Vector3(5, 0, 5));
		B.Obj("PositionSet", holder.transform, new Vector3(1, 1, 1)).AddComponent<PositionSet>();
	}

	// An enemy prefab's body: a nav agent, animations and a sound; stops `stop` units from its goal.
	static GameObject Enemy (string name, float stop) {
		var go = B.Obj(name);
		var agent = go.AddComponent<NavMeshAgent>();
		agent.speed = 3.5f;
		agent.stoppingDistance = stop;
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		return go;
	}

	static void Arms (GameObject body, out GameObject muzzle, out GameObject spine) {
		spine = B.Obj("Spine", body.transform, new Vector3(0, 1.2f, 0));
		muzzle = B.Obj("Muzzle", body.transform, new Vector3(0.2f, 1.4f, 0.6f));
	}

	static void Spawner (string name, Vector3 pos, GameObject enemy) {
		var spawner = B.Obj(name, null, pos).AddComponent<Spawner>();
		spawner.spawnPrefab = Host.Prefab(enemy);
		spawner.interval = 20;
	}
}
