// The scenes that the scripts load by name, each built in code by its builder.
using UnityEngine;

public static class Scenes {
	public const string Menu = "SceneMainMenu";
	public const string Others = "SceneOthers";
	public static readonly string[] Stages = { "SceneStage1", "SceneStage2", "SceneStage3", "SceneStage4" };
	public static readonly string[] StageNames = { "Harbor", "Factory", "Desert", "Village" };

	public static void Register () {
		Host.Register(Menu, MenuScene.Build);
		foreach (var stage in Stages) Host.Register(stage, StageScene.Build);
		Host.Register(Others, OtherScene.Build);
	}
}
