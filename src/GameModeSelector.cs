/*
 * Draws a full-screen menu with a team-deathmatch column on the left and a one-versus-many column
 * on the right. Each button spawns its match prefab at the origin and destroys this object, so
 * OnGUI stops running and at most one match is started from it. Sizes and fonts are recomputed
 * from the screen size on every OnGUI call.
 */
using UnityEngine;

public class GameModeSelector : MonoBehaviour {
	public GUISkin customSkin;
	public GameObject TDM1vs1;
	public GameObject TDM2vs2;
	public GameObject TDM3vs3;
	public GameObject TDM4vs4;
	public GameObject HC1vs1;
	public GameObject HC1vs2;
	public GameObject HC1vs3;
	public GameObject HC1vs4;
	
	void Awake (){
		// Restores normal time flow when the menu loads, so a time scale left at another value
		// (such as 0) does not carry over into the spawned match.
		Time.timeScale = 1;
	}
	
 	void OnGUI(){
	 GUI.skin = customSkin;
	 // The panel covers 95% of the screen and is centered. The button area is inset by wP on each
	 // side and starts 1.5*hP below the panel's top edge. On a 1000x500 screen the panel is
	 // 950x475 and wP is 50, so the inner area is 850 wide.
	 float width = Screen.width * .95f;
     float height = Screen.height * .95f;
     float wP = Screen.width * .05f;
     float hP = Screen.height * .1f;
     GUI.skin.box.fontSize = (int)(Screen.width * .05f);
     GUI.skin.label.fontSize = (int)(Screen.width * .05f);
	 GUI.skin.button.fontSize = (int)(Screen.width * .05f);
   
     int h = Screen.height;
     GUI.Box(new Rect(Screen.width/2 - width/2,Screen.height/2 - height/2, width, height),"-- Game Mode --");
     GUILayout.BeginArea(new Rect(Screen.width/2 - width/2 + wP, Screen.height/2 - height/2 + hP*1.5f, width - wP*2, height - hP));
     GUILayout.BeginHorizontal();
	 // Each column is the inner width divided by 2.025 rather than 2, which leaves room for layout
	 // spacing so two columns fit side by side: 850/2.025 is about 420.
	 GUILayout.Box("TDM",GUILayout.Width((width-wP*2)/2.025f));
	 GUILayout.Box("KillSteak",GUILayout.Width((width-wP*2)/2.025f));
	 GUILayout.EndHorizontal();
	 GUILayout.BeginHorizontal();
	 GUILayout.Label(string.Empty,GUILayout.Height(h/18),GUILayout.Width((width-wP*2)/2.025f));
	 GUILayout.Label(string.Empty,GUILayout.Height(h/18),GUILayout.Width((width-wP*2)/2.025f));
	 GUILayout.EndHorizontal(); 
	 GUILayout.BeginHorizontal();
     if(GUILayout.Button("1 vs 1",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(TDM1vs1,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 if(GUILayout.Button("1 vs 1",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(HC1vs1,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 GUILayout.EndHorizontal();
	 GUILayout.BeginHorizontal();
     if(GUILayout.Button("2 vs 2",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(TDM2vs2,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 if(GUILayout.Button("1 vs 2",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(HC1vs2,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 GUILayout.EndHorizontal();
	 GUILayout.BeginHorizontal();
     if(GUILayout.Button("3 vs 3",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(TDM3vs3,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 if(GUILayout.Button("1 vs 3",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(HC1vs3,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 GUILayout.EndHorizontal();
	 GUILayout.BeginHorizontal();
	 GUI.skin.button.fontSize = (int)(Screen.width * .02f);
     if(GUILayout.Button("4 vs 4 \r\n RequireHighSpecs",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(TDM4vs4,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 GUI.skin.button.fontSize = (int)(Screen.width * .05f);
	 if(GUILayout.Button("1 vs 4",GUILayout.Height(h/8),GUILayout.Width((width-wP*2)/2.025f))){
		Instantiate(HC1vs4,Vector3.zero,Quaternion.identity);
		Destroy(gameObject);
     }
	 GUILayout.EndHorizontal();
	 GUILayout.EndArea();
 	}
}
