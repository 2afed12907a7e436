/*
 * Each frame, turns this body by the touchpad's horizontal output and tilts the camera by its
 * vertical output, both scaled by frame time.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
	public Transform cameraTrans;
	public FPSTouchPad rotate4FPS;
	public GameObject touchiPadObj;
	
	Transform myTransform;

	public void Awake(){
		rotate4FPS = (FPSTouchPad)touchiPadObj.GetComponent(typeof(FPSTouchPad));
		myTransform = transform;
	}

	public void Update () {
		var position = rotate4FPS.position;
		Vector3 bodyAngles = myTransform.localEulerAngles;
		// The blend factor Time.time * 5 clamps to 1 after the first 0.2 seconds, so from then on
		// yaw simply advances by position.x * deltaTime.
		bodyAngles.y = Mathf.LerpAngle(myTransform.localEulerAngles.y,myTransform.localEulerAngles.y + position.x * Time.deltaTime,Time.time * 5);
		myTransform.localEulerAngles = bodyAngles;
		Vector3 cameraAngles = cameraTrans.localEulerAngles;
		cameraAngles.x = Mathf.LerpAngle(cameraTrans.localEulerAngles.x,cameraTrans.localEulerAngles.x + -position.y * Time.deltaTime,Time.time * 5);
		cameraTrans.localEulerAngles = cameraAngles;
	}
}
