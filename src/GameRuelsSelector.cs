/*
 * Shows the points-to-win menu. A button writes its kill target into the ScoreKeeper on the first
 * entry of awakeObjs, then GameStart activates every listed object and removes this menu.
 */
using UnityEngine;

public class GameRuelsSelector : MonoBehaviour {
	public GUISkin customSkin;
	public GameObject[] awakeObjs;
 	void OnGUI(){
	 GUI.skin = customSkin;
	 float width = Screen.width * .95f;
     float height = Screen.height * .95f;
     float wP = Screen.width * .05f;
     float hP = Screen.height * .1f;
     GUI.skin.box.fontSize = (int)(Screen.width * .05f);
     GUI.skin.label.fontSize = (int)(Screen.width * .05f);
	 GUI.skin.button.fontSize = (int)(Screen.width * .05f);
   
     int h = Screen.height;
     GUI.Box(new Rect(Screen.width/2 - width/2,Screen.height/2 - height/2, width, height),"-- Game Ruels --");
     // Uses the same centered 95% panel as the mode menu. Each of the three rows holds two buttons
     // sized to half the inner width and h/7 tall.
     GUILayout.BeginArea(new Rect(Screen.width/2 - width/2 + wP, Screen.height/2 - height/2 + hP*1.5f, width - wP*2, height - hP*2));
	 GUILayout.Box("Points To Win");
	 GUILayout.Label(string.Empty);
	 GUILayout.BeginHorizontal();
     // The target is written before GameStart activates the objects, so it is already set when
     // they start running. awakeObjs[0] must carry a ScoreKeeper.
     if(GUILayout.Button("5 Kill",GUILayout.Height(h/7),GUILayout.Width((width-wP*2)/2.025f))){
		((ScoreKeeper)awakeObjs[0].GetComponent(typeof(ScoreKeeper))).pointsToWin = 5;
		GameStart();
     }
	 if(GUILayout.Button("10 Kill",GUILayout.Height(h/7),GUILayout.Width((width-wP*2)/2.025f))){
 		((ScoreKeeper)awakeObjs[0].GetComponent(typeof(ScoreKeeper))).pointsToWin = 10;
		GameStart();
     }
	 GUILayout.EndHorizontal();
	 GUILayout.BeginHorizontal();
	 if(GUILayout.Button("15 Kill",GUILayout.Height(h/7),GUILayout.Width((width-wP*2)/2.025f))){
 		((ScoreKeeper)awakeObjs[0].GetComponent(typeof(ScoreKeeper))).pointsToWin = 15;
		GameStart();
     }
     if(GUILayout.Button("30 Kill",GUILayout.Height(h/7),GUILayout.Width((width-wP*2)/2.025f))){
		((ScoreKeeper)awakeObjs[0].GetComponent(typeof(ScoreKeeper))).pointsToWin = 30;
		GameStart();
     }
	 GUILayout.EndHorizontal();
	 GUILayout.BeginHorizontal();
     if(GUILayout.Button("50 Kill",GUILayout.Height(h/7),GUILayout.Width((width-wP*2)/2.025f))){
 		((ScoreKeeper)awakeObjs[0].GetComponent(typeof(ScoreKeeper))).pointsToWin = 50;
		GameStart();
     }
	 if(GUILayout.Button("100 Kill",GUILayout.Height(h/7),GUILayout.Width((width-wP*2)/2.025f))){
 		((ScoreKeeper)awakeObjs[0].GetComponent(typeof(ScoreKeeper))).pointsToWin = 100;
		GameStart();
     }
	 GUILayout.EndHorizontal();
	 GUILayout.EndArea();
 	}
 	void GameStart(){ 
		for(int i = 0; i < awakeObjs.Length; i++){
			awakeObjs[i].SetActive(true);
			// Detaching each object from this menu keeps it alive when Destroy removes the menu's
			// object together with its children.
			awakeObjs[i].transform.parent = null;
		}
		Destroy(gameObject);
	} 
}
