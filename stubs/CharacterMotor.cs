// A small stand-in for Unity's standard CharacterMotor (Standard Assets): each frame walks its object
// along its own facing by the keyboard axes, Vertical at maxForwardSpeed forward and
// maxBackwardsSpeed back, Horizontal at maxSidewaysSpeed, in units per second. No gravity or collisions.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
	public CharacterMotorMovement movement = new CharacterMotorMovement();

	public void Update() {
		float v = Input.GetAxis("Vertical"), h = Input.GetAxis("Horizontal");
		float z = v * (v > 0 ? movement.maxForwardSpeed : movement.maxBackwardsSpeed);
		transform.position = transform.position + transform.TransformDirection(new Vector3(h * movement.maxSidewaysSpeed, 0, z)) * Time.deltaTime;
	}
}

[System.Serializable]
public class CharacterMotorMovement {
	public float maxForwardSpeed = 3, maxSidewaysSpeed = 3, maxBackwardsSpeed = 3;
}
