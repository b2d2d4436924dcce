/*
 * Exercises level-flow scripts through the engine: level fade-in and fade-out, the final-battle
 * countdown and endings, spoken dialog with captions, and the Pheta walker mini-game. Levels are
 * registered with Engine.AddLevel as builder lambdas and entered through Load, while single scenes
 * are made with Build. The small static helpers assemble the scene objects each script looks up by
 * name. State that outlives a level, such as PlayerPrefs keys and the static PhetaWalker.numKeys,
 * is set up by each test before the scene that reads it.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class SceneFlowTests : SceneTest
{
	/// <summary>
	/// Creates a named object with a Renderer so tests can check renderer.enabled; a null parent
	/// leaves it at the scene root.
	/// </summary>
	static GameObject Shown(string name, Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.AddComponent<Renderer>();
		return g;
	}

	/// <summary>
	/// Adds a BoxCollider and an AppearScript on top of Shown; the tests expect these objects to
	/// start hidden and become visible later (Door, DoctorBad, Sigil).
	/// </summary>
	static GameObject Hidden(string name)
	{
		GameObject g = Shown(name);
		g.AddComponent<BoxCollider>();
		g.AddComponent<AppearScript>();
		return g;
	}

	/// <summary>
	/// Gives the object an AudioSource holding a 0.5 s clip before adding T, so the fade script
	/// finds its audio when it is added.
	/// </summary>
	static T Faded<T>(string name) where T : Component
	{
		var g = new GameObject(name);
		g.AddComponent<AudioSource>().clip = new AudioClip("fade", 0.5f);
		return g.AddComponent<T>();
	}

	static void FadeIn(string level)
	{
		var f = Faded<FadeInScript>("FadeIn");
		// fadeBegin of 0.2 s is why the fade-in test steps 0.24 s before expecting the player to
		// be unfrozen.
		f.level = level; f.fadeBegin = 0.2f; f.fadeTime = 5f; f.fadeSound = f.audio.clip;
	}

	static GameObject FadeOut(string name, string next, bool cont = false)
	{
		var f = Faded<FadeOutScript>(name);
		// fadeSound reuses the 0.5 s clip, so the next level loads only after that sound: still
		// SunkenShip at 0.3 s, StationIsland by 0.6 s.
		f.nextLevel = next; f.continueController = cont; f.fadeBegin = 0.1f; f.fadeTime = 10f; f.fadeSound = f.audio.clip;
		return f.gameObject;
	}

	static GameObject Player() { return Scenes.Player(Vector3.zero); }

	/// <summary>
	/// Two 20 ms frames after loading let the new level's objects start before a test makes
	/// assertions.
	/// </summary>
	static void Load(string level) { Application.LoadLevel(level); Engine.Step(0.02f); Engine.Step(0.02f); }

	/// <summary>
	/// Looks the player up again on each call because every Load replaces the scene.
	/// </summary>
	static bool Frozen() { return GameObject.Find("Player").GetComponent<FPSWalker>().GetFrozen(); }

	// J29: Castle hides its floors and their direct children; player frozen until the fade starts.
	[Fact]
	public void FadeInHidesLevelPartsAndFreezesUntilFadeStarts()
	{
		Engine.AddLevel("Castle", () => {
			Player();
			// Each floor gets one direct child named with "_c".
			foreach (string n in new[] { "castle_flr_0", "castle_flr_1", "castle_flr_2" })
				Shown(n + "_c", Shown(n).transform);
			// "deep" is a grandchild of castle_flr_2, two levels below the floor.
			Shown("deep", GameObject.Find("castle_flr_2_c").transform);
			// A direct child with no Renderer, so hiding must cope with children that have nothing
			// to disable.
			new GameObject("bare").transform.parent = GameObject.Find("castle_flr_1").transform;
			FadeIn("Castle");
		});
		Load("Castle");
		Assert.False(GameObject.Find("castle_flr_0").renderer.enabled);
		Assert.False(GameObject.Find("castle_flr_2_c").renderer.enabled);
		// Only floors and their direct children are hidden; a grandchild keeps its renderer on.
		Assert.True(GameObject.Find("deep").renderer.enabled);
		Assert.True(Frozen());
		// 0.24 s passes the 0.2 s fadeBegin.
		Run(0.24f);
		Assert.False(Frozen());
		// The first drawn GUI item is the fade overlay; alpha below 1 means it is fading out.
		Assert.True(GUI.drawn[0].color.a < 1f);
		Run(0.4f);
		Assert.Empty(GUI.drawn);
	}

	// J29 rules: Plains/StationIsland place the player by PrevLevel; Promontory sets "alternate".
	[Fact]
	public void FadeInPlacesPlayerByPreviousLevel()
	{
		// Each iteration's lambda captures its own level, because a foreach variable is fresh per
		// iteration.
		foreach (string level in new[] { "StationIsland", "Plains", "Promontory" })
			Engine.AddLevel(level, () => { Player(); FadeIn(level); });
		// PrevLevel must be set before Load, since FadeIn reads it when the level starts.
		PlayerPrefs.SetString("PrevLevel", "Mall");
		Load("Plains");
		Transform player = GameObject.Find("Player").transform;
		Assert.Equal(65.3f, player.position.x, 1);
		Assert.Equal(135f, player.eulerAngles.y, 1);
		Load("StationIsland");
		// With PrevLevel still "Mall", StationIsland places the player at (0, 1, 0).
		Assert.Equal(Vector3.up, GameObject.Find("Player").transform.position);
		Load("Promontory");
		Assert.Equal("alternate", GameObject.Find("SwordHand").GetComponent<InventoryScript>().GetEndingType());
	}

	// J30: fades, waits for its sound, records the levels, loads nextLevel (which places the player).
	[Fact]
	public void FadeOutLoadsNextLevelAfterItsSound()
	{
		Engine.AddLevel("SunkenShip", () => { Player(); FadeOut("Outro", "StationIsland"); });
		Engine.AddLevel("StationIsland", () => { Player(); FadeIn("StationIsland"); });
		Load("SunkenShip");
		GameObject.Find("Outro").SendMessage("FadeEnable");
		Run(0.3f);
		Assert.True(GUI.drawn[0].color.a >= 1f);
		// The overlay is opaque but the fade sound is still playing, so the level has not changed
		// yet.
		Assert.Equal("SunkenShip", Application.loadedLevelName);
		Run(0.3f);
		Assert.Equal("StationIsland", Application.loadedLevelName);
		// The departing level is recorded before the next one loads.
		Assert.Equal("SunkenShip", PlayerPrefs.GetString("PrevLevel"));
		// One more frame lets StationIsland's FadeIn place the player using PrevLevel
		// "SunkenShip".
		Engine.Step(0.02f);
		Assert.Equal(244.7f, GameObject.Find("Player").transform.position.z, 1);
	}

	// J30 rules: a continue controller loads the saved next level; with neither it quits.
	[Fact]
	public void FadeOutContinuesOrQuits()
	{
		// Both fade-outs have an empty nextLevel; only continueController differs.
		Engine.AddLevel("Start", () => { Player(); FadeOut("Continue", "", true); FadeOut("Quit", ""); });
		Engine.AddLevel("Tower", () => Player());
		// The continue controller loads the level saved under "NextLevel".
		PlayerPrefs.SetString("NextLevel", "Tower");
		Load("Start");
		GameObject.Find("Continue").SendMessage("FadeEnable");
		Run(0.7f);
		Assert.Equal("Tower", Application.loadedLevelName);
		// Reloading Start rebuilds both fade objects after the first one left the level.
		Load("Start");
		GameObject.Find("Quit").SendMessage("FadeEnable");
		Run(0.7f);
		Assert.True(Engine.HasQuit);
	}

	// J31: unanswered Countdown forces the bad ending; the Ending level then swaps the doctors.
	[Fact]
	public void CountdownLeadsToBadEnding()
	{
		Engine.AddLevel("Finale", () => {
			Player();
			Hidden("AntagonistAlternate");
			new GameObject("Theme");
			var c = new GameObject("BattleController").AddComponent<FinalBossControllerScript>();
			// skipTimeout of 0.2 s lets the countdown run out inside the 0.24 s step below.
			c.skipTimeout = 0.2f;
			c.skipController = FadeOut("Skip", "Ending");
		});
		Engine.AddLevel("Ending", () => {
			Player();
			new GameObject("DoctorGood");
			Hidden("DoctorBad");
			Shown("Plane", new GameObject("Quigley").AddComponent<LookAtPlayerScript>().transform);
			new GameObject("Ending").AddComponent<EndingControllerScript>().quigleyBadTexture = new Texture2D();
		});
		Load("Finale");
		// No "Ending" preference is saved, so the alternate antagonist is removed on load.
		Assert.Null(GameObject.Find("AntagonistAlternate"));
		GameObject.Find("BattleController").SendMessage("Countdown");
		Run(0.24f);
		Assert.True(Frozen());
		Assert.Null(GameObject.Find("Theme"));
		Assert.Null(GameObject.Find("BattleController"));
		// Another 0.6 s lets the Skip fade-out finish its 0.5 s sound and load Ending.
		Run(0.6f);
		Assert.Equal("Ending", Application.loadedLevelName);
		Assert.Null(GameObject.Find("DoctorGood"));
		Assert.True(GameObject.Find("DoctorBad").renderer.enabled);
		Assert.NotNull(GameObject.Find("Plane").renderer.material.mainTexture);
	}

	// J31 rules: "alternate" swaps antagonists, Activate stops the countdown; sixSigils or Signal.
	[Fact]
	public void SavedEndingPicksTheFinalScene()
	{
		// Set before Build so the controller reads "alternate" when the scene starts.
		PlayerPrefs.SetString("Ending", "alternate");
		Build(() => {
			Player();
			Hidden("Boss"); Hidden("AntagonistAlternate");
			new GameObject("AntagonistGood").AddComponent<EnemyCountDeathScript>();
			var c = new GameObject("BattleController").AddComponent<FinalBossControllerScript>();
			c.skipTimeout = 0.2f;
			return c.gameObject;
		}).SendMessage("Countdown");
		Engine.Step(0.02f);
		Assert.Null(GameObject.Find("AntagonistGood"));
		Assert.True(GameObject.Find("AntagonistAlternate").renderer.enabled);
		GameObject.Find("BattleController").SendMessage("Activate");
		// 0.5 s passes the 0.2 s skip timeout; the controller still existing shows Activate
		// stopped the countdown.
		Run(0.5f);
		Assert.True(GameObject.Find("Boss").renderer.enabled);
		Assert.NotNull(GameObject.Find("BattleController"));

		// Two passes: "sixSigils", then "" with no saved ending.
		foreach (string ending in new[] { "sixSigils", "" }) {
			Engine.Reset();
			PlayerPrefs.SetString("Ending", ending);
			// The projectile is a template; fired copies appear as "Shot(Clone)".
			GameObject shot = Scenes.Probe("Shot", typeof(ProjectileScript), Vector3.one);
			shot.AddComponent<Renderer>();
			GameObject a = Build(() => {
				Player();
				Hidden("Sigil");
				var d = new GameObject("Antagonist").AddComponent<DyingAntagonistScript>();
				d.transform.position = Vector3.forward * 10f;
				d.gameObject.AddComponent<BoxCollider>();
				d.projectile = shot; d.textures = new[] { new Texture2D() };
				return d.gameObject;
			});
			Run(1.1f);
			Assert.Equal(ending != "", GameObject.Find("Sigil").renderer.enabled);
			Assert.Null(GameObject.Find("Shot(Clone)"));
			// A destroyed object converts to false, so Signal is sent only if the antagonist is
			// still there after 1.1 s.
			if (a) {
				a.SendMessage("Signal");
				Run(1.1f);
				Assert.NotNull(GameObject.Find("Shot(Clone)").renderer.material.mainTexture);
			}
		}
	}

	static DialogScript Dialog(float wait)
	{
		return Build(() => {
			Player();
			var g = new GameObject("Dialog");
			g.AddComponent<AudioSource>();
			var d = g.AddComponent<DialogScript>();
			d.textBox = new GameObject("DialogText").AddComponent<GUIText>();
			d.textBox.gameObject.AddComponent<DialogGUIScript>();
			d.waitTime = wait; d.signal = true; d.killOnSpeechEnd = true;
			// "RET" in a text becomes a line break, as the caption assertion shows; each caption
			// lasts 0.08 s.
			d.texts = new[] { "OneRETtwo", "Three" }; d.timings = new[] { 0.08f, 0.08f };
			d.speech = new AudioClip("speech", 1f);
			var s = g.AddComponent<SignalScript>();
			// When the dialog signals, it calls Appear on Door, making it visible.
			s.fn = "Appear"; s.signal = Hidden("Door");
			return g;
		}).GetComponent<DialogScript>();
	}

	// J32: speaks after waitTime, captions follow timings, then clears, signals, removes itself.
	[Fact]
	public void DialogSpeaksCaptionsThenSignals()
	{
		DialogScript d = Dialog(0.1f);
		GUIText text = d.textBox;
		Run(0.06f);
		// At 0.06 s the 0.1 s waitTime has not passed, so no caption is shown yet.
		Assert.Equal(-128f, text.pixelOffset.y);
		Assert.Equal("", text.text);
		Run(0.06f);
		Assert.Equal("One\ntwo", text.text);
		Assert.True(d.audio.isPlaying);
		// Captions follow real elapsed time, so the test sleeps 90 ms, past the 0.08 s timing,
		// then steps one frame.
		Thread.Sleep(90); Engine.Step(0.02f);
		Assert.Equal("Three", text.text);
		Thread.Sleep(90); Engine.Step(0.02f);
		Assert.Equal("", text.text);
		Assert.True(GameObject.Find("Door").renderer.enabled);
		// killOnSpeechEnd is set, so the dialog destroys itself once speech ends.
		Assert.False(d);
	}

	// J32 rules: time stop pauses speech and captions, K skips; SoundScript plays and ErrorOut stops.
	[Fact]
	public void DialogPausesInTimeStopAndKSkips()
	{
		DialogScript d = Dialog(0f);
		// A 10 s second caption keeps "Three" on screen for the pause checks.
		d.timings[1] = 10f;
		Run(0.1f);
		// Even with waitTime 0, speech has not started after 0.1 s, so Speak is sent explicitly.
		Assert.False(d.audio.isPlaying);
		d.SendMessage("Speak");
		Engine.Step(0.02f);
		GameObject.Find("Player").SendMessage("TimeStop");
		Thread.Sleep(90); Run(0.1f);
		Assert.False(d.audio.isPlaying);
		Assert.Equal("One\ntwo", d.textBox.text);
		// 5.2 s outlasts the time stop; speech resumes and the captions move on.
		Run(5.2f);
		Assert.True(d.audio.isPlaying);
		Assert.Equal("Three", d.textBox.text);
		// The K key stays held, and one frame is enough to skip the dialog.
		Input.SetKey(KeyCode.K, true);
		Engine.Step(0.02f);
		Assert.False(d);
		Assert.Equal("", d.textBox.text);
		var cam = GameObject.Find("Main Camera");
		// The camera's sound script plays a supplied clip; ErrorOut stops it.
		cam.SendMessage("PlaySuppliedSound", d.speech);
		Assert.True(cam.audio.isPlaying);
		cam.SendMessage("ErrorOut");
		Assert.False(cam.audio.isPlaying);
	}

	static PhetaWalker Pheta()
	{
		// numKeys is static and survives between tests, so it is cleared before building.
		PhetaWalker.numKeys = 0;
		return Build(() => {
			// The floor is 1 unit thick, centred at y = -0.5, so its top is at y = 0.
			Scenes.Floor(Vector3.down / 2, new Vector3(20f, 1f, 40f));
			var p = new GameObject("Pheta") { tag = "Player" };
			p.transform.position = Vector3.up;
			p.AddComponent<AudioSource>();
			var w = p.AddComponent<PhetaWalker>();
			w.ritualBar = new GameObject("RitualBar").AddComponent<GUITexture>();
			w.ritualBar.pixelInset = new Rect(0f, 0f, 100f, 10f);
			var ladder = new GameObject("Ladder").AddComponent<BoxCollider>();
			// The ladder trigger spans y 0 to 6 at x = -5.
			ladder.transform.position = new Vector3(-5f, 3f, 0f);
			ladder.size = new Vector3(1.2f, 6f, 1f);
			ladder.isTrigger = true;
			ladder.gameObject.AddComponent<LadderScript>();
			w.walkSound = new AudioClip("step", 0.1f); w.jumpSound = new AudioClip("jump", 0.1f); w.endSound = new AudioClip("end", 1f);
			int z = 0;
			foreach (PickupType type in new[] { PickupType.Door, PickupType.Key, PickupType.Door }) {
				// z += 3 runs inside the name, giving Door3, Key6 and Door9 at z 3, 6 and 9.
				var pick = new GameObject(type + "" + (z += 3)).AddComponent<PickupScript>();
				pick.transform.position = new Vector3(0f, 1f, z);
				pick.pickup = type;
				pick.Reset();
			}
			return p;
		}).GetComponent<PhetaWalker>();
	}

	// J33: steps sound; a door needs a key, the key is counted, the door takes it and ends the area.
	[Fact]
	public void PhetaWalksTakesKeyAndOpensDoor()
	{
		PhetaWalker w = Pheta();
		Input.SetAxis("Vertical", 1f);
		Run(0.3f);
		Assert.Equal("step", w.audio.clip.name);
		Run(0.8f);
		// Door3 is reached before any key, so it stays.
		Assert.NotNull(GameObject.Find("Door3"));
		Assert.Null(GameObject.Find("Key6"));
		Assert.Equal(1, PhetaWalker.numKeys);
		Run(0.4f);
		Assert.Null(GameObject.Find("Door9"));
		Assert.Equal(0, PhetaWalker.numKeys);
		float z = w.transform.position.z;
		Run(0.5f);
		// Once the area is completed, forward input no longer moves Pheta.
		Assert.Equal(z, w.transform.position.z);
		Assert.Equal("end", w.audio.clip.name);
		Assert.Equal("Area Completed", GUI.drawn[0].text);
	}

	// J33 rules: Space jumps; Energize needs a full bar, lasts 5 s, points refill; a ladder climbs.
	[Fact]
	public void PhetaJumpsEnergizesAndClimbs()
	{
		PhetaWalker w = Pheta();
		Run(0.1f);
		Input.SetKey(KeyCode.Space, true);
		Run(0.1f);
		Assert.True(w.transform.position.y > 1.5f);
		Assert.Equal("jump", w.audio.clip.name);
		w.SendMessage("Energize");
		Assert.Equal(8f, w.speed);
		Run(5.2f);
		Assert.Equal(6f, w.speed);
		// The 100 px bar is at 25 px after the boost, not full, so the next Energize leaves speed
		// at 6.
		Assert.Equal(25f, w.ritualBar.pixelInset.width);
		w.SendMessage("Energize");
		Assert.Equal(6f, w.speed);
		Input.SetAxis("Horizontal", -1f);
		// Moving left for 0.8 s reaches the ladder at x = -5; forward input then climbs it to
		// about y = 4.
		Run(0.8f);
		Input.SetAxis("Horizontal", 0f);
		Input.SetAxis("Vertical", 1f);
		Run(0.5f);
		Assert.Equal(4f, w.transform.position.y, 1);
	}
}
