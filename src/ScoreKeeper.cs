/*
 * Runs a two-team match in a Unity scene. Start collects tagged waypoint, spawn and ambush objects
 * into static arrays, places each teammate on a spawn point and sizes the two on-screen buttons.
 * Deaths are reported through PlayerDead, ATeamDead or BTeamDead; each one changes the team points
 * and the per-slot SBKill and SBDeath arrays, then calls PointsChecker, which calls GameEnd once a
 * team reaches pointsToWin. Update turns touches and the Tab key into hitting1 and pause toggles,
 * and OnGUI draws the score board, the game-over panel or the pause menu from those same fields.
 * In hardcore mode the first PlayerDead ends the match.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreKeeper : MonoBehaviour
{
	/// <summary>
	/// When true, one PlayerDead call ends the match, and the GUI shows a kill count and the best
	/// kill streak instead of team scores.
	/// </summary>
	public bool hardcore = false;
	public bool gameEnded = false;
	
	public int pointsToWin = 30;
	/// <summary>
	/// Team scores rise by one for each kill of an opponent and fall by one for each team kill, so
	/// they can go negative.
	/// </summary>
	public int ATeamPoints = 0;
	public int BTeamPoints = 0;
	
	public Transform[] ATeamMates;
	public Transform[] BTeamMates;
	
	/// <summary>
	/// Indexed by slot number, the same numbers used in ATeamIndex, BTeamIndex and the killer
	/// arguments, so the arrays must be longer than the largest slot (4 by default). PlayerDead
	/// always charges the death to slot 0, and the Main Menu button reads slot 0 as the local
	/// player's totals.
	/// </summary>
	public int[] SBKill;
	public int[] SBDeath;
	
	/// <summary>
	/// Slot numbers that belong to each team. OnGUI shows at most four slots per team.
	/// </summary>
	public int[] ATeamIndex = new int[]{0,1,2};
	public int[] BTeamIndex = new int[]{3,4};
	
	/// <summary>
	/// Static and filled in Start, so other scripts can read these arrays once this component has
	/// started.
	/// </summary>
	public static GameObject[] wayPoints;
	public static GameObject[] ambushAPoints;
	public static GameObject[] ambushBPoints;
	public static GameObject[] spawnAPoints;
	public static GameObject[] spawnBPoints;
	
	public GameObject PlayerPrefab;
	
	public GUISkin customSkin;
	public GUITexture scoreBoardButton;
	public GUITexture pauseButton;
	
	public bool pause;
	/// <summary>
	/// Cleared while a PlayerDead coroutine waits to respawn, so a second death report during that
	/// wait is ignored.
	/// </summary>
	bool open = true;
	/// <summary>
	/// Records whether the current touch began on the score board button.
	/// </summary>
	bool beganHit1;
	public bool hitting1;
	
	/// <summary>
	/// Cleared by GameEnd so that no later kill report changes the scores.
	/// </summary>
	bool pointCheckerGate = true;
	
	public float wSizeW;
	public float wSizeH;
	public float bOffsetW;
	public float bOffsetH;
	
	public GameObject stageCam;
	
	float width;
	float height;
	
	void Start()
	{
		// GameObject.Find only returns active objects, so StageCam must be active when the scene
		// loads; it then stays hidden until GameEnd shows it.
		stageCam = GameObject.Find("StageCam");
		stageCam.SetActive(false);
		
		width = Screen.width;
		height = Screen.height;
		
		// Worked example for a screen height of 600: the side is 120 and y = 600 - (120 + 20 + 20
		// + 48) = 392.
		scoreBoardButton.pixelInset = new Rect(0,
				height  - (((height/5) +height/30 +height/30 +height /12.5f)),
				height/5,
				height/5);
		
		// Width is half the screen height, scaled by the fixed ratio for its height; at a height
		// of 600 this gives about 300 by 85 at y ≈ 513.6.
		pauseButton.pixelInset = new Rect(0,
		                                  height - ((height/8) + (height/52.5f)),
		                                  height/2,
		                                  (height/2)*0.2827381f);
		
		// Each tag's objects are copied into a new static array of the same length, kept in the
		// order FindGameObjectsWithTag returns them.
		GameObject[] scriptGOs = GameObject.FindGameObjectsWithTag("WayPoint");
		wayPoints = new GameObject[scriptGOs.Length];
		for (var i = 0; i < wayPoints.Length; i++)
			wayPoints[i] = scriptGOs[i];
		
		scriptGOs = GameObject.FindGameObjectsWithTag("SpawnerA");
		spawnAPoints = new GameObject[scriptGOs.Length];
		for (var i = 0; i < spawnAPoints.Length; i++)
			spawnAPoints[i] = scriptGOs[i];
		
		scriptGOs = GameObject.FindGameObjectsWithTag("SpawnerB");
		spawnBPoints = new GameObject[scriptGOs.Length];
		for (var i = 0; i < spawnBPoints.Length; i++)
			spawnBPoints[i] = scriptGOs[i];
		
		scriptGOs = GameObject.FindGameObjectsWithTag("AmbushAPoint");
		ambushAPoints = new GameObject[scriptGOs.Length];
		for (var i = 0; i < ambushAPoints.Length; i++)
			ambushAPoints[i] = scriptGOs[i];
		
		scriptGOs = GameObject.FindGameObjectsWithTag("AmbushBPoint");
		ambushBPoints = new GameObject[scriptGOs.Length];
		for (var i = 0; i < ambushBPoints.Length; i++)
			ambushBPoints[i] = scriptGOs[i];
		
		// Teammate i is placed on spawn point i, so there must be at least as many spawners as
		// teammates. Which teammate gets which spawner depends on the find order.
		for (var i = 0; i < ATeamMates.Length; i++)
			ATeamMates[i].position = spawnAPoints[i].transform.position;
		
		for (var i = 0; i < BTeamMates.Length; i++)
			BTeamMates[i].position = spawnBPoints[i].transform.position;
		
		wSizeW = Screen.width * 0.8f;
		wSizeH = Screen.height * 0.9f;
		
		bOffsetW = Screen.width * 0.02f;
		bOffsetH = Screen.height * 0.01f;
	}
	
	void Update()
	{
		// Each touch overwrites beganHit1 and hitting1. A touch that begins on the button only
		// arms beganHit1, because Began is neither Moved nor Stationary, so hitting1 is false on
		// that frame. On the next frame a Stationary touch over the button sets hitting1, and
		// Ended or Canceled clears it.
		foreach(Touch touch in Input.touches)
		{
			bool hitScoreBoard = scoreBoardButton.HitTest(touch.position);
			bool hitPause = pauseButton.HitTest(touch.position);
			
			if (touch.phase == TouchPhase.Began)
			{
				if (hitScoreBoard) beganHit1 = true; else beganHit1 = false;
				if (hitPause) Pause();
			}
			
			if (beganHit1 || hitting1)
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				if (hitScoreBoard) hitting1 = true;
			}
			else hitting1 = false;
		}
		// On keyboards, holding Tab shows the score board the same way.
		if (Input.GetKeyDown(KeyCode.Tab)) hitting1 = true;
		if (Input.GetKeyUp(KeyCode.Tab)) hitting1 = false;
	}
	
	/// <summary>
	/// Coroutine that the caller must start. killedBy is the killer's slot, and the dead player is
	/// always counted as slot 0.
	/// </summary>
	public IEnumerator PlayerDead(int killedBy)
	{
		if (hardcore) 
		{
			GameEnd();
		}
		
		else
		if (pointCheckerGate && open)
		{
			open = false;
			
			// Team kill: when the killer is on team A, A loses a point and the steps below still
			// run. The killer's net change is -1 (-2 then +1), and slot 0's death count is
			// unchanged (-1 then +1).
			for (var i=0; i < ATeamIndex.Length; i++)
			if (killedBy == ATeamIndex[i])
			{
				print ("TeamKill");
				ATeamPoints--;
				
				SBKill[killedBy] -= 2;
				SBDeath[0] -= 1;
			}
			
			// Team B gains a point for every death reported here, team kills included.
			BTeamPoints++;
			SBKill[killedBy] += 1;
			SBDeath[0] += 1;
			
			PointsChecker();
			
			// WaitForSeconds uses scaled time, so while paused (timeScale 0) the respawn waits.
			yield return new WaitForSeconds(3);
			
			// If the match ended during the wait, there is no respawn and open stays false.
			if (gameEnded) yield break;
			
			var spawn = spawnAPoints[Random.Range(0,spawnAPoints.Length)].transform;
			Instantiate(PlayerPrefab, spawn.position, spawn.rotation);
			
			yield return null;
			GameObject.Find("GUIs").transform.position = Vector3.zero;
		
			open = true;
		}
	}
	
	/// <summary>
	/// killedByIndex[0] is the killer slot and [1] is the dead slot. The team-kill arithmetic is
	/// the same as in PlayerDead, but the death goes to [1]. An array shorter than two elements
	/// throws.
	/// </summary>
	public void ATeamDead(int[] killedByIndex)
	{
		if (pointCheckerGate)
		{
			print (killedByIndex);
			
			for (var i=0; i < ATeamIndex.Length; i++)
			if (killedByIndex[0] == ATeamIndex[i])
			{
				print ("TeamKill");
				ATeamPoints--;
				
				SBKill[killedByIndex[0]]-=2;
				SBDeath[killedByIndex[1]]-=1;
			}
			
			BTeamPoints++;
			SBKill[killedByIndex[0]]+=1;
			SBDeath[killedByIndex[1]]+=1;
			
			PointsChecker();
		}
	}
	
	/// <summary>
	/// Mirror of ATeamDead for a team B death: team A gains the point, and a killer found in
	/// BTeamIndex costs team B a point.
	/// </summary>
	public void BTeamDead(int[] killedByIndex)
	{
		if (pointCheckerGate)
		{
			print (killedByIndex);
			
			for (var i=0; i < BTeamIndex.Length; i++)
			if (killedByIndex[0] == BTeamIndex[i])
			{
				print ("TeamKill");
				BTeamPoints--;
				
				SBKill[killedByIndex[0]]-=2;
				SBDeath[killedByIndex[1]]-=1;
			}
			
			ATeamPoints++;
			SBKill[killedByIndex[0]]+=1;
			SBDeath[killedByIndex[1]]+=1;
			
			PointsChecker();
		}
	}
	
	/// <summary>
	/// The comparison uses &lt;=, so reaching exactly pointsToWin ends the game.
	/// </summary>
	public void PointsChecker()
	{
		if (pointsToWin <= ATeamPoints)
		{
			print ("ATeamWIN");
			GameEnd();
		}
		
		if (pointsToWin <= BTeamPoints)
		{
			print ("BTeamWIN");
			GameEnd();
		}
	}
	
	/// <summary>
	/// Saves the sensitivity and aim smoothing settings to PlayerPrefs on every toggle. It then
	/// freezes or restores time through timeScale, and it does nothing once the game has ended.
	/// </summary>
	public void Pause()
	{
		if (!gameEnded)
		{
			PlayerPrefs.SetFloat("SquadStrike.AdjustSensi", WeaponRack.adjustSensi);
			if (WeaponRack.aimSmoothing == true)
			PlayerPrefs.SetInt("SquadStrike.AimSoothing", 1);
			else
			PlayerPrefs.SetInt("SquadStrike.AimSoothing", 0);
		
			if (!pause)
			{
				pause = true;
				Time.timeScale = 0;
			}
			else
			{
				pause = false;
				Time.timeScale = 1;
			}
		}
	}
	
	/// <summary>
	/// stageCam must have been found in Start. FindWithTag only finds an active MainCamera, so this
	/// relies on the main camera still being active.
	/// </summary>
	public void GameEnd()
	{
		pointCheckerGate = false;
		
		Destroy(GameObject.Find("Player"));
		
		GameObject.FindWithTag("MainCamera").SetActive(false);
		
		stageCam.SetActive(true);
				
		gameEnded = true;
	}
	
	public void OnGUI()
	{
		GUI.skin = customSkin;
		
		// The else below pairs with if (!hardcore), so the hardcore panel also appears only while
		// hitting1 is set and the game is neither ended nor paused.
		if (hitting1 && !gameEnded && !pause)
		if (!hardcore)
		{
			GUI.skin.box.fontSize = (int)(Screen.width*0.05f);
			GUI.skin.label.fontSize = (int)(Screen.width*0.05f);
		
			GUI.Box (new Rect(Screen.width/2 - wSizeW/2,Screen.height/2 - wSizeH/2, wSizeW, wSizeH),
			"-- Score Board --");
		
			GUILayout.BeginArea(new Rect(Screen.width/2 - wSizeW/2 + bOffsetW,
				Screen.height/2 - wSizeH/2 + bOffsetH, wSizeW - (bOffsetW*2), wSizeH - (bOffsetH)));
				GUILayout.Label(string.Empty);
				GUILayout.Box("Points To Win : "+pointsToWin);
				GUILayout.Label("Team A : "+ATeamPoints);
				if (ATeamIndex.Length > 0)
				GUILayout.Label("[A0] : "+SBKill[ATeamIndex[0]]+" / "+SBDeath[ATeamIndex[0]]);
				if (ATeamIndex.Length > 1)
				GUILayout.Label("[A1] : "+SBKill[ATeamIndex[1]]+" / "+SBDeath[ATeamIndex[1]]);
				if (ATeamIndex.Length > 2)
				GUILayout.Label("[A2] : "+SBKill[ATeamIndex[2]]+" / "+SBDeath[ATeamIndex[2]]);
				if (ATeamIndex.Length > 3)
				GUILayout.Label("[A3] : "+SBKill[ATeamIndex[3]]+" / "+SBDeath[ATeamIndex[3]]);
			GUILayout.EndArea();
		
			// The right column starts at the screen centre, while the left column starts at the
			// box's left edge.
			GUILayout.BeginArea(new Rect(Screen.width/2 + bOffsetW,
				Screen.height/2 - wSizeH/2 + bOffsetH, wSizeW - (bOffsetW*2), wSizeH - (bOffsetH)));
				GUILayout.Label(string.Empty);
				GUILayout.Label(string.Empty);
				GUILayout.Label("Team B : "+BTeamPoints);
				if (BTeamIndex.Length > 0)
				GUILayout.Label("[B3] : "+SBKill[BTeamIndex[0]]+" / "+SBDeath[BTeamIndex[0]]);
				if (BTeamIndex.Length > 1)
				GUILayout.Label("[B4] : "+SBKill[BTeamIndex[1]]+" / "+SBDeath[BTeamIndex[1]]);
				if (BTeamIndex.Length > 2)
				GUILayout.Label("[B5] : "+SBKill[BTeamIndex[2]]+" / "+SBDeath[BTeamIndex[2]]);
				if (BTeamIndex.Length > 3)
				GUILayout.Label("[B6] : "+SBKill[BTeamIndex[3]]+" / "+SBDeath[BTeamIndex[3]]);
			GUILayout.EndArea();
		}
		else
		{
			GUI.skin.box.fontSize = (int)(Screen.width*0.05f);
			GUI.skin.label.fontSize = (int)(Screen.width*0.05f);
			
			GUI.Box (new Rect(Screen.width/2 - wSizeW/2,Screen.height/2 - wSizeH/2, wSizeW, wSizeH),
			"-- Score Board --");
		
			GUILayout.BeginArea(new Rect(Screen.width/2 - wSizeW/2 + bOffsetW,
				Screen.height/2 - wSizeH/2 + (bOffsetH*1.5f), wSizeW - (bOffsetW*2), wSizeH - (bOffsetH*2)));
				// The hardcore panel shows the saved best streak and slot 0's kills in a larger
				// font.
				GUILayout.Label(string.Empty,GUILayout.Height(height/9));
				GUILayout.Box("Highest Kill Streak : "+PlayerPrefs.GetInt("KillStreak"));
				GUI.skin.label.fontSize = (int)(Screen.width*0.14f);
				GUILayout.Label("Kill : "+SBKill[ATeamIndex[0]]);
			GUILayout.EndArea();
		}
		
		if (gameEnded)
		{
			GUI.skin.button.fontSize = (int)(Screen.width*0.05f);
			GUI.skin.label.fontSize = (int)(Screen.width*0.05f);
		
			GUI.Box (new Rect(Screen.width/2 - wSizeW/2,Screen.height/2 - wSizeH/2, wSizeW, wSizeH),
			"-- Game Over --");
		
			GUILayout.BeginArea(new Rect(Screen.width/2 - wSizeW/2 + bOffsetW,
				Screen.height/2 - wSizeH/2 + (bOffsetH*1.5f), wSizeW - (bOffsetW*2), wSizeH - (bOffsetH*2)));
				GUILayout.Label(string.Empty);
		
			if (!hardcore)
			{
				// When the scores are equal, neither box is drawn.
				if (ATeamPoints > BTeamPoints) GUILayout.Box("YOUR TEAM WON!");
				if (ATeamPoints < BTeamPoints) GUILayout.Box("YOUR TEAM LOST");
				
				GUILayout.BeginHorizontal();
				GUILayout.Label("Team A : "+ATeamPoints);
				GUILayout.Label("Team B : "+BTeamPoints);
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				if (ATeamIndex.Length > 0)
				GUILayout.Label("[A0] : "+SBKill[ATeamIndex[0]]+" / "+SBDeath[ATeamIndex[0]]);
				if (BTeamIndex.Length > 0)
				GUILayout.Label("[B3] : "+SBKill[BTeamIndex[0]]+" / "+SBDeath[BTeamIndex[0]]);
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				if (ATeamIndex.Length > 1)
				GUILayout.Label("[A1] : "+SBKill[ATeamIndex[1]]+" / "+SBDeath[ATeamIndex[1]]);
				if (BTeamIndex.Length > 1)
				GUILayout.Label("[B4] : "+SBKill[BTeamIndex[1]]+" / "+SBDeath[BTeamIndex[1]]);
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				if (ATeamIndex.Length > 2)
				GUILayout.Label("[A2] : "+SBKill[ATeamIndex[2]]+" / "+SBDeath[ATeamIndex[2]]);
				if (BTeamIndex.Length > 2)
				GUILayout.Label("[B5] : "+SBKill[BTeamIndex[2]]+" / "+SBDeath[BTeamIndex[2]]);
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				if (ATeamIndex.Length > 3)
				GUILayout.Label("[A3] : "+SBKill[ATeamIndex[3]]+" / "+SBDeath[ATeamIndex[3]]);
				if (BTeamIndex.Length > 3)
				GUILayout.Label("[B6] : "+SBKill[BTeamIndex[3]]+" / "+SBDeath[BTeamIndex[3]]);
				GUILayout.EndHorizontal();
			}
			else
			{
				GUI.skin.label.fontSize = (int)(Screen.width*0.05f);
				GUILayout.Box("Highest Kill Streak : "+PlayerPrefs.GetInt("KillStreak"));
				GUI.skin.label.fontSize = (int)(Screen.width*0.1f);
				GUILayout.Label("Kill : "+SBKill[ATeamIndex[0]]);
			}
			
			// Outside hardcore, the win or loss and slot 0's kills and deaths are added to the
			// saved totals. In hardcore, KillStreak keeps the higher of its old value and
			// SBKill[0], and one death is added. Both modes update the all-time totals.
			if (GUILayout.Button("Main Menu", GUILayout.Height(height/7)))
			{
				if (!hardcore)
				{
					var wins = PlayerPrefs.GetInt("Win");
					var losses = PlayerPrefs.GetInt("Lose");
			
					if (ATeamPoints > BTeamPoints) PlayerPrefs.SetInt("Win", wins+1);
					if (ATeamPoints < BTeamPoints) PlayerPrefs.SetInt("Lose", losses+1);
				
					var k = PlayerPrefs.GetInt("Kill");
					var d = PlayerPrefs.GetInt("Death");
					
					PlayerPrefs.SetInt("Kill", (k+SBKill[0]));
					PlayerPrefs.SetInt("Death", (d+SBDeath[0]));
				}
				else
				{
				
					var ks = PlayerPrefs.GetInt("KillStreak");
					if (ks<SBKill[0]) PlayerPrefs.SetInt("KillStreak",SBKill[0]);
					
					PlayerPrefs.SetInt("Death",  PlayerPrefs.GetInt("Death")+1);
				}
				
				PlayerPrefs.SetInt("AllTimeKill",  PlayerPrefs.GetInt("AllTimeKill")+SBKill[0]);
				PlayerPrefs.SetInt("AllTimeDeath",  PlayerPrefs.GetInt("AllTimeDeath")+SBDeath[0]);
				 
				// Restores normal time so the menu scene does not load frozen if the game was
				// paused.
				Time.timeScale = 1;
				Application.LoadLevel("SceneMainMenu");
			}
			
			GUILayout.EndArea();
		}
		
		if (pause && !gameEnded)
		{
			GUI.Box (new Rect(0, 0, Screen.width, Screen.height),
			"-- Pause --");
		
			GUILayout.BeginArea(new Rect(Screen.width/2 - wSizeW/2 + bOffsetW,
				Screen.height/2 - wSizeH/2 + (bOffsetH*1.5f), wSizeW - (bOffsetW*2), wSizeH - (bOffsetH*2)));
				GUILayout.Label(string.Empty, GUILayout.Height(height/12));
				if (GUILayout.Button("Main Menu", GUILayout.Height(height/7)))
				{
					Time.timeScale = 1;
					
					PlayerPrefs.SetFloat("SquadStrike.AdjustSensi", WeaponRack.adjustSensi);
					if (WeaponRack.aimSmoothing == true)
					PlayerPrefs.SetInt("SquadStrike.AimSoothing", 1);
					else
					PlayerPrefs.SetInt("SquadStrike.AimSoothing", 0);
					
					Application.LoadLevel("SceneMainMenu");
				}
				if (GUILayout.Button("Resume", GUILayout.Height(height/7))) Pause();
				
				GUI.skin.label.fontSize = (int)(Screen.width*0.04f);
				GUI.skin.toggle.fontSize = (int)(Screen.width*0.04f);
				// The toggle and the 0 to 2 slider write straight into the WeaponRack statics.
				// They are saved to PlayerPrefs only when Pause runs or Main Menu is pressed.
				WeaponRack.aimSmoothing = GUILayout.Toggle(WeaponRack.aimSmoothing,"Aim Smoothing : "+WeaponRack.aimSmoothing, GUILayout.Height(height/12));
				GUILayout.Label("Aim Sensitivity");
				WeaponRack.adjustSensi = GUILayout.HorizontalSlider(WeaponRack.adjustSensi, 0,2, GUILayout.Height(height/12));
			GUILayout.EndArea();
		}
    }
}
