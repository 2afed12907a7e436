/*
 * After one frame, sizes a square joystick graphic from screen height and places it near the
 * lower-left corner.
 */
using System.Collections;
using UnityEngine;

public class JoystickReSize : MonoBehaviour {
	public IEnumerator Start() {
		yield return null;
		var iPadHeight = Screen.height;
		guiTexture.pixelInset = new Rect(iPadHeight/15, iPadHeight/15, iPadHeight/3.5f, iPadHeight/3.5f);
	}
}
