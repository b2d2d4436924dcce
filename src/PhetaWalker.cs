/*
 * Moves a CharacterController from the horizontal and vertical axes, with gravity and grounded
 * jumping, or with free up and down motion while on a ladder. Ritual points refill once per second
 * and drive the width of an on-screen bar. Energize spends a full bar on five one-second ticks of
 * higher speed and jump speed, counted down in FixedUpdate. A coroutine plays step sounds at an
 * interval tied to speed, and OpenDoor freezes movement and shows a completion message. The jump
 * key is read in Update and consumed in FixedUpdate.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class PhetaWalker : MonoBehaviour {
	public float speed = 6.0F;
	public float jumpSpeed = 8.0F;
	public float energizedSpeed = 8.0F;
	public float energizedJumpSpeed = 10.0F;
	public float energizedDuration = 0.0F;
	public float gravity = 20.0F;
	public float ritualPoints = 100.0F;
	public float maximumRitualPoints = 100.0F;
	public GUITexture ritualBar;
	public AudioClip walkSound;
	public float audioStepLength = 0.3F;
	public AudioClip jumpSound;
	public AudioClip endSound;
	
	private Vector3 moveDirection = Vector3.zero;
	private bool grounded;
	/// <summary>
	/// Full pixel width of the bar at startup; updateGUI scales this by the fill fraction.
	/// </summary>
	private float ritualBarWidth;
	private float curTime;
	private float originalSpeed;
	private float originalJumpSpeed;
	private bool upLadder = false;
	
	[System.NonSerialized]
	public static int numKeys; //shared among instances of PhetaWalker
	private bool frozen = false;
	private bool showText = false;
	private bool jumpPressed = false;
	
	public void Awake () {
		ritualBarWidth = ritualBar.pixelInset.width;
		originalSpeed = speed;
		originalJumpSpeed = jumpSpeed;
		StartCoroutine(PlayStepSounds());
	}
	
	public void OnGUI() {
		if (showText == true) {
			GUIStyle myStyle = new GUIStyle();
			myStyle.fontSize = 72;
			myStyle.alignment = TextAnchor.UpperCenter;
			myStyle.normal.textColor = Color.white;
			GUI.Label(new Rect(Screen.width / 2 - 225, Screen.height / 2 - 50, 550, 100), "Area Completed", myStyle);
		}
	}
	
	public IEnumerator PlayStepSounds () {
		CharacterController controller = (CharacterController)GetComponent (typeof(CharacterController));
		while (true) {
			if (controller.isGrounded) {
		    	// Steps sound only above half the current speed; after a step the loop waits
		    	// audioStepLength, otherwise it checks again next frame.
		    	if (controller.velocity.magnitude > speed / 2 && frozen == false) {
		    		audio.clip = walkSound;
		    		audio.Play ();
		    		yield return new WaitForSeconds (audioStepLength);
		    		continue;
		    	}
		    }
	    	yield return null;
	    }
	}
	
	// A frame may run no physics step, so a Space press is kept here for the next FixedUpdate.
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
			jumpPressed = true;
	}
	
	public void FixedUpdate()
	{
		// Runs once per second of game time: adds 5 points while under the cap and counts down
		// energized seconds, restoring the stored base speeds when the count reaches zero.
		if (Time.time - curTime >= 1.0F) {
			curTime = Time.time;
			if (ritualPoints < maximumRitualPoints)
				ritualPoints += 5;
			if (energizedDuration > 0) {
				energizedDuration -= 1;
				if (energizedDuration == 0) {
					speed = originalSpeed;
					jumpSpeed = originalJumpSpeed;
				}
			}
		}
		// The step interval shrinks as speed grows: speed 6 gives 0.3 s and speed 8 gives 0.225 s.
		audioStepLength = 1.8F/speed;
		if (!frozen)
		{
			if (!upLadder) {
				float vertSpeed = moveDirection.y;
				// On the ground the leftover fall speed is dropped, so gravity does not build up
				// while standing.
				if (grounded)
					vertSpeed = 0;
				
				// Recalculate movedirection directly from axes
				moveDirection = new Vector3 (
					Input.GetAxis("Horizontal"), 
					0,
					Input.GetAxis("Vertical"));
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= speed;
				moveDirection.y = vertSpeed;
				
				// Jump! But only if the jump key was pressed and player is grounded
				if (grounded && jumpPressed)
				{
					moveDirection.y = jumpSpeed;
					audio.Stop();
					audio.clip = jumpSound;
					audio.Play ();
				}
			} else {
				// On a ladder the vertical axis moves the player up and down instead of forward,
				// and gravity is skipped below.
				moveDirection = new Vector3 (
					Input.GetAxis("Horizontal"), 
					Input.GetAxis("Vertical"),
					0);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= speed;
			}
			
			// Apply gravity
			if (!upLadder)
				moveDirection.y -= gravity * Time.deltaTime;
			
			// Move the controller, and set grounded true or false depending on whether we're standing on something
			CharacterController controller = (CharacterController)GetComponent (typeof(CharacterController));
			CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
			// This grounded result feeds the jump and fall-speed checks of the next physics step.
			grounded = (flags & CollisionFlags.CollidedBelow) != 0;
		}
		// Cleared even while frozen, so a press made during a freeze is not kept for later.
		jumpPressed = false;
	}
	
	public void LateUpdate() {
		updateGUI();
    }
    
	public void updateGUI () {
		// Example: 50 of 100 points on a 200 px bar gives xMax = xMin + 100.
		float pct = Mathf.Clamp01(ritualPoints/maximumRitualPoints);
    	float newXMax = ritualBar.pixelInset.xMin + ritualBarWidth * pct;
    	Rect inset = ritualBar.pixelInset;
    	inset.xMax = newXMax;
    	ritualBar.pixelInset = inset;
    }
    
    public void Energize () {
    	// Needs an exactly full bar; resetting curTime puts the first of the five ticks a full
    	// second away.
    	if (ritualPoints == maximumRitualPoints) {
	    	speed = energizedSpeed;
	    	jumpSpeed = energizedJumpSpeed;
	    	ritualPoints = 0;
	    	energizedDuration = 5;
	    	curTime = Time.time;
	    }
    }
    
    public void LadderCollide () {
    	upLadder = true;
    }
    
    public void LadderUncollide () {
    	upLadder = false;
    }
    
    public IEnumerator OpenDoor () {
    	frozen = true;
    	yield return new WaitForSeconds(0.5F);
    	audio.clip = endSound;
    	audio.Play();
    	showText = true;
    }
}
