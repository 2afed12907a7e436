/*
 * Turns touches into a 2D position in one of two modes. As a touchpad it reports each frame's
 * finger movement scaled by sensitivity; as an on-screen joystick it follows the finger within its
 * graphic's bounds and reports a normalized offset. Start lays out the graphic after one frame.
 * Update then latches one finger per instance, counts taps, passes a newly latched finger to other
 * Joystick components, and applies the dead zone.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class FPSTouchPad : MonoBehaviour {
	public float sensitivity = 15;
	public float sensi = 1;
	static Joystick[] joysticks;				// A static collection of all joysticks
	static bool enumeratedJoysticks = false;
	static float tapTimeDelta = 0.3f;	
	public bool touchPad;						// Are we working with a touchpad?
	public Rect touchZone;
	public Vector2 deadZone =  Vector2.zero;	// Control when position is output
	public bool normalize = false;				// Normalize output after the dead-zone?
	public Vector2 position;					// [-1, 1] in x,y

	public int tapCount;						// Current tap count
	int lastFingerId = -1;						// Finger last used for this joystick
	float tapTimeWindow;						// How much time there is left for a tap to occur
	Vector2 fingerDownPos;						// this is the position of finger when it first touched the touchpad for latch
	float fingerDownTime;						// this is the time when finger first touched the touchpad for latch
	float firstDeltaTime = 0.5f;
	
	GUITexture gui;								// Joystick graphic
	Rect defaultRect;							// Default position / extents of the joystick graphic
	Boundary guiBoundary = new Boundary();			// Boundary for joystick graphic
	Vector2 guiTouchOffset;						// Offset to apply to touch input
	Vector2 guiCenter;							// Center of joystick
	
	public IEnumerator Start()
	{
		yield return null;
		var iPadHeight = Screen.height;
		var iPadWidth = Screen.width;
		// The graphic covers the right half of the screen, so on 1024x768 the inset is (512, 0,
		// 512, 768), and its alpha is then set to 0.
		guiTexture.pixelInset = new Rect(iPadWidth/2 , 0, iPadWidth/2, iPadHeight);
		gui = gameObject.GetComponent(typeof(GUITexture)) as GUITexture;
		Color guiColor = gui.color;
		guiColor.a = 0;
		gui.color = guiColor;
		defaultRect = gui.pixelInset;
		// The transform's position is in screen fractions, so it is folded into the pixel rect and
		// then zeroed, which leaves the inset alone to place the graphic.
		defaultRect.x += transform.position.x * Screen.width;
		defaultRect.y += transform.position.y * Screen.height;

		Vector3 pos = transform.position;
		pos.x = 0;
		transform.position = pos;
		pos = transform.position;
		pos.y = 0;
		transform.position = pos;
	
		if(touchPad)
		{
			if(gui.texture)	// If a texture has been assigned, then use the rect from the gui as our touchZone
				touchZone = defaultRect;
		}	
	else
		{
			// In joystick mode the half-size serves both as the touch offset and as the travel
			// allowed either side of the default corner.
			guiTouchOffset.x = defaultRect.width * 0.5f;		// Calculate pixel offsets from the center of the joystick gui
			guiTouchOffset.y = defaultRect.height * 0.5f;
			
			guiCenter.x = defaultRect.x + guiTouchOffset.x;
			guiCenter.y = defaultRect.y + guiTouchOffset.y;
						
			guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;		// Determine the bounds on the joystick graphic
			guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
			guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
			guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
		}	
	}
	
	public void Disable()
	{
		gameObject.active = false;
		// Clearing the static flag makes the next Update of any instance rebuild the shared
		// joystick list.
		enumeratedJoysticks = false;
	}
	
	public void ResetJoystick()
	{
		gui.pixelInset = defaultRect;					// Release the finger control and set the joystick back to the default position
		lastFingerId = -1;
		position = Vector2.zero;
		fingerDownPos = Vector2.zero;
	}
	
	public bool IsFingerDown()
	{
		return (lastFingerId != -1);
	}
	
	public void LatchedFinger( int fingerId )
	{
		if (lastFingerId == fingerId)
			ResetJoystick();										// If another joystick has latched this finger, then we must release it
	}
	
	public void Update () {	
		if (!gui) return;								// Start lays out the graphic one frame late
		if (!enumeratedJoysticks) {
		    // This needs to be in update since joysticks are enabled and disabled during OnDisable
		    joysticks =  FindObjectsOfType(typeof(Joystick)) as Joystick[];
		    enumeratedJoysticks = true;
		}
	    int count = Input.touchCount;
		
		// A tap window opens for tapTimeDelta seconds at the first latch. Later latches inside it
		// raise tapCount, and once it runs out the count drops to zero.
		if (tapTimeWindow>0)
			tapTimeWindow -= Time.deltaTime;
		else
			tapCount = 0;
		
		if ( count == 0 )
			ResetJoystick();
		else
		{
			for(int i = 0 ; i<count ; i++ )
			{ 
			    Touch touch = Input.GetTouch(i);
			    Vector2 offset = touch.position - guiTouchOffset;
			    
				var justDown = false;
				// Detect finger 
				if(touchPad) {
					if (touchZone.Contains(touch.position ))
						justDown = true;
				} else if (gui.HitTest(touch.position))
					justDown = true;
					
				//Latch the finger if this is a new touch
				if (justDown && (lastFingerId == -1 || lastFingerId != touch.fingerId)) {

					if(touchPad)
					{
						lastFingerId = touch.fingerId;
						fingerDownPos = touch.position;
						fingerDownTime = Time.time;
					}
				
					lastFingerId = touch.fingerId;
					
					if ( tapTimeWindow > 0 )
						tapCount ++;
					else {
						tapCount = 1;
						tapTimeWindow = tapTimeDelta;
					}
					
					// Every other Joystick receives this finger id through LatchedFinger.
					foreach (Joystick j in joysticks) //notify other joystick if finger is latched with this one
						if (j != this)
							j.LatchedFinger(touch.fingerId);
				}
			
			    if (lastFingerId == touch.fingerId){
					if ( touch.tapCount > tapCount )
						tapCount = touch.tapCount;
	        	   	if(touchPad) {
			           	if(WeaponRack.aimSmoothing){
				            // With smoothing on, the output uses the multiplier from before this
				            // frame's growth, and a still frame resets it to 1. With sensitivity
				            // 15 and a delta of (2, 0), sensi grows by 30 * 0.029411765, about
				            // 0.88, to 1.88; it never leaves [1, sensitivity].
				            if ((Mathf.Abs(touch.deltaPosition.x)+Mathf.Abs(touch.deltaPosition.y)) == 0)
				            	sensi = 1;
				            position = new Vector2( touch.deltaPosition.x * sensi * WeaponRack.adjustSensi, touch.deltaPosition.y * sensi * WeaponRack.adjustSensi);
							sensi += ((Mathf.Abs(touch.deltaPosition.x)+Mathf.Abs(touch.deltaPosition.y)) * sensitivity) * 0.029411765f;
							sensi = Mathf.Clamp(sensi,1,sensitivity);
						}else{
				            // Without smoothing the output is raw pixel movement times
				            // sensitivity, so touchpad values are not limited to -1 to 1.
				            position = new Vector2( touch.deltaPosition.x * sensitivity * WeaponRack.adjustSensi, touch.deltaPosition.y * sensitivity * WeaponRack.adjustSensi);
						}
					}else{
						Rect inset = gui.pixelInset;
						inset.x = Mathf.Clamp(offset.x, guiBoundary.min.x, guiBoundary.max.x );	// Adjust the gui pixel inset to reposition it to the touch location within the boundaries
						gui.pixelInset = inset;
						inset = gui.pixelInset;
						inset.y = Mathf.Clamp(offset.y, guiBoundary.min.y, guiBoundary.max.y );
						gui.pixelInset = inset;
					}
			
					if ( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
						ResetJoystick();
				}	
			}
		}
		if(!touchPad)
		{
			// This equals (inset.x - defaultRect.x) / halfWidth, which the boundary keeps within
			// -1 to 1.
			position.x = (gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x;			// Get the Joysticks position and normalize it
			position.y = (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y;
		}	
		
		var absJoy = Mathf.Abs(position.x);
		var absJoy2 = Mathf.Abs(position.y);
		// Below the dead zone an axis is zeroed. With normalize on, the rest is rescaled, so a
		// dead zone of 0.2 turns 0.6 into (0.6 - 0.2) / 0.8 = 0.5.
		if ( absJoy < deadZone.x )
			position.x = 0;
		else
			if ( normalize )
				position.x = Mathf.Sign( position.x ) * ( absJoy - deadZone.x ) / ( 1 - deadZone.x );
		
		if ( absJoy2 < deadZone.y )
			position.y = 0;
		else
			if ( normalize )
				position.y = Mathf.Sign( position.y ) * ( absJoy2 - deadZone.y ) / ( 1 - deadZone.y );
	}
}
