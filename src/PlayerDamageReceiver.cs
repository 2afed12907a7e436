/*
 * Manages player health: hits count only after a start-up grace period, health regenerates after a
 * quiet spell, and lost health drives the blood, vignette and text overlays. ApplyDamage lowers HP
 * and restarts the regeneration delay. Update turns HP into overlay opacity and regeneration.
 * Below zero, the Destroy coroutine runs a one-time death sequence that ends with the ScoreKeeper
 * notified and the player removed.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class PlayerDamageReceiver : MonoBehaviour
{
	public bool dead2 = false;
	public bool debug = true;
	public Transform GUIsTrans;
	public float HP = 100f;
	public float invincibleTime = 2.0f;
	bool invincible = true;
	
	public GameObject PlayerObj;
	public GameObject targettingPos;
	public GameObject mainCam;
	public GameObject weapons;
	public GameObject lockOnCam;
	public GameObject killCamPrefab;
	private float defHP;
	public float rechargeHPPerSec = 5;
	public float rechargeHPSec = 10;
	private float defRechargeHPSec;
	
	public AudioClip damageFX;
	
	public GUIText HPText;
	public GUITexture bloodTex;
	public GUITexture vignettionTex;
	public GUITexture fadeTex;
	
	private float alpha;
	private float toAlpha;
	
	private bool dead;
	
	public virtual void Awake (){
		GUIsTrans.parent = null;
		GUIsTrans.position = Vector3.zero;
	}
	
	public virtual IEnumerator Start (){
		int height = Screen.height;
		HPText.fontSize = (height/9);
		// Uses integer division: at a height of 1080 the font is 120 and the offset is (36+108+36,
		// 1080-27) = (180, 1053).
		HPText.pixelOffset = new Vector2((height/30 + height/10 + height/30), height - height/40);
		
		SetHPText();
		defHP = HP;
		defRechargeHPSec = rechargeHPSec;
		Rect r = new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
		
		bloodTex.pixelInset = r;
		vignettionTex.pixelInset = r;
		fadeTex.pixelInset = r;
		
		yield return new WaitForSeconds(invincibleTime);
		invincible = false;
	}
	
	/// <summary>
	/// dmgIndex[0] is the damage amount, and dmgIndex[1] is the attacker's soldier index.
	/// </summary>
	public virtual void ApplyDamage ( float[] dmgIndex  ){
		if(!invincible)
		{
			HP -= dmgIndex[0];
		
			float dmgTexA = 0.9f;
			Color vignetteColor = vignettionTex.color;
			vignetteColor.a = dmgTexA;
			vignettionTex.color = vignetteColor;
			
			// Any hit restarts the full wait before regeneration begins.
			rechargeHPSec = defRechargeHPSec;
			
			SetHPText();
			audio.PlayOneShot(damageFX, 1);
		
			if(HP < 0){
				StartCoroutine(Destroy((int)dmgIndex[1]));
			}
		}
	}
	
	public virtual void Update (){
		// Fraction of health lost, e.g. defHP 100 and HP 40 give 0.6, which the blood opacity
		// eases toward.
		toAlpha = (defHP - HP)/defHP;
		
		if(HP == defHP)
			return;
		alpha = Mathf.Lerp(alpha, toAlpha, Time.deltaTime*30);
		Color bloodColor = bloodTex.color;
		bloodColor.a = alpha;
		bloodTex.color = bloodColor;
		
		// Once the delay has run out, HP rises by rechargeHPPerSec per second and is clamped back
		// to defHP.
		if(rechargeHPSec < 0){
			if(HP < defHP)
				HP += rechargeHPPerSec * Time.deltaTime;
			else
				HP = defHP;
		}else{
			rechargeHPSec -= Time.deltaTime;
		}
		
		SetHPText();
		
		Color vignetteColor = vignettionTex.color;
		vignetteColor.a = Mathf.Lerp(vignettionTex.color.a, 0, Time.deltaTime);
		vignettionTex.color = vignetteColor;
	}
	
	/// <summary>
	/// Pads the number so the percent sign lines up: 100 gives "100 %", 45 gives " 45 %", 5 gives "
	/// 5 %". A negative value shows "--- %" and latches dead, which freezes the text.
	/// </summary>
	public virtual void SetHPText (){
		if(!dead){
			int showHP = (int)HP;
			if(showHP < 0){
				HPText.text = "--- %";
				dead = true;
			}else if(showHP > 99){
				HPText.text =  showHP + " %";
			}
			else{
				HPText.text =  " " + showHP + " %";
				if(showHP < 10){
					HPText.text =   "  " + showHP + " %";
				}
			}
		}
	}
	
	public virtual IEnumerator Destroy (int killedBy ){
		// dead2 keeps later lethal hits from starting a second death sequence.
		if(!dead2){
			dead2 = true;
			print("You Are Dead");
			print(killedBy);
			
			mainCam.AddComponent("BoxCollider");
			mainCam.AddComponent(typeof(Rigidbody));
			(mainCam.GetComponent(typeof(Rigidbody)) as Rigidbody).AddForce(Vector3.up * -100);
			(mainCam.GetComponent(typeof(Rigidbody)) as Rigidbody).AddRelativeTorque(Vector3.forward * -20);
			
			if(debug){
				(mainCam.GetComponent(typeof(MouseLook)) as MouseLook).enabled = false;
			}
			mainCam.transform.parent = PlayerObj.transform;
			Destroy(weapons);
			Destroy(lockOnCam);
			Destroy(targettingPos);
			
			// Opacity rises by 0.4 per second, so the fade to black takes about 2.5 seconds.
			while(fadeTex.color.a <= 1){
				Color fadeColor = fadeTex.color;
				fadeColor.a += Time.deltaTime * 0.4f;
				fadeTex.color = fadeColor;
				yield return null;
			}
			
			//send message for the kill
			GameObject[] enemys = GameObject.FindGameObjectsWithTag("EnemyPos");
			GameObject killCam = null;
			for(int i = 0; i < enemys.Length; i++){
				// The killer is found by comparing the soldierIndex on the parent of each EnemyPos
				// object.
				if((enemys[i].transform.parent.GetComponent(typeof(NavFollowSoldier3)) as NavFollowSoldier3).soldierIndex == killedBy){
					killCam = Instantiate(killCamPrefab, mainCam.transform.position, mainCam.transform.rotation) as GameObject;
					(killCam.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target = enemys[i].transform;
				}
			}
			GameObject.Find("ScoreKeeper").SendMessage("PlayerDead", killedBy);
			
			yield return new WaitForSeconds(3.0f);
			Destroy(killCam);
			Destroy(GUIsTrans.gameObject);
			Destroy(PlayerObj);
		}
	}
}
