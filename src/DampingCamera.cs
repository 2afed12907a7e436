/*
 * Eases the camera's rotation toward the target's rotation each physics step; Shake randomly
 * offsets the stored rotation's x, y and z, then sends ShakeMouse with magnitude × 50.
 */
using System;
using UnityEngine;

[Serializable]
public class DampingCamera : MonoBehaviour
{
	public Transform target;
	public float damping = 1;
	public Quaternion fromRotation;
	
	public virtual void FixedUpdate()
	{
		Quaternion toRotation = target.rotation;
		// Slerp factor is deltaTime × damping, e.g. 0.02 × 1 covers 2% of the remaining angle per
		// step.
		fromRotation = Quaternion.Slerp(fromRotation, toRotation, Time.deltaTime * damping);
		transform.rotation = fromRotation;
	}
	
	public virtual void Shake(float magnitude)
	{
		fromRotation.x = fromRotation.x + UnityEngine.Random.Range(-magnitude, magnitude);
		fromRotation.y = fromRotation.y + UnityEngine.Random.Range(-magnitude, magnitude);
		fromRotation.z = fromRotation.z + UnityEngine.Random.Range(-magnitude, magnitude);
		gameObject.SendMessage("ShakeMouse", magnitude * 50);
	}
	
	public virtual void Main()
	{
	}
}
