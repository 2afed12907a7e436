/*
 * Walks the player body by the move joystick: forward at forwardSpeed while its y is above zero,
 * back at backwardSpeed below, sideways at sidestepSpeed by its x, along the body's facing, in units
 * per second. Weapons changes the three speeds for ADS and dash.
 */
using UnityEngine;

[System.Serializable]
public class FirstPersonControl2 : MonoBehaviour {

	public Joystick moveTouchPad;
	public float forwardSpeed = 4;
	public float sidestepSpeed = 4;
	public float backwardSpeed = 4;

	public virtual void Update (){
		Vector2 move = moveTouchPad.position;
		float z = move.y * (move.y > 0 ? forwardSpeed : backwardSpeed);
		transform.position = transform.position + transform.TransformDirection(new Vector3(move.x * sidestepSpeed, 0, z)) * Time.deltaTime;
	}
}
