/*
 * Tracks a soldier's health and regenerates it after a spell without hits. When health falls below
 * zero it turns the body into a ragdoll, reports the kill to the ScoreKeeper object, then moves
 * the soldier to a random spawn point of its team and restores it. The invincible flag gives spawn
 * protection and blocks damage while the death sequence runs.
 */
using UnityEngine;
using System.Collections;

public class DamageReciever : MonoBehaviour {
	public int soldierIndex;
	public float HP = 100;
	public float defHP;
	public float rechargeHPPerSec = 6;
	public float rechargeHPSec = 6;
	float defRechargeHPSec;
	public float invincibleTime = 2;
	bool invincible = true;
	public bool ATeam;
	public bool BTeam;
	public float remainBodyRigid = 3;
	public GameObject lockOnCollider;
	public GameObject[] dmgColliders;
	public GameObject[] ragdollColliders;
	public Vector3[] defRagPos;
	public Vector3[] defRagAng;
	public GameObject muzzleFlashObj;
	public GameObject targettingPos;
	Transform myTransform;
	void Awake (){
		myTransform = transform;
	}
	IEnumerator Start () {
		// Stores the inspector values as defaults for regeneration and respawn. defRagPos and
		// defRagAng must be at least as long as ragdollColliders.
		defHP = HP;
		defRechargeHPSec = rechargeHPSec;
		soldierIndex = ((NavFollowSoldier3)GetComponent(typeof(NavFollowSoldier3))).soldierIndex;

		for(int i = 0; i <= ragdollColliders.Length -1; i++){
			ragdollColliders[i].collider.enabled = false;
			ragdollColliders[i].rigidbody.isKinematic = true;
			ragdollColliders[i].layer = 15;
			defRagPos[i] = ragdollColliders[i].transform.localPosition;
			defRagAng[i] = ragdollColliders[i].transform.localEulerAngles;
		}
		
		// Start runs as a coroutine, so a new soldier ignores damage for invincibleTime seconds.
		yield return new WaitForSeconds (invincibleTime);
		invincible = false;
	}
	
	public void ApplyDamage(float[] dmgIndex) {
		if(!invincible){
			print(dmgIndex);
			HP -= dmgIndex[0];
			rechargeHPSec = defRechargeHPSec; 
			
			// Death needs HP strictly below zero. dmgIndex[1] carries the killer's index,
			// truncated to int. Destroy sets invincible before its first yield, so later hits
			// cannot start a second death.
			if(HP < 0){
				StartCoroutine(Destroy((int)(dmgIndex[1])));
			}
		}
	}
	
	void Update (){
		// Each hit resets the countdown. Once the countdown goes negative, HP climbs at
		// rechargeHPPerSec. With the defaults, a soldier at 40 HP waits 6 s, then needs 10 s to
		// reach 100, where HP is clamped.
		if(rechargeHPSec < 0){
			if(HP < defHP){
				HP += rechargeHPPerSec*Time.deltaTime;
			}else{
				HP = defHP;
			}
		}else{
			rechargeHPSec -= Time.deltaTime;
		}
	}
	IEnumerator Destroy(int killedBy){
		invincible = true;
		muzzleFlashObj.SetActive(false);
		int[] killedByIndex = new int[2];
		killedByIndex[0] = killedBy;
		killedByIndex[1] = soldierIndex;
		if(ATeam)GameObject.Find("ScoreKeeper").SendMessage("ATeamDead",killedByIndex);
		if(BTeam)GameObject.Find("ScoreKeeper").SendMessage("BTeamDead",killedByIndex);
		targettingPos.SetActive(false);
		if(lockOnCollider)lockOnCollider.SetActive(false);
		((NavFollowSoldier3)GetComponent(typeof(NavFollowSoldier3))).enabled = false;
		((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).enabled = false;
		for(int i = 0; i <= ragdollColliders.Length -1; i++){
			ragdollColliders[i].tag = "Enemy";
			ragdollColliders[i].collider.enabled = true;
			ragdollColliders[i].rigidbody.isKinematic = false;
		}
		for(int i = 0; i <= dmgColliders.Length -1; i++){
			dmgColliders[i].collider.enabled = false;
		}
		animation.enabled = false;
		yield return new WaitForSeconds (remainBodyRigid);
		if(ATeam)myTransform.position = ScoreKeeper.spawnAPoints[Random.Range(0,ScoreKeeper.spawnAPoints.Length)].transform.position;
		else if(BTeam)myTransform.position = ScoreKeeper.spawnBPoints[Random.Range(0,ScoreKeeper.spawnBPoints.Length)].transform.position;
		if(lockOnCollider)lockOnCollider.SetActive(true);
		((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).enabled = true;
		((NavFollowSoldier3)GetComponent(typeof(NavFollowSoldier3))).enabled = true;
		for(int i = 0; i <= ragdollColliders.Length -1; i++){
			ragdollColliders[i].collider.enabled = false;
			ragdollColliders[i].rigidbody.isKinematic = true;
			ragdollColliders[i].transform.localPosition = defRagPos[i];
			ragdollColliders[i].transform.localEulerAngles = defRagAng[i];
			// Parts are restored one per frame, so the body resets over several frames before
			// animation resumes.
			yield return null;
		}
		for(int i = 0; i <= dmgColliders.Length -1; i++){
			dmgColliders[i].collider.enabled = true;
			yield return null;
		}
		animation.enabled = true;
		HP = defHP;
		gameObject.SendMessage("Reset");
		targettingPos.SetActive(true);
		yield return new WaitForSeconds (invincibleTime);
		invincible = false;
	}
}
