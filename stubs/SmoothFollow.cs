// A small stand-in for Unity's standard SmoothFollow (Standard Assets): after each frame moves its
// object, damped, towards a point distance behind and height above the target (behind along the
// target's level facing) and looks at the target. Does nothing while target is null.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10, height = 5, damping = 3;

	public void LateUpdate() {
		if (!target) return;
		Vector3 back = target.forward;
		back.y = 0;
		Vector3 wanted = target.position - back.normalized * distance + Vector3.up * height;
		transform.position = transform.position + (wanted - transform.position) * Mathf.Clamp(damping * Time.deltaTime, 0, 1);
		transform.LookAt(target);
	}
}
