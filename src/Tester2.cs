/*
 * A debug overlay that prints this component and turns this object on every GUI pass by the touch
 * pad's position, with x added to yaw and y added to roll.
 */
using UnityEngine;

[System.Serializable]
public class Tester2 : MonoBehaviour {

	public GameObject touchiPadObj;
	private FPSTouchPad FPSTouchPadScr;

	public virtual void Start (){

		FPSTouchPadScr = (FPSTouchPad)touchiPadObj.GetComponent(typeof(FPSTouchPad));
	}
	
	public virtual void  OnGUI (){

		GUI.skin.label.fontSize = 25;

		GUILayout.Label(""+this);
		
		// OnGUI can run several times per frame, so the pad offset is added once per call rather
		// than once per frame.
		float yRotation = transform.localEulerAngles.y + FPSTouchPadScr.position.x;
		Vector3 yawAngles = transform.localEulerAngles;
		yawAngles.y = yRotation;
		transform.localEulerAngles = yawAngles;
		
		// The angles are read again after the yaw write, so the roll change builds on the new yaw.
		float zRotation = transform.localEulerAngles.z + FPSTouchPadScr.position.y;
		Vector3 rollAngles = transform.localEulerAngles;
		rollAngles.z = zRotation;
		transform.localEulerAngles = rollAngles;
	}
	
	public virtual void  Main (){}
}
