using System;
using UnityEngine;
using Xunit;

public class EnemyTests2 : SceneTest
{
	// A floor and the Player standing at the origin, facing +z.
	static GameObject Level()
	{
		Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));
		return Scenes.Player(Vector3.zero);
	}

	// An enemy: a box collider of the given size (none if zero) and the given components.
	static GameObject Foe(string name, Vector3 at, Vector3 size, params Type[] parts)
	{
		var e = new GameObject(name);
		e.transform.position = at;
		if (size != Vector3.zero) e.AddComponent<BoxCollider>().size = size;
		foreach (Type t in parts) e.AddComponent(t);
		return e;
	}

	// The billboard child "Plane" the sprite enemies show and hide.
	static Renderer Plane(GameObject e)
	{
		var p = new GameObject("Plane");
		p.transform.parent = e.transform;
		return p.AddComponent<Renderer>();
	}

	// A projectile prefab whose clones are counted by its tag.
	static GameObject Shot(string tag)
	{
		GameObject p = Engine.MakePrefab(tag);
		p.tag = tag;
		return p;
	}

	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	static FPSWalker Walker { get { return GameObject.Find("Player").GetComponent<FPSWalker>(); } }

	static void Teleport(float x, float z) { GameObject.Find("Player").transform.position = new Vector3(x, 1f, z); }

	// The TimeStop ritual, performed from the sword hand.
	static void StopTime()
	{
		GameObject.Find("SwordHand").SendMessage("AddRitual", "medusaRitual");
		Press("Perform Ritual");
	}

	static GameObject Ninja(Vector3 at)
	{
		GameObject n = Foe("Ninja", at, new Vector3(1f, 2f, 1f), typeof(Rigidbody), typeof(NinjaScript));
		Plane(n);
		return n;
	}

	static GameObject Zombie(Vector3 at)
	{
		GameObject z = Foe("Zombie", at, Vector3.zero, typeof(ZombieScript));
		Plane(z);
		return z;
	}

	// J49: the rock hops into the rock nearest the player, leaving rubble; farther rocks stay; then it faces and shoots.
	[Fact]
	public void LivingRockHopsTowardThePlayerThenShoots()
	{
		GameObject rock = null;
		Engine.Build(() => {
			Level();
			foreach (float z in new[] { 8f, 14f, 30f }) Foe("Rock", new Vector3(0f, 1f, z), Vector3.one).tag = "rockTag";
			var r = Foe("LivingRock", new Vector3(0f, 1f, 20f), Vector3.one, typeof(LivingRockScript)).GetComponent<LivingRockScript>();
			r.rockReplacer = Engine.MakePrefab("Rubble");
			r.projectile = Shot("RockShot");
			r.shootTime = 0.5f;
			rock = r.gameObject;
		});
		Engine.Step(0.02f);
		Assert.Equal(8f, rock.transform.position.z);
		Assert.Equal(2, Count("rockTag"));
		Assert.NotNull(GameObject.Find("Rubble(Clone)"));
		Run(0.6f);
		Assert.Equal(1, Count("RockShot"));
		Assert.Equal(-1f, rock.transform.forward.z, 3);
		Teleport(0f, 40f);
		Engine.Step(0.02f);
		Assert.Equal(30f, rock.transform.position.z);
		Assert.Equal(1, Count("rockTag"));
	}

	// J50: a man silhouette near the player fades out with its sound and goes; a silhouette fades in near and out far.
	[Fact]
	public void SilhouettesFadeByDistance()
	{
		GameObject near = null, far = null, shade = null;
		Engine.Build(() => {
			Level();
			foreach (float z in new[] { 10f, 60f }) {
				GameObject m = Foe("ManSilhouette", new Vector3(0f, 1f, z), Vector3.zero, typeof(AudioSource), typeof(ManSilhouetteScript));
				Plane(m);
				m.GetComponent<ManSilhouetteScript>().fadeTime = 2f;
				m.GetComponent<ManSilhouetteScript>().volumeFadeTime = 1f;
				if (z < 20f) near = m; else far = m;
			}
			shade = Foe("Silhouette", new Vector3(5f, 1f, 0f), Vector3.zero, typeof(Renderer), typeof(SilhouetteScript));
			shade.GetComponent<SilhouetteScript>().fadeTime = 2f;
		});
		Run(0.3f);
		Assert.InRange(near.transform.Find("Plane").renderer.material.color.a, 0.1f, 0.9f);
		Assert.True(near.audio.volume < 1f);
		Assert.InRange(shade.renderer.material.color.a, 0.1f, 0.9f);
		Run(0.5f);
		Assert.False(near);
		Assert.Equal(1f, far.transform.Find("Plane").renderer.material.color.a);
		Assert.True(shade.renderer.material.color.a >= 1f);
		Teleport(0f, -90f);
		Run(0.7f);
		Assert.True(shade.renderer.material.color.a <= 0f);
	}

	// J51: a ninja shows when the player comes near, hunts unseen, shrugs off the sword while unseen and kills on touch.
	[Fact]
	public void NinjaAppearsHuntsInvisiblyAndKillsOnTouch()
	{
		GameObject ninja = null, far = null;
		Engine.Build(() => {
			Level();
			ninja = Ninja(new Vector3(0f, 1f, 8f));
			ninja.GetComponent<NinjaScript>().pauseTime = 0.5f;
			far = Ninja(new Vector3(0f, 1f, 50f));
		});
		Engine.Step(0.02f);
		Renderer face = ninja.transform.Find("Plane").renderer;
		Assert.True(face.enabled);
		Assert.False(far.transform.Find("Plane").renderer.enabled);
		Run(0.6f);
		Assert.False(face.enabled);
		while (ninja.transform.position.z > 2f) Engine.Step(0.02f);
		Press("Attack");
		Run(0.5f);
		Assert.True(ninja);
		Assert.True(Walker.healthPoints <= 0f);
	}

	// J52: Quigley stands still until Signal removes the barriers, then walks up, charges inside minDistance and hurts; Deaden shows the bridge.
	[Fact]
	public void QuigleyWaitsForSignalThenCharges()
	{
		GameObject q = null, bridge = null;
		Engine.Build(() => {
			Level();
			new GameObject("BarrierL");
			new GameObject("BarrierR");
			bridge = Foe("Bridge", Vector3.zero, Vector3.zero, typeof(Renderer), typeof(AppearScript));
			q = Foe("Quigley", new Vector3(0f, 1f, 12f), new Vector3(1f, 2f, 1f), typeof(Rigidbody), typeof(QuigleyScript));
			q.GetComponent<QuigleyScript>().speed = 2f;
			q.GetComponent<QuigleyScript>().attackSpeed = 6f;
		});
		Run(0.3f);
		Assert.Equal(12f, q.transform.position.z);
		q.SendMessage("Signal");
		Run(0.1f);
		Assert.Null(GameObject.Find("BarrierL"));
		Assert.Null(GameObject.Find("BarrierR"));
		Assert.Equal(2f, q.rigidbody.velocity.magnitude, 3);
		Run(1.2f);
		Assert.Equal(6f, q.rigidbody.velocity.magnitude, 3);
		Run(1.6f);
		Assert.Equal(90f, Walker.healthPoints);
		Assert.False(bridge.renderer.enabled);
		q.SendMessage("Deaden");
		Engine.Step(0.02f);
		Assert.False(q);
		Assert.True(bridge.renderer.enabled);
	}

	// J53: scarab and zombie start buried, rise when the player is near and above, then chase; the zombie backs off after a sword hit.
	[Fact]
	public void ScarabAndZombieRiseAndChase()
	{
		GameObject scarab = null, zombie = null, buried = null;
		var hurt = new Texture2D();
		Engine.Build(() => {
			Level();
			scarab = Foe("Scarab", new Vector3(4f, 0.5f, -8f), Vector3.one, typeof(ScarabScript));
			zombie = Zombie(new Vector3(0f, 1f, 8f));
			zombie.GetComponent<ZombieScript>().damageTexture = hurt;
			buried = Zombie(new Vector3(0f, 1f, 60f));
		});
		Engine.Step(0.02f);
		Assert.True(scarab.transform.position.y < 0f && zombie.transform.position.y < 0f);
		Run(0.9f);
		Assert.Equal(0.5f, scarab.transform.position.y, 2);
		Assert.NotNull(scarab.rigidbody);
		Assert.NotNull(zombie.GetComponent<CharacterController>());
		Assert.True(buried.transform.position.y < 0f);
		Run(1.5f);
		Assert.True(scarab.transform.position.z > -7f);
		Assert.True(Walker.healthPoints < 100f);
		float z = zombie.transform.position.z;
		Press("Attack");
		Run(0.06f);
		Assert.True(zombie.transform.position.z > z + 0.3f);
		Assert.Equal(hurt, zombie.transform.Find("Plane").renderer.material.mainTexture);
	}

	// J54: away from WhiteTree the sea monster rises, roars, breaks a bridge section and bites; near the tree it gives up.
	[Fact]
	public void SeaMonsterRisesRoarsBreaksTheBridgeAndBites()
	{
		GameObject m = null, section = null;
		var roar = new AudioClip("roar", 3f);
		Engine.Build(() => {
			Level();
			new GameObject("ActualWater").transform.position = new Vector3(0f, 0f, 30f);
			new GameObject("WhiteTree").transform.position = new Vector3(0f, 0f, -60f);
			section = Foe("BridgeSection", new Vector3(0f, 1.5f, 5f), new Vector3(4f, 3f, 0.5f));
			m = Foe("SeaMonster", new Vector3(0f, 1.5f, 12f), Vector3.one, typeof(Rigidbody), typeof(AudioSource), typeof(SeaMonsterScript));
			m.rigidbody.useGravity = false;
			m.GetComponent<SeaMonsterScript>().roarSound = roar;
		});
		Run(1.8f);
		Assert.True(m.transform.position.y > 2.3f && m.audio.isPlaying && m.audio.clip == roar);
		Run(0.8f);
		Assert.NotNull(section.rigidbody);
		Assert.True(section.transform.position.y > 3f);
		Run(1.6f);
		Assert.Equal(75f, Walker.healthPoints);
		Teleport(0f, -55f);
		Run(0.04f);
		Assert.Equal(1f, m.rigidbody.velocity.magnitude, 3);
	}

	// J55: the snake chases, stops turning inside minDistance so it glides past, takes SetSpeed and is held by time stop.
	[Fact]
	public void SnakeChasesGlidesPastAndHoldsInTimeStop()
	{
		GameObject s = null;
		Engine.Build(() => { Level(); s = Foe("Snake", new Vector3(0f, 0.5f, 8f), Vector3.one, typeof(Rigidbody), typeof(SnakeScript)); });
		Run(0.2f);
		Assert.Equal(-6f, s.rigidbody.velocity.z, 3);
		while (s.transform.position.z > 4f) Engine.Step(0.02f);
		Teleport(2f, 0f);
		Run(0.5f);
		Assert.Equal(0f, s.rigidbody.velocity.x);
		Run(1f);
		Assert.True(s.transform.position.z < -4f && s.rigidbody.velocity.x > 0f);
		s.SendMessage("SetSpeed", 2f);
		Engine.Step(0.02f);
		Assert.Equal(2f, new Vector3(s.rigidbody.velocity.x, 0f, s.rigidbody.velocity.z).magnitude, 3);
		StopTime();
		Vector3 held = s.transform.position;
		Run(0.5f);
		Assert.Equal(held, s.transform.position);
	}

	// J56: teeth that see the player travel maxDistance and back, biting and pushing the player back; teeth facing away stay.
	[Fact]
	public void TeethTravelOnSightPushThePlayerAndReturn()
	{
		GameObject t = null, blind = null;
		Engine.Build(() => {
			Level();
			t = Foe("Teeth", new Vector3(0f, 1f, 5f), new Vector3(2f, 2f, 1f), typeof(TeethScript));
			t.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			t.GetComponent<TeethScript>().maxDistance = 6f;
			blind = Foe("Teeth", new Vector3(5f, 1f, 8f), new Vector3(2f, 2f, 1f), typeof(TeethScript));
		});
		Run(1f);
		Assert.Equal(90f, Walker.healthPoints);
		Assert.True(GameObject.Find("Player").transform.position.z < -1f);
		Run(1.2f);
		Assert.Equal(5f, t.transform.position.z, 0);
		Assert.Null(t.rigidbody);
		Assert.Equal(8f, blind.transform.position.z);
	}

	// J57: the toad lunges in a random heading and splats the tile it lands on, but not a tile that breaks under foot.
	[Fact]
	public void ToadLungesAndSplatsTiles()
	{
		var splat = new Texture2D();
		GameObject toad = null, start = null;
		var tiles = new System.Collections.Generic.List<GameObject>();
		Engine.Build(() => {
			Level();
			for (int x = -4; x <= 4; x += 2)
				for (int z = 6; z <= 14; z += 2) {
					GameObject tile = Foe("Tile", new Vector3(x, 0.25f, z), new Vector3(2f, 0.5f, 2f), typeof(Renderer));
					if (x == 0 && z == 10) { tile.AddComponent<DestroyOnStepScript>(); start = tile; } else tiles.Add(tile);
				}
			toad = Foe("Toad", new Vector3(0f, 1f, 10f), Vector3.one, typeof(Rigidbody), typeof(ToadScript));
			toad.GetComponent<ToadScript>().splatTexture = splat;
		});
		Run(1.5f);
		Assert.True(Vector3.Distance(toad.transform.position, new Vector3(0f, 1f, 10f)) > 2f);
		Assert.Contains(tiles, t => t.renderer.material.mainTexture == splat);
		Assert.Null(start.renderer.material.mainTexture);
	}

	// J58: the tyrannosaur, turned round by first touching the floor, spots the player, chases, bites and gives up past twice maxDistance.
	[Fact]
	public void TyrannosaurSpotsChasesBitesAndGivesUp()
	{
		GameObject t = null;
		Engine.Build(() => {
			Level();
			t = Foe("Tyrannosaur", new Vector3(0f, 1f, 8f), new Vector3(2f, 2f, 2f), typeof(Rigidbody), typeof(TyrannosaurScript));
			t.GetComponent<TyrannosaurScript>().maxDistance = 20f;
		});
		Run(0.1f);
		Assert.Equal(-3f, t.rigidbody.velocity.z, 3);
		Run(2.5f);
		Assert.Equal(75f, Walker.healthPoints);
		Teleport(0f, -60f);
		Run(0.04f);
		Assert.Equal(1f, t.rigidbody.velocity.magnitude, 3);
	}

	// J59: the UFO chases, holds near the player, backs off when too close, fires bursts and keeps its height, or follows the player's.
	[Fact]
	public void UfoChasesHoldsBacksOffShootsBurstsAndKeepsHeight()
	{
		GameObject u = null, follower = null;
		Engine.Build(() => {
			Level();
			foreach (float x in new[] { 0f, 10f }) {
				var ufo = Foe("UFO", new Vector3(x, 4f + x / 10f, 12f), Vector3.one, typeof(Rigidbody), typeof(UFOScript)).GetComponent<UFOScript>();
				ufo.rigidbody.useGravity = false;
				ufo.projectile = Shot(x == 0f ? "Laser" : "Laser2");
				ufo.shootTime = 1f;
				ufo.repeating = 3;
				ufo.followPlayer = x > 0f;
				if (x == 0f) u = ufo.gameObject; else follower = ufo.gameObject;
			}
		});
		Run(0.1f);
		Assert.Equal(-3f, u.rigidbody.velocity.z, 3);
		Assert.Equal(-1f, follower.rigidbody.velocity.y);
		Run(3.2f);
		Assert.Equal(0f, u.rigidbody.velocity.magnitude);
		Assert.Equal(4f, u.transform.position.y);
		Assert.True(Count("Laser") >= 6 && Count("Laser") % 3 == 0);
		Assert.InRange(follower.transform.position.y, 2f, 4.01f);
		Teleport(0f, u.transform.position.z - 2f);
		Engine.Step(0.02f);
		Assert.Equal(2f, u.rigidbody.velocity.z, 3);
	}

	// J60: the wanderer attacks a player within maxDistance and hurts on contact (one beyond it only wanders); the sword kills it.
	[Fact]
	public void WanderAiAttacksWithinRangeHurtsAndDiesToTheSword()
	{
		GameObject w = null, far = null;
		Engine.Build(() => {
			Level();
			Terrain.activeTerrain = new GameObject("Terrain").AddComponent<Terrain>();
			Terrain.activeTerrain.terrainData = new TerrainData();
			foreach (float z in new[] { 4f, 60f }) {
				GameObject e = Foe("Wanderer", new Vector3(0f, 1f, z), Vector3.zero, typeof(CharacterController), typeof(WanderAIScript));
				e.GetComponent<WanderAIScript>().maxDistance = 10f;
				if (z < 10f) w = e; else far = e;
			}
		});
		Run(1.2f);
		Assert.True(Walker.healthPoints < 100f);
		Assert.True(Vector3.Distance(far.transform.position, new Vector3(0f, 1f, 60f)) < 1.3f);
		Press("Attack");
		Run(0.04f);
		Assert.False(w);
	}

	// J61: the worm wakes with its music, segments follow, it shoots, is hurt only while lunging, speeds up per hit (its timers never down to nothing) and at 0 reveals Head and removes its segments and LighthouseDoor.
	[Fact]
	public void WormLungesShootsAndDiesRevealingTheHead()
	{
		WormHeadScript worm = null;
		GameObject head = null;
		var music = new AudioClip("boss", 60f);
		Engine.Build(() => {
			Level();
			head = Foe("Head", Vector3.zero, Vector3.one, typeof(Renderer));
			head.renderer.enabled = head.collider.enabled = false;
			new GameObject("LighthouseDoor");
			GameObject w = Foe("WormHead", new Vector3(0f, 1f, 2f), new Vector3(1f, 2f, 1f), typeof(Rigidbody), typeof(AudioSource), typeof(WormHeadScript));
			worm = w.GetComponent<WormHeadScript>();
			worm.normalTexture = new Texture2D();
			worm.attackTexture = new Texture2D();
			worm.hitTexture = new Texture2D();
			Plane(w).material.mainTexture = worm.normalTexture;
			worm.bossMusic = music;
			worm.projectile = Shot("Spit");
			worm.hitPoints = 300f;
			worm.speed = 4f;
			worm.jumpSpeed = 2f;
			worm.lungeTime = 1.2f;
			worm.shootTime = 0.4f;
			worm.attackFlashTime = 0.5f;
			for (int i = 0; i < 9; i++) {
				GameObject s = Foe("WormSegment", new Vector3(0f, 1f, 5f + 4f * i), Vector3.one, typeof(Rigidbody), typeof(WormSegmentScript));
				s.rigidbody.useGravity = false;
				s.GetComponent<WormSegmentScript>().followObject = i == 0 ? w : worm.segments[i - 1];
				worm.segments[i] = s;
			}
		});
		Run(0.5f);
		Assert.True(worm.audio.isPlaying && worm.audio.clip == music);
		Assert.Equal(1, Count("Spit"));
		Assert.InRange(worm.segments[0].transform.position.z - worm.transform.position.z, 2.8f, 3.2f);
		Press("Attack");
		Run(0.1f);
		Assert.Equal(300f, worm.hitPoints);
		for (int hit = 1; hit <= 3; hit++) {
			Run(0.5f);
			while (worm.transform.position.y <= 1.01f) Engine.Step(0.02f);
			Press("Attack");
			Run(0.04f);
			Assert.Equal(300f - 100f * hit, worm.hitPoints);
			if (hit < 3) Assert.True(worm.lungeTime > 0f && worm.shootTime > 0f);
		}
		Assert.Equal(4.6f, worm.speed, 3);
		Assert.False(worm);
		Assert.True(head.renderer.enabled && head.collider.enabled);
		Assert.Null(GameObject.Find("LighthouseDoor"));
		Assert.Null(GameObject.Find("WormSegment"));
	}

	// Time stop holds every enemy that checks it, wherever it is in its cycle; a stopped ninja shows and falls to the sword.
	[Fact]
	public void TimeStopHoldsEnemiesAndBaresTheNinja()
	{
		GameObject[] foes = new GameObject[4];
		Engine.Build(() => {
			Level();
			foes[0] = Foe("Toad", new Vector3(6f, 0.5f, 10f), Vector3.one, typeof(Rigidbody), typeof(ToadScript));
			foes[0].GetComponent<ToadScript>().lungeTime = 0.1f;
			foes[1] = Foe("UFO", new Vector3(-8f, 4f, 20f), Vector3.one, typeof(Rigidbody), typeof(UFOScript));
			foes[1].rigidbody.useGravity = false;
			foes[2] = Zombie(new Vector3(8f, 1f, 8f));
			foes[3] = Ninja(new Vector3(0f, 1f, 2.5f));
			foes[3].GetComponent<NinjaScript>().speed = 1f;
			foes[3].GetComponent<NinjaScript>().pauseTime = 0.3f;
		});
		Run(0.4f);
		Assert.False(foes[3].transform.Find("Plane").renderer.enabled);
		StopTime();
		Vector3[] held = Array.ConvertAll(foes, f => f.transform.position);
		Assert.True(held[0].y > 0.6f && held[2].y < 0f);
		Run(0.5f);
		Assert.Equal(held, Array.ConvertAll(foes, f => f.transform.position));
		Assert.True(foes[3].transform.Find("Plane").renderer.enabled);
		Press("Attack");
		Run(0.04f);
		Assert.False(foes[3]);
	}
}
