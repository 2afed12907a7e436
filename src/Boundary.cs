/*
 * Holds a serializable 2D minimum and maximum range, both zero by default.
 */
using UnityEngine;

[System.Serializable]
public class Boundary {
	public Vector2 min;
	public Vector2 max;
	public Boundary (){
		

		min = Vector2.zero;
		max = Vector2.zero;
	}
}
