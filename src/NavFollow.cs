/*
 * Moves a melee enemy along the nav mesh toward the object tagged Player. It plays the run
 * animation, then switches to a timed attack once the remaining path is within stoppingDist. The
 * destination is refreshed every frame only while closerTarget is set. MeasureDistance, scheduled
 * by Main, sets closerTarget within 6 units and otherwise refreshes the path itself.
 */
using UnityEngine;
using System.Collections;

public class NavFollow : MonoBehaviour {
	public Transform target;
	public float runAnimSpeed = 1;
	public float attackAnimSpeed = 1;
	public float measureInterval = 1;
	public float stoppingDist = 2;
	public float attackDamage = 26;
	public float attackRange = 4;
	public bool closerTarget;
	Transform myTransform;
	bool attacking;
	NavMeshAgent navMeshAgent;
	int layerMask = 1 << 9;
	
	void Awake () {
		myTransform = transform;
	}
	
	void Start (){
		target = GameObject.FindWithTag("Player").transform;
		navMeshAgent = GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;
		animation["run"].wrapMode = WrapMode.Loop;
		animation["run"].speed = runAnimSpeed;
		animation["attack"].wrapMode = WrapMode.Once;
		animation["attack"].speed = attackAnimSpeed;
		navMeshAgent.SetDestination(target.position);
	}
	
	void Update (){
		if(navMeshAgent.remainingDistance <= stoppingDist){
			if(!attacking){
				animation.CrossFade("attack");
				StartCoroutine(Attack());
			}
			// Turns toward the player on the vertical axis only. At 60 fps the Slerp factor is
			// 0.75, so the turn is nearly immediate.
			myTransform.rotation = Quaternion.Slerp (myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), 45 * Time.deltaTime);
    		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
		}else{
			animation.CrossFade("run");
		}
		if(closerTarget)navMeshAgent.SetDestination(target.position);
	}
	void MeasureDistance(){
		if(Vector3.Distance(myTransform.position,target.position) < 6){
			closerTarget = true;
		}else{
			closerTarget = false;
			navMeshAgent.SetDestination(target.position);
		}
	}
	IEnumerator Attack(){
		attacking = true;
		// The hit lands 30% of the way into the attack clip, and attacking clears after the
		// remaining 70%, giving one strike per clip length. The ray starts localScale.y above the
		// origin and hits only layer 9.
		yield return new WaitForSeconds (animation["attack"].length * 0.3f);
		RaycastHit hit = new RaycastHit();
		Vector3 pos = transform.position;
		pos.y += transform.localScale.y;
		if (Physics.Raycast(pos, transform.forward , out hit, attackRange , layerMask)) {
			hit.transform.gameObject.SendMessage("ApplyDamage",attackDamage,SendMessageOptions.DontRequireReceiver);
			Debug.DrawLine (pos, hit.point + hit.normal, Color.green, 2);
			print("Attacked");
		}
		yield return new WaitForSeconds (animation["attack"].length * 0.7f);
		attacking = false;
	}
	void Main(){
		InvokeRepeating("MeasureDistance",0,measureInterval);
	}
}
