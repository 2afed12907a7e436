// A small stand-in for Unity's standard mobile joystick (Standard Assets, Joystick): a MonoBehaviour
// on a GUITexture. A finger that begins on the graphic is held; while it stays down, position is its
// offset from the graphic's centre divided by half the graphic's size, each axis clamped to -1..1.
// When the finger lifts, or another control takes it through LatchedFinger, position goes back to zero.
using UnityEngine;

public class Joystick : MonoBehaviour {
	public Vector2 position;		// [-1, 1] in x, y
	int lastFingerId = -1;			// the finger held, -1 for none

	public void LatchedFinger(int fingerId) {
		if (lastFingerId == fingerId) { lastFingerId = -1; position = Vector2.zero; }
	}

	public void Update() {
		GUITexture gui = guiTexture;
		bool held = false;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (lastFingerId == -1 && t.phase == TouchPhase.Began && gui.HitTest(t.position)) lastFingerId = t.fingerId;
			if (t.fingerId != lastFingerId || t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
			// The graphic's screen rect is its pixel inset moved by its position in screen fractions.
			Rect r = gui.pixelInset;
			float halfW = r.width / 2, halfH = r.height / 2;
			float cx = r.x + transform.position.x * Screen.width + halfW, cy = r.y + transform.position.y * Screen.height + halfH;
			position = new Vector2(Mathf.Clamp((t.position.x - cx) / halfW, -1, 1), Mathf.Clamp((t.position.y - cy) / halfH, -1, 1));
			held = true;
		}
		if (!held) { lastFingerId = -1; position = Vector2.zero; }
	}
}
