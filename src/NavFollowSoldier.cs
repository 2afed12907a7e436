/*
 * Drives a soldier that chases the object tagged Player with a NavMeshAgent and fires hitscan rays
 * at it once it is close and unobstructed. Start sets target and navMeshAgent, so it must run
 * before MeasureDistance or Update use them. Main schedules MeasureDistance, which re-paths the
 * agent and sets canFire from a linecast and a range check. Update reads canFire each frame to
 * either play the run clip or turn, aim and shoot.
 */
using UnityEngine;

[System.Serializable]

public class NavFollowSoldier : MonoBehaviour
{
	public GameObject muzzle;
	public GameObject spine;
	public int withOutLayer = -2049;
	public float recoil = 0.5f;
	public float fireRate = 0.1f;
	/// <summary>
	/// Time.time before which no new shot may fire; with fireRate 0.1 that is at most about ten
	/// shots per second.
	/// </summary>
	private float nextFire;
	public Transform target;
	public float moveSpeed = 5;
	public float runAnimSpeed = 1;
	public float fireAnimSpeed = 1;
	public float measureInterval = 1;
	public float stoppingDist = 2;
	public float attackDamage = 6;
	public float attackRange = 4;
	public bool canFire;
	public bool closerTarget;
	/// <summary>
	/// True until the fire crossfade has started for the current firing stretch, so it starts only
	/// once.
	/// </summary>
	private bool fireAnim = true;
	private Transform myTransform;
	private bool attacking;
	private NavMeshAgent navMeshAgent;
	private int mask = -513;

	public virtual void Awake ()
	{
		myTransform = transform;
	}

	public virtual void Start ()
	{
		target = GameObject.FindWithTag("Player").transform;
		navMeshAgent = GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;
		animation["run"].speed = runAnimSpeed;
		animation["fire"].speed = fireAnimSpeed;
		navMeshAgent.SetDestination(target.position);
	}

	public virtual void Update ()
	{
		if(canFire)
		{
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation,  Quaternion.LookRotation(target.position-myTransform.position),5 * Time.deltaTime);
			// Pitch and roll are zeroed so the body only turns about the vertical axis.
			myTransform.eulerAngles = new Vector3(0,myTransform.eulerAngles.y ,0);
			if(fireAnim)
			{
				animation.CrossFade("fire" , 0.1f);
				fireAnim = false;
			}
			// Shots are aimed and fired only while the fire clip is not playing.
			if(!animation.IsPlaying("fire"))
			{
				muzzle.transform.rotation = Quaternion.Slerp(muzzle.transform.rotation , Quaternion.LookRotation(target.position - muzzle.transform.position) , 20*Time.deltaTime);
				spine.transform.rotation = Quaternion.Slerp(spine.transform.rotation , Quaternion.LookRotation(target.position - spine.transform.position) , 20*Time.deltaTime);
				if(Time.time > nextFire)
				{
					nextFire = Time.time+fireRate;
					Vector3 temp = muzzle.transform.localEulerAngles;
					// Adds a random spread of up to plus or minus recoil degrees per axis; temp
					// restores the angles after the ray so the offsets never accumulate.
					muzzle.transform.localEulerAngles += new Vector3(Random.Range(-recoil,recoil),Random.Range(-recoil,recoil),Random.Range(-recoil,recoil));
					audio.Play();
					RaycastHit hit;
					if(Physics.Raycast (muzzle.transform.position , muzzle.transform.forward, out hit , Mathf.Infinity , withOutLayer))
					{
						// DontRequireReceiver lets the ray hit objects with no ApplyDamage method
						// without an error.
						hit.transform.gameObject.SendMessage("ApplyDamage" , attackDamage , SendMessageOptions.DontRequireReceiver);
						Debug.DrawLine(muzzle.transform.position , hit.point + hit.normal , Color.red , 1);          
					}else{
						Debug.DrawLine(muzzle.transform.position , hit.point + hit.normal , Color.blue , 1);
					}
					muzzle.transform.localEulerAngles = temp;
				}
			}
		}else{
			animation.CrossFade("run" , 0.6f);
			// Resetting the flag makes the next firing stretch crossfade into fire again.
			fireAnim = true;
		}   

		if(closerTarget)
		{
			// With closerTarget set, the path is refreshed every frame instead of once per
			// measureInterval.
			navMeshAgent.SetDestination(target.position);
		}
	}

	public virtual void MeasureDistance ()
	{
		navMeshAgent.SetDestination(target.position);
		RaycastHit hit;

		// Firing needs no collider in mask between muzzle and target and a distance under
		// attackRange; with attackRange 4, a clear target 3 units away halts the agent, while one
		// 5 units away restores moveSpeed.
		if(!Physics.Linecast(muzzle.transform.position , target.position , out hit , mask) && Vector3.Distance(myTransform.position , target.position) < attackRange)
		{
			canFire = true;
			navMeshAgent.speed=0;
			navMeshAgent.stoppingDistance=stoppingDist;
			Debug.DrawLine(muzzle.transform.position , hit.point , Color.green);
		}else{
			Debug.DrawLine(muzzle.transform.position , hit.point , Color.red);
			canFire = false;
			navMeshAgent.stoppingDistance=5;
			navMeshAgent.speed=moveSpeed;
		}
	}

	public virtual void Main ()
	{
		// Runs MeasureDistance at once and then every measureInterval seconds.
		InvokeRepeating("MeasureDistance", 0, measureInterval);
	}
}
