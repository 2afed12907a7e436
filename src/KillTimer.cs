/*
 * Destroys its game object once time seconds have passed.
 */
using System.Collections;
using UnityEngine;

public class KillTimer : MonoBehaviour {

	public float time;

	public IEnumerator Start () {
		yield return new WaitForSeconds (time);
		Destroy (gameObject);
	}
}
