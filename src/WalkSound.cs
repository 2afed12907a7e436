/*
 * Bobs a transform up and down while the player moves and plays this object's audio once per step.
 * Keyboard axes take priority over the touch joystick, and their combined magnitude sets the bob
 * speed, the bob height and the step volume.
 */
using UnityEngine;

[System.Serializable]
public class WalkSound : MonoBehaviour {

	public Joystick moveTouchPad;
	public float soundInterval;
	private float nextSound;
	public Transform bobbingTrans;
	private float timer;
	public float bobbingSpeed=0.18f;
	public float bobbingAmount=0.2f;
	public float midpoint=2.0f;
	private bool up=true;
	private bool down;
	
	public virtual void  Update (){

        float waveslice = 0.0f;
        float bobDelta = 0.0f;
        float dp;	

        float horizontal = Input.GetAxis("Horizontal");
        if (horizontal == 0) {horizontal = moveTouchPad.position.x;}


        float vertical = Input.GetAxis("Vertical");
        if (vertical == 0) {vertical = moveTouchPad.position.y;}
		
		// The sum of the absolute axes is capped at 1, so full diagonal input still gives 1.
		float speedPercent = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
		speedPercent = Mathf.Clamp(speedPercent,0,1);
		
		// Multiplying by frame time keeps the phase advance per second the same at any frame rate.
		float cycleSpeed = (bobbingSpeed * Time.deltaTime * 70);
		if(Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0){
			timer = 0.0f;
		}
		else{
			// The sine uses the phase from before it advances, and timer wraps at 2π to keep that
			// input small.
			waveslice = Mathf.Sin(timer); dp = cycleSpeed * speedPercent;
			timer = timer + dp;
			
			if (timer > Mathf.PI *2.0f)
			{
				timer = timer - (Mathf.PI * 2.0f);
			}
		}
				
		// Standing still leaves waveslice at zero, so the transform returns to midpoint.
		if (waveslice != 0){
				bobDelta = waveslice * bobbingAmount;
				bobDelta = speedPercent * bobDelta;

			float translateChange = midpoint + bobDelta; bobbingTrans.localPosition = new Vector3(bobbingTrans.localPosition.x, translateChange, bobbingTrans.localPosition.z);
		}
		else{
			float translateChange = midpoint; bobbingTrans.localPosition = new Vector3(bobbingTrans.localPosition.x, translateChange, bobbingTrans.localPosition.z);
		}
		// down records a positive offset, and the first negative offset after one plays the step,
		// which gives one sound per sine cycle.
		if(bobDelta > 0){
			down = true;
			up = false;
		}
		else if (bobDelta < 0)
		{
			up = true;
			speedPercent = Mathf.Clamp(speedPercent,0.4f,1);
			// The volume has a floor: a speed of 0.2 clamps to 0.4, giving 0.24, and full speed
			// gives 0.6.
			audio.volume = speedPercent*0.6f;
			if (down) //If was down before
				audio.Play();
			down = false;
		}

	}
	
	public virtual void  Main (){}
}
