// The main menu scene (SceneMainMenu), built in code: the camera rig with StartMenu, the tappable 3D
// buttons and store links, the statistics board, WeaponRack, the background, the ads and a store link on layer 16.
using UnityEngine;
using B = Build;

public static class MenuScene {
	public static readonly string[] Weapons = { "ACR", "AK-47M", "AS-VAL", "M249", "SPAS-12", "Tac-50", "USP", "Knife" };	// StartMenu's nowWep order
	public static readonly string[] Tappable = { "TDM", "DM", "Statistics", "BackButton", "Falling", "DeadZone", "Dice", "MoreGames" };

	public static void Build () {
		// The rig starts at the main view; StartMenu glides it to the board (position and pitch from StartMenu).
		var rig = B.Obj("CameraRig", null, new Vector3(-0.3291744f, 1.380318f, -9.325521f));
		var cam = B.Obj("Main Camera", rig.transform, Vector3.zero, "MainCamera");
		cam.AddComponent<Camera>().fieldOfView = 60;
		var menu = cam.AddComponent<StartMenu>();

		// Buttons 5 units in front of the main view: the three menu buttons above, the store links below.
		menu.TDMButton = Button("TDM", -2, 2.4f);
		menu.DMButton = Button("DM", 0, 2.4f);
		menu.StaButton = Button("Statistics", 2, 2.4f);
		Button("Falling", -2, 0);
		Button("DeadZone", 0, 0);
		Button("Dice", 2, 0);
		var more = Button("MoreGames", 3.8f, 0).gameObject;
		more.layer = 16;
		more.AddComponent<openURL>();

		// The statistics board, 5 units in front of the glide target, facing it; BackButton below the figures.
		var board = B.Obj("StatisticsBoard", null, new Vector3(4.846951f, 2.88f, -3.9f));
		board.transform.eulerAngles = new Vector3(345.1159f, 0, 0);
		var stats = board.AddComponent<Statistics>();
		stats.kill = Text("Kills", board, 1.2f);
		stats.death = Text("Deaths", board, 0.6f);
		stats.kd = Text("K/D", board, 0);
		stats.wl = Text("W/L", board, -0.6f);
		stats.killSt = Text("KillStreak", board, -1.2f);
		var back = B.Obj("BackButton", board.transform, new Vector3(0, -1.9f, 0));
		B.Box(back, new Vector3(1.2f, 0.5f, 0.2f));

		menu.stageStrs = Scenes.StageNames;
		menu.stageSce = Scenes.Stages;
		menu.stageTexs = System.Array.ConvertAll(Scenes.StageNames, B.Tex);
		menu.wepTexs = System.Array.ConvertAll(Weapons, B.Tex);
		menu.wepLockedTexs = System.Array.ConvertAll(Weapons, w => B.Tex(w + " (locked)"));
		menu.newVerTex = B.Tex("New version");
		menu.VignettingTex = B.Gui("Vignetting", null, 0.5f, 0.5f);

		B.Obj("WeaponRack").AddComponent<WeaponRack>();
		B.Obj("MainMenu").AddComponent<MainMenu>().BGTex = B.Gui("Background", null, 0.5f, 0.5f);
		B.Obj("Ads").AddComponent<CallAds>();
	}

	// A tappable box in front of the main view, x and y relative to the camera.
	static Transform Button (string name, float x, float y) {
		var go = B.Obj(name, null, new Vector3(-0.3291744f + x, 1.380318f + y - 1.2f, -4.3f));
		B.Box(go, new Vector3(1.6f, 0.8f, 0.2f));
		return go.transform;
	}

	static TextMesh Text (string name, GameObject board, float y) {
		return B.Obj(name, board.transform, new Vector3(0, y, 0)).AddComponent<TextMesh>();
	}
}
