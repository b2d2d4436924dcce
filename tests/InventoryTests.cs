/*
 * Tests of the player's inventory that run against a built scene. Each test builds the Player and
 * HUD with Hud, places items or targets at Front or Away, then presses input buttons and steps the
 * engine. It then checks the current item, the HUD icon textures and the stored PlayerPrefs. Use
 * runs 0.6 s after the press so that a use has finished before anything is asserted. Items and
 * rituals carry between levels only through PlayerPrefs keys such as Inventory, InventoryIndex,
 * Rituals and RitualsIndex.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class InventoryTests : SceneTest
{
	/// <summary>
	/// The tests rely on a Use reaching objects at Front, 1.6 ahead of the player at height 1.8.
	/// Away parks objects 40 units off so that a Use does not reach them.
	/// </summary>
	static readonly Vector3 Front = new Vector3(0f, 1.8f, 1.6f), Away = new Vector3(0f, 1.8f, 40f);

	static InventoryScript Inv { get { return GameObject.Find("SwordHand").GetComponent<InventoryScript>(); } }
	static FPSWalker Walker { get { return GameObject.Find("Player").GetComponent<FPSWalker>(); } }
	/// <summary>
	/// Current is typed as object, so it is compared against string names with Equal and Equals.
	/// </summary>
	static object Current { get { return Inv.GetCurrentInventoryItem(); } }

	static GUITexture Gui(string name)
	{
		var t = new GameObject(name).AddComponent<GUITexture>();
		// The 64-pixel inset is only a starting value; J09 checks that the inventory moves its x
		// to 960 after one step.
		t.pixelInset = new Rect(0f, 0f, 64f, 64f);
		return t;
	}

	// The Player on a floor, the HUD textures the inventory writes to and the fader a sword pickup starts.
	static void Hud()
	{
		Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(80f, 1f, 80f));
		// The InventoryScript is found on SwordHand under Main Camera, which is the same object
		// the Inv property looks up by name.
		var inv = Scenes.Player(Vector3.zero).transform.Find("Main Camera/SwordHand").GetComponent<InventoryScript>();
		inv.inventoryGraphic = Gui("InventoryGraphic");
		inv.inventoryGraphic.gameObject.AddComponent<InventoryGUIScript>();
		inv.ritualGraphic = Gui("RitualGraphic");
		for (int i = 1; i <= 5; i++) Gui("Sigil" + i);
		// J13 checks that a sword pickup sets fadeEnabled on this FadeOutScript, so the object
		// needs this exact name.
		var fader = new GameObject("OutroController");
		fader.AddComponent<AudioSource>();
		fader.AddComponent<FadeOutScript>();
	}

	static GameObject Thing(string name, Vector3 at)
	{
		var g = new GameObject(name);
		g.transform.position = at;
		// The half-unit box collider gives the use probe and rifle ray something to hit.
		g.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		return g;
	}

	static ItemScript Item(string type)
	{
		var item = Thing("Item", Front).AddComponent<ItemScript>();
		item.itemType = type;
		return item;
	}

	/// <summary>
	/// Returns null for an empty slot so that tests can tell "no icon" apart from an icon's name.
	/// </summary>
	static string Icon(GUITexture t) { return t.texture ? t.texture.name : null; }

	/// <summary>
	/// One 0.02 s step after the press lets the press be handled exactly once before the next
	/// check.
	/// </summary>
	static void Tap(string button) { Press(button); Engine.Step(0.02f); }

	static void Use() { Press("Action/Use Item"); Run(0.6f); }

	static void UseOn(GameObject target)
	{
		target.transform.position = Front;
		Use();
		// The use may destroy the target, as with the puddle or boss. In that case the Unity bool
		// test is false, so only a surviving target is parked Away again.
		if (target) target.transform.position = Away;
	}

	static void Select(string item)
	{
		// Scrolls forward until the wanted item is current. The cap of 9 taps stops a missing item
		// from looping forever. item is on the left of Equals because Current may be null.
		for (int i = 0; i < 9 && !item.Equals(Current); i++) Tap("Inventory Scroll Forward");
	}

	[Fact] // J09
	public void TakenItemIsSelectedAndScrollingWrapsWithItsIcon()
	{
		Build(() => { Hud(); Item("jarEmpty"); return null; });
		Engine.Step(0.02f);
		GUITexture icon = Inv.inventoryGraphic;
		Assert.Equal(960f, icon.pixelInset.x);
		Assert.Null(icon.texture);
		Use();
		Assert.Equal("jarEmpty", Icon(icon));
		Tap("Inventory Scroll Forward");
		// The slots are [taker, jarEmpty], so scrolling forward from jarEmpty wraps to taker,
		// which has no icon.
		Assert.Equal("taker", Current);
		Assert.Null(icon.texture);
		Engine.Build(() => Item("brick"));
		Use();
		Tap("Inventory Scroll Backward");
		Assert.Equal("jarEmpty", Icon(icon));
		// The axis stays at 1 across frames, so each step scrolls once. Starting from jarEmpty in
		// [taker, jarEmpty, brick], the first step selects brick and the second wraps to taker.
		Input.SetAxis("Inventory Mouse Scroll", 1f);
		Engine.Step(0.02f);
		Assert.Equal("brick", Icon(icon));
		Engine.Step(0.02f);
		Assert.Equal("taker", Current);
		// No GUI draw carries a texture here; only the charged rifle draws a crosshair.
		Assert.DoesNotContain(GUI.drawn, d => d.texture);
	}

	[Fact] // J10
	public void ItemsAndRitualsReachTheNextLevelThroughThePrefsFile()
	{
		Engine.AddLevel("One", () => { Hud(); Item("jarEmpty"); Item("medusaRitual"); });
		Engine.AddLevel("Two", Hud);
		Application.LoadLevel("One");
		Engine.Step(0.02f);
		Use();
		Application.LoadLevel("Two");
		Engine.Step(0.02f);
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Engine.Step(0.02f);
		Assert.Equal("jarEmpty", Current);
		Assert.Equal("medusaRitual", Icon(Inv.ritualGraphic));
	}

	[Fact]
	public void FinaleStripsItemsQuittingSkipsTheSaveAndNewGameWipes()
	{
		// InventoryIndex 1 selects brick, but NextLevel is Finale, so loading Start is expected to
		// strip back to taker. The ritual at index 1, wormRitual, is kept.
		PlayerPrefs.SetString("Inventory", "taker,brick");
		PlayerPrefs.SetInt("InventoryIndex", 1);
		PlayerPrefs.SetString("Rituals", "none,wormRitual");
		PlayerPrefs.SetInt("RitualsIndex", 1);
		PlayerPrefs.SetString("NextLevel", "Finale");
		Engine.AddLevel("Start", Hud);
		Application.LoadLevel("Start");
		Run(0.04f);
		Assert.Equal("taker", Current);
		Assert.Null(Inv.inventoryGraphic.texture);
		Assert.Equal("wormRitual", Icon(Inv.ritualGraphic));
		Application.Quit();
		Object.DestroyImmediate(GameObject.Find("Player"));
		// After quitting, the saved list is still the seeded "taker,brick", so the stripped
		// inventory was not written back.
		Assert.Equal("taker,brick", PlayerPrefs.GetString("Inventory"));

		Application.LoadLevel("Start");
		Run(0.04f);
		// Holding N is the new-game input; afterwards Rituals reads as an empty string.
		Input.SetKey(KeyCode.N, true);
		Run(0.04f);
		Assert.Equal("", PlayerPrefs.GetString("Rituals"));
		Assert.Null(Inv.ritualGraphic.texture);
		Assert.Equal("taker", Current);
	}

	[Fact] // J11
	public void UsedItemsCombineWithWhatTheProbeHits()
	{
		// No InventoryIndex is set, so Select walks forward from the start of this list.
		PlayerPrefs.SetString("Inventory", "taker,jarEmpty,gearA,keyBlank,book");
		GameObject puddle = null, sulfur = null, boss = null, head = null, slot = null, stove = null, gate = null;
		Build(() => {
			Hud();
			puddle = Thing("Puddle", Away);
			sulfur = Thing("Sulfur", Away);
			boss = Thing("DavidBoss", Away);
			head = Thing("Head", Away);
			head.AddComponent<Renderer>().enabled = false;
			slot = Thing("GearSlot1", Away);
			slot.AddComponent<GearSlotScript>().gearA = new Texture2D { name = "A" };
			new GameObject("Plane").AddComponent<Renderer>().transform.parent = slot.transform;
			stove = Thing("Stove", Away);
			gate = Thing("ElevatorGate", Away);
			var lock4 = gate.AddComponent<ElevatorGateScript>();
			for (int i = 0; i < 4; i++) lock4.buttons[i] = new GameObject("Button").AddComponent<Renderer>().gameObject;
			lock4.buttonTextures[2] = new Texture2D { name = "fire" };
			return null;
		});
		Engine.Step(0.02f);
		Select("jarEmpty");
		// jarEmpty turns into jarWater at the puddle, then jarAcid at the sulfur. The acid then
		// removes DavidBoss, shows Head and uses up the jar, leaving taker.
		UseOn(puddle);
		Assert.False(puddle);
		Assert.Equal("jarWater", Current);
		UseOn(sulfur);
		Assert.Equal("jarAcid", Current);
		UseOn(boss);
		Assert.False(boss);
		Assert.True(head.renderer.enabled);
		Assert.Equal("taker", Current);

		Select("gearA");
		// The first use puts gearA into the slot. A second use, made while holding taker, gives
		// the gear back. Using book on the empty slot leaves gearNone and keeps the book.
		UseOn(slot);
		Assert.Equal("A", slot.transform.Find("Plane").renderer.material.mainTexture.name);
		Assert.Equal("taker", Current);
		UseOn(slot);
		Assert.Equal("gearA", Current);
		Select("book");
		UseOn(slot);
		Assert.Equal("gearNone", slot.GetComponent<GearSlotScript>().GetGear());
		Assert.Equal("book", Current);

		Select("keyBlank");
		// keyBlank is used on the stove and then on the gate, and the test expects button 2 to
		// take the "fire" texture.
		UseOn(stove);
		UseOn(gate);
		Assert.Equal("fire", gate.GetComponent<ElevatorGateScript>().buttons[2].renderer.material.mainTexture.name);
		Assert.Equal("keyBlank", Current);
		// A bare Use spawns ActionPrefab(Clone) at once, and it is gone once the 0.6 s run ends.
		Press("Action/Use Item");
		Assert.True(GameObject.Find("ActionPrefab(Clone)"));
		Run(0.6f);
		Assert.False(GameObject.Find("ActionPrefab(Clone)"));
	}

	[Fact] // J12
	public void ChargedRifleShowsCrosshairAndKillsAlongItsRayOnce()
	{
		// Index 1 starts the test holding barnettRifle, which the Recharger at Front turns into
		// chargedRifle.
		PlayerPrefs.SetString("Inventory", "taker,barnettRifle");
		PlayerPrefs.SetInt("InventoryIndex", 1);
		var bang = new AudioClip("bang", 1f);
		GameObject recharger = null, enemy = null;
		Build(() => {
			Hud();
			Inv.rifleFireSound = bang;
			recharger = Thing("Recharger", Front);
			enemy = Thing("Enemy", new Vector3(0f, 1.8f, 30f));
			enemy.AddComponent<DamageTaker>().invincible = true;
			return null;
		});
		Engine.Step(0.02f);
		Use();
		Assert.Equal("chargedRifle", Current);
		Assert.Contains(GUI.drawn, d => d.texture.name == "crosshair");
		// Moving the recharger aside clears the ray path, so the shot travels its full 100 units
		// toward the enemy at z 30.
		recharger.transform.position = Away + Vector3.right * 5f;
		Press("Action/Use Item");
		var line = GameObject.Find("SwordHand").GetComponent<LineRenderer>();
		Assert.Equal(100f, (line.positions[1] - line.positions[0]).magnitude, 3);
		AudioSource sound = GameObject.Find("Main Camera").audio;
		Assert.True(sound.clip == bang && sound.isPlaying);
		Engine.Step(0.02f);
		Assert.False(enemy);
		// A single shot returns the rifle to barnettRifle and removes the crosshair; the beam's
		// LineRenderer is gone 0.3 s later.
		Assert.Equal("barnettRifle", Current);
		Assert.DoesNotContain(GUI.drawn, d => d.texture.name == "crosshair");
		Run(0.3f);
		Assert.False(line);
	}

	[Fact] // J13
	public void PickupsGoWhereTheirTypeSaysOnce()
	{
		ItemScript jar = null;
		Build(() => {
			Hud();
			// hasWeapon is cleared first so that the sword pickup is seen setting it.
			GameObject.Find("SwordHand").GetComponent<AttackScript>().hasWeapon = false;
			foreach (string type in new[] { "sword", "davidRitual", "iceCream", "sigil1", "sigil2", "sigil3", "sigil4", "sigil5" }) Item(type);
			jar = Item("jarEmpty");
			jar.destroyOnTake = false;
			return null;
		});
		Engine.Step(0.02f);
		// The 40 damage lets the iceCream pickup be seen restoring health to 100.
		GameObject.Find("Player").SendMessage("ApplyPlayerDamage", 40f);
		Use();
		Assert.True(GameObject.Find("SwordHand").GetComponent<AttackScript>().hasWeapon);
		Assert.True(Walker.GetFrozen() && GameObject.Find("OutroController").GetComponent<FadeOutScript>().fadeEnabled);
		Assert.Equal("davidRitual", Icon(Inv.ritualGraphic));
		Assert.Equal(100f, Walker.GetHealth());
		Assert.StartsWith("sigil", Icon(GameObject.Find("Sigil5").guiTexture));
		Assert.Equal("sixSigils", Inv.GetEndingType());
		Assert.Equal("jarEmpty", Current);
		// All the items sit at Front, so one Use takes them. Only the jar, with destroyOnTake off,
		// should still be named Item afterwards.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Item");
		Assert.True(jar);
		Select("taker");
		// Using the jar again while holding taker must not add a second jarEmpty.
		Use();
		Assert.Equal("taker", Current);
	}

	/// <summary>
	/// Builds a damageable enemy that reports its death to counter. checkIfKilled decides whether a
	/// plain Destroy, without a kill, still counts.
	/// </summary>
	static GameObject Enemy(GameObject counter, float z, bool checkIfKilled)
	{
		GameObject e = Thing("Enemy", new Vector3(0f, 1.8f, z));
		e.AddComponent<DamageTaker>();
		var count = e.AddComponent<EnemyCountDeathScript>();
		count.counter = counter;
		count.checkIfKilled = checkIfKilled;
		return e;
	}

	[Fact] // J15
	public void OnlyKilledEnemiesCountDownToTheCountersMessage()
	{
		GameObject gate = null, slain = null, tough = null, spared = null, excused = null;
		Build(() => {
			Hud();
			gate = new GameObject("Gate");
			gate.AddComponent<Renderer>();
			gate.AddComponent<AppearScript>();
			// Two counted deaths are needed. slain falls to the sword, while excused, after
			// DoNotSend, and spared, which was not killed, are destroyed without counting. tough
			// survives 500 damage, so the gate is still hidden; the 9999 hit is the second counted
			// death and shows the gate through AppearScript.
			gate.AddComponent<AllEnemiesDeadScript>().enemies = 2;
			slain = Enemy(gate, 1.6f, false);
			tough = Enemy(gate, 20f, true);
			tough.GetComponent<DamageTaker>().invincible = true;
			spared = Enemy(gate, 21f, true);
			excused = Enemy(gate, 22f, false);
			return null;
		});
		Engine.Step(0.02f);
		Press("Attack");
		Run(0.2f);
		Assert.False(slain);
		excused.SendMessage("DoNotSend");
		Object.Destroy(excused);
		Object.Destroy(spared);
		tough.SendMessage("ApplyDamage", 500f);
		Engine.Step(0.02f);
		Assert.True(tough);
		Assert.False(gate.renderer.enabled);
		tough.SendMessage("ApplyDamage", 9999f);
		Engine.Step(0.02f);
		Assert.True(gate.renderer.enabled);
	}
}
