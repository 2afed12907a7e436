/*
 * Makes this transform trail a target's pitch and yaw, rolls a gun by how far it trails, and
 * blends a dash pose in and out, all in LateUpdate. Other code drives it by setting dashing, ADS
 * or the one-shot reset flag. The z roll of gunTrans ends every frame held within 15 degrees
 * either side.
 */
using UnityEngine;

public class DampingChild : MonoBehaviour {
	public Transform target;
	public float damping = 10;
	public Transform gunTrans;
	public Vector3 fromRot;
	public bool dashing;
	public bool ADS;
	public bool reset;
	public Vector3 dashPos = new Vector3(0.02586222f, 0.1259203f, -0.07663918f);
	public Vector2 dashRot = new Vector2(14.32483f, -28.6473f);
	public float fromX;
	public float fromY;

	Transform myTransform;	


	public void Awake(){
		myTransform = transform;
	}

	public void LateUpdate () {
		// Each frame closes a share of the gap equal to deltaTime * damping, which is about a
		// sixth at 60 fps with damping 10. Only x and y follow the target, and fromRot.z keeps
		// whatever value it holds.
		fromRot.x = Mathf.LerpAngle(fromRot.x,target.eulerAngles.x,Time.deltaTime * damping);
		fromRot.y = Mathf.LerpAngle(fromRot.y,target.eulerAngles.y,Time.deltaTime * damping);
		
		myTransform.eulerAngles = fromRot;
		
		// Roll is 1.5 times the remaining yaw gap, opposite in sign. A target 10 degrees ahead
		// gives -15, which reads back as 345 and sits exactly at the clamp below.
		var adding = Mathf.DeltaAngle(fromRot.y,target.eulerAngles.y) * -1.5f;
		Vector3 gunAngles = gunTrans.localEulerAngles;
		gunAngles.z = adding;
		gunTrans.localEulerAngles = gunAngles;
		
		Vector3 localPos;
		Vector3 angles;
		if(dashing){
			localPos = myTransform.localPosition;
			localPos.x = Mathf.Lerp(localPos.x, dashPos.x, Time.deltaTime * damping);
			localPos.y = Mathf.Lerp(localPos.y, dashPos.y, Time.deltaTime * damping);
			localPos.z = Mathf.Lerp(localPos.z, dashPos.z, Time.deltaTime * damping);
			myTransform.localPosition = localPos;
			fromX = Mathf.Lerp(fromX, dashRot.x, Time.deltaTime * damping);
			fromY = Mathf.Lerp(fromY, dashRot.y, Time.deltaTime * damping);
			angles = myTransform.eulerAngles;
			// fromX is added on top of the rotation already written this frame, so the pitch
			// offset stacks onto the damped rotation.
			angles.x = angles.x + fromX;
			myTransform.eulerAngles = angles;
			angles = myTransform.localEulerAngles;
			angles.y = fromY;
			myTransform.localEulerAngles = angles;
		}else{
			if(myTransform.localPosition != Vector3.zero && !ADS){
				localPos = myTransform.localPosition;
				localPos.x = Mathf.Lerp(localPos.x, 0, Time.deltaTime * damping);
				localPos.y = Mathf.Lerp(localPos.y, 0, Time.deltaTime * damping);
				localPos.z = Mathf.Lerp(localPos.z, 0, Time.deltaTime * damping);
				myTransform.localPosition = localPos;
			}
			
			if(fromX + fromY != 0){
				fromX = Mathf.Lerp(fromX,0,Time.deltaTime * damping);
				fromY = Mathf.Lerp(fromY,0,Time.deltaTime * damping);
				angles = myTransform.eulerAngles;
				angles.x = angles.x + fromX;
				myTransform.eulerAngles = angles;
				angles = myTransform.eulerAngles;
				angles.y = angles.y + fromY;
				myTransform.eulerAngles = angles;
			}
		}
	
		if(reset){
			fromX = 0;
			fromY = 0;
			fromRot = target.eulerAngles;
			myTransform.localEulerAngles = Vector3.zero;
			gunAngles = gunTrans.localEulerAngles;
			gunAngles.z = 0;
			gunTrans.localEulerAngles = gunAngles;
			
			reset = false;
		}
	
		// Local z angles read back in the range 0 to 360. Values under 180 are positive roll
		// capped at 15, and the rest are negative roll floored at 345.
		if(gunTrans.localEulerAngles.z < 180){
			if(gunTrans.localEulerAngles.z > 15){
				gunAngles = gunTrans.localEulerAngles;
				gunAngles.z = 15;
				gunTrans.localEulerAngles = gunAngles;
			}
		}else{
			if(gunTrans.localEulerAngles.z < 345){
				gunAngles = gunTrans.localEulerAngles;
				gunAngles.z = 345;
				gunTrans.localEulerAngles = gunAngles;
			}
		}
	}
}
