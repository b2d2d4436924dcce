/*
 * Runs a boss that goes through four ritual phases and then a punching phase, moving to the next
 * phase on each accepted hit. Update does nothing until Appear is called. After that it adds a
 * Rigidbody once, reads the player's time-stop and frozen flags from FPSWalker, and lets MainCycle
 * dispatch on mode. Each phase method keeps the boss at or below its starting height, updates the
 * texture and hit flash, applies any retreat, turns toward the player and sets the horizontal
 * velocity. OnCollisionEnter and ApplyDamage together decide which hits count in each phase.
 */
using UnityEngine;

public class FinalBossScript : MonoBehaviour {
	public float hitPoints = 1000f;
	public float speed = 1f;
	public float attackSpeed = 3f;
	public float retreatSpeed = 8f;
	public float rushSpeed = 12f;
	public float rushTime = 3f;
	public float rushCooldown = 3f;
	public float maxDistance = 10f;
	public float energizeSpeed = 12f;
	public float worldTime = 10f;
	public float reloadTime = 5f;
	public float retreatTime = 2f;
	public Texture2D normalTexture;
	public Texture2D stoneskinTexture;
	public Texture2D energizeTexture;
	public Texture2D theWorldTexture;
	public Texture2D typhoonTexture;
	public Texture2D hitTexture;
	public int hitPause = 3;
	public GameObject knifePrefab;
	public GameObject followKnifePrefab;
	public float punchSpeed = 4f;
	public float punchTimeout = 1f;
	public float maxPunchTime = 2f;
	public float minPunchTime = 0.5f;
	public GameObject punchPrefab;
	public AudioClip stoneskinAudio;
	public AudioClip energizeAudio;
	public AudioClip theWorldAudio;
	public AudioClip typhoonAudio;

	private bool attacking;
	/// <summary>
	/// Counts the remaining HandlePreviousHit calls before the hit texture is replaced; -1 means no
	/// hit flash is pending.
	/// </summary>
	private int wasHit = -1;
	private GameObject playerObject;
	private float lastTime;
	private float reload;
	private float retreat;
	private bool activated;
	private bool spoke;
	private Texture2D currentTexture;
	private float rush;
	private float cooldown;
	private float topY;
	private bool hitByKnife;
	private bool timestopped;
	private float world;
	private bool frozenplayer;
	private bool justFrozePlayer;
	private GameObject lastFollowKnife;
	private bool backwards;
	private float punchTime;
	/// <summary>
	/// Values of 4 and up run PunchMode, and ApplyDamage stops incrementing mode once it reaches 4.
	/// </summary>
	private int mode; //0-stoneskin, 1-energize, 2-the world, 3-typhoon
	private GameObject billboard;
	
