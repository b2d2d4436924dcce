using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class EnemyTests : SceneTest
{
	// An enemy facing the player at the origin (yaw 180 from +z): a floating box body, or with
	// walker set a CharacterController.
	static GameObject Mob(string name, Vector3 at, Type script, bool walker = false, float yaw = 180f)
	{
		var o = new GameObject(name);
		o.transform.position = at;
		o.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		if (walker) o.AddComponent<CharacterController>();
		else {
			o.AddComponent<BoxCollider>();
			o.AddComponent<Rigidbody>().useGravity = false;
		}
		o.AddComponent(script);
		return o;
	}

	// The player standing at the origin on a wide floor, with whatever build adds.
	static T Stage<T>(Func<T> build)
	{
		T made = default(T);
		Engine.Build(() => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f));
			Scenes.Player(Vector3.zero);
			made = build();
		});
		Engine.Step(0.02f);
		return made;
	}

	static GameObject Shot(Type script = null)
	{
		GameObject p = Scenes.Probe("Projectile", script ?? typeof(ProjectileScript), new Vector3(0.3f, 0.3f, 0.3f));
		p.tag = "Shot";
		return p;
	}

	// Runs for the given time and gives the most "Shot" objects seen at once.
	static int MostShots(float seconds)
	{
		int most = 0;
		for (float t = 0f; t < seconds; t += 0.02f) { Engine.Step(0.02f); most = Math.Max(most, Shots); }
		return most;
	}

	static FPSWalker Player { get { return GameObject.Find("Player").GetComponent<FPSWalker>(); } }
	static int Shots { get { return GameObject.FindGameObjectsWithTag("Shot").Length; } }

	static void StopTime()
	{
		GameObject.Find("SwordHand").SendMessage("AddRitual", "medusaRitual");
		Press("Perform Ritual");
	}

	// J34: the alien sees the player ahead, holds and shoots; close in it backs off; the sword kills it.
	[Fact]
	public void AlienShootsBacksOffAndDiesToSword()
	{
		GameObject alien = Stage(() => Mob("Alien", new Vector3(0f, 1f, 8f), typeof(AlienScript), true));
		var ai = alien.GetComponent<AlienScript>();
		ai.projectile = Shot();
		ai.shootTime = 0.2f;
		Run(1f);
		Assert.Equal(90f, Player.GetHealth());
		Assert.True(alien.transform.position == new Vector3(0f, 1f, 7.98f));
		alien.transform.position = new Vector3(0f, 1f, 1.6f);
		Press("Attack");
		Assert.True(alien.transform.position.z > 1.6f);
		Run(0.1f);
		Assert.False(alien);
	}

	// J34 rule: an alien that has not seen the player, its pivot at its feet, turns round at a wall
	// but not at the floor it walks on.
	[Fact]
	public void AlienTurnsAtWall()
	{
		GameObject alien = Stage(() => {
			Scenes.Floor(new Vector3(30f, 1.5f, -10f), new Vector3(4f, 3f, 1f), "Wall");
			GameObject a = Mob("Alien", new Vector3(30f, 0f, -5f), typeof(AlienScript), true);
			a.GetComponent<CharacterController>().center = Vector3.up;
			return a;
		});
		Run(5f);
		Assert.True(alien.transform.forward.z > 0.99f);
		Assert.Equal(0f, alien.transform.position.y);
		Assert.True(alien.transform.position.z > -8.5f);
	}

	// J35: the skeleton chases and hits the player; the sword kills it, its body rises again as a Legion.
	[Fact]
	public void SkeletonChasesDiesAndResurrects()
	{
		GameObject skeleton = Stage(() => Mob("Skeleton", new Vector3(0f, 1f, 4f), typeof(BasicAIScript), true));
		var ai = skeleton.GetComponent<BasicAIScript>();
		GameObject body = Engine.MakePrefab("SkeletonBody");
		var rise = body.AddComponent<ResurrectSkeletonScript>();
		rise.ttl = 0.5f;
		rise.resurrectLegion = Engine.MakePrefab("Legion");
		ai.body = body;
		ai.type = "Legion";
		Run(1.5f);
		Assert.True(Player.GetHealth() < 100f);
		Press("Attack");
		Run(0.1f);
		Assert.False(skeleton);
		Assert.NotNull(GameObject.Find("SkeletonBody(Clone)"));
		Run(0.5f);
		Assert.Null(GameObject.Find("SkeletonBody(Clone)"));
		Assert.NotNull(GameObject.Find("Legion(Clone)"));
	}

	// J35 rule: a player inside the "DeadBodies" trigger is avoidable, and the skeleton walks on
	// at its idle speed instead of chasing.
	[Fact]
	public void SkeletonLeavesPlayerAmongDeadBodies()
	{
		GameObject skeleton = Stage(() => {
			Scenes.Floor(new Vector3(0f, 1f, 0f), new Vector3(3f, 3f, 3f), "DeadBodies").collider.isTrigger = true;
			return Mob("Skeleton", new Vector3(0f, 1f, 6f), typeof(BasicAIScript), true);
		});
		Run(1f);
		Assert.True(Player.IsAvoidable());
		Assert.Equal(5f, skeleton.transform.position.z, 1);
	}

	// J37: the bumper charges the player on its height, hurts and bumps them along its heading.
	[Fact]
	public void BumperChargesAndBumpsPlayer()
	{
		Stage(() => Mob("Bumper", new Vector3(0f, 0.5f, 6f), typeof(BumperScript)));
		Run(2f);
		Assert.Equal(90f, Player.GetHealth());
		Assert.True(Player.transform.position.z < -4f);
	}

	// J39: the charger stands charging while facing the player, then rushes and hurts; a pit kills one.
	[Fact]
	public void ChargerChargesRushesAndFallsInPit()
	{
		GameObject pitted = null;
		GameObject charger = Stage(() => {
			Scenes.Floor(new Vector3(20f, -0.5f, 0f), new Vector3(4f, 1f, 4f), "BottomlessPit");
			pitted = Mob("Charger", new Vector3(20f, 1f, 0f), typeof(ChargeAIScript), true);
			return Mob("Charger", new Vector3(3f, 1f, 6f), typeof(ChargeAIScript), true, 0f);
		});
		charger.GetComponent<ChargeAIScript>().chargeTime = 0.5f;
		Run(0.4f);
		Assert.Equal(new Vector3(3f, 1f, 6f), charger.transform.position);
		Assert.True(Vector3.Angle(charger.transform.forward, new Vector3(-3f, 0f, -6f)) < 1f);
		Assert.False(pitted);
		Run(3f);
		Assert.Equal(90f, Player.GetHealth());
	}

	// J40: activated, the chase monster waits, runs, turns at WaypointL and kills the player.
	[Fact]
	public void ChaseMonsterRunsTurnsAndHits()
	{
		GameObject monster = Stage(() => {
			Scenes.Floor(new Vector3(10f, 1f, 1f), Vector3.one, "WaypointL");
			return Mob("ChaseMonster", new Vector3(10f, 1f, -10f), typeof(ChaseMonsterScript), false, 0f);
		});
		monster.GetComponent<ChaseMonsterScript>().waitTime = 0.5f;
		monster.SendMessage("Activate");
		Run(0.4f);
		Assert.Equal(-10f, monster.transform.position.z);
		Run(3f);
		Assert.Null(GameObject.Find("WaypointL"));
		Assert.Equal(0f, Player.GetHealth());
		monster.SendMessage("SpeedUp");
		Run(0.1f);
		Assert.Equal(11f, monster.rigidbody.velocity.magnitude, 3);
	}

	// J41: the circle monster runs through buildings, turns right at a Waypoint trigger and hurts the player.
	[Fact]
	public void CircleMonsterTurnsAtWaypointAndHits()
	{
		GameObject monster = Stage(() => {
			Scenes.Floor(new Vector3(-10f, 1f, -5f), Vector3.one, "House");
			Scenes.Floor(new Vector3(-10f, 1f, 1f), Vector3.one, "Waypoint").GetComponent<Collider>().isTrigger = true;
			return Mob("CircleMonster", new Vector3(-10f, 1f, -10f), typeof(CircleMonsterScript), false, 0f);
		});
		Run(2.5f);
		Assert.Equal(90f, Player.GetHealth());
		Assert.True(Vector3.Angle(monster.transform.forward, Vector3.right) < 1f);
		Assert.NotNull(GameObject.Find("House"));
	}

	// J36: the bat swoops at the player's height + 3, drops one aimed projectile over them, flies home.
	[Fact]
	public void BatBomberDropsOneShotAndFliesHome()
	{
		GameObject bat = Stage(() => Mob("BatBomber", new Vector3(0f, 5f, 20f), typeof(BatBomberScript)));
		GameObject drop = Shot(typeof(DropProjectileScript));
		drop.GetComponent<DropProjectileScript>().speed = 8f;
		bat.GetComponent<BatBomberScript>().projectile = drop;
		Run(1f);
		Assert.Equal(4f, bat.transform.position.y);
		Assert.Equal(1, MostShots(6f));
		Assert.Equal(90f, Player.GetHealth());
		Assert.Equal(5f, bat.transform.position.y);
		Assert.True(bat.transform.forward.z > 0.9f);
	}

	// J38: the runner spots the player, runs its waypoints and wakes the helper; a sword hit sends the helper off.
	[Fact]
	public void CatRunnerWakesHelperThatRunsWhenHit()
	{
		GameObject helper = Stage(() => {
			var r = Mob("CatRunner", new Vector3(0f, 1f, 8f), typeof(CatRunnerScript)).GetComponent<CatRunnerScript>();
			r.speed = 10f;
			r.waypoints = new[] { new Vector3(5f, 1f, 8f), new Vector3(5f, 1f, 12f) };
			var h = new GameObject("CatHelper");
			h.transform.position = new Vector3(0f, 1.5f, 1.5f);
			h.AddComponent<CatHelperScript>().waypoints = new[] { new Vector3(0f, 1.5f, 6f) };
			var plane = new GameObject("Plane");
			plane.transform.parent = h.transform;
			plane.AddComponent<Renderer>();
			return h;
		});
		Renderer billboard = helper.transform.Find("Plane").GetComponent<Renderer>();
		Assert.False(billboard.enabled);
		Run(1.5f);
		Assert.Null(GameObject.Find("CatRunner"));
		Assert.True(billboard.enabled);
		Run(0.5f);
		Assert.Equal(1.5f, helper.transform.position.z);
		Press("Attack");
		Run(6f);
		Assert.True(Vector3.Distance(helper.transform.position, new Vector3(0f, 1.5f, 6f)) < 1f);
		Assert.Null(helper.rigidbody);
	}

	// J42: the D4C rises above the player, folds out of sight, attacks, unfolds and shoots.
	[Fact]
	public void DFourCFoldsAttacksUnfoldsAndShoots()
	{
		GameObject d4c = Stage(() => Mob("D4C", new Vector3(0f, 4f, 6f), typeof(DFourCScript)));
		d4c.AddComponent<Renderer>();
		d4c.GetComponent<DFourCScript>().projectile = Shot();
		Run(0.3f);
		Assert.Equal(3f, d4c.transform.position.y);
		Assert.False(d4c.renderer.enabled);
		Run(2.5f);
		Assert.True(d4c.transform.position.z < 0f);
		Assert.True(d4c.renderer.enabled);
		Assert.Equal(90f, Player.GetHealth());
	}

	// J43: a ProjectileMaker fires a burst at the player in sight; a tank fires once on TakeItem, past
	// itself, and its shot breaks the TankDoor.
	[Fact]
	public void ProjectileMakerBurstsAndTankFiresOnce()
	{
		GameObject tank = Stage(() => {
			var maker = Mob("Spout", new Vector3(0f, 1f, 10f), typeof(ProjectileMakerScript)).GetComponent<ProjectileMakerScript>();
			maker.repeating = 3;
			maker.startShooting = true;
			maker.projectile = Shot();
			Scenes.Floor(new Vector3(20.5f, 0.5f, 4f), Vector3.one, "TankDoor");
			return Mob("Tank", new Vector3(20f, 1f, 0f), typeof(TankScript), false, 0f);
		});
		GameObject shell = Shot(typeof(ForwardProjectileScript));
		shell.tag = "Shell";
		tank.GetComponent<TankScript>().projectile = shell;
		tank.SendMessage("TakeItem");
		tank.SendMessage("TakeItem");
		Run(0.3f);
		Assert.Equal(3, Shots);
		Assert.Single(GameObject.FindGameObjectsWithTag("Shell"));
		Run(1f);
		Assert.Equal(90f, Player.GetHealth());
		Assert.Null(GameObject.Find("TankDoor"));
		Assert.NotNull(GameObject.Find("Tank"));
	}

	// J44: the eyeball stares one unit above the player and dies to the sword; LookAtPlayer turns
	// until disabled; the reflection follows the player's x inside its limits and loses its arm.
	[Fact]
	public void WatchersFollowThePlayer()
	{
		GameObject eye = Stage(() => {
			Mob("Watcher", new Vector3(-3f, 1f, 5f), typeof(LookAtPlayerScript), false, 0f);
			var mirror = new GameObject("Reflection");
			mirror.transform.position = new Vector3(0f, 1f, -10f);
			var r = mirror.AddComponent<ReflectionScript>();
			r.leftLimit = -5f;
			r.rightLimit = 5f;
			r.noArmTexture = new Texture2D();
			var plane = new GameObject("Plane");
			plane.transform.parent = mirror.transform;
			plane.AddComponent<Renderer>();
			var arm = new GameObject("Arm");
			arm.AddComponent<Renderer>();
			arm.AddComponent<AppearScript>();
			return Mob("Eyeball", new Vector3(0f, 1.8f, 1.6f), typeof(EyeballScript));
		});
		GameObject watcher = GameObject.Find("Watcher"), mirror = GameObject.Find("Reflection"), player = Player.gameObject;
		Run(0.1f);
		Assert.True(Vector3.Angle(eye.transform.forward, new Vector3(0f, 0.2f, -1.6f)) < 1f);
		Assert.True(Vector3.Angle(watcher.transform.forward, new Vector3(3f, 0f, -5f)) < 1f);
		Press("Attack");
		Run(0.1f);
		Assert.False(eye);
		player.transform.position = new Vector3(2f, 1f, 0f);
		Run(0.1f);
		Assert.Equal(2f, mirror.transform.position.x);
		watcher.SendMessage("Disable");
		player.transform.position = new Vector3(8f, 1f, 0f);
		Run(0.1f);
		Assert.Equal(2f, mirror.transform.position.x);
		Assert.True(Vector3.Angle(watcher.transform.forward, new Vector3(5f, 0f, -5f)) < 1f);
		mirror.SendMessage("LoseArm");
		Assert.Same(mirror.GetComponent<ReflectionScript>().noArmTexture, mirror.transform.Find("Plane").renderer.material.mainTexture);
		Assert.True(GameObject.Find("Arm").renderer.enabled);
	}

	// J45: fish swim back and forth along x, the wheel rolls and spins, the rock rocks about z, and
	// the harmless wanderer walks the floor.
	[Fact]
	public void AmbientMoversMove()
	{
		GameObject fish = Stage(() => {
			Mob("Wheel", new Vector3(10f, 5f, 10f), typeof(WheelScript));
			var rock = Mob("Rock", new Vector3(-10f, 5f, 10f), typeof(UnusedRockingScript), false, 0f).GetComponent<UnusedRockingScript>();
			rock.rockTime = 0.1f;
			Mob("Wanderer", new Vector3(0f, 1f, 20f), typeof(WanderAINoAttackScript), true);
			var f = Mob("Fish", new Vector3(0f, 5f, 10f), typeof(FishScript));
			f.GetComponent<FishScript>().wanderTime = 0.5f;
			return f;
		});
		int turns = 0;
		for (float sign = fish.transform.forward.x, t = 0f; t < 3f; t += 0.02f) {
			Engine.Step(0.02f);
			if (fish.transform.forward.x != sign) { turns++; sign = fish.transform.forward.x; }
		}
		Assert.True(turns >= 2);
		Assert.Equal(new Vector3(0f, 5f, 10f), new Vector3(0f, fish.transform.position.y, fish.transform.position.z));
		Assert.NotEqual(new Vector3(10f, 5f, 10f), GameObject.Find("Wheel").transform.position);
		Vector3 rocked = GameObject.Find("Rock").transform.eulerAngles;
		Assert.True(rocked.z != 0f && rocked.x == 0f && rocked.y == 0f, rocked.ToString());
		Transform wanderer = GameObject.Find("Wanderer").transform;
		Assert.Equal(1f, wanderer.position.y);
		Assert.True(Vector3.Distance(wanderer.position, new Vector3(0f, 1f, 20f)) > 1f);
	}

	// J46: the freezing bird loops its waypoints and shoots once each time the player comes into range.
	[Fact]
	public void FreezingBirdShootsOncePerPass()
	{
		GameObject bird = Stage(() => {
			var b = Mob("FreezingBird", new Vector3(0f, 5f, 28f), typeof(FreezingBirdScript)).GetComponent<FreezingBirdScript>();
			b.speed = 20f;
			b.waypoints = new[] { new Vector3(0f, 5f, -30f), new Vector3(0f, 5f, 30f) }.Select(p => {
				GameObject w = Scenes.Floor(p, Vector3.one * 2f, "Waypoint");
				w.collider.isTrigger = true;
				return w;
			}).ToArray();
			return b.gameObject;
		});
		GameObject knife = Engine.MakePrefab("Knife");
		knife.AddComponent<BoxCollider>();
		knife.tag = "Shot";
		bird.GetComponent<FreezingBirdScript>().projectile = knife;
		Run(2.5f);
		Assert.Equal(1, Shots);
		Run(3f);
		Assert.Equal(2, Shots);
		Assert.True(bird.transform.forward.z > 0.9f);
	}

	// J47: the lava mummy chases and shoots the player it sees, and fires back when the sword hits it.
	[Fact]
	public void LavaMummyChasesShootsAndFiresBack()
	{
		GameObject mummy = Stage(() => Mob("LavaMummy", new Vector3(0f, 1.5f, 2.5f), typeof(LavaMummyScript)));
		var ai = mummy.GetComponent<LavaMummyScript>();
		ai.projectile = Shot();
		ai.shootTime = 1f;
		Run(1.6f);
		Assert.Equal(90f, Player.GetHealth());
		Assert.Equal(1f, mummy.transform.position.z, 2);
		Assert.Equal(0, Shots);
		Press("Attack");
		Engine.Step(0.02f);
		Assert.Equal(1, Shots);
	}

	// J48: the lava snake falls to the lava, rises, and shoots at the top only with a clear line.
	[Fact]
	public void LavaSnakeRisesAndShootsWithClearLine()
	{
		GameObject snake = Stage(() => Mob("LavaSnake", new Vector3(0f, 3f, 10f), typeof(LavaSnakeScript)));
		snake.GetComponent<LavaSnakeScript>().projectile = Shot();
		Assert.Equal(1, MostShots(3f));
		Assert.Equal(90f, Player.GetHealth());
		Scenes.Floor(new Vector3(0f, 1.5f, 5f), new Vector3(4f, 3f, 1f), "Rock");
		Assert.Equal(0, MostShots(2.6f));
	}

	// The player's TimeStop ritual holds the chasing skeleton, the bumper, the D4C, the lava snake,
	// the freezing bird and a projectile in flight, and the projectile maker holds its fire.
	[Fact]
	public void TimeStopHoldsEnemies()
	{
		Stage(() => {
			Mob("Skeleton", new Vector3(5f, 1f, 10f), typeof(BasicAIScript), true);
			Mob("Bumper", new Vector3(-5f, 0.5f, 10f), typeof(BumperScript));
			Mob("D4C", new Vector3(10f, 4f, 10f), typeof(DFourCScript)).AddComponent<Renderer>();
			Mob("LavaSnake", new Vector3(-10f, 3f, 10f), typeof(LavaSnakeScript));
			GameObject w = Scenes.Floor(new Vector3(20f, 5f, -20f), Vector3.one, "Waypoint");
			Mob("FreezingBird", new Vector3(20f, 5f, 20f), typeof(FreezingBirdScript)).GetComponent<FreezingBirdScript>().waypoints = new[] { w };
			var maker = Mob("Spout", new Vector3(0f, 1f, 10f), typeof(ProjectileMakerScript)).GetComponent<ProjectileMakerScript>();
			maker.startShooting = true;
			maker.projectile = Engine.MakePrefab("Blob");
			return maker;
		});
		GameObject shot = Shot();
		shot.GetComponent<ProjectileScript>().speed = 1f;
		Object.Instantiate(shot, new Vector3(0f, 1f, 20f), Quaternion.identity);
		StopTime();
		Engine.Step(0.02f);
		Transform[] movers = new[] { "Skeleton", "Bumper", "D4C", "LavaSnake", "FreezingBird", "Projectile(Clone)" }
			.Select(n => GameObject.Find(n).transform).ToArray();
		Vector3[] held = movers.Select(m => m.position).ToArray();
		Run(0.5f);
		Assert.Equal(held, movers.Select(m => m.position).ToArray());
		Assert.Null(GameObject.Find("Blob(Clone)"));
	}

	// J43 kinds: a cannon's shot carries the cannon's damage; knockback pushes the player along the
	// shot; a reflect shot bounces off a heavy player toward its target; a freezer turns them to ice.
	[Fact]
	public void ProjectileKindsHitThePlayer()
	{
		GameObject boss = Stage(() => {
			var cannon = Mob("Cannon", new Vector3(-3f, 1f, 0f), typeof(CannonScript), false, 90f).GetComponent<CannonScript>();
			cannon.projectile = Shot(typeof(ForwardProjectileScript));
			cannon.direction = Vector3.right;
			cannon.damage = 30f;
			return Mob("Boss", new Vector3(0f, 1f, 15f), typeof(LookAtPlayerScript));
		});
		GameObject.Find("Cannon").SendMessage("Shoot");
		Run(0.5f);
		Assert.Equal(70f, Player.GetHealth());
		GameObject prefab = Shot();
		var kind = prefab.GetComponent<ProjectileScript>();
		Func<GameObject> fire = () => (GameObject)Object.Instantiate(prefab, new Vector3(0f, 1f, 4f), Quaternion.identity);
		kind.knockback = 2f;
		fire();
		Run(0.5f);
		Assert.True(Player.transform.position.z < -1.9f);
		Assert.Equal(60f, Player.GetHealth());
		kind.knockback = 0f;
		kind.type = "reflect";
		kind.reflectTarget = boss;
		Player.SendMessage("Stoneskin");
		GameObject reflected = fire();
		Run(0.5f);
		Assert.True(reflected.GetComponent<ProjectileScript>().GetReflected());
		Assert.True(reflected.rigidbody.velocity.z > 0f);
		kind.type = "normal";
		kind.freezer = true;
		fire();
		Run(0.5f);
		Assert.True(Player.GetFrozen());
	}
}
