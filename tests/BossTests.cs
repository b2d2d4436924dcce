using System;
using UnityEngine;
using Xunit;

public class BossTests : SceneTest
{
	static GameObject Player { get { return GameObject.Find("Player"); } }

	/// <summary>A boss at (0, y, 0) with its billboard child "Plane", and the hidden "Head" it reveals.</summary>
	static GameObject Boss(string name, float y, Vector3 size)
	{
		var b = new GameObject(name);
		b.transform.position = new Vector3(0f, y, 0f);
		b.AddComponent<BoxCollider>().size = size;
		b.AddComponent<AudioSource>();
		var plane = new GameObject("Plane");
		plane.transform.parent = b.transform;
		plane.AddComponent<Renderer>();
		var head = new GameObject("Head");
		head.AddComponent<Renderer>().enabled = false;
		head.AddComponent<BoxCollider>().enabled = false;
		return b;
	}

	/// <summary>Floor, the Player with feet at z (and y), and a trigger around the player carrying T.</summary>
	static T Arena<T>(float z, float y = 0f) where T : Component
	{
		Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f));
		Scenes.Player(new Vector3(0f, y, z));
		var trigger = new GameObject("Trigger");
		trigger.transform.position = new Vector3(0f, y + 1f, z);
		var c = trigger.AddComponent<BoxCollider>();
		c.size = new Vector3(3f, 3f, 3f);
		c.isTrigger = true;
		return trigger.AddComponent<T>();
	}

	static GameObject Prefab(string name, Type script, float size = 0.3f, string type = "normal")
	{
		GameObject p = Scenes.Probe(name, script, new Vector3(size, size, size));
		var projectile = p.GetComponent<ProjectileScript>();
		if (projectile) {
			projectile.type = type;
			projectile.ttl = 3f;
		}
		return p;
	}

	static void Until(Func<bool> done, float max = 10f)
	{
		for (float t = 0f; t < max && !done(); t += 0.02f) Engine.Step(0.02f);
		Assert.True(done());
	}

	static void Ritual(string key)
	{
		Input.SetKey(key, true);
		Engine.Step(0.02f);
		Input.SetKey(key, false);
		Press("Perform Ritual");
	}

	/// <summary>Swings the sword again and again until done.</summary>
	static void Swing(Func<bool> done)
	{
		Until(() => { Input.SetButton("Attack", Time.frameCount % 2 == 0); return done(); });
		Input.SetButton("Attack", false);
	}

	static float Distance(GameObject b) { return Vector3.Distance(b.transform.position, Player.transform.position); }
	static bool Shown(string name) { return GameObject.Find(name).renderer.enabled; }

	static GameObject David(float feetY, float reloadTime)
	{
		return Build(() => {
			Arena<DoorTriggerScript>(-2.6f, feetY);
			if (feetY > 0f) Scenes.Floor(new Vector3(0f, 1.5f, -5f), new Vector3(4f, 3f, 4f), "Ledge");
			GameObject b = Boss("DavidBoss", 3f, new Vector3(2f, 6f, 2f));
			var d = b.AddComponent<DavidScript>();
			d.bossMusic = new AudioClip("boss", 60f);
			d.reloadTime = reloadTime;
			d.hitPoints = 200f;
			return b;
		});
	}

	// J62: the door trigger wakes David (music, rigidbody); sword hits from above kill him and show "Head".
	[Fact]
	public void DavidWakesAndDiesToHitsFromAbove()
	{
		GameObject boss = David(3f, 100f);
		Run(0.06f);
		Assert.True(boss.audio.isPlaying);
		Assert.NotNull(boss.rigidbody);
		Press("Attack");
		Run(0.6f);
		Assert.Equal(100f, boss.GetComponent<DavidScript>().hitPoints);
		Assert.False(Shown("Head"));
		Press("Attack");
		Run(0.1f);
		Assert.False(boss);
		Assert.True(Shown("Head"));
	}

	// J62: a hit from below does not count; after reloadTime on the ground David jumps at the player.
	[Fact]
	public void DavidIgnoresHitsFromBelowAndJumpsAtPlayer()
	{
		GameObject boss = David(0f, 1f);
		Run(0.06f);
		Press("Attack");
		Run(0.1f);
		Assert.Equal(200f, boss.GetComponent<DavidScript>().hitPoints);
		Run(1.2f);
		Assert.True(boss.transform.position.y > 3.5f);
		Assert.True(boss.transform.position.z < -0.3f);
	}

	static GameObject Medusa(float shootTime)
	{
		return Build(() => {
			var trigger = Arena<GeneralTriggerScript>(-8f);
			var lamp = new GameObject("Lamp").AddComponent<Light>();
			lamp.transform.parent = new GameObject("MainLights").transform;
			Scenes.Floor(new Vector3(0f, 1.8f, -6.8f), new Vector3(0.5f, 0.5f, 0.5f), "LightSwitch").AddComponent<LightSwitchScript>();
			GameObject b = Boss("Medusa", 1f, new Vector3(1f, 2f, 1f));
			b.AddComponent<Rigidbody>();
			var m = b.AddComponent<MedusaScript>();
			m.bossMusic = new AudioClip("boss", 60f);
			m.snakeProjectile = Prefab("SnakePrefab", typeof(SnakeScript), 0.5f);
			m.shootTime = shootTime;
			m.minDistance = 2f;
			m.retreatingTime = 0.5f;
			m.hitPoints = 100f;
			trigger.fn = "";
			trigger.extra_fn = "Activate";
			trigger.extras = new[] { b };
			return b;
		});
	}

	// J63: in the dark Medusa wakes, chases, backs off when close, and dies to the sword: "Head" shows and the lights come on.
	[Fact]
	public void MedusaChasesBacksOffAndDiesInTheDark()
	{
		GameObject boss = Medusa(100f);
		Press("Action/Use Item");
		Engine.Step(0.02f);
		Assert.Equal(0.1f, RenderSettings.ambientLight.r);
		Input.SetAxis("Horizontal", 1f);
		Run(0.2f);
		Input.SetAxis("Horizontal", 0f);
		Assert.True(boss.audio.isPlaying);
		Until(() => Distance(boss) < 2f);
		float close = Distance(boss);
		Run(0.2f);
		Assert.True(Distance(boss) > close + 0.5f);
		Assert.False(Player.GetComponent<FPSWalker>().GetFrozen());
		Until(() => Distance(boss) < 3f);
		Press("Attack");
		Run(0.5f);
		Assert.False(boss);
		Assert.True(Shown("Head"));
		Assert.Equal(0.2f, RenderSettings.ambientLight.r);
		Assert.True(GameObject.Find("Lamp").light.enabled);
	}

	// J63: lit, her gaze stones the player, she throws snakes and closes in; a mirror held (loaded from PlayerPrefs) kills her instead.
	[Theory, InlineData(false), InlineData(true)]
	public void MedusaGazeStonesPlayerUnlessMirrorHeld(bool mirror)
	{
		if (mirror) {
			PlayerPrefs.SetString("Inventory", "taker,mirror");
			PlayerPrefs.SetInt("InventoryIndex", 1);
		}
		GameObject boss = Medusa(1f);
		Run(1.1f);
		Assert.Equal(mirror, !boss);
		Assert.Equal(mirror, Shown("Head"));
		Assert.Equal(!mirror, Player.GetComponent<FPSWalker>().GetFrozen());
		if (mirror) return;
		Assert.Equal(4f, GameObject.Find("SnakePrefab(Clone)").GetComponent<SnakeScript>().attackSpeed);
		Until(() => Distance(boss) < 2f);
		Run(0.3f);
		Assert.True(Distance(boss) < 2f);
	}

	// J63: hit again and again, she still throws her snakes an interval apart, not one every frame.
	[Fact]
	public void MedusaHitOftenStillThrowsSnakesApart()
	{
		GameObject boss = Medusa(10f);
		var medusa = boss.GetComponent<MedusaScript>();
		medusa.hitPoints = 2000f;
		medusa.snakeProjectile.tag = "Snake";
		Run(0.1f);
		for (int hit = 0; hit < 12; hit++) boss.SendMessage("ApplyDamage", 100f);
		Run(1f);
		Assert.InRange(GameObject.FindGameObjectsWithTag("Snake").Length, 1, 2);
	}

	static GameObject Pikeman(float z, float hitPoints, float height)
	{
		return Build(() => {
			Arena<DoorTriggerScript>(z);
			GameObject b = Boss("PikemanBoss", height / 2f, new Vector3(1f, height, 1f));
			var p = b.AddComponent<PikemanScript>();
			p.bossMusic = new AudioClip("boss", 60f);
			p.pike = Prefab("PikePrefab", typeof(PikeScript));
			p.knife = Prefab("KnifeProjectilePrefab", typeof(ProjectileScript));
			p.hitPoints = hitPoints;
			p.retreatTime = 0.5f;
			return b;
		});
	}

	// J64: below both thresholds the Pikeman jumps, throws a knife, and a pike on the way down; the pike's end makes him retreat; the sword kills him.
	[Fact]
	public void PikemanJumpsThrowsRetreatsAndDies()
	{
		GameObject boss = Pikeman(-6f, 100f, 2f);
		Run(0.1f);
		Assert.True(boss.audio.isPlaying);
		Assert.True(boss.transform.position.y > 1.3f);
		Assert.NotNull(GameObject.Find("KnifeProjectilePrefab(Clone)"));
		Until(() => GameObject.Find("PikePrefab(Clone)"));
		Assert.True(boss.rigidbody.velocity.y < 0f);
		Until(() => !GameObject.Find("PikePrefab(Clone)"));
		float z = boss.transform.position.z;
		Run(0.2f);
		Assert.True(boss.transform.position.z > z + 1f);
		Until(() => Distance(boss) < 3.5f);
		Assert.False(Shown("Head"));
		Press("Attack");
		Run(0.5f);
		Assert.False(boss);
		Assert.True(Shown("Head"));
	}

	// J64: above the thresholds the Pikeman stays on the ground; a pike parried by the sword does not make him retreat.
	[Fact]
	public void PikemanParriedPikeGivesNoRetreat()
	{
		GameObject boss = Pikeman(-3.5f, 1000f, 3.6f);
		Engine.Step(0.02f);
		Press("Attack");
		Until(() => !GameObject.Find("PikePrefab(Clone)"));
		Assert.Null(GameObject.Find("SwordPrefab(Clone)"));
		float z = boss.transform.position.z;
		Run(0.1f);
		Assert.True(boss.transform.position.z < z);
		Assert.Equal(1.8f, boss.transform.position.y, 2);
	}

	// J65: stoneskin falls to a thrown knife, energize to the sword in time stop, the world to a knife reflected by stoneskin,
	// typhoon to its own follow knife held by time stop, punch mode to the sword (punches speed up); at 0 "BattleController" is Beaten.
	[Fact]
	public void FinalBossModesFallToTheirOwnMeansUntilBeaten()
	{
		PlayerPrefs.SetString("Rituals", "none,davidRitual,wormRitual,medusaRitual,pikemanRitual");
		GameObject b = Build(() => {
			var trigger = Arena<GeneralTriggerScript>(-8f);
			var outro = new GameObject("OutroController");
			outro.AddComponent<AudioSource>();
			outro.AddComponent<SoundScript>().snd = new AudioClip("outro", 5f);
			var controller = new GameObject("BattleController").AddComponent<FinalBossControllerScript>();
			controller.outroController = outro;
			GameObject b = Boss("Boss", 1.01f, new Vector3(1f, 2f, 1f));
			b.AddComponent<SoundScript>();
			var f = b.AddComponent<FinalBossScript>();
			f.knifePrefab = Prefab("ReflectKnifePrefab", typeof(ProjectileScript), 0.3f, "reflect");
			f.followKnifePrefab = Prefab("FollowKnifePrefab", typeof(ProjectileScript), 0.3f, "seeker");
			f.punchPrefab = Prefab("PunchPrefab", typeof(ProjectileScript));
			f.stoneskinAudio = new AudioClip("stoneskin", 2f);
			f.hitPoints = 600f;
			f.reloadTime = 1f;
			f.retreatTime = 0.5f;
			trigger.fn = "";
			trigger.extra_fn = "Activate";
			trigger.extras = new[] { controller.gameObject };
			return b;
		});
		var boss = b.GetComponent<FinalBossScript>();
		var walker = Player.GetComponent<FPSWalker>();
		Run(0.1f);
		Assert.Equal("stoneskin", b.audio.clip.name);
		Until(() => Distance(b) < 3f);
		Press("Attack");
		Run(0.2f);
		Assert.Equal(600f, boss.hitPoints);
		UnityEngine.Object.Instantiate(Prefab("KnifeProjectilePrefab", typeof(ProjectileScript)), b.transform.position + new Vector3(0f, 0f, 3f), Quaternion.identity);
		Until(() => boss.hitPoints == 500f);

		Until(() => Distance(b) < 4f && !Shown("Plane"));
		Ritual("3");
		Assert.True(Shown("Plane"));
		Input.SetAxis("Vertical", 1f);
		Until(() => Distance(b) < 2f);
		Input.SetAxis("Vertical", 0f);
		Press("Attack");
		Until(() => boss.hitPoints == 400f);

		Until(() => !walker.IsTimeStopped() && walker.GetFrozen());
		Ritual("1");
		Until(() => boss.hitPoints == 300f);

		Until(() => GameObject.Find("FollowKnifePrefab(Clone)") && Distance(b) - Distance(GameObject.Find("FollowKnifePrefab(Clone)")) > 1.5f);
		Ritual("3");
		Until(() => boss.hitPoints == 200f);
		Assert.Equal(0f, walker.GetRitualPoints());

		Swing(() => boss.hitPoints == 100f);
		Assert.Equal(5f, boss.punchSpeed);
		Assert.Equal(9f, boss.rushSpeed);
		Swing(() => !b);
		Run(0.1f);
		Assert.False(b);
		Assert.Null(GameObject.Find("BattleController"));
		Assert.True(walker.GetFrozen());
		Assert.True(GameObject.Find("OutroController").audio.isPlaying);
	}
}
