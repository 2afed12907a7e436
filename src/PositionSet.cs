/*
 * Detaches this object on wake and resets it to the world origin with zero rotation.
 */
using UnityEngine;
using System;

[Serializable]
public class PositionSet : MonoBehaviour
{
	public virtual void Awake (){
		transform.parent = null;
		transform.position = Vector3.zero;
		transform.eulerAngles = Vector3.zero;
	}
}
