// The components no stage uses, in SceneOthers (and the stage where one lives).
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherSceneTests : Play {
	static float Angle (Vector3 a, Vector3 b) => (float)System.Math.Acos(Mathf.Clamp(Vector3.Dot(a.normalized, b.normalized), -1, 1)) * 57.29578f;
	static int Count (string name) => Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == name);

	[Fact] // the melee enemy runs to the player and strikes; HP and blood follow; "You Are Dead" below zero.
	public void MeleeEnemyStrikesThePlayer () {
		Load(Scenes.Others);
		var player = Get<PlayerDamageReciever>("Player");
		float hp = 100;
		for (int i = 0; i < 240 && !Log.Contains("Attacked"); i++) { hp = player.HP; Host.Step(1); }
		Assert.Equal(26, hp - player.HP, 1);
		Host.Step(2);
		Assert.True(Get<GUITexture>("Blood").color.a > 0);
		for (int i = 0; i < 450 && player.HP >= 0; i++) Host.Step(1);
		Assert.Contains("You Are Dead", Log);
	}

	[Fact] // HP regrows once, at its rate, a pause after the latest hit, however many hits came before.
	public void PlayerRegrowsAPauseAfterTheLatestHit () {
		Host.LoadLevel(Scenes.Others);
		foreach (var s in Object.FindObjectsOfType(typeof(Spawner))) ((Spawner)s).interval = 0;
		Host.Step(2);
		var player = Get<PlayerDamageReciever>("Player");
		player.gameObject.SendMessage("ApplyDamage", 10f);
		Wait(5);
		player.gameObject.SendMessage("ApplyDamage", 10f);
		Wait(6);
		Assert.Equal(80, player.HP);
		Wait(6);
		Assert.InRange(player.HP, 83, 92);
	}

	[Fact] // the gun soldiers close in and fire at the player: one by its tag, one at the nearest "EnemyPos".
	public void GunSoldiersCloseInAndFire () {
		Load(Scenes.Others);
		Wait(3.5f);
		var s1 = Get<NavFollowSoldier>("Soldier(Clone)");
		var s2 = Get<NavFollowSoldier2>("Soldier2(Clone)");
		Assert.Equal((true, true), (s1.canFire, s2.canFire));
		Assert.Equal(Find("Player").transform, s1.target);
		Assert.Equal(Find("PlayerPos").transform, s2.target);
		Assert.True(s1.GetComponent<AudioSource>().plays > 0 && s2.GetComponent<AudioSource>().plays > 0);
		Assert.True((s1.transform.position - s1.target.position).magnitude < 8);
		Assert.True(Get<PlayerDamageReciever>("Player").HP < 100);
	}

	[Fact] // while its fire clip plays, the second soldier keeps its target though another comes nearer; then it takes the nearest.
	public void SoldierKeepsItsTargetWhileTheFireClipPlays () {
		Load(Scenes.Others);
		var s2 = Get<NavFollowSoldier2>("Soldier2(Clone)");
		for (int i = 0; i < 300 && !s2.animation.IsPlaying("fire"); i++) Host.Step(1);
		var decoy = new GameObject("Decoy") { tag = "EnemyPos" };
		decoy.transform.position = s2.transform.position + s2.transform.forward;
		s2.ScanForTarget();
		Assert.Equal(Find("PlayerPos").transform, s2.target);
		Wait(1.1f);
		s2.ScanForTarget();
		Assert.Equal(decoy.transform, s2.target);
	}

	[Fact] // the zombie turns to the player within chase range, walks at it, and stops close by.
	public void ZombieWalksToThePlayerAndStops () {
		Load(Scenes.Others);
		var zombie = Find("Zombie(Clone)").transform;
		float start = zombie.position.magnitude;
		Wait(1);
		Assert.True(Angle(zombie.forward, -zombie.position) < 20);
		Assert.True(zombie.position.magnitude < start - 1);
		Wait(3);
		Vector3 stop = zombie.position;
		Assert.True(stop.magnitude < 3);
		Wait(1);
		Assert.Equal(stop, zombie.position);
		Find("Player").transform.position = new Vector3(0, 0, 8);
		Wait(1);
		Assert.True((zombie.position - stop).magnitude > 1);
	}

	[Fact] // Spawner copies every interval; KillTimer removes gunfire reports; ToAwakeTimer wakes its soldier and goes.
	public void TimersSpawnRemoveAndWake () {
		Load(Scenes.Others);
		Assert.Equal(1, Count("Melee(Clone)"));
		Wait(19.5f);
		Assert.Equal(1, Count("Melee(Clone)"));
		Wait(0.6f);
		Assert.Equal(2, Count("Melee(Clone)"));
		var sk = Match();
		Fire();
		Assert.Equal(1, Count("SoundReport(Clone)"));
		Assert.NotNull(Find("Timer B1"));
		Wait(1.1f);
		Assert.Equal(0, Count("SoundReport(Clone)"));
		Assert.Null(Find("Timer B1"));
		Assert.Null(sk.BTeamMates[0].parent);
		Assert.True(sk.BTeamMates[0].gameObject.activeInHierarchy);
	}

	[Fact] // the camera rig follows damped and Shake jolts it; Shake shakes for a while; the gun sways; BillBoard; PositionSet.
	public void CameraAndBodyEffects () {
		Load(Scenes.Others);
		var rig = Find("CameraRig").transform;
		Wait(0.5f);
		Assert.InRange(Angle(rig.forward, Vector3.forward), 10, 44);
		Vector3 before = rig.forward;
		Find("CameraRig").SendMessage("Shake", 0.5f);
		Host.Step(1);
		Assert.True(Angle(rig.forward, before) > 5);
		var cam = Find("Main Camera").transform;
		Assert.NotEqual(Vector3.zero, cam.localPosition);
		Wait(2.1f);
		Vector3 still = cam.localPosition;
		Host.Step(3);
		Assert.Equal(still, cam.localPosition);
		var sign = Find("Sign").transform;
		Vector3 toCam = cam.position - sign.position;
		toCam.y = 0;
		Assert.True(Angle(sign.forward, toCam) < 1);
		Assert.Equal((Vector3.zero, true), (Find("PositionSet").transform.position, Find("PositionSet").transform.parent == null));
		Match();
		var weaponsBase = Find("WeaponsBase").transform;
		Look(30, 0);
		Assert.InRange(Mathf.DeltaAngle(weaponsBase.eulerAngles.y, 30), 5, 25);
		Wait(1);
		Assert.Equal(0, Mathf.DeltaAngle(weaponsBase.eulerAngles.y, 30), 0);
	}

	[Fact] // the RotateForFPS variants turn right-half drags into deltaPos; Tester and Tester2 show theirs; Tester sets the time scale.
	public void TouchLookVariantsAndOverlays () {
		Load(Scenes.Others);
		var spinner = Find("Spinner").transform;
		Host.TouchDown(0, new Vector2(1000, 360)); Host.Step(1);
		Host.TouchMove(0, new Vector2(1010, 364)); Host.Step(1);
		Assert.True(Get<RotateForFPS>("Player").deltaPos == new Vector2(10, 4) * 20 / 30f);
		Vector2 third = Get<RotateForFPS3>("Player").deltaPos;
		Assert.True(Get<RotateForFPS2>("Player").deltaPos.x > 0);
		Assert.Contains("Label: touchCount : 1", Host.Drawn);
		Assert.Contains("Label: Rotate4FPS2.targetId : 0", Host.Drawn);
		Assert.Contains("Label: Spinner (Tester2)", Host.Drawn);
		Assert.NotEqual(0, spinner.eulerAngles.y);
		Host.TouchUp(0); Host.Step(1);
		Host.TouchDown(0, new Vector2(300, 360)); Host.Step(1);
		Host.TouchMove(0, new Vector2(310, 364)); Host.Step(1);
		Assert.Equal(Vector2.zero, Get<RotateForFPS>("Player").deltaPos);
		Assert.Contains("Label: Rotate4FPS2.targetId : -1", Host.Drawn);
		Host.TouchUp(0);
		Get<Tester>("Tester").timeMultiple = 0.5f;
		Host.Step(1);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(new Vector2(150, 60), third);
		// A finger put down first on the left is lifted while the right one stays and then moves.
		Host.TouchDown(0, new Vector2(300, 360)); Host.TouchDown(1, new Vector2(1000, 360)); Host.Step(1);
		Host.TouchUp(0); Host.Step(1);
		Host.TouchMove(1, new Vector2(1010, 364)); Host.Step(1);
		Assert.True(Get<RotateForFPS2>("Player").deltaPos.x > 0);
		Assert.Equal(new Vector2(150, 60), Get<RotateForFPS3>("Player").deltaPos);
		Host.TouchUp(1); Host.Step(1);
	}
}
