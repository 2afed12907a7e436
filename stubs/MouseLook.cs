// A small stand-in for Unity's standard MouseLook (Standard Assets): each frame turns its object by
// the mouse. axes = MouseX (on the body) yaws by Mouse X * sensitivityX; axes = MouseY (on the
// camera) pitches by -Mouse Y * sensitivityY, kept within 80 degrees of level.
using UnityEngine;

public class MouseLook : MonoBehaviour {
	public enum RotationAxes { MouseX, MouseY }
	public RotationAxes axes = RotationAxes.MouseX;
	public float sensitivityX = 15, sensitivityY = 15;

	public void Update() {
		Vector3 a = transform.localEulerAngles;
		if (axes == RotationAxes.MouseX) a.y += Input.GetAxis("Mouse X") * sensitivityX;
		else a.x = Mathf.Clamp(Mathf.DeltaAngle(0, a.x) - Input.GetAxis("Mouse Y") * sensitivityY, -80, 80);
		transform.localEulerAngles = a;
	}
}
