/*
 * Drives a 3D start menu by touch and an immediate-mode GUI, with the string GUIState deciding
 * which panel OnGUI draws. Update raycasts touches onto three scene buttons and raises whichever
 * is held. A release on that same button opens stage select, opens weapon select, or starts a
 * camera-rig move. OnGUI draws the update notice, stage picker or weapon picker for the current
 * state. A chosen stage loads its scene. Chosen weapons go into WeaponRack's three slots in order.
 * The two coroutines share the moving flag, so only one camera move runs at a time.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class StartMenu:
	MonoBehaviour{
		public Font font;
		public Texture2D newVerTex;
		public int timesPlayed;
		public GUISkin customSkin;
		/// <summary>
		/// Update handles touches only while this is "None"; OnGUI also sets "UpdateNotice",
		/// "StageSelect" and "WeaponSelect".
		/// </summary>
		public string GUIState="None";
		/// <summary>
		/// stageTexs, stageStrs and stageSce are read at indexes 0 to 3 through nowStage, so each
		/// needs at least four entries.
		/// </summary>
		public Texture2D[] stageTexs;
		public string[] stageStrs;
		public string[] stageSce;
		public int nowStage=0;
		/// <summary>
		/// Both arrays are indexed by nowWep, which takes values 0 to 7, so each needs at least
		/// eight textures.
		/// </summary>
		public Texture2D[] wepTexs;
		public Texture2D[] wepLockedTexs;
		public int nowWep=0;
		/// <summary>
		/// Index into wepSlotStrs of the slot the next confirmed weapon fills; the Pre and OK
		/// buttons keep it within 0 to 2.
		/// </summary>
		public int nowWepSlot=0;
		public string[] wepSlotStrs=new string[]{"Primary","Secondary","Tertiary"};
		/// <summary>
		/// When true, OK in weapon select does nothing and the locked preview texture is drawn.
		/// </summary>
		public bool wepLocked=true;
		public float shakeSpd=0.01f;
		public float shakeA=0.01f;
		public float shakeB=0.01f;
		/// <summary>
		/// Distance a pressed button rises above its rest height.
		/// </summary>
		public float floatY=0.001f;
		public Transform TDMButton;
		public Transform DMButton;
		public Transform StaButton;
		public float TDMButtonDefY;
		public float DMButtonDefY;
		public float StaButtonDefY;
		public float TDMButtonFloatY;
		public float DMButtonFloatY;
		public float StaButtonFloatY;
		public bool hitTDM=false;
		public bool hitDM=false;
		public bool hitSta=false;
		public GUITexture VignettingTex;
		public virtual void Start(){
			int screenWidth=Screen.width;
			int screenHeight=Screen.height;
			VignettingTex.pixelInset=new Rect(-screenWidth/2,-screenHeight/2,screenWidth,screenHeight);
			// Rest heights and raised heights are captured once here, and Update eases each button
			// toward one of them every frame.
			TDMButtonDefY=TDMButton.localPosition.y;
			DMButtonDefY=DMButton.localPosition.y;
			StaButtonDefY=StaButton.localPosition.y;
			TDMButtonFloatY=TDMButton.localPosition.y+floatY;
			DMButtonFloatY=DMButton.localPosition.y+floatY;
			StaButtonFloatY=StaButton.localPosition.y+floatY;
			// The count is read before it is incremented: on a first launch GetInt returns 0,
			// timesPlayed becomes 0 and 1 is stored, so the notice in OnGUI appears on the first
			// three launches.
			timesPlayed=PlayerPrefs.GetInt("timesPlayed");
			PlayerPrefs.SetInt("timesPlayed",PlayerPrefs.GetInt("timesPlayed")+1);
		}
		/// <summary>
		/// Set for the length of either camera coroutine so that a second touch cannot start an
		/// overlapping move.
		/// </summary>
		bool moving=false;
		public virtual void Update(){
			// Touches are ignored while any panel is open, and any frame without exactly one touch
			// clears all three press flags.
			if(Input.touchCount==1&&GUIState=="None"){
				Touch t=Input.touches[0];
				// A press only marks the button or starts an action that needs no confirmation;
				// the three menu buttons act on release.
				if(t.phase==TouchPhase.Began){
					RaycastHit hit=new RaycastHit();
					Ray ray=camera.ScreenPointToRay(Input.touches[0].position);
					if(Physics.Raycast(ray,out hit)){
						if(hit.transform.name==TDMButton.name){
							hitTDM=true;
						}else if(hit.transform.name==DMButton.name){
							hitDM=true;
						}else if(hit.transform.name==StaButton.name){
							hitSta=true;
						}else if(hit.transform.name=="BackButton"&&moving==false){
							StartCoroutine(MoveToMain());
						}else if(hit.transform.name=="Falling"){
							Application.OpenURL("market://details?id=com.example.falling");
						}else if(hit.transform.name=="DeadZone"){
							Application.OpenURL("market://details?id=com.example.deadzone");
						}else if(hit.transform.name=="Dice"){
							Application.OpenURL("market://details?id=com.example.dice");
						}
					}
				}else if(t.phase==TouchPhase.Ended||t.phase==TouchPhase.Canceled){
					RaycastHit hit=new RaycastHit();
					Ray ray=camera.ScreenPointToRay(Input.touches[0].position);
					if(Physics.Raycast(ray,out hit)){
						// The release fires only if the same button received the press, so a drag
						// that ends off the button cancels it.
						if(hitTDM&&hit.transform.name==TDMButton.name){
							GUIState="StageSelect";
						}else if(hitDM&&hit.transform.name==DMButton.name){
							GUIState="WeaponSelect";
						}else if(hitSta&&hit.transform.name==StaButton.name&&moving==false){
							StartCoroutine(MoveToStatistics());
						}
					}
				}
			}else{
				hitTDM=false;
				hitDM=false;
				hitSta=false;
			}
			if(hitTDM){
				// Time.deltaTime*14 is used as the lerp fraction, which gives an eased approach:
				// at 60 fps it is about 0.23, so each frame covers roughly 23% of the remaining
				// gap.
				float y=Mathf.Lerp(TDMButton.localPosition.y,TDMButtonFloatY,Time.deltaTime*14);
				TDMButton.localPosition=new Vector3(TDMButton.localPosition.x,y,TDMButton.localPosition.z);
			}else{
				float y=Mathf.Lerp(TDMButton.localPosition.y,TDMButtonDefY,Time.deltaTime*14);
				TDMButton.localPosition=new Vector3(TDMButton.localPosition.x,y,TDMButton.localPosition.z);
			}
			if(hitDM){
				float y=Mathf.Lerp(DMButton.localPosition.y,DMButtonFloatY,Time.deltaTime*14);
				DMButton.localPosition=new Vector3(DMButton.localPosition.x,y,DMButton.localPosition.z);
			}else{
				float y=Mathf.Lerp(DMButton.localPosition.y,DMButtonDefY,Time.deltaTime*14);
				DMButton.localPosition=new Vector3(DMButton.localPosition.x,y,DMButton.localPosition.z);
			}
			if(hitSta){
				float y=Mathf.Lerp(StaButton.localPosition.y,StaButtonFloatY,Time.deltaTime*14);
				StaButton.localPosition=new Vector3(StaButton.localPosition.x,y,StaButton.localPosition.z);
			}else{
				float y=Mathf.Lerp(StaButton.localPosition.y,StaButtonDefY,Time.deltaTime*14);
				StaButton.localPosition=new Vector3(StaButton.localPosition.x,y,StaButton.localPosition.z);
			}
		}
		public virtual void OnGUI(){
			GUI.skin=customSkin;
			float areaWidth=Screen.width*0.95f;
			float areaHeight=Screen.height*0.95f;
			float areaWOffset=Screen.width*0.05f;
			float areaHOffset=Screen.height*0.1f;
			// Font sizes follow screen width, so text keeps the same proportion across
			// resolutions; an 800-pixel-wide screen gives 40-pixel box and label text.
			GUI.skin.box.fontSize=(int)(Screen.width*0.05f);
			GUI.skin.font = font;
			GUI.skin.label.fontSize=(int)(Screen.width*0.05f);
			int screenWidth=Screen.width;
			int screenHeight=Screen.height;
			// The preview width is the panel width minus a third of the screen, and the height
			// uses the 0.625 ratio that the textures use.
			float previewWidth=areaWidth-screenWidth/3;
			float previewHeight=(areaWidth-screenWidth/3)*0.625f;
			if(timesPlayed<3){
				// This state is reassigned on every GUI pass while timesPlayed is below 3, so
				// Update keeps ignoring touches until X is pressed.
				GUIState="UpdateNotice";
				GUI.skin.button.fontSize=(int)(Screen.width*0.06f);
				GUI.Box(new Rect(Screen.width/2-areaWidth/2,Screen.height/2-areaHeight/2,areaWidth,areaHeight),"-- New version available ! --");
				if(GUI.Button(new Rect(Screen.width/2-areaWidth/2,Screen.height/2-areaHeight/2+areaHeight*0.1f,areaWidth,areaHeight*0.7f),newVerTex)){
				Application.OpenURL("market://details?id=com.example.sso");
				}
				if(GUI.Button(new Rect(Screen.width/2-areaWidth/2,Screen.height/2-areaHeight/2+areaHeight*0.8f,areaWidth,areaHeight*0.2f),"Download")){
				Application.OpenURL("market://details?id=com.example.sso");
				}
				if(GUI.Button(new Rect(Screen.width/2-areaWidth/2,Screen.height/2-areaHeight/2,areaHeight*0.1f,areaHeight*0.1f),"X")){
					// Only the in-memory count changes, which hides the notice for this session;
					// the stored count is not touched.
					timesPlayed=3;
					GUIState="None";
				}
			}if(GUIState=="StageSelect"){
				GUI.Box(new Rect(Screen.width/2-areaWidth/2,Screen.height/2-areaHeight/2,areaWidth,areaHeight),"-- Select Map --");
				GUILayout.BeginArea(new Rect(Screen.width/2-areaWidth/2+areaWOffset,Screen.height/2-areaHeight/2+areaHOffset,areaWidth/3-areaWOffset*2,areaHeight-areaHOffset));
				GUI.skin.button.fontSize=(int)(Screen.width*0.03f);
				// Picking a stage only changes the preview, and nothing loads until OK is pressed.
				if(GUILayout.Button(stageStrs[0],GUILayout.Height(screenHeight/9))){
					nowStage=0;
				}
				if(GUILayout.Button(stageStrs[1],GUILayout.Height(screenHeight/9))){
					nowStage=1;
				}
				if(GUILayout.Button(stageStrs[2],GUILayout.Height(screenHeight/9))){
					nowStage=2;
				}
				if(GUILayout.Button(stageStrs[3],GUILayout.Height(screenHeight/9))){
					nowStage=3;
				}
				GUILayout.Label(string.Empty,GUILayout.Height(screenHeight/21));
				if(GUILayout.Button("OK",GUILayout.Height(screenHeight/9))){
					// Loads the scene that is paired by index with the highlighted stage name.
					Application.LoadLevel(stageSce[nowStage]);
				}if(GUILayout.Button("Close",GUILayout.Height(screenHeight/9))){
					GUIState="None";
				}
				GUILayout.EndArea();
				GUI.DrawTexture(new Rect(screenWidth*0.635f-previewWidth/2,screenHeight/2-previewHeight/2,previewWidth,previewWidth*0.625f),stageTexs[nowStage]);
			}if(GUIState=="WeaponSelect"){
				GUI.Box(new Rect(Screen.width/2-areaWidth/2,Screen.height/2-areaHeight/2,areaWidth,areaHeight),"-- Select Weapon --");
				GUILayout.BeginArea(new Rect(Screen.width/2-areaWidth/2+areaWOffset/2,Screen.height/2-areaHeight/2+areaHOffset,areaWidth-areaWOffset,areaHeight-areaHOffset));
				GUI.skin.button.fontSize=(int)(Screen.width*0.03f);
				GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("ACR",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					// Each weapon is unlocked by the stored "AllTimeKill" total, with thresholds
					// of 25, 50, 75 or 100 by button; buttons without a check are always unlocked.
					if(PlayerPrefs.GetInt("AllTimeKill")<50){
						wepLocked=true;
					}else{
						wepLocked=false;
					}
					nowWep=0;
				}
				if(GUILayout.Button("SPAS-12",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					if(PlayerPrefs.GetInt("AllTimeKill")<100){
						wepLocked=true;
					}else{
						wepLocked=false;
					}
					nowWep=4;
				}
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("AK-47M",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					wepLocked=false;
					nowWep=1;
				}
				if(GUILayout.Button("Tac-50",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					if(PlayerPrefs.GetInt("AllTimeKill")<100){
						wepLocked=true;
					}else{
						wepLocked=false;
					}
					nowWep=5;
				}
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("AS-VAL",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					if(PlayerPrefs.GetInt("AllTimeKill")<75){
						wepLocked=true;
					}else{
						wepLocked=false;
					}
					nowWep=2;
				}if(GUILayout.Button("USP",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					wepLocked=false;
					nowWep=6;
				}
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("M249",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					if(PlayerPrefs.GetInt("AllTimeKill")<25){
						wepLocked=true;
					}else{
						wepLocked=false;
					}
					nowWep=3;
				}
				if(GUILayout.Button("Knife",GUILayout.Height(screenHeight/7),GUILayout.Width(screenHeight/3.5f))){
					wepLocked=false;
					nowWep=7;
				}
				GUILayout.EndHorizontal();
				GUILayout.Label(string.Empty,GUILayout.Height(screenHeight/14));
				GUILayout.BeginHorizontal();
				if(GUILayout.Button("Pre",GUILayout.Height(screenHeight/7),GUILayout.Width((areaWidth-areaWOffset*2)/3))){
					// The slot index stays at 0 or above; OK is what moves it forward.
					if(nowWepSlot!=0)
						nowWepSlot-=1;
				}
				GUILayout.Box(wepSlotStrs[nowWepSlot],GUILayout.Height(screenHeight/7),GUILayout.Width(areaWidth/3));
				if(GUILayout.Button("OK",GUILayout.Height(screenHeight/7),GUILayout.Width((areaWidth-areaWOffset*2)/3))){
					if(wepLocked==false){
						// Slots 0 and 1 store the weapon and advance to the next slot; slot 2
						// stores the weapon, resets to slot 0 and closes the panel, so the three
						// slots are filled in order.
						if(nowWepSlot==0){
							WeaponRack.priWep=nowWep;
						}if(nowWepSlot==1){
							WeaponRack.secWep=nowWep;
						}if(nowWepSlot==2){
							WeaponRack.terWep=nowWep;

							nowWepSlot=0;
							GUIState="None";
						}else{
							nowWepSlot+=1;
						}
					}
				}
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.EndArea();
				if(wepLocked==false)
					GUI.DrawTexture(new Rect(screenWidth*0.635f-previewWidth/2.8f,screenHeight/2-previewHeight/2,previewWidth*0.9f,previewWidth*0.9f*0.625f),wepTexs[nowWep]);
				else
					GUI.DrawTexture(new Rect(screenWidth*0.635f-previewWidth/2.8f,screenHeight/2-previewHeight/2,previewWidth*0.9f,previewWidth*0.9f*0.625f),wepLockedTexs[nowWep]);
			}
		}
		public virtual IEnumerator MoveToStatistics(){
			// Holding moving for the whole loop blocks MoveToMain as well as a second call to this
			// coroutine.
			moving=true;
			Transform parTra=transform.parent;
			// The counter advances 2.5880628 per second against a limit of twice that, so the loop
			// runs for about two seconds whatever the frame rate.
			for(float i=0;i<5.1761255f;i+=Time.deltaTime*2.5880628f){
				parTra.position=new Vector3(Mathf.Lerp(parTra.position.x,4.846951f,Time.deltaTime*2.5880628f),Mathf.Lerp(parTra.position.y,1.588871f,Time.deltaTime*2.5880628f),Mathf.Lerp(parTra.position.z,-8.724937f,Time.deltaTime*2.5880628f));
				// LerpAngle takes the shorter way around 360 degrees, so a pitch near 0 turns
				// slightly back toward 345 rather than sweeping through 180.
				float f=Mathf.LerpAngle(parTra.eulerAngles.x,345.1159f,Time.deltaTime*2.5880628f);
				parTra.eulerAngles=new Vector3(f,parTra.eulerAngles.y,parTra.eulerAngles.z);
				yield return null;
			}
			print("!");
			moving=false;
		}
		public virtual IEnumerator MoveToMain(){
			moving=true;
			Transform parTra=transform.parent;
			for(float i=0;i<5.1761255f;i+=Time.deltaTime*2.5880628f){
				parTra.position=new Vector3(Mathf.Lerp(parTra.position.x,-0.3291744f,Time.deltaTime*2.5880628f),Mathf.Lerp(parTra.position.y,1.380318f,Time.deltaTime*2.5880628f),Mathf.Lerp(parTra.position.z,-9.325521f,Time.deltaTime*2.5880628f));
				// Eases the pitch back to 0 along the shortest arc, undoing the tilt that
				// MoveToStatistics applies.
				float f=Mathf.LerpAngle(parTra.eulerAngles.x,0,Time.deltaTime*2.5880628f);
				parTra.eulerAngles=new Vector3(f,parTra.eulerAngles.y,parTra.eulerAngles.z);
				yield return null;
			}
			print("!");
			moving=false;
		}
		public virtual void Main(){}
}
