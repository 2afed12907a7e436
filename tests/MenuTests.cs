// The main menu scene, played by taps and GUI presses.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play {
	const string Notice = "Box: -- New version available ! --";

	[Fact] // the notice on the first three starts, Download, X, none on the fourth.
	public void UpdateNoticeShowsOnTheFirstThreeStarts () {
		Load(Scenes.Menu);
		Assert.Contains(Notice, Host.Drawn);
		Assert.True(Host.Press("Download"));
		Assert.Contains("OpenURL: market://details?id=com.example.sso", Log);
		Assert.True(Host.Press("X"));
		Host.Step(1);
		Assert.DoesNotContain(Notice, Host.Drawn);
		Load(Scenes.Menu);
		Assert.Contains(Notice, Host.Drawn);
		Load(Scenes.Menu);
		Assert.Contains(Notice, Host.Drawn);
		Load(Scenes.Menu);
		Assert.DoesNotContain(Notice, Host.Drawn);
	}

	[Fact] // TDM opens the map list; Close returns; a map and OK load its stage.
	public void MapSelectLoadsTheChosenStage () {
		Menu();
		TapObject("TDM");
		Host.Step(1);
		Assert.Contains("Box: -- Select Map --", Host.Drawn);
		foreach (var map in Scenes.StageNames) Assert.Contains("Button: " + map, Host.Drawn);
		Assert.True(Host.Press("Close"));
		Host.Step(1);
		Assert.DoesNotContain("Box: -- Select Map --", Host.Drawn);
		TapObject("TDM");
		Assert.True(Host.Press("Desert"));
		Host.Step(1);
		Assert.Contains("Texture: Desert", Host.Drawn);
		Assert.True(Host.Press("OK"));
		Assert.Equal("SceneStage3", Host.LoadedLevel);
	}

	[Fact] // a locked weapon can't be taken; OK fills the slots in order, Pre steps back; the match holds the choice.
	public void WeaponSelectFillsTheSlotsForTheNextMatch () {
		PlayerPrefs.SetInt("AllTimeKill", 30);
		Menu();
		TapObject("DM");
		Host.Press("ACR"); Host.Press("OK"); Host.Step(1);
		Assert.Contains("Texture: ACR (locked)", Host.Drawn);
		Assert.Contains("Box: Primary", Shown);
		Host.Press("M249"); Host.Press("OK"); Host.Step(1);
		Assert.Contains("Box: Secondary", Shown);
		Host.Press("Pre"); Host.Step(1);
		Assert.Contains("Box: Primary", Shown);
		Host.Press("OK"); Host.Press("Knife"); Host.Press("OK"); Host.Press("USP"); Host.Press("OK"); Host.Step(1);
		Assert.DoesNotContain("Box: -- Select Weapon --", Host.Drawn);
		Assert.Equal((3, 7, 6), (WeaponRack.priWep, WeaponRack.secWep, WeaponRack.terWep));
		Match();
		Assert.NotNull(Find("M249"));
		Assert.Equal("101", Text("AmmoText"));
	}

	[Fact] // the board's figures, and the camera gliding to it and back.
	public void StatisticsBoardShowsTheSavedFigures () {
		foreach (var (k, v) in new[] { ("AllTimeKill", 12), ("AllTimeDeath", 4), ("Kill", 7), ("Death", 3), ("Win", 3), ("Lose", 2), ("KillStreak", 6) })
			PlayerPrefs.SetInt(k, v);
		Menu();
		string Mesh (string n) => Get<TextMesh>(n).text;
		Assert.Equal(new[] { "12", "4", "2.33", "1.5", "6" }, new[] { Mesh("Kills"), Mesh("Deaths"), Mesh("K/D"), Mesh("W/L"), Mesh("KillStreak") });
		var rig = Find("CameraRig").transform;
		TapObject("Statistics");
		Wait(2.5f);
		Assert.True((rig.position - new Vector3(4.846951f, 1.588871f, -8.724937f)).magnitude < 0.1f);
		TapObject("BackButton");
		Wait(2.5f);
		Assert.True((rig.position - new Vector3(-0.3291744f, 1.380318f, -9.325521f)).magnitude < 0.1f);
	}

	[Fact] // the three store buttons and the layer-16 link open their URLs.
	public void StoreLinksOpenTheirUrls () {
		Menu();
		foreach (var b in new[] { "Falling", "DeadZone", "Dice", "MoreGames" }) TapObject(b);
		var urls = Log.Where(l => l.StartsWith("OpenURL: ")).ToArray();
		Assert.Equal(new[] { "falling", "deadzone", "dice" }.Select(n => "OpenURL: market://details?id=com.example." + n).Append("OpenURL: market://details?id=com.SolbeLix.Value"), urls);
	}

	[Fact] // the ad banner, the background fit, and WeaponRack's restored settings that outlive the menu.
	public void MenuStartRestoresAimSettingsAndKeepsTheRack () {
		PlayerPrefs.SetFloat("SquadStrike.AdjustSensi", 1.5f);
		PlayerPrefs.SetInt("SquadStrike.AimSoothing", 0);
		Menu();
		Assert.Contains("AdBannerObserver: ad banner stand-in started", Log);
		Assert.Equal(new Rect(0, 0, 1280, 800), Host.ScreenRect(Get<GUITexture>("Background")));
		Assert.Equal((1.5f, false), (WeaponRack.adjustSensi, WeaponRack.aimSmoothing));
		Load(Scenes.Stages[0]);
		Assert.Single(Object.FindObjectsOfType(typeof(WeaponRack)));
	}
}
