/*
 * Locks onto one finger that begins on the right half of the screen and reports its movement as
 * deltaPos. The multiplier eases toward sensitivity while that finger moves and back toward 1
 * otherwise. Releasing the finger or lifting all touches clears the lock and the delta.
 */
using UnityEngine;
using System;

[Serializable]
public class RotateForFPS2 : MonoBehaviour
{
	public float sensitivity = 15; 
	private float currentSens = 0;
	public bool touching = false;
	
	public int touchId = -1;
	
	public Vector2 deltaPos;
	public int targetId = -1;
	public int count = 0;
	
	public virtual void Update (){
		count = Input.touchCount;
		
		if(count > 0){
			if(targetId == -1){
				currentSens = Mathf.Lerp(currentSens, 1, Time.deltaTime * 10);
				for(int i = 0 ; i < count ; i++){
					Touch t = Input.GetTouch(i);
					
					// If several fingers begin there in the same frame, the last one in touch
					// order is kept.
					if(t.phase == TouchPhase.Began && t.position.x > Screen.width/2){
						targetId = t.fingerId;
					}
				}
				
			}else if(targetId != -1){
				Touch t = Array.Find(Input.touches, f => f.fingerId == targetId);
				if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved){
					if(t.phase == TouchPhase.Moved) currentSens = Mathf.Lerp(currentSens, sensitivity, Time.deltaTime*10);
					
					deltaPos = t.deltaPosition * currentSens;
				}else{
					deltaPos = Vector2.zero;
					targetId = -1;
				}
			}
		}else{
			currentSens = Mathf.Lerp(currentSens, 1, Time.deltaTime * 10);
			deltaPos = Vector2.zero;
			targetId = -1;
		}
	}
}
