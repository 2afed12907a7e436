/*
 * Each frame yaws the object toward the main camera by looking at the camera's position moved to
 * the object's own height.
 */
using System;
using UnityEngine;

[Serializable]
public class BillBoard : MonoBehaviour
{
	public Vector3 v;
	public Transform myTransform;
	
	public virtual void Start()
	{
		myTransform = transform;
	}
	
	public virtual void Update()
	{
		v = Camera.main.transform.position - myTransform.position;
		v.x = v.z = 0.0f;
		myTransform.LookAt(Camera.main.transform.position - v);
	}
	
	public virtual void Main()
	{
	}
}