	// Use this for initialization
	void Start () {
		playerObject = GameObject.Find("Player");
		billboard = transform.Find("Plane").gameObject;
		// The configured times are copied into private fields here, and from now on the public
		// fields serve as running countdown timers.
		reload = reloadTime;
		retreat = retreatTime;
		rush = rushTime;
		cooldown = rushCooldown;
		// Zeroed so that no knife or rush runs until a phase starts its timer; ThrowKnife only
		// counts down while reloadTime is above zero.
		reloadTime = 0;
		rushTime = 0;
		// The first rush also waits out the opening retreat, because retreatTime is not zeroed.
		// With the defaults the boss backs off for 2 s and first rushes after 3 + 2 = 5 s.
		rushCooldown += retreat;
		world = worldTime;
		worldTime = 0;
		// Every phase method enforces this as a ceiling height.
		topY = transform.position.y;
		punchTime = maxPunchTime;
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name == "Player") {
			collision.gameObject.SendMessageUpwards("ApplyPlayerDamage", 10.0f);
			// In the energize phase, touching the player sends the boss into retreat.
			if (mode == 1) Retreat();
		}
		else if (mode == 0 && collision.gameObject.name == "KnifeProjectilePrefab(Clone)") {
			hitByKnife = true;
			ApplyDamage(100.0f);
		}
		else if (mode == 2 && collision.gameObject.name == "ReflectKnifePrefab(Clone)" && ((ProjectileScript) collision.gameObject.GetComponent(typeof(ProjectileScript))).GetReflected()) {
			hitByKnife = true;
			ApplyDamage(100.0f);
		}
		else if (mode == 3 && collision.gameObject.name == "FollowKnifePrefab(Clone)") {
			hitByKnife = true;
			ApplyDamage(100.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (activated) {
			// The Rigidbody is created on the first active frame, with rotation frozen and no
			// gravity; every later use of rigidbody relies on it existing.
			if (gameObject.GetComponent(typeof(Rigidbody)) == null){
				gameObject.AddComponent("Rigidbody");
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				rigidbody.useGravity = false;
			}
			// Both flags are refreshed every frame before the phase logic reads them.
			timestopped = ((FPSWalker) playerObject.GetComponent(typeof(FPSWalker))).IsTimeStopped();
			frozenplayer = ((FPSWalker) playerObject.GetComponent(typeof(FPSWalker))).GetFrozen();
			MainCycle();
		}
	}
	
	public virtual void MainCycle() {
		switch (mode) {
		case 0:
			StoneSkinMode();
			break;
		case 1:
			EnergizeMode();
			break;
		case 2:
			TheWorldMode();
			break;
		case 3:
			TyphoonMode();
			break;
		default:
			PunchMode();
			break;
		}
	}
	
	public virtual void StoneSkinMode() {
		float moveSpeed = attackSpeed;
		// Clamped so the boss never ends a frame above its starting height.
		if (transform.position.y > topY) transform.position = new Vector3(transform.position.x, topY, transform.position.z);
		SayRitual(stoneskinAudio);
		UpdateTexture(stoneskinTexture);
		HandlePreviousHit();
		// Cooldown and rush alternate. When the cooldown expires, rushTime is loaded and the block
		// below starts the rush in the same frame; when the rush ends, the cooldown is reloaded.
		if (rushCooldown > 0) {
			moveSpeed = attackSpeed;
			rushCooldown -= Time.deltaTime;
			if (rushCooldown <= 0) rushTime = rush;
		}
		if (rushTime > 0) {
			moveSpeed = rushSpeed;
			rushTime -= Time.deltaTime;	
			if (rushTime <= 0) rushCooldown = cooldown;
		}
		// A retreat overrides both the attack speed and the rush speed.
		moveSpeed = HandleRetreat(moveSpeed);
		LookAtPlayer();
		MoveBody(moveSpeed, false);
	}
	
	public virtual void EnergizeMode() {
		float moveSpeed = attackSpeed;
		if (transform.position.y > topY) transform.position = new Vector3(transform.position.x, topY, transform.position.z);
		// While time is stopped the boss is shown and held still, and this is the only state in
		// which ApplyDamage accepts hits in this phase.
		if (!timestopped) {
			SayRitual(energizeAudio);
			UpdateTexture(energizeTexture);
			HandlePreviousHit();
			moveSpeed = HandleRetreat(moveSpeed);
			// Outside a retreat the boss turns invisible and moves at energizeSpeed; during a
			// retreat the billboard keeps whatever visibility it had.
			if (moveSpeed > 0) {
				billboard.renderer.enabled = false;
				moveSpeed = energizeSpeed;
			}
			LookAtPlayer();
			MoveBody(moveSpeed, false);
		}
		else {
			billboard.renderer.enabled = true;
			rigidbody.velocity = Vector3.zero;
		}
	}
	
	public virtual void TheWorldMode() {
		float moveSpeed = attackSpeed;
		if (transform.position.y > topY) transform.position = new Vector3(transform.position.x, topY, transform.position.z);
		UpdateTexture(theWorldTexture);
		HandlePreviousHit();
		moveSpeed = HandleRetreat(moveSpeed);
		// The cycle runs: freeze the player once the retreat ends, throw reflectable knives while
		// the player is frozen, then after the thaw retreat and clear spoke so the next freeze
		// replays the sound.
		if (!frozenplayer) {
			if (!justFrozePlayer && retreatTime <= 0) {
				playerObject.SendMessage("TurnToIce", 5.0f);
				SayRitual(theWorldAudio);
				// Starts the knife timer. TyphoonMode's knives depend on this timer having been
				// started here, since ThrowKnife only counts while reloadTime is positive and
				// reloads it after each throw.
				reloadTime = reload;
				justFrozePlayer = true;
			}
			else if (retreatTime <= 0) {
				Retreat();
				spoke = false;
				justFrozePlayer = false;
			}
		}
		else {
			ThrowKnife(false);
		}	
		LookAtPlayer();
		MoveBody(moveSpeed, false);
	}
	
	public virtual void TyphoonMode() {
		float moveSpeed = attackSpeed;
		if (transform.position.y > topY) transform.position = new Vector3(transform.position.x, topY, transform.position.z);
		SayRitual(typhoonAudio);
		UpdateTexture(typhoonTexture);
		HandlePreviousHit();
		moveSpeed = HandleRetreat(moveSpeed);
		ThrowKnife(true);
		LookAtPlayer();
		MoveBody(moveSpeed, false);
	}
	
	public virtual void PunchMode() {
		float moveSpeed = attackSpeed;
		if (transform.position.y > topY) transform.position = new Vector3(transform.position.x, topY, transform.position.z);
		UpdateTexture(normalTexture);
		HandlePreviousHit();
		if (rushCooldown > 0) {
			moveSpeed = attackSpeed;
			rushCooldown -= Time.deltaTime;
			if (rushCooldown <= 0) {
			 	// Rush and cooldown lengths are randomized here. With rush 3 the rush lasts
			 	// between 1 and 4 s.
			 	rushTime = Random.value * rush + 1;
				SetBackwards();
			}
		}
		if (rushTime > 0) {
			moveSpeed = rushSpeed;
			// While rushing, the punch timer is held at no more than 0.1 s, so punches come about
			// every 0.1 s instead of at the random interval.
			if (punchTime <= 0 || punchTime > 0.1f) punchTime = 0.1f;
			rushTime -= Time.deltaTime;	
			if (rushTime <= 0) {
				rushCooldown = Random.value * cooldown + 1;
				SetBackwards();
			}
		}
		moveSpeed = HandleRetreat(moveSpeed);
		ThrowPunch();
		LookAtPlayer();
		MoveBody(moveSpeed, false);
	}
	
	public virtual void SayRitual(object sound) {
		// Plays the phase sound only once; ApplyDamage and TheWorldMode clear spoke to allow it
		// again.
		if (spoke == false) {
			gameObject.SendMessage("PlaySuppliedSound", sound);
			spoke = true;
		}
	}
	
	public virtual void UpdateTexture(object newTexture) {
		// Skipped while a hit flash is pending, so the hit texture is not overwritten; the phase
		// texture is applied on the first call after wasHit returns to -1.
		if (currentTexture != newTexture && wasHit < 0) {
			this.currentTexture = (Texture2D) newTexture;
			billboard.renderer.material.mainTexture = currentTexture;
		}
	}
	
	public virtual void HandlePreviousHit() {
		// Counts the flash down by one per call. With hitPause 3, the saved texture returns on the
		// fourth call. EnergizeMode skips this call while time is stopped, so the flash lasts
		// until time resumes.
		if (wasHit == 0) {
			billboard.renderer.material.mainTexture = currentTexture;
			wasHit = -1;
		} 
		else if (wasHit > 0) {
			wasHit--;
		}
	}
	
	public virtual void LookAtPlayer() {
		Vector3 temp = playerObject.transform.position;
		// The target is placed at the boss's own height, so the boss only turns about the vertical
		// axis.
		temp.y = transform.position.y;
		transform.LookAt(temp);
	}
	
	public virtual float HandleRetreat(float moveSpeed) {
		if (retreatTime > 0) {
			// A negative speed moves the boss backward along its facing, which LookAtPlayer points
			// at the player before MoveBody runs.
			moveSpeed = -1 * retreatSpeed;
			retreatTime -= Time.deltaTime;
		}
		return moveSpeed;
	}
	
	public virtual void ThrowKnife(bool follow) {			
		if (reloadTime > 0) {
			reloadTime -= Time.deltaTime;
			if (reloadTime <= 0) {
				reloadTime = reload;
				if (follow) {
					GameObject knife = (GameObject) Instantiate(followKnifePrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
					// Only the newest follow knife ignores the boss. The previous knife's
					// collision is restored, so it can strike the boss and count as a phase 3 hit.
					if (lastFollowKnife != null) Physics.IgnoreCollision(lastFollowKnife.collider, collider, false);
					lastFollowKnife = knife;
					Physics.IgnoreCollision(lastFollowKnife.collider, collider);
				}
				else {
					GameObject knife = (GameObject) Instantiate(knifePrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
					Physics.IgnoreCollision(knife.collider, collider);
					knife.SendMessage("SetReflectTarget", gameObject);
				}
			}	
		}
	}
	
	public virtual void ThrowPunch(){
		if (punchTime > 0) {
			punchTime -= Time.deltaTime;
			if (punchTime <= 0) {
				// The next interval falls in [minPunchTime, minPunchTime + maxPunchTime]; the
				// defaults give 0.5 to 2.5 s.
				punchTime = (Random.value * maxPunchTime) + minPunchTime;
				GameObject punch = (GameObject) Instantiate(punchPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
				Physics.IgnoreCollision(punch.collider, collider);
				punch.SendMessage("SetSpeed", punchSpeed);
			}	
		}
	}
	
	public virtual void MoveBody(float moveSpeed, bool falling) {
        // Only the horizontal velocity is replaced, so vertical velocity from physics is kept.
        // Every call in this file passes falling as false.
        Vector3 forward = (moveSpeed * transform.forward);
        Vector3 velocity = rigidbody.velocity;
        velocity.x = forward.x;
        if (falling) velocity.y = (velocity.y + forward.y);
        velocity.z = forward.z;
        rigidbody.velocity = velocity;
	}
	
	public virtual void SetBackwards() {
		if (Random.value >= 0.5f) backwards = true;
		else backwards = false;
	}
	
	public virtual void Retreat(){ retreatTime = retreat; }

	/// <summary>
	/// Update stays idle until this is called.
	/// </summary>
	public virtual void Appear(){ activated = true; }
	
	public virtual void ApplyDamage(float damage) {
		// Damage of 9000 or more skips every check and never advances the phase. Smaller damage is
		// dropped once the boss is dead, in phases 0, 2 and 3 unless a knife hit was flagged, and
		// in phase 1 unless time is stopped. From phase 4 on, any such damage counts.
		if (damage < 9000) if (hitPoints <= 0 || (mode == 0 && !hitByKnife) || (mode == 1 && !timestopped ) || ( mode == 2 && !hitByKnife) || ( mode == 3 && !hitByKnife)) return;
		hitByKnife = false;
		hitPoints -= damage;
		billboard.renderer.material.mainTexture = hitTexture;
		if (damage < 9000) {
			// Each accepted hit in phases 0 to 3 moves to the next phase and re-arms the ritual
			// sound.
			if (mode < 4) {
				spoke = false;
				playerObject.SendMessage("RegainPlayerRituals");
				mode++;
				// Runs once, on the hit that enters mode 4.
				if (mode == 4) {
					playerObject.SendMessage("DisableRituals");
					// With the default rushSpeed of 12, this gives 8.
					rushSpeed = rushSpeed * 2/3;
				}
			}	
			else {
				// Every later hit speeds up punching and rushing and shortens the rush and
				// cooldown by 0.2 s each.
				punchSpeed += 1.0f;
				punchTimeout -= 0.1f;
				minPunchTime -= 0.09f;
				maxPunchTime -=0.15f;
				rush -= 0.2f;
				cooldown -= 0.2f;
				rushSpeed += 1.0f;
				attackSpeed += 1.0f;
			}
		}
		// Every accepted hit makes the boss retreat.
		retreatTime = retreat;
		if (hitPoints <= 0) {
			GameObject g = GameObject.Find("BattleController");
			g.SendMessage("Beaten");
			Destroy(gameObject);
		}
		// Starts the hit flash that HandlePreviousHit counts down.
		wasHit = hitPause;
	}
}
