/*
 * Turns touch drags on the right half of the screen into a per-frame look delta, scaled by
 * sensitivity and frame time. Each touch overwrites deltaPos, so the last one in the list wins,
 * while left-half or ended touches zero it.
 */
using UnityEngine;
using System;

[Serializable]
public class RotateForFPS : MonoBehaviour
{
	public float sensitivity = 20; 
	public bool open = true;
	
	public Vector2 deltaPos;
	
	private Transform thisTransform;
	
	public virtual void Start (){
		thisTransform = this.GetComponent(typeof(Transform)) as Transform;
	}
	
	public virtual void Update (){
		foreach(Touch t in Input.touches){
			if(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary){
				if(t.position.x > Screen.width/2){
					deltaPos = t.deltaPosition * sensitivity * Time.deltaTime;
				}else{
					deltaPos = Vector2.zero;
				}
			}else if(t.phase == TouchPhase.Ended){
				deltaPos = Vector2.zero;
			}
		}
	}
}
