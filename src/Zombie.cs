/*
 * Drives an object toward the object tagged Player. Start sets clip speeds, layers and wrap modes;
 * CheckDistance refreshes the cached distance every half second once Main has scheduled it; Update
 * uses that distance to stop inside dontComeCloserRange or walk forward inside chaseRange, and
 * turns toward the target every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Zombie : MonoBehaviour
{
	public Transform target;
	public GameObject animObj;
	public AnimationClip[] anims;
	public float[] animSpeed;
	private Transform myTransform;
	private float distance;
	public int moveSpeed = 3;
	private int defMoveSpeed;
	public int rotationSpeed = 3;
	public int attackRange = 3;
	public int chaseRange = 10;
	public int giveUpRange = 20;
	public float dontComeCloserRange = 2.5f;
	
	public virtual void Awake()
	{
		myTransform = transform;
		defMoveSpeed = moveSpeed;
	}
	
	public virtual void Start()
	{
		target = GameObject.FindWithTag("Player").transform;
		// animSpeed is indexed in step with anims, so it needs at least as many entries.
		for (int i = 0; i < anims.Length; i++)
		{
			animObj.animation[anims[i].name].speed = animSpeed[i];
		}
		// Looping movement clips sit on layers 0 and 1; one-shot clips on layer 3 override them
		// while playing.
		animObj.animation["idle"].layer = 0;
		animObj.animation["idle"].wrapMode = WrapMode.Loop;
		animObj.animation["walk01"].layer = 1;
		animObj.animation["walk01"].wrapMode = WrapMode.Loop;
		animObj.animation["run"].layer = 1;
		animObj.animation["run"].wrapMode = WrapMode.Loop;
		animObj.animation["attack"].layer = 3;
		animObj.animation["attack"].wrapMode = WrapMode.Once;
		animObj.animation["headbutt"].layer = 3;
		animObj.animation["headbutt"].wrapMode = WrapMode.Once;
		animObj.animation["scratchidle"].layer = 3;
		animObj.animation["scratchidle"].wrapMode = WrapMode.Once;
		animObj.animation["walk02"].layer = 3;
		animObj.animation["walk02"].wrapMode = WrapMode.Once;
		animObj.animation["standup"].layer = 3;
		animObj.animation["standup"].wrapMode = WrapMode.Once;
	}
	
	public virtual void Update()
	{
		if (distance < dontComeCloserRange)
		{
			animObj.animation.Blend(anims[7].name, 1f, 0.3f);
			moveSpeed = 0;
		}
		else
		{
			if (distance < chaseRange)
			{
				animObj.animation.Blend(anims[2].name, 1f, 0.3f);
				// Integer Random.Range excludes the upper bound, so this yields defMoveSpeed.
				moveSpeed = UnityEngine.Random.Range(defMoveSpeed, defMoveSpeed + 1);
				myTransform.position = myTransform.position + (myTransform.forward * moveSpeed) * Time.deltaTime;
			}
		}
		// Turning happens at every distance; pitch and roll are then cleared to keep the body
		// upright.
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
	}
	
	public virtual void CheckDistance()
	{
		distance = (target.position - myTransform.position).magnitude;
	}
	
	public virtual void Main()
	{
		InvokeRepeating("CheckDistance", 0, 0.5f);
	}
}
