/*
 * While no finger is held, claims the first finger that begins on the right half of the screen and
 * reports its frame delta times sensitivity in deltaPos. The claim lasts until that finger leaves
 * the began, moved or stationary phases, which frees the slot and zeroes the delta.
 */
using UnityEngine;
using System;

[Serializable]
public class RotateForFPS3 : MonoBehaviour
{
	public float sensitivity = 15;
	
	public int FingerId;
	
	public Vector2 deltaPos;
	private bool beganTouch;
	private bool touching;
	private bool open = true;
	private int currentFingerId = -1;
	
	public virtual void Update (){
		foreach(Touch t in Input.touches){
			if(t.phase == TouchPhase.Began){
				if(open && currentFingerId == -1){
					if(t.position.x > Screen.width/2){
						beganTouch = true;
						currentFingerId = t.fingerId;
						open = false;
						continue;
					}
				}
				beganTouch = false;
			}
		}
		
		// With nothing claimed, deltaPos keeps its last value, which is zero after a release.
		if(open && !touching) return;
		
		touching = true;
		
		Touch currentTouch = Array.Find(Input.touches, f => f.fingerId == currentFingerId);
		if(currentTouch.phase == TouchPhase.Began || currentTouch.phase == TouchPhase.Moved || currentTouch.phase == TouchPhase.Stationary){
			deltaPos = currentTouch.deltaPosition * sensitivity;
		}else{
			currentFingerId = -1;
			touching = false;
			open = true;
			deltaPos = Vector2.zero;
		}
	}
}
