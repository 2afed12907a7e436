/*
 * Creates a copy of a prefab at this object's position and rotation, and repeats that every
 * interval seconds for as long as spawnPerInterval stays set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Spawner : MonoBehaviour {


	public GameObject spawnPrefab;
	public float interval=10.0f;
	public bool spawnPerInterval=true;

	private Transform myTransform;
	
	
	public virtual void  Awake (){
	
		myTransform = transform;
	}
	
	public virtual void  Start (){
		if (spawnPerInterval)
			StartCoroutine(SpawnPerInterval());
	}
	
	public virtual IEnumerator  SpawnPerInterval (){

		// The flag is checked again on every pass, so clearing it at runtime stops spawning once
		// the current wait ends.
		while(spawnPerInterval){
            yield return null;

			// An interval of zero skips spawning, but the loop keeps running and checks again
			// every frame.
			if(interval!=0) Spawn();
		
			yield return new WaitForSeconds(interval);
		}
	}
	
	public virtual void  Spawn (){
		Instantiate(spawnPrefab, myTransform.position, myTransform.rotation);
	}
	public virtual void  Main (){}
}
