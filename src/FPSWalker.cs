using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class FPSWalker : MonoBehaviour
{

	public FPSWalker() {
		speed = 6f;
		jumpSpeed = 8f;
		energizedSpeed = 8f;
		energizedJumpSpeed = 10f;
		gravity = 20f;
		maxWaterFallSpeed = -5f;
		healthPoints = 100f;
		ritualPoints = 100f;
		maximumRitualPoints = 100f;
		moveDirection = Vector3.zero;
		waterBobbing = 0.6f;
		alphaFadeValue = 1f;
		alphaFadeTime = 2f;
		nightmareAlphaFadeTime = 0.5f;
		pullTowardVector = Vector3.zero;
		pullSpeed = 1.5f;
		treeSaver = new UnityScript.Lang.Array();
	}

	// Use this for initialization
	public virtual void Awake()
	{
		Screen.lockCursor = true;
		this.controller = (CharacterController) this.GetComponent(typeof(CharacterController));
		this.cameraObject = GameObject.Find("Player/Main Camera");

		// These are read after the inspector values are applied, so they are the speeds the level
		// was set up with. Water and power code always restores from them.
		originalSpeed = speed;
		originalJumpSpeed = jumpSpeed;
		maxHealthPoints = healthPoints;
		// The full widths are recorded once, and the bars are then sized as a fraction of them.
		if(healthBar != null)
			healthBarWidth = healthBar.pixelInset.width;

		if(ritualBar != null)
			ritualBarWidth = ritualBar.pixelInset.width;

		if(Terrain.activeTerrain != null) {
			TerrainData terrainData = Terrain.activeTerrain.terrainData;
			// The starting trees are captured here so that tree changes made during play can be
			// undone by SaveTheTrees.
			foreach(TreeInstance ti in terrainData.treeInstances) {
				treeSaver.push(ti);
			}
		}

		// In the space level each jump needs a fresh press; see the jump check.
		if(Application.loadedLevelName.Equals("SpaceStation"))
			spaceJump = true;
	}

	public virtual void OnApplicationQuit()
	{
		SaveTheTrees();
	}

	public virtual void SaveTheTrees()
	{
		if(Terrain.activeTerrain != null) {
			TerrainData tData = Terrain.activeTerrain.terrainData;
			// An empty list is skipped so that a failed capture never wipes every tree from the
			// terrain.
			if(treeSaver.length > 0)
				tData.treeInstances = (TreeInstance[]) treeSaver.ToBuiltin(typeof(TreeInstance));
		}
	}

	// A frame may run no physics step, so a Jump press is kept here for the next FixedUpdate.
	public virtual void Update()
	{
		if(Input.GetButtonDown("Jump"))
			jumpPressed = true;
	}

	public virtual void FixedUpdate()
	{
		// escape key to quit at any point
		if(Input.GetKey(KeyCode.Escape))
			Application.Quit();
		// check for restart
		if(Input.GetButtonDown("Restart"))
			if(healthPoints <= 0) {
				// The trees are put back before the reload, since changes to terrain data would
				// otherwise outlast the scene.
				SaveTheTrees();
				PlayerPrefs.SetString("Quitting", "Yes");
				Application.LoadLevel(Application.loadedLevel);
			}

		// N and C work only on the start level, and only once, because Freeze blocks this check
		// afterwards.
		if(!frozen && Application.loadedLevelName.Equals("Start"))
			if(Input.GetKey(KeyCode.N)) {
				this.transform.Find("Main Camera/SwordHand").gameObject.SendMessage("NewGame");
				Freeze();
				GameObject.Find("OutroController").SendMessage("FadeEnable");
			}
			else if(Input.GetKey(KeyCode.C)) {
				Freeze();
				GameObject.Find("ContinueController").SendMessage("FadeEnable");
			}

		// Ritual Ability Buildup
		if(Time.time - curTime >= 1f) {
			curTime = Time.time;

			if(ritualPoints < maximumRitualPoints)
				ritualPoints = ritualPoints + 5f;

			if(energizedDuration > 0) {
				energizedDuration -= 1;
				// This only matches zero because every power sets a whole number of seconds and
				// this block subtracts exactly 1 each tick.
				if(energizedDuration == 0) {
					if(inWater) {
						// When a power runs out while swimming, the speeds go back to the swimming
						// values rather than the ground values. For example, an original speed of
						// 6 and jump of 8 give 3 and 7.
						speed = originalSpeed/2;
						jumpSpeed = originalJumpSpeed - 1;
					}
					else {
						speed = originalSpeed;
						jumpSpeed = originalJumpSpeed;
					}

					heavy = false;
					timestopEffect = false;
				}
			}
		}


		// Movement Code
		if(!frozen) {
			// in water buoyancy code
			if(inWater && !heavy) {

				// The player floats up while below the water object's y. Once at or above it, a
				// fixed downward bob keeps them hovering at the surface.
				if(waterObject != null && !(waterObject.transform.position.y <= this.transform.position.y))
					moveDirection.y += Time.deltaTime;
				else {
					this.deepInWater = false;
					moveDirection.y = -this.waterBobbing;
				}
			}

			if(!upLadder) {
				// Calculate how fast we should be moving
				// use this to remember old value for y if we are falling
				float yStore = moveDirection.y;
				// if grounded or at top of water set to 0
				if(grounded)
					yStore = 0;
			
				// get the default move direction vector
				moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			
				// translate the direction into the world frame
				moveDirection = transform.TransformDirection(moveDirection);
				
				// scale by speed
				moveDirection *= speed;			
				// The horizontal input is rebuilt every frame, but the vertical speed carries over
				// so falls and jumps keep their momentum.
				moveDirection.y = yStore;

				// Jumping is allowed on the ground, at the surface of shallow water when not
				// heavy, or anywhere when gravity is 0. In space levels the button must be pressed
				// again for each jump, not held.
				if(grounded || ((inWater && !deepInWater && !heavy) || gravity == 0))
					if((!spaceJump && Input.GetButton("Jump")) || (spaceJump && jumpPressed)) {
						// With no gravity and a ceiling above, a jump pushes away from the
						// ceiling, which means downward.
						if(gravity == 0 && ceilinged)
							moveDirection.y = -jumpSpeed;
						else
							moveDirection.y = jumpSpeed;
						// Leaving water by jumping turns the normal gravity branch back on for the
						// jump.
						if(inWater && !deepInWater && !heavy) this.inWater = false;
					}
			}
			// else wanna go up a ladder!
			else {
				moveDirection = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= speed;			
			}
			
			// slow falling in water when not heavy, go all the way down when they are heavy
			if(!upLadder)
				if(!inWater || heavy)
					if(inWater && heavy) {
						// A heavy player in water sinks at a third of gravity, capped at
						// maxWaterFallSpeed. With the defaults that is 20/3 per second squared,
						// down to at most -5.
						moveDirection.y -= gravity/3 * Time.deltaTime;
						
						if(!(moveDirection.y >= maxWaterFallSpeed))
							moveDirection.y = maxWaterFallSpeed;
						
						if(!deepInWater)
							deepInWater = true;
					}
					else
						moveDirection.y -= gravity * Time.deltaTime;
			// wind displacements
			if(!(liftSpeed <= 0)) {
				moveDirection.y = liftSpeed;
				liftSpeed = 0;
			}
			
			
			// Move the controller, and set grounded true or false depending on whether we're standing on something
			CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
			// These are read on the next frame to decide jumping and to reset the stored fall
			// speed.
			grounded = (flags & CollisionFlags.Below) != 0;
			ceilinged = (flags & CollisionFlags.Above) != 0;
			
			// seems to move them through the terrain se we give back a bit if they are out of the water onto some terrain
			if(grounded && !inWater && !deepInWater && energizedDuration == 0 && !speedEffect) {
				speed = originalSpeed;
				jumpSpeed = originalJumpSpeed;
			}

			// if you are swimming on the way up and you hit your head you come down
			if(inWater && !heavy && (flags & CollisionFlags.Above) != 0)
				moveDirection.y = 0;
		}
		else if(stoneTime > 0) {
			// update down to 0 ,.,. then unturn
			stoneTime -= Time.deltaTime;
			// The ice timer only counts down while frozen, and thawing happens on the first frame
			// it reaches zero.
			if(!(stoneTime > 0))
				UnturnToStone();
		}
		else if(driftSpeed > 0) {
			moveDirection.z = driftSpeed;
			// The whole stored vector is negated. The world z speed becomes -10, and the x and y
			// keep their last values, also reversed.
			controller.Move(-1 * moveDirection * Time.deltaTime);
		}
		else if(pullTowardVector != Vector3.zero) {
			moveDirection = pullTowardVector - this.transform.position;
			// Once within 1 unit, the pull clears, but this frame still takes its final step
			// toward the target.
			if(moveDirection.sqrMagnitude <= 1)
				pullTowardVector = Vector3.zero;
			// Normalising keeps the pull at a steady 1.5 units per second whatever the distance.
			moveDirection = moveDirection.normalized * pullSpeed;
			controller.Move(moveDirection * Time.deltaTime);
		}
		jumpPressed = false;
	}

	public virtual void LateUpdate()
	{
		Screen.showCursor = false;
		updateGUI();
	}

	public virtual void updateGUI()
	{
		if(this.ritualBar != null) {
			float tempRituals;
			if(maximumRitualPoints > 0)
				tempRituals = Mathf.Clamp01(ritualPoints/maximumRitualPoints);
			else
				tempRituals = 0;
			
			// The bar's right edge is placed at xMin plus full width times the fraction. For a
			// width of 200 at 50 of 100 points, that is xMin plus 100.
			Rect pInset = ritualBar.pixelInset;
			pInset.xMax = ritualBar.pixelInset.xMin + ritualBarWidth * tempRituals;
			ritualBar.pixelInset = pInset;
		}

		
		if(this.healthBar != null) {
			// Clamping keeps overkill damage or overheal from pushing the bar past its ends.
			float tempHealth = Mathf.Clamp01(healthPoints/maxHealthPoints);
			Rect pInset = healthBar.pixelInset;
			pInset.xMax = healthBar.pixelInset.xMin + healthBarWidth * tempHealth;
			healthBar.pixelInset = pInset;
		}
	}

	public virtual void OnGUI()
	{

		// All the flashes share one alphaFadeValue. If two flags are set at once, both drain it in
		// the same frame, so both fade out faster.
		if(tookDamage) {

			// At zero health the damage overlay stops fading and stays fully on while the player
			// waits to restart.
			if(healthPoints > 0)
				alphaFadeValue -= Mathf.Clamp01(Time.deltaTime*alphaFadeTime);
			Color tempColor = GUI.color;
			tempColor.a = alphaFadeValue;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), damageTexture);
			if(alphaFadeValue <= 0) {
				alphaFadeValue = 1f;
				tookDamage = false;
			}
		}

		if(tookHealth) {
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime*alphaFadeTime);
			Color tempColor = GUI.color;
			tempColor.a = alphaFadeValue;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), healingTexture);
			if(alphaFadeValue <= 0) {
				alphaFadeValue = 1f;
				tookHealth = false;
			}
		}

		if(tookStone) {
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime*alphaFadeTime);
			Color tempColor = GUI.color;
			tempColor.a = alphaFadeValue;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), stoneTexture);
			if(alphaFadeValue <= 0) {
				alphaFadeValue = 1f;
				tookStone = false;
			}
		}
		
		if(tookEnergy) {
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime*alphaFadeTime);
			Color tempColor = GUI.color;
			tempColor.a = alphaFadeValue;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), energyTexture);
			if(alphaFadeValue <= 0) {
				alphaFadeValue = 1f;
				tookEnergy = false;
			}
		}
		
		if(tookNightmare) {
			// A rate of 0.5 per second keeps the nightmare image up for about 2 seconds. The other
			// flashes use 2 and last about 0.5 seconds.
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime*nightmareAlphaFadeTime); //change this value to change how long it shows for
			Color tempColor = GUI.color;
			tempColor.a = alphaFadeValue;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), nightmareTexture);
			if(alphaFadeValue <= 0) {
				alphaFadeValue = 1f;
				tookNightmare = false;
			}
		}
		
		if(tookTimestop) {
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime*alphaFadeTime);
			Color tempColor = GUI.color;
			tempColor.a = alphaFadeValue;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), timestopTexture);
			if(alphaFadeValue <= 0) {
				alphaFadeValue = 1f;
				tookTimestop = false;
			}
		}
		
		if(tookTyphoon) {
			alphaFadeValue -= Mathf.Clamp01(Time.deltaTime*alphaFadeTime);
			Color tempColor = GUI.color;
			tempColor.a = alphaFadeValue;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), typhoonTexture);
			if(alphaFadeValue <= 0) {
				alphaFadeValue = 1f;
				tookTyphoon = false;
			}
		}

		if(deepInWater) {
			Color tempColor = GUI.color;
			tempColor.a = .5f;
			GUI.color = tempColor;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), waterTexture);
		}
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if(hit.gameObject.name == "castle_flr_1_pit" || hit.gameObject.name == "BottomlessPit")
			ApplyPlayerDamage(1000f);
		else if(hit.gameObject.name == "DoorTile" || hit.gameObject.name == "TrapTile")
			hit.gameObject.SendMessage("Activate", heavy);
		else if(hit.gameObject.name == "BurningTreePrefab(Clone)")
			ApplyPlayerDamage(10f);
		else if(hit.gameObject.name == "WormSegment" || hit.gameObject.name == "WormTail")
			ApplyPlayerDamage(10f);
		else if(hit.gameObject.name == "NightmareTile")
			hit.gameObject.SendMessage("Toggler", this.gameObject);
		else if(hit.gameObject.name == "Spikes")
			ApplyPlayerDamage(10f);
		else if(hit.gameObject.name == "LaserBeamPrefab(Clone)")
			hit.gameObject.SendMessage("DoBeam", this.gameObject);
		else if(hit.gameObject.name == "CrushCeiling")
			hit.gameObject.SendMessage("CheckCrush");
		else if(hit.gameObject.name == "WindLift")
			hit.gameObject.SendMessage("Lift", this.gameObject);
		else if(hit.gameObject.name == "LavaPit")
			ApplyPlayerDamage(10f);
	}

	public virtual void OnTriggerEnter(Collider hit)
	{
		// The inWater check keeps overlapping water triggers from halving the speed twice.
		if(hit.gameObject.name == "ActualWater") {
			if(!inWater) {
				inWater = true;
				grounded = true;
				this.speed = originalSpeed/2;
				this.jumpSpeed = originalJumpSpeed - 1;
				waterObject = hit.gameObject;
			}
		}
		else if(hit.gameObject.name == "DeadBodies")
			avoidable = true;
	}

	public virtual void OnTriggerExit(Collider hit)
	{
		if(hit.gameObject.name == "ActualWater") {
			// Leaving the trigger only counts when the water object sits below the player, that
			// is, when they exit upward. Leaving through the sides or bottom keeps them swimming.
			if(!(hit.transform.position.y >= this.transform.position.y)) {
				this.deepInWater = false;
				inWater = false;
				grounded = false;
			}
		}
		else if(hit.gameObject.name == "DeadBodies")
			avoidable = false;
	}
	
	public virtual void ApplyPlayerDamage(float damage)
	{
		if(invincible)
			return;
		// tookDamage stays true until the red flash has faded, so hits that land during the fade
		// are ignored. This gives about half a second of protection after each hit.
		if(!tookDamage) {
			// Only TurnToStone leaves stoneTime at 0. Damage taken then is multiplied by 100, so a
			// 10-point hazard deals 1000.
			if(turnedToStone && stoneTime <= 0)
				damage *= 100;
			// The heavy halving comes after the stone multiplier, so a heavy stoned player still
			// takes 500 from a 10-point hit.
			if(heavy)
				damage = damage/2f;
			//damage health
			this.healthPoints -= damage;

			tookDamage = true;

			if(healthPoints <= 0)
				frozen = true;

		}
	}

	public virtual void RegainPlayerHealth()
	{
		healthPoints = maxHealthPoints;
		tookHealth = true;
	}
	
	public virtual void RegainPlayerRituals()
	{
		ritualPoints = maximumRitualPoints;
		tookHealth = true;
	}

	public virtual void DisableRituals()
	{
		ritualPoints = 0;
		maximumRitualPoints = 0;
	}

	// plays a sound on the rituals it is assigned
	public virtual void PlaySound(AudioClip sound)
	{
		if(sound != null) {
			audio.clip = sound;
			audio.Play();
		}
	}

	// makes the player heavy for 5 seconds (i.e. gives energizedDuration 5 and heavy = true)
	public virtual void Stoneskin()
	{
		// Stoneskin costs 50 and uses half the energized speeds. With the defaults that is 4 and
		// 5. It cannot stack while already heavy.
		if(ritualPoints >= 50f && !heavy) {
			this.speed = energizedSpeed/2;
			jumpSpeed = energizedJumpSpeed/2;
			ritualPoints -= 50f;

			if(ritualPoints < 0)
				ritualPoints = 0;
	
			energizedDuration = 5f;
			curTime = Time.time;
			heavy = true;
			tookStone = true;

			PlaySound(stoneAudio);
		}
	}
	
	// makes the player go really fast for 5 seconds
	public virtual void Energize()
	{
		// Energize and TimeStop need a completely full meter. The greater-than-zero check stops
		// them from firing after DisableRituals sets both values to 0.
		if(ritualPoints == maximumRitualPoints && maximumRitualPoints > 0) {
			this.speed = energizedSpeed;
			jumpSpeed = energizedJumpSpeed;
			ritualPoints = 0;
		
			energizedDuration = 5;
			curTime = Time.time;
			tookEnergy = true;
			
			PlaySound(energyAudio);
		}
	}

	// Timestop
	public virtual void TimeStop()
	{
		if(ritualPoints == maximumRitualPoints && maximumRitualPoints > 0) {
			ritualPoints = 0;

			energizedDuration = 5;
			curTime = Time.time;
			tookTimestop = true;
			timestopEffect = true;

			PlaySound(timestopAudio);
		}
	}

	
	// Blow Enemies Back
	public virtual void Typhoon()
	{
		// Typhoon costs 25 and has no duration, so only the flash and sound happen here.
		if(ritualPoints >= 25) {
			ritualPoints -= 25;

			if(ritualPoints < 0)
				ritualPoints = 0;
	
			tookTyphoon = true;

			PlaySound(typhoonAudio);
		}
	}

	// for ai to know if timestop is on and they should take a rest
	public virtual bool IsTimeStopped()
	{
		return timestopEffect;
	}

	// for ai to knwo not to step on the player gut pies
	public virtual bool IsAvoidable()
	{
		return avoidable;
	}

	/* nightmareTile version of this is the new version. store a texture from the nightmare tile
	then the player can see what he has encountered */
	public virtual void ShowNightmare(Texture texture)
	{
		nightmareTexture = texture;
		tookNightmare = true;
	}

	public virtual void ScrewCamera()
	{
		this.gameObject.SendMessage("SetEnabled", false);
		cameraObject.SendMessage("SetEnabled", false);
		
		Vector3 tempAngles = transform.localEulerAngles;
		tempAngles.y = 10;
		transform.localEulerAngles = tempAngles;

		tempAngles = cameraObject.transform.localEulerAngles;
		tempAngles.x = 40;
		cameraObject.transform.localEulerAngles = tempAngles;
	}

	public virtual void UnscrewCamera()
	{
		this.gameObject.SendMessage("SetEnabled", true);
		cameraObject.SendMessage("SetEnabled", true);
	}

	public virtual void TurnToStone()
	{
		// Frozen stops normal movement. With stoneTime at 0, nothing in FixedUpdate thaws the
		// player; only UnturnToStone does.
		frozen = true;
		this.gameObject.SendMessage("SetEnabled", false);
		cameraObject.SendMessage("SetEnabled", false);
		turnedToStone = true;
	}

	public virtual void TurnToIce(float stoned)
	{
		frozen = true;
		this.gameObject.SendMessage("SetEnabled", false);
		cameraObject.SendMessage("SetEnabled", false);
		turnedToStone = true;

		// stoneTime is in seconds and counts down in FixedUpdate while frozen.
		stoneTime = stoned;
	}

	public virtual void UnturnToStone()
	{
		frozen = false;
		this.gameObject.SendMessage("SetEnabled", true);
		cameraObject.SendMessage("SetEnabled", true);
		turnedToStone = false;
	}

	public virtual void LadderCollide()
	{
		upLadder = true;
	}

	public virtual void LadderUncollide()
	{
		upLadder = false;
	}

	public virtual void Freeze()
	{
		frozen = true;
		SaveTheTrees();
	}
	
	public virtual void SlowDown()
	{
		speedEffect = true;
		// Each call lowers speed by 1 more. The flag stops the landing restore from undoing it
		// until SpeedRestore is called.
		speed -= 1;
	}

	public virtual void SpeedRestore()
	{
		speedEffect = false;
	}

	public virtual void Unfreeze()
	{
		frozen = false;
	}
	
	public virtual bool GetFrozen()
	{
		return frozen;
	}
	
	// used to charge up a jump boost from fans
	public virtual void Lift(float liftPower)
	{
		liftSpeed = liftPower;
	}
	
	// used when the player went into space
	// does not stop or slow down
	public virtual void DriftIntoSpace()
	{
		// Drifting only runs while frozen, and nothing here sets driftSpeed back to zero.
		frozen = true;
		driftSpeed = 10f;
	}

	// basically so other things can find out the player's ritualPoints
	public virtual float GetRitualPoints()
	{
		return this.ritualPoints;
	}

	// so the AI know when to run away
	public virtual float GetHealth()
	{
		return this.healthPoints;
	}

	// to determine if the AI pain sounds should be played
	public virtual bool GetTookDamage()
	{
		return tookDamage;
	}

	// to determine if the player is vulnerable to the AI
	// just used with player stone skin ritual
	public virtual bool GetHeavy()
	{
		return heavy;
	}

	public virtual void PutInWater()
	{
		deepInWater = true;
		inWater = true;
		grounded = true;
		this.speed = originalSpeed/2;
		this.jumpSpeed = originalJumpSpeed - 1;
		// The water object is found by name, so the scene must have an object called ActualWater
		// for the buoyancy check.
		waterObject = GameObject.Find("ActualWater");
	}

	// let's other scripts have the player by the button!
	public virtual void SetPullTowardVector(Vector3 ptVector)
	{
		pullTowardVector = ptVector;
	}
	// Variables
	public float speed;
	public float jumpSpeed;
	public float energizedSpeed;
	public float energizedJumpSpeed;
	public float energizedDuration;
	public float gravity;
	public float maxWaterFallSpeed;
	// healthbars
	public float healthPoints;
	public GUITexture healthBar;
	// rituals
	public float ritualPoints;
	public float maximumRitualPoints;
	public GUITexture ritualBar;
	// screen textures played
	public Texture damageTexture;
	public Texture healingTexture;
	public Texture stoneTexture;
	public Texture waterTexture;
	public Texture energyTexture;
	public Texture timestopTexture;
	public Texture typhoonTexture;
	// ritual sounds
	public AudioClip stoneAudio;
	public AudioClip energyAudio;
	public AudioClip timestopAudio;
	public AudioClip typhoonAudio;
	// keep it true to make player invincible (mainly for tests)
	public bool invincible;
	private CharacterController controller;
	private GameObject cameraObject;
	private Vector3 moveDirection;
	// for ground collisions
	private bool grounded;
	private bool ceilinged;
	private float maxHealthPoints;
	private float ritualBarWidth;
	private float healthBarWidth;
	// do time-based functions
	private float curTime;
	// store the original ground speed
	private float originalSpeed;
	private float originalJumpSpeed;
	// heavy for when under stone effect given by a ritual
	private bool heavy;
	// for ladder objects
	private bool upLadder;
	//swimming code
	private bool inWater;
	private bool deepInWater;
	private GameObject waterObject;
	private float waterBobbing;
	
	private bool frozen;
	private float liftSpeed;
	private float driftSpeed;
	private bool speedEffect;
	private bool timestopEffect;
	// effects to show on the screen
	private bool tookDamage;
	private bool tookHealth;
	private bool tookStone;
	private bool tookEnergy;
	private bool tookNightmare;
	private bool tookTimestop;
	private bool tookTyphoon;

	// stoneskin enemy effect so the player isn't invincible
	private bool turnedToStone;
	// how long they stay stoned before they are freed
	private float stoneTime;
	// for fading the screen effects
	private float alphaFadeValue;
	private float alphaFadeTime;
	// nighmare texture 
	private Texture nightmareTexture;
	private float nightmareAlphaFadeTime;
	
	// for telling enemy AIs not to step on bodies
	private bool avoidable;
	// pull towards some position or another object (I use them to make the player go towards emblems)
	private Vector3 pullTowardVector;
	// how fast to pull toward the pullTowardVector
	private float pullSpeed;

	private UnityScript.Lang.Array treeSaver;
	private bool spaceJump;
	private bool jumpPressed;
}
