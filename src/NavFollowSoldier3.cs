/*
 * Drives a NavMeshAgent soldier that hunts objects tagged searchTag, stops to shoot them by
 * raycast, and otherwise follows sound reports, retreats, ambushes or patrols. Start caches
 * components after a half-second delay and then calls SearchTarget every searchInterval; Update
 * also calls it when the agent has arrived and is not idling. SearchTarget sets target,
 * destination and canFire, and Update acts on canFire each frame: aiming, firing and counting
 * firingTimer, or running and idling. Chase, Ambushing, footSound and MuzzleFlash are coroutines
 * that re-issue destinations or time effects alongside these loops, sharing target, canFire,
 * ambushing and the agent.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NavFollowSoldier3 : MonoBehaviour
{
	public int soldierIndex = 1;
	public string searchTag = "EnemyPos";
	public float earshotRange = 20;
	public float attackRange = 1000;
	public float aimSpeed = 8;
	public float attackDamage = 16;
	/// <summary>
	/// Damage multipliers picked uniformly per hit; with attackDamage 16 a hit deals 11.2 (four
	/// entries), 12.8 (four), 22.4 or 48.
	/// </summary>
	public float[] dmgList = new float[]
	{
		0.7f,
		0.7f,
		0.7f,
		0.7f,
		0.8f,
		0.8f,
		0.8f,
		0.8f,
		1.4f,
		3f
	};
	public Transform muzzle;
	public Transform spine;
	public Transform recoilTrans;
	public float recoil = 1.5f;
	public float fireRate = 0.1f;
	public float keepFiring = 5;
	/// <summary>
	/// Seconds between SearchTarget calls from Start, and the delay before Chase starts steering.
	/// </summary>
	private float searchInterval = 0.5f;
	public string runAnimName = "run";
	public string fireAnimName = "fire";
	public float runAnimSpeed = 5;
	public float fireAnimSpeed = 6;
	public float idleAnimSpeed = 6;
	public GameObject bloodPrefab;
	public GameObject soundReportPrefab;
	public AudioClip runSound;
	public float runSoundInterval = 0.3f;
	public GameObject muzzleFlashObj;
	public float muzzleFlashLength = 0.05f;
	public Transform target;
	public bool canFire;
	/// <summary>
	/// Layer mask for the line-of-sight Linecast in SearchTarget.
	/// </summary>
	private int mask = -6657;
	/// <summary>
	/// Layer mask for the firing Raycast in Update.
	/// </summary>
	private int withOutLayer = -2049;
	private Transform myTransform;
	private NavMeshAgent navMeshAgent;
	private bool fireAnim = true;
	private bool idleAnim = true;
	private float nextFire;
	/// <summary>
	/// Position recorded when a burst begins; SearchTarget sends the agent back here once when it
	/// has nothing heard and nothing to ambush.
	/// </summary>
	private Vector3 encounterReport;
	public GameObject scrKeepObj;
	private ScoreKeeper ScoreKeeperScr;
	private bool lastEncounter = true;
	/// <summary>
	/// Seconds spent in the current burst; past keepFiring the burst ends and moveWhenFiring makes
	/// the next SearchTarget skip target search once.
	/// </summary>
	private float firingTimer;
	private bool moveWhenFiring;
	/// <summary>
	/// Makes the first aimed frame of a burst snap the muzzle onto the target before aimSpeed
	/// easing takes over.
	/// </summary>
	private bool firstFire = true;
	private DamageReciever dmgScr;
	public bool ambushing;
	public Transform ambushTrans;
	
	/// <summary>
	/// Clears combat and ambush flags and stops all animation; target, destination and
	/// encounterReport are left as they are.
	/// </summary>
	public virtual void Reset()
	{
		canFire = false;
		lastEncounter = true;
		firingTimer = 0;
		moveWhenFiring = false;
		firstFire = true;
		ambushing = false;
		animation.Stop();
		print("RESET");
	}
	
	public virtual IEnumerator Start()
	{
		// Components are cached only after this delay; Update returns early until navMeshAgent is
		// set.
		yield return new WaitForSeconds(0.5f);
		navMeshAgent = (NavMeshAgent)GetComponent(typeof(NavMeshAgent));
		dmgScr = (DamageReciever)GetComponent(typeof(DamageReciever));
		animation[runAnimName].speed = runAnimSpeed;
		animation[fireAnimName].speed = fireAnimSpeed;
		animation["idle"].speed = idleAnimSpeed;
		myTransform = transform;
		encounterReport = myTransform.position;
		StartCoroutine(footSound());
		// Runs for the object's lifetime, re-searching every searchInterval seconds.
		while (true)
		{
			SearchTarget();
			yield return new WaitForSeconds(searchInterval);
		}
	}
	
	public virtual IEnumerator footSound()
	{
		while (true)
		{
			// Footstep only while not firing, not idling and still short of the destination, at
			// volume scale 5.
			if (!canFire && !animation.IsPlaying("idle") && navMeshAgent.remainingDistance > navMeshAgent.stoppingDistance)
			{
				audio.PlayOneShot(runSound, 5);
			}
			yield return new WaitForSeconds(runSoundInterval);
		}
	}
	
	public virtual void Update()
	{
		if (!navMeshAgent)
		{
			return;
		}
		if (canFire)
		{
			// First frame of a burst: start the fire clip, spawn a report object here and remember
			// this spot as the last encounter.
			if (fireAnim)
			{
				animation.CrossFade(fireAnimName, 0.1f);
				fireAnim = false;
				UnityEngine.Object.Instantiate(soundReportPrefab, myTransform.position, Quaternion.identity);
				encounterReport = myTransform.position;
				lastEncounter = true;
			}
			// The agent holds still while firing; the else branch restores speed 6 when running.
			navMeshAgent.speed = 0;
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), 5 * Time.deltaTime);
			// Body turns toward the target on yaw only; pitch and roll are cleared after the
			// Slerp.
			myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
			// Aiming and shooting happen only while the fire clip isn't playing.
			if (!animation.IsPlaying(fireAnimName))
			{
				muzzle.transform.rotation = Quaternion.Slerp(muzzle.transform.rotation, Quaternion.LookRotation(target.position - muzzle.transform.position), aimSpeed * Time.deltaTime);
				if (firstFire)
				{
					muzzle.transform.LookAt(target);
					firstFire = false;
				}
				spine.transform.rotation = Quaternion.Slerp(spine.transform.rotation, Quaternion.LookRotation(target.position - spine.transform.position), 5 * Time.deltaTime);
				Vector3 recoilAngles = recoilTrans.localEulerAngles;
				// The recoil pivot's pitch eases back toward 0 between shots.
				recoilAngles.x = Mathf.Lerp(recoilTrans.localEulerAngles.x, 0, Time.deltaTime * 3);
				recoilTrans.localEulerAngles = recoilAngles;
				// With fireRate 0.1 at most one shot per 0.1 s.
				if (Time.time > nextFire)
				{
					nextFire = Time.time + fireRate;
					// Muzzle angles are saved so the random spread below affects only this shot's
					// ray and is undone at the end.
					Vector3 muzzleOrigin = muzzle.transform.localEulerAngles;
					muzzle.transform.localEulerAngles = muzzle.transform.localEulerAngles + new Vector3(UnityEngine.Random.Range(-recoil, recoil), UnityEngine.Random.Range(-recoil, recoil), UnityEngine.Random.Range(-recoil, recoil));
					Vector3 kickAngles = recoilTrans.localEulerAngles;
					// With deltaTime near 1/60 the Lerp factor is about 1, so the pivot kicks up
					// by roughly recoil × 3 = 4.5 degrees.
					kickAngles.x = Mathf.Lerp(recoilTrans.localEulerAngles.x, recoilTrans.localEulerAngles.x + (recoil * 3), Time.deltaTime * 60);
					recoilTrans.localEulerAngles = kickAngles;
					audio.Play();
					StartCoroutine(MuzzleFlash());
					RaycastHit hit = new RaycastHit();
					if (Physics.Raycast(muzzle.transform.position, muzzle.transform.forward, out hit, Mathf.Infinity, withOutLayer))
					{
						// Integer Random.Range excludes the upper bound, so every index 0 to
						// Length-1 can be chosen.
						float dmgTemp = attackDamage * dmgList[UnityEngine.Random.Range(0, dmgList.Length)];
						print(dmgTemp);
						// ApplyDamage receivers get a two-element array: the damage, then this
						// soldier's index as a float.
						float[] toDamage = new float[]
						{
							dmgTemp,
							soldierIndex
						};
						hit.transform.gameObject.SendMessage("ApplyDamage", toDamage, SendMessageOptions.DontRequireReceiver);
						// Hits on layer 12 also spawn bloodPrefab at the hit point.
						if (hit.transform.gameObject.layer == 12)
						{
							UnityEngine.Object.Instantiate(bloodPrefab, hit.point, myTransform.rotation);
						}
						// Debug line is red to a hit, blue on a miss, visible for 1 s.
						Debug.DrawLine(muzzle.transform.position, hit.point + hit.normal, Color.red, 1);
					}
					else
					{
						Debug.DrawLine(muzzle.transform.position, hit.point + hit.normal, Color.blue, 1);
					}
					muzzle.transform.localEulerAngles = muzzleOrigin;
				}
			}
			// Burst time keeps counting even on frames where the fire clip blocks shooting.
			firingTimer += Time.deltaTime;
			if (firingTimer > keepFiring)
			{
				moveWhenFiring = true;
				canFire = false;
			}
		}
		else
		{
			// Not firing: burst state is reset so the next burst starts with the fire crossfade
			// and a snapped aim.
			firingTimer = 0;
			fireAnim = true;
			firstFire = true;
			if (navMeshAgent.remainingDistance > navMeshAgent.stoppingDistance)
			{
				navMeshAgent.speed = 6;
				animation.CrossFade(runAnimName, 0.6f);
				idleAnim = true;
			}
			else
			{
				if (idleAnim)
				{
					// Each arrived frame has a 25% chance to start idle; idleAnim limits that to
					// one start until the soldier runs again.
					if (UnityEngine.Random.value > 0.75f)
					{
						animation.CrossFade("idle", 0.6f);
						idleAnim = false;
					}
				}
				// While stopped and not idling the search runs every frame, on top of the periodic
				// search.
				if (!animation.IsPlaying("idle"))
				{
					SearchTarget();
				}
			}
		}
		// Once at the ambush spot, face the target if there is one, else ease to the ambush
		// point's yaw.
		if (ambushing)
		{
			if (navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance)
			{
				if (!target)
				{
					float setAngle = Mathf.Lerp(myTransform.eulerAngles.y, ambushTrans.eulerAngles.y, Time.deltaTime * 5);
					Vector3 bodyAngles = myTransform.eulerAngles;
					bodyAngles.y = setAngle;
					myTransform.eulerAngles = bodyAngles;
				}
				else
				{
					myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), 5 * Time.deltaTime);
				}
			}
		}
	}
	
	public virtual void SearchTarget()
	{
		Transform actTarget = null;
		// Skipped once after a burst ends, so the soldier falls through to retreat, sound or
		// patrol logic.
		if (!moveWhenFiring)
		{
			float minSearchDist = Mathf.Infinity;
			GameObject[] targetsToSearch = GameObject.FindGameObjectsWithTag(searchTag);
			for (int i = 0; i < targetsToSearch.Length; i++)
			{
				Vector3 aimPos = targetsToSearch[i].transform.position;
				// Distances here are squared: earshotRange 20 is about 4.5 units, attackRange 1000
				// about 31.6 units.
				float estimateTarget = (aimPos - myTransform.position).sqrMagnitude;
				// Any target within earshot becomes a candidate regardless of facing or cover,
				// with firing cleared.
				if ((aimPos - myTransform.position).sqrMagnitude < earshotRange)
				{
					actTarget = targetsToSearch[i].transform;
					canFire = false;
				}
				Vector3 forward = myTransform.TransformDirection(Vector3.forward);
				Vector3 toOther = aimPos - myTransform.position;
				bool shootingWay = false;
				// A positive dot product means the target is in front; targets behind still count
				// within earshot.
				if (Vector3.Dot(forward, toOther) > 0)
				{
					shootingWay = true;
				}
				else
				{
					if (estimateTarget < earshotRange)
					{
						shootingWay = true;
					}
				}
				RaycastHit checkBlock = new RaycastHit();
				// Nearest-so-far check; minSearchDist only shrinks for targets that also pass line
				// of sight and facing.
				if (estimateTarget < minSearchDist)
				{
					// Line of sight runs from ragdoll collider 10 to the target.
					if (!Physics.Linecast(dmgScr.ragdollColliders[10].transform.position, targetsToSearch[i].transform.position, out checkBlock, mask))
					{
						if (shootingWay)
						{
							actTarget = targetsToSearch[i].transform;
							minSearchDist = estimateTarget;
							if (estimateTarget < attackRange)
							{
								canFire = true;
							}
						}
					}
				}
			}
			// target becomes null when nothing qualified.
			target = actTarget;
			if (actTarget)
			{
				// Chase pins the destination to this target for up to 2 s unless firing starts;
				// returning skips retreat and sound logic.
				StartCoroutine(Chase(actTarget));
				navMeshAgent.SetDestination(target.position);
				return;
			}
		}
		moveWhenFiring = false;
		canFire = false;
		// Below 60% of default HP (under 60 of 100) the soldier retreats to its team's first spawn
		// point and, once there, faces the other team's.
		if (dmgScr.HP < dmgScr.defHP * 0.6f)
		{
			if (dmgScr.ATeam)
			{
				navMeshAgent.SetDestination(ScoreKeeper.spawnAPoints[0].transform.position);
				if (dmgScr.HP > 0)
				{
					if (navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance)
					{
						myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(ScoreKeeper.spawnBPoints[0].transform.position - myTransform.position), 5 * Time.deltaTime);
					}
				}
			}
			else
			{
				if (dmgScr.BTeam)
				{
					navMeshAgent.SetDestination(ScoreKeeper.spawnBPoints[0].transform.position);
					if (dmgScr.HP > 0)
					{
						if (navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance)
						{
							myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(ScoreKeeper.spawnAPoints[0].transform.position - myTransform.position), 5 * Time.deltaTime);
						}
					}
				}
			}
			return;
		}
		// Otherwise the nearest SoundReport-tagged object by squared distance becomes the target,
		// and the destination unless ambushing.
		float minSoundDist = Mathf.Infinity;
		GameObject[] soundReports = GameObject.FindGameObjectsWithTag("SoundReport");
		Transform soundTarget = null;
		for (int j = 0; j < soundReports.Length; j++)
		{
			Vector3 soundEstimPos = soundReports[j].transform.position;
			float voiceEstimate = (soundEstimPos - myTransform.position).sqrMagnitude;
			if (voiceEstimate < minSoundDist)
			{
				soundTarget = soundReports[j].transform;
				minSoundDist = voiceEstimate;
			}
		}
		target = soundTarget;
		if (soundTarget)
		{
			if (!ambushing)
			{
				navMeshAgent.SetDestination(target.position);
			}
		}
		else
		{
			// Nothing heard: an ongoing ambush is left alone.
			if (ambushing)
			{
				return;
			}
			// A team ambushes with chance 2/3 (integer Range(0,3) gives 0, 1 or 2), B team 1/2;
			// failing the roll moves on to the later branches.
			if (dmgScr.ATeam && UnityEngine.Random.Range(0, 3) != 0)
			{
				ambushTrans = ScoreKeeper.ambushAPoints[UnityEngine.Random.Range(0, ScoreKeeper.ambushAPoints.Length)].transform;
				navMeshAgent.SetDestination(ambushTrans.position);
				StartCoroutine(Ambushing());
			}
			else if (dmgScr.BTeam && UnityEngine.Random.Range(0, 2) != 0)
			{
				ambushTrans = ScoreKeeper.ambushBPoints[UnityEngine.Random.Range(0, ScoreKeeper.ambushBPoints.Length)].transform;
				navMeshAgent.SetDestination(ambushTrans.position);
				StartCoroutine(Ambushing());
			}
			else if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
			{
				if (!animation.IsPlaying("idle"))
				{
					if (lastEncounter)
					{
						navMeshAgent.SetDestination(encounterReport);
						lastEncounter = false;
					}
					else
					{
						navMeshAgent.SetDestination(ScoreKeeper.wayPoints[UnityEngine.Random.Range(0, ScoreKeeper.wayPoints.Length)].transform.position);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Holds ambushing true for about 20 s, re-issuing the ambush destination every 5 s while
	/// Update and SearchTarget read the flag.
	/// </summary>
	public virtual IEnumerator Ambushing()
	{
		ambushing = true;
		navMeshAgent.SetDestination(ambushTrans.position);
		yield return new WaitForSeconds(5);
		navMeshAgent.SetDestination(ambushTrans.position);
		yield return new WaitForSeconds(5);
		navMeshAgent.SetDestination(ambushTrans.position);
		yield return new WaitForSeconds(5);
		navMeshAgent.SetDestination(ambushTrans.position);
		yield return new WaitForSeconds(5);
		ambushing = false;
	}
	
	public virtual IEnumerator Chase(Transform lastFoundTarget)
	{
		// Steering starts after searchInterval plus one frame; then each frame for up to 2 s,
		// while not firing, target and destination stay on the chased transform.
		yield return new WaitForSeconds(searchInterval);
		yield return null;
		float timer = 0;
		while (!canFire && timer < 2)
		{
			target = lastFoundTarget;
			timer += Time.deltaTime;
			navMeshAgent.SetDestination(lastFoundTarget.position);
			yield return null;
		}
	}
	
	public virtual IEnumerator MuzzleFlash()
	{
		// A random roll about z varies each flash; the object shows for muzzleFlashLength seconds.
		Vector3 flashAngles = muzzleFlashObj.transform.localEulerAngles;
		flashAngles.z = UnityEngine.Random.Range(0f, 360f);
		muzzleFlashObj.transform.localEulerAngles = flashAngles;
		muzzleFlashObj.active = true;
		yield return new WaitForSeconds(muzzleFlashLength);
		muzzleFlashObj.active = false;
	}
	
	public virtual void Main()
	{
	}
}
