/*
 * Tests for the player walker that build small scenes, feed scripted input into the simulated
 * engine and assert positions, speeds, health and state flags after a set number of seconds. Box,
 * Hold, Key, Walker, OnFloor, StartLevel and Fading are shared helpers. Hold and Key change the
 * global Input state, and Walker finds the object named "Player" in whatever scene is loaded. For
 * that reason each test builds or loads its scene and runs at least one step before it reads the
 * walker. Most numbers follow from a walking speed of 6 and steps of 0.02 s.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	/// <summary>
	/// Builds a box with Scenes.Floor and can turn its BoxCollider into a trigger. Hazards, water
	/// and ladders are found by the name passed here, so the names must match exactly.
	/// </summary>
	static GameObject Box(string name, Vector3 centre, Vector3 size, bool trigger = false)
	{
		var g = Scenes.Floor(centre, size, name);
		g.GetComponent<BoxCollider>().isTrigger = trigger;
		return g;
	}

	/// <summary>
	/// Resets the axis to 0 afterwards so later steps see no leftover input. Tests that set an axis
	/// directly, such as Mouse X in the stone test, must clear it themselves.
	/// </summary>
	static void Hold(string axis, float value, float seconds) { Input.SetAxis(axis, value); Run(seconds); Input.SetAxis(axis, 0f); }

	/// <summary>
	/// The key is held for exactly one 0.02 s step, so anything that reads it sees a single press.
	/// </summary>
	static void Key(string key) { Input.SetKey(key, true); Engine.Step(0.02f); Input.SetKey(key, false); }

	static FPSWalker Walker() { return GameObject.Find("Player").GetComponent<FPSWalker>(); }

	/// <summary>
	/// Builds a 20×20 floor whose top is at y 0, with the player at the origin. The ritual bar is
	/// 200 px wide and SwordHand holds the Typhoon prefab. Running 0.1 s lets the player settle at
	/// y 1 before any assertion.
	/// </summary>
	static FPSWalker OnFloor()
	{
		Build(() => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f));
			GameObject p = Scenes.Player(Vector3.zero);
			var bar = p.GetComponent<FPSWalker>().ritualBar = new GameObject("RitualBar").AddComponent<GUITexture>();
			bar.pixelInset = new Rect(0f, 0f, 200f, 20f);
			GameObject.Find("SwordHand").GetComponent<InventoryScript>().typhoon = Engine.MakePrefab("Typhoon");
			return p;
		});
		Run(0.1f);
		return Walker();
	}

	// J01: the axes move at speed along the facing; Jump only from the ground; gravity; Mouse X yaws, Mouse Y pitches (clamped).
	[Fact]
	public void WalksJumpsFallsAndLooks()
	{
		Transform p = OnFloor().transform;
		Transform cam = p.Find("Main Camera");
		// At 6 units per second, 0.5 s forward gives z = 3.
		Hold("Vertical", 1f, 0.5f);
		Assert.True(p.position == new Vector3(0f, 1f, 3f));
		// One step of Mouse X 6 gives 90°, which is 15° per axis unit per 0.02 s step. The stone
		// test's 75° (5 steps × 15) agrees with this.
		Hold("Mouse X", 6f, 0.02f);
		Assert.Equal(90f, p.eulerAngles.y, 2);
		Hold("Vertical", 1f, 0.5f);
		Assert.Equal(3f, p.position.x, 2);
		// Mouse Y 10 would be −150° at that rate. The pitch is clamped to −60°, which
		// localEulerAngles reports as 300.
		Hold("Mouse Y", 10f, 0.02f);
		Assert.Equal(300f, cam.localEulerAngles.x, 2);
		Input.SetButton("Jump", true);
		Run(0.4f);
		float top = p.position.y;
		// Jump stays held through the fall, so the drop of more than 0.3 shows that a held button
		// does not jump again in mid-air.
		Run(0.2f);
		Input.SetButton("Jump", false);
		Assert.True(top > 2.4f && p.position.y < top - 0.3f);
		Run(0.5f);
		Assert.Equal(1f, p.position.y, 3);
		// Facing +x from x 3, 2 s carries the player 12 units, past the floor edge at x 10, and
		// gravity takes it below −3.
		Hold("Vertical", 1f, 2f);
		Assert.True(p.position.y < -3f);
	}

	// J02: ActualWater halves speed, lowers jump, floats to the water's y; heavy sinks at most 5/s; jumping out onto land restores.
	[Fact]
	public void SwimsFloatsSinksWhenHeavyAndClimbsOut()
	{
		Build(() => {
			Box("Bank", new Vector3(0f, -5f, 10f), new Vector3(10f, 10f, 10f));
			Box("Bed", new Vector3(0f, -10.5f, 0f), new Vector3(10f, 1f, 10f));
			// The trigger's centre is moved down 5, so the water fills y −10..0 and its surface is
			// at y 0.
			Box("ActualWater", Vector3.zero, new Vector3(10f, 10f, 10f), true).GetComponent<BoxCollider>().center = new Vector3(0f, -5f, 0f);
			return Scenes.Player(new Vector3(0f, 1f, 0f));
		});
		FPSWalker w = Walker();
		Transform p = w.transform;
		Run(3f);
		// Water speed 3 is half the land speed of 6, and jumpSpeed drops from 8 to 7.
		Assert.Equal(3f, w.speed);
		Assert.Equal(7f, w.jumpSpeed);
		Assert.InRange(p.position.y, -0.4f, 0.4f);
		w.Stoneskin();
		Run(1f);
		float y = p.position.y;
		Run(0.5f);
		// Heavy sinking is capped at 5 per second, so 0.5 s drops about 2.5.
		Assert.InRange(y - p.position.y, 2.4f, 2.51f);
		Run(1f);
		// The bed's top is at y −10, so the player rests with its centre at −9.
		Assert.Equal(-9f, p.position.y, 3);
		Run(10f);
		Assert.InRange(p.position.y, -0.4f, 0.4f);
		Assert.Equal(3f, w.speed);
		Hold("Vertical", 1f, 2f);
		// The bank's face is at z 5, which stops the player at 4.5, half a unit short.
		Assert.Equal(4.5f, p.position.z, 3);
		Input.SetButton("Jump", true);
		Hold("Vertical", 1f, 1.2f);
		Input.SetButton("Jump", false);
		Assert.True(p.position.z > 5.5f);
		// The bank's top is at y 0, so standing on it puts y at 1, and the land values 6 and 8 are
		// restored.
		Assert.Equal(1f, p.position.y, 3);
		Assert.Equal(6f, w.speed);
		Assert.Equal(8f, w.jumpSpeed);
	}

	// J03: a ladder trigger lets Vertical climb; WindLift lifts; the wheelchair pulls the frozen player through its positions; drift.
	[Fact]
	public void ClimbsLiftsIsPulledAndDrifts()
	{
		GameObject chair = Build(() => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f));
			Box("Ladder", new Vector3(0f, 5f, 2f), new Vector3(2f, 10f, 2f), true).AddComponent<LadderScript>();
			Box("Wall", new Vector3(0f, 5f, 3.5f), new Vector3(4f, 10f, 1f));
			Box("WindLift", new Vector3(10f, -0.4f, 0f), new Vector3(2f, 1f, 2f)).AddComponent<LiftScript>();
			GameObject c = Box("Wheelchair", new Vector3(-10f, 0.5f, 0f), Vector3.one);
			new GameObject("Plane").AddComponent<Renderer>().transform.parent = c.transform;
			c.AddComponent<WheelchairScript>().positions = new[] { new Vector3(-3f, 1f, 0f), new Vector3(-3f, 2f, 3f) };
			Scenes.Player(Vector3.zero);
			return c;
		});
		FPSWalker w = Walker();
		Transform p = w.transform;
		// The ladder trigger spans z 1..3, and the wall behind it blocks forward motion, so
		// Vertical climbs instead.
		Hold("Vertical", 1f, 1.5f);
		Assert.True(p.position.y > 8f);
		Run(0.5f);
		float y = p.position.y;
		Hold("Vertical", -1f, 5f);
		// y is read after 0.5 s of idling, so staying above 8 shows the player does not slide down
		// the ladder on its own.
		Assert.True(y > 8f);
		Assert.Equal(1f, p.position.y, 3);
		p.position = new Vector3(10f, 2f, 0f);
		Run(0.6f);
		Assert.True(p.position.y > 3f);
		p.position = new Vector3(0f, 1f, -5f);
		Run(0.1f);
		chair.SendMessage("TakeItem");
		Run(8f);
		// A destroyed Unity object compares as false, so this asserts the wheelchair removed
		// itself when its path ended.
		Assert.False(chair);
		Assert.True(w.GetFrozen());
		Assert.True((p.position - new Vector3(-3f, 2f, 3f)).magnitude <= 1f);
		w.DriftIntoSpace();
		float z = p.position.z;
		Run(1f);
		// DriftIntoSpace moves the player 10 units along −z per second.
		Assert.Equal(z - 10f, p.position.z, 2);
	}

	// J04: spikes hurt once per flash window, the bar follows health, a pit kills and freezes, Restart reloads the level unsaved.
	[Fact]
	public void HazardsHurtPitKillsRestartReloads()
	{
		var terrain = new TerrainData { treeInstances = new TreeInstance[2] };
		Engine.AddLevel("Castle", () => {
			var t = new GameObject("Terrain").AddComponent<Terrain>();
			t.terrainData = terrain;
			Terrain.activeTerrain = t;
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f));
			Box("Spikes", new Vector3(5f, 1f, 0f), new Vector3(1f, 2f, 1f));
			Box("BottomlessPit", new Vector3(0f, 1f, 8f), new Vector3(4f, 2f, 1f));
			var bar = new GameObject("HealthBar").AddComponent<GUITexture>();
			bar.pixelInset = new Rect(10f, 10f, 200f, 20f);
			Scenes.Player(Vector3.zero).GetComponent<FPSWalker>().healthBar = bar;
		});
		Application.LoadLevel("Castle");
		Run(0.1f);
		FPSWalker w = Walker();
		GameObject.Find("SwordHand").SendMessage("AddInventory", "jar");
		// While the player is alive, Restart does not reload the level, so the same walker is
		// still found.
		Press("Restart");
		Assert.Same(w, Walker());
		// Moving at 6 per second, the player reaches the spikes (x 4.5..5.5) within 0.8 s and
		// takes one hit of 10. The bar width 180 is 200 × 90/100.
		Hold("Horizontal", 1f, 0.8f);
		Assert.Equal(90f, w.GetHealth());
		Assert.Equal(180f, w.healthBar.pixelInset.width);
		// A second hit lands only after the flash window has passed, giving 80 and not more.
		Hold("Horizontal", 1f, 0.5f);
		Assert.Equal(80f, w.GetHealth());
		// Removing the trees lets the last assertion show that the reload brings back the level's
		// two trees, not this change.
		terrain.treeInstances = new TreeInstance[0];
		w.transform.position = new Vector3(0f, 1f, 5f);
		Hold("Vertical", 1f, 1f);
		Assert.True(w.GetFrozen() && w.GetHealth() <= 0f);
		Press("Restart");
		Engine.Step(0.02f);
		Assert.NotSame(w, Walker());
		Assert.Equal(100f, Walker().GetHealth());
		Assert.Equal(2, terrain.treeInstances.Length);
		// The jar added before the reload is gone, and the inventory shows "taker" again.
		Assert.Equal("taker", GameObject.Find("SwordHand").GetComponent<InventoryScript>().GetCurrentInventoryItem());
	}

	// J05: 1-4 and "Select Ritual" pick, "Perform Ritual" performs; costs and durations; points grow 5 a second; bar.
	[Fact]
	public void PerformsPickedRituals()
	{
		FPSWalker w = OnFloor();
		GameObject hand = GameObject.Find("SwordHand");
		// With no rituals added, performing costs nothing.
		Press("Perform Ritual");
		Assert.Equal(100f, w.GetRitualPoints());
		foreach (string r in new[] { "davidRitual", "wormRitual", "medusaRitual", "pikemanRitual" }) hand.SendMessage("AddRitual", r);
		Key("1");
		Press("Perform Ritual");
		Assert.True(w.GetHeavy());
		// The ritual on key 1 costs 50 and sets heavy with speed 4 and jump 5. The bar width 100
		// is 200 × 50/100.
		Assert.Equal(new[] { 50f, 4f, 5f }, new[] { w.GetRitualPoints(), w.speed, w.jumpSpeed });
		Assert.Equal(100f, w.ritualBar.pixelInset.width);
		Run(5.1f);
		Assert.False(w.GetHeavy());
		// After 5.1 s heavy has ended and the points are back up by 25, at 5 per second.
		Assert.Equal(new[] { 75f, 6f }, new[] { w.GetRitualPoints(), w.speed });
		Key("4");
		Press("Perform Ritual");
		Assert.Equal(50f, w.GetRitualPoints());
		Assert.True(GameObject.Find("Typhoon(Clone)").transform.position == new Vector3(0f, 1.79f, 0f));
		Key("2");
		// The ritual on key 2 is not performed with only 50 points, so speed stays at 6.
		Press("Perform Ritual");
		Assert.Equal(6f, w.speed);
		w.RegainPlayerRituals();
		Engine.Step(0.02f);
		Press("Perform Ritual");
		// After regaining, the same ritual spends all 100 points and sets speed 8 and jump 10.
		Assert.Equal(new[] { 0f, 8f, 10f }, new[] { w.GetRitualPoints(), w.speed, w.jumpSpeed });
		w.RegainPlayerRituals();
		Press("Select Ritual");
		Press("Perform Ritual");
		Assert.True(w.IsTimeStopped());
		Run(5.1f);
		Assert.False(w.IsTimeStopped());
	}

	// J06: stone and ice freeze the player and turn mouse look off until thawed; screwed camera; slow down; DeadBodies.
	[Fact]
	public void StoneIceAndScrewedCameraStopLooking()
	{
		FPSWalker w = OnFloor();
		Transform p = w.transform;
		Transform cam = p.Find("Main Camera");
		w.TurnToStone();
		Input.SetAxis("Mouse X", 1f);
		Hold("Vertical", 1f, 0.5f);
		Assert.True(p.position == new Vector3(0f, 1f, 0f));
		Assert.Equal(0f, p.eulerAngles.y, 2);
		// Stone multiplies damage by 100, so 0.5 takes 50.
		w.ApplyPlayerDamage(0.5f);
		Assert.Equal(50f, w.GetHealth());
		w.UnturnToStone();
		Run(0.1f);
		// Mouse X has been held at 1 all along, but turning resumes only after the unturn: 5 steps
		// × 15° = 75.
		Assert.Equal(75f, p.eulerAngles.y, 2);
		w.TurnToIce(1f);
		Run(0.5f);
		Assert.True(w.GetFrozen());
		Assert.Equal(75f, p.eulerAngles.y, 2);
		Run(0.6f);
		Assert.False(w.GetFrozen());
		w.ScrewCamera();
		Run(0.1f);
		Assert.Equal(40f, cam.localEulerAngles.x, 2);
		Assert.Equal(10f, p.eulerAngles.y, 2);
		w.UnscrewCamera();
		Run(0.1f);
		Input.SetAxis("Mouse X", 0f);
		// From 10, another 5 steps at 15° gives 85.
		Assert.Equal(85f, p.eulerAngles.y, 2);
		w.SlowDown();
		// Two calls leave speed at 4.
		w.SlowDown();
		Run(0.2f);
		Assert.Equal(4f, w.speed);
		w.SpeedRestore();
		Run(0.1f);
		Assert.Equal(6f, w.speed);
		Box("DeadBodies", p.position, new Vector3(4f, 4f, 4f), true);
		Run(0.1f);
		Assert.True(w.IsAvoidable());
	}

	// J07: each flash is drawn full screen and fades out (nightmare slower); the water overlay stays at half while deep.
	[Fact]
	public void ScreenFlashesFade()
	{
		FPSWalker w = OnFloor();
		w.damageTexture = new Texture2D();
		w.waterTexture = new Texture2D();
		w.ApplyPlayerDamage(10f);
		Engine.Step(0.02f);
		Assert.Single(GUI.drawn);
		Assert.Same(w.damageTexture, GUI.drawn[0].texture);
		Assert.Equal(new Rect(0f, 0f, Screen.width, Screen.height), GUI.drawn[0].rect);
		// The flash starts at full alpha and fades 2 per second, so one 0.02 s step leaves 0.96.
		Assert.Equal(0.96f, GUI.drawn[0].color.a, 3);
		Run(0.4f);
		// After 0.4 s more, 0.96 − 0.8 = 0.16, and the next 0.1 s takes it below zero, so nothing
		// is drawn.
		Assert.Equal(0.16f, GUI.drawn[0].color.a, 3);
		Run(0.1f);
		Assert.Empty(GUI.drawn);
		var nightmare = new Texture2D();
		w.ShowNightmare(nightmare);
		// The nightmare fades more slowly: still drawn at 1.9 s, gone by 2.1 s.
		Run(1.9f);
		Assert.Same(nightmare, GUI.drawn[0].texture);
		Run(0.2f);
		Assert.Empty(GUI.drawn);
		// The water object sits 5 above the player, so the player counts as deep and the overlay
		// holds at alpha 0.5.
		new GameObject("ActualWater").transform.position = new Vector3(0f, 5f, 0f);
		w.PutInWater();
		Run(0.5f);
		Assert.Same(w.waterTexture, GUI.drawn[0].texture);
		Assert.Equal(0.5f, GUI.drawn[0].color.a);
	}

	/// <summary>
	/// Builds the Start level with outro and continue fade controllers. Only the continue
	/// controller begins fading after 0.05 s, with a 100 s fade. NextLevel is saved as Intro before
	/// Start loads, so that the continue path has somewhere to go.
	/// </summary>
	static void StartLevel()
	{
		Engine.AddLevel("Start", () => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f));
			Scenes.Player(Vector3.zero);
			foreach (string name in new[] { "OutroController", "ContinueController" }) {
				var c = new GameObject(name);
				c.AddComponent<AudioSource>();
				var f = c.AddComponent<FadeOutScript>();
				f.continueController = name == "ContinueController";
				if (f.continueController) { f.fadeBegin = 0.05f; f.fadeTime = 100f; }
			}
		});
		Engine.AddLevel("Intro", () => Scenes.Player(Vector3.zero));
		PlayerPrefs.SetString("NextLevel", "Intro");
		Application.LoadLevel("Start");
		Run(0.1f);
	}

	static bool Fading(string name) { return GameObject.Find(name).GetComponent<FadeOutScript>().fadeEnabled; }

	// J08: on "Start", N starts a new game (prefs wiped), freezes and fades the outro; later keys are ignored; Escape quits.
	[Fact]
	public void StartMenuNewGameAndQuit()
	{
		StartLevel();
		Assert.Equal("Start", Application.loadedLevelName);
		Input.SetKey(KeyCode.N, true);
		Engine.Step(0.02f);
		Input.SetKey(KeyCode.N, false);
		Assert.True(Walker().GetFrozen());
		Assert.True(Fading("OutroController"));
		Assert.False(PlayerPrefs.HasKey("NextLevel"));
		// C is held after the new game has begun, and the continue controller must not start
		// fading.
		Input.SetKey(KeyCode.C, true);
		Run(0.1f);
		Assert.False(Fading("ContinueController"));
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step(0.02f);
		Assert.True(Engine.HasQuit);
	}

	// J08: C continues into the saved next level; the keys do nothing off the start level.
	[Fact]
	public void ContinueLoadsSavedLevelOnlyFromStart()
	{
		StartLevel();
		FPSWalker w = Walker();
		Input.SetKey(KeyCode.C, true);
		Engine.Step(0.02f);
		Input.SetKey(KeyCode.C, false);
		Assert.True(w.GetFrozen() && Fading("ContinueController"));
		// The 0.2 s wait is longer than the continue controller's 0.05 s fadeBegin, so the saved
		// level has loaded by the check.
		Run(0.2f);
		Assert.Equal("Intro", Application.loadedLevelName);
		Input.SetKey(KeyCode.N, true);
		Run(0.1f);
		Assert.False(Walker().GetFrozen());
	}

	// Damage rules: invincible ignores; stone multiplies by 100, ice does not; heavy halves.
	[Fact]
	public void DamageIsScaledByInvincibleHeavyAndStone()
	{
		FPSWalker w = OnFloor();
		w.invincible = true;
		w.ApplyPlayerDamage(10f);
		w.invincible = false;
		w.Stoneskin();
		w.TurnToIce(0.5f);
		// Heavy halves the damage and ice adds no factor: 10 / 2 = 5, leaving 95.
		w.ApplyPlayerDamage(10f);
		Assert.Equal(95f, w.GetHealth());
		Run(0.6f);
		Assert.False(w.GetFrozen());
		w.TurnToStone();
		w.ApplyPlayerDamage(10f);
		// Heavy is still on, so stone gives 10 × 100 / 2 = 500, and 95 − 500 = −405.
		Assert.Equal(-405f, w.GetHealth());
	}

	// Hazards by name: a DoorTile sinks under the player and removes Tiledoor; a NightmareTile shows its picture and sound.
	[Fact]
	public void TilesReactToThePlayer()
	{
		var nightmare = Build(() => {
			Box("DoorTile", new Vector3(0f, -0.5f, 0f), new Vector3(2f, 1f, 2f)).AddComponent<TileScript>();
			new GameObject("Tiledoor").AddComponent<DestroyTileScript>();
			Scenes.Floor(new Vector3(0f, -2f, 0f), new Vector3(20f, 1f, 20f));
			Scenes.Player(Vector3.zero);
			var n = Box("NightmareTile", new Vector3(0f, 0f, 3f), new Vector3(2f, 4f, 1f)).AddComponent<NightmareTileScript>();
			for (int i = 0; i < 5; i++) n.nightmares[i] = new Texture2D();
			for (int i = 0; i < 4; i++) n.sounds[i] = new AudioClip("scream", 1f);
			return n.gameObject;
		}).GetComponent<NightmareTileScript>();
		Run(0.5f);
		Assert.Null(GameObject.Find("Tiledoor"));
		Assert.Equal(0.01f, Walker().transform.position.y, 3);
		// At 6 per second the player reaches the nightmare tile at z 2.5 within 0.5 s. The picture
		// shown is one of the tile's five textures.
		Hold("Vertical", 1f, 0.5f);
		Assert.Contains(GUI.drawn[0].texture, nightmare.nightmares);
		Assert.True(Walker().audio.isPlaying);
	}

	// On SpaceStation a held Jump jumps once; each jump needs a fresh press.
	[Fact]
	public void SpaceStationJumpNeedsFreshPress()
	{
		Engine.AddLevel("SpaceStation", () => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f));
			Scenes.Player(Vector3.zero);
		});
		Application.LoadLevel("SpaceStation");
		Run(0.1f);
		Transform p = Walker().transform;
		Input.SetButton("Jump", true);
		Run(1.2f);
		// Holding Jump for 1.2 s gives one jump and a landing back at y 1, not a second jump.
		Assert.Equal(1f, p.position.y, 3);
		Input.SetButton("Jump", false);
		Engine.Step(0.02f);
		// Releasing Jump for one step before pressing it again is what lets the next press jump.
		Press("Jump");
		Run(0.1f);
		Assert.True(p.position.y > 1.5f);
	}
}
