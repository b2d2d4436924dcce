using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Test-only receiver: records the messages that scene objects send to it.</summary>
public class Heard : MonoBehaviour
{
	public List<string> got = new List<string>();
	public float damage;
	void Activate() { got.Add("Activate"); }
	void FadeEnable() { got.Add("FadeEnable"); }
	void InitializeFade() { got.Add("InitializeFade"); }
	void Stuck() { got.Add("Stuck"); }
	void ApplyDamage(float d) { damage += d; }
}

public class MechanicsTests : SceneTest
{
	static GameObject Box(string name, float x, float y, float z, float sx = 1, float sy = 1, float sz = 1, bool trigger = false)
	{
		var g = new GameObject(name);
		Put(g, x, y, z);
		g.transform.localScale = new Vector3(sx, sy, sz);
		g.AddComponent<BoxCollider>().isTrigger = trigger;
		return g;
	}

	static GameObject Stage(float x = 0, float z = 0)
	{
		Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));
		return Scenes.Player(new Vector3(x, 0f, z));
	}

	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
	static void Put(GameObject g, float x, float y, float z) { g.transform.position = new Vector3(x, y, z); }

	static FPSWalker W(GameObject p) { return p.GetComponent<FPSWalker>(); }
	static float Y(GameObject g) { return g.transform.position.y; }
	static float Z(GameObject g) { return g.transform.position.z; }

	static void Walk(float v, float seconds)
	{
		Input.SetAxis("Vertical", v);
		Run(seconds);
		Input.SetAxis("Vertical", 0f);
	}

	// J16: the player's trigger closes both doors and wakes the boss; a heavy step on the plate opens
	// Frontdoor, which closes again when the plate rises; DoorExit freezes and fades the outro.
	[Fact]
	public void DoorsLockAndHeavyPlateOpensFrontdoor()
	{
		GameObject player = null, back = null, front = null, plate = null, exit = null, final = null;
		Heard david = null, outro = null;
		Engine.Build(() => {
			player = Stage();
			(back = Box("Backdoor", 0, 3, 6, 2, 2, 0.5f)).AddComponent<DoorScript>();
			(front = Box("Frontdoor", 0, 3, -6, 2, 2, 0.5f)).AddComponent<DoorScript>();
			Box("DoorTrigger", 0, 1, 2, 2, 2, 1, true).AddComponent<DoorTriggerScript>();
			david = Add<Heard>("DavidBoss");
			(plate = Box("DoorTile", 0, -0.1f, 1, 3, 0.2f, 4)).AddComponent<HeavyScript>();
			outro = Add<Heard>("OutroControllerA");
			(exit = new GameObject("IronExit")).AddComponent<DoorExitScript>();
			(final = new GameObject("IlluminatiDoorFinal")).AddComponent<DoorExitScript>();
		});
		Walk(1f, 0.3f);
		Run(1.5f);
		Assert.Equal(1f, Y(back), 1);
		Assert.Equal(1f, Y(front), 1);
		Assert.Null(GameObject.Find("DoorTrigger"));
		Assert.Equal(new[] { "Activate" }, david.got);

		player.SendMessage("Stoneskin");
		Walk(1f, 0.6f);
		Run(0.6f);
		Assert.Equal(-0.29f, Y(plate), 3);
		Assert.Equal(3f, Y(front), 3);
		Run(1.5f);
		Assert.Equal(-0.1f, Y(plate), 3);
		Assert.Equal(1f, Y(front), 1);

		final.SendMessage("TakeItem");
		Assert.Empty(outro.got);
		exit.SendMessage("TakeItem");
		Assert.True(W(player).GetFrozen());
		Assert.Equal(new[] { "FadeEnable" }, outro.got);
	}

	// J17: a tile sinks once and removes a Tiledoor; a knife-hit tile rises and removes the other;
	// only the knife breaks the crate; the trap sinks, signals, and rises; the ice breaks underfoot.
	[Fact]
	public void FloorTilesSinkSignalAndClearTiledoors()
	{
		GameObject player = null, tile = null, trap = null, knifeTile = null, crate = null, ice = null;
		Heard gate = null;
		Engine.Build(() => {
			player = Stage();
			(tile = Box("DoorTile", 0, -0.1f, 0, 2, 0.2f, 2)).AddComponent<TileScript>();
			Box("Tiledoor", 10, 1, 10).AddComponent<DestroyTileScript>();
			Box("Tiledoor", -10, 1, 10).AddComponent<DestroyTileScript>();
			gate = Add<Heard>("Gate");
			var t = (trap = Box("TrapTile", 5, -0.1f, 0, 2, 0.2f, 2)).AddComponent<TrapScript>();
			t.trigger = gate.gameObject;
			t.fn = "Activate";
			(knifeTile = Box("KnifeTile", 3, 2, 20)).AddComponent<Rigidbody>().useGravity = false;
			knifeTile.AddComponent<KnifeTileScript>();
			(crate = Box("Crate", 0, 2, 20)).AddComponent<DestroyOnKnifeScript>();
			(ice = Box("Ice", 10, 2, 0)).AddComponent<DestroyOnStepScript>();
		});
		GameObject Thrown(string name, float x, float z, float v)
		{
			GameObject g = Box(name, x, 2, z);
			var body = g.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = new Vector3(0, 0, v);
			return g;
		}
		Engine.Step(0.02f);
		Assert.Equal(-0.29f, Y(tile), 3);
		Thrown("Rock", 0, 17, 10);
		Thrown("KnifeProjectilePrefab(Clone)", 3, 17, 10);
		Run(0.4f);
		Assert.Equal(2.99f, Y(knifeTile), 3);
		Assert.Null(GameObject.Find("Tiledoor"));
		Assert.True(crate);
		Thrown("KnifeProjectilePrefab(Clone)", 0, 23, -10);
		Run(0.4f);
		Assert.False(crate);

		Put(player, 5, 1, 0);
		Run(0.1f);
		Assert.Equal(-0.29f, Y(trap), 3);
		Assert.Equal(new[] { "Activate" }, gate.got);
		Put(player, 5, 1, 5);
		Run(2f);
		Assert.Equal(-0.1f, Y(trap), 3);
		Assert.True(ice);
		Put(player, 10, 1, 0);
		Run(0.04f);
		Assert.False(ice);
	}

	// J18: the door opens toward its start while the player is near, halts in time stop, and closes
	// again when the player is far; a door turned in the scene slides along the same world axis.
	[Fact]
	public void MovingDoorOpensNearHaltsInTimeStopClosesFar()
	{
		GameObject player = null, door = null, turned = null;
		Engine.Build(() => {
			player = Stage(0, -40);
			(door = Box("SlideDoor", 0, 1, 10, 1, 2, 4)).AddComponent<MovingDoorScript>().speed = 2;
			(turned = Box("TurnedDoor", 4, 1, 10, 1, 2, 4)).transform.rotation = Quaternion.Euler(0, 90, 0);
			turned.AddComponent<MovingDoorScript>().speed = 2;
		});
		Run(1f);
		Assert.Equal(6f, Z(door), 3);
		Put(player, 0, 1, 0);
		Run(1f);
		Assert.Equal(8f, Z(door), 1);
		player.SendMessage("TimeStop");
		Run(1f);
		Assert.Equal(8f, Z(door), 1);
		Run(6f);
		Assert.Equal(10f, Z(door), 3);
		Assert.Equal(new Vector3(4, 1, 10), turned.transform.position);
		Put(player, 0, 1, -40);
		Run(3f);
		Assert.Equal(6f, Z(door), 3);
	}

	// J19: the gate lights each element and goes with the fourth; a grave counts one rose; the
	// church door goes at zero; the Pheta door waits for its event, plays, then dies and signals.
	[Fact]
	public void LocksOpenOnElementsRosesAndSound()
	{
		GameObject gate = null, church = null, pheta = null;
		GameObject[] buttons = new GameObject[4], graves = new GameObject[2];
		var rose = new Material((Shader)null);
		Heard next = null;
		Engine.Build(() => {
			var g = (gate = new GameObject("ElevatorGate")).AddComponent<ElevatorGateScript>();
			for (int i = 0; i < 4; i++) {
				g.buttons[i] = buttons[i] = new GameObject("Button");
				buttons[i].AddComponent<Renderer>();
				g.buttonTextures[i] = new Texture2D { name = "lit" + i };
			}
			(church = new GameObject("ChurchDoor")).AddComponent<ChurchDoorScript>().roses = 2;
			for (int i = 0; i < 2; i++) {
				graves[i] = new GameObject("FamilyGrave");
				graves[i].AddComponent<Renderer>();
				graves[i].AddComponent<GraveScript>().roseMaterial = rose;
			}
			(pheta = new GameObject("PhetaDoor")).AddComponent<AudioSource>();
			var p = pheta.AddComponent<PhetaDoorScript>();
			p.clip = new AudioClip("open", 1f);
			p.waitOnEvent = true;
			p.dieTriggerObject = (next = Add<Heard>("Next")).gameObject;
			p.dieTriggerFn = "Activate";
		});
		foreach (string e in new[] { "keyAir", "keyMud", "keyFire", "keyEarth" }) gate.SendMessage("AddElement", e);
		graves[0].SendMessage("AddRose");
		graves[0].SendMessage("AddRose");
		pheta.SendMessage("PlaySound");
		Run(0.1f);
		Assert.True(gate);
		Assert.Equal("lit2", buttons[2].renderer.material.mainTexture.name);
		Assert.True(church);
		Assert.Same(rose, graves[0].renderer.material);
		Assert.False(pheta.audio.isPlaying);
		gate.SendMessage("AddElement", "keyWater");
		graves[1].SendMessage("AddRose");
		pheta.SendMessage("Speak");
		pheta.SendMessage("PlaySound");
		Run(0.5f);
		Assert.False(gate);
		Assert.False(church);
		Assert.True(pheta);
		Run(0.6f);
		Assert.False(pheta);
		Assert.Equal(new[] { "Activate" }, next.got);
	}

	// J20: slots take gears from the inventory and give them back; the button fades and teleports only
	// with both slots full; each moai raises the gate a share, and the freed gate sinks and clears bars.
	[Fact]
	public void GearSlotsTeleportAndMoaiFreeTheGate()
	{
		GameObject player = null, works = null, bars = null, button = null;
		GameObject[] slots = new GameObject[2], moai = new GameObject[2];
		Heard intro = null;
		GUITexture icon = null;
		Engine.Build(() => {
			player = Stage();
			GameObject.Find("SwordHand").GetComponent<InventoryScript>().inventoryGraphic = icon = Add<GUITexture>("Icon");
			for (int i = 0; i < 2; i++) {
				slots[i] = new GameObject(i == 0 ? "GearSlotA" : "GearSlotB");
				var plane = new GameObject("Plane");
				plane.transform.parent = slots[i].transform;
				plane.AddComponent<Renderer>();
				var s = slots[i].AddComponent<GearSlotScript>();
				s.gearA = new Texture2D { name = "A" };
				(moai[i] = Box("Moai", 10 + 2 * i, 1, 10)).AddComponent<MoaiScript>();
			}
			var b = (button = new GameObject("GearButton")).AddComponent<GearButtonScript>();
			b.teleportABx = 30;
			b.teleportABy = 1;
			b.backTy = 1;
			intro = Add<Heard>("IntroController");
			(works = Box("Gearworks", 0, 2, 30, 4, 4, 1)).AddComponent<GearworksScript>().moai = 2;
			bars = new GameObject("Bars") { tag = "gateTag" };
		});
		Engine.Step(0.02f);
		GameObject hand = GameObject.Find("SwordHand");
		Texture Plane(int i) => slots[i].transform.Find("Plane").renderer.material.mainTexture;
		hand.SendMessage("AddInventory", "gearA");
		Assert.Equal("gearA", icon.texture.name);
		slots[0].SendMessage("SetGear", "gearA");
		Assert.Null(icon.texture);
		Assert.Equal("A", Plane(0).name);
		button.SendMessage("TakeItem");
		Assert.Empty(intro.got);
		hand.SendMessage("AddInventory", "gearB");
		slots[1].SendMessage("SetGear", "gearB");
		button.SendMessage("TakeItem");
		Assert.Equal(new[] { "InitializeFade" }, intro.got);
		Assert.Equal(new Vector3(30, 1, 0), player.transform.position);
		button.SendMessage("TeleportBack");
		Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
		slots[0].SendMessage("TakeItem");
		Assert.Equal("gearA", icon.texture.name);
		Assert.Null(Plane(0));

		moai[0].SendMessage("ApplyDamage", 100f);
		moai[0].SendMessage("ApplyDamage", 100f);
		works.SendMessage("TakeItem");
		Run(1f);
		Assert.False(moai[0]);
		Assert.Equal(4f, Y(works), 3);
		moai[1].SendMessage("ApplyDamage", 100f);
		Assert.Equal(6f, Y(works), 3);
		works.SendMessage("TakeItem");
		Run(0.02f);
		Assert.False(bars);
		Run(2.2f);
		Assert.False(works);
	}

	// J21: each figure toggles its material and value; the answer opens the door; a sum past it hurts.
	[Fact]
	public void GeomancyOpensAtAnswerAndHurtsPastIt()
	{
		GameObject player = null, door = null;
		var on = new Material((Shader)null);
		var off = new Material((Shader)null);
		GameObject Controller(int answer, params int[] vals)
		{
			var c = Add<GeomancyControllerScript>("GeomancyController");
			c.answer = answer;
			c.door = door = new GameObject("GeoDoor");
			foreach (int v in vals) {
				var f = new GameObject("Figure" + v);
				f.AddComponent<Renderer>();
				var s = f.AddComponent<GeomanticFigureScript>();
				s.val = v;
				s.onMaterial = on;
				s.offMaterial = off;
			}
			return c.gameObject;
		}
		GameObject Fig(int v) => GameObject.Find("Figure" + v);
		Engine.Build(() => { player = Stage(); Controller(5, 2, 3, 4); });
		Engine.Step(0.02f);
		Fig(4).SendMessage("TakeItem");
		Assert.Same(on, Fig(4).renderer.material);
		Fig(4).SendMessage("TakeItem");
		Assert.Same(off, Fig(4).renderer.material);
		Fig(2).SendMessage("TakeItem");
		Fig(3).SendMessage("TakeItem");
		Engine.Step(0.02f);
		Assert.False(door);
		Assert.Equal(100f, W(player).GetHealth());

		Engine.Build(() => Controller(1, 7));
		Engine.Step(0.02f);
		Fig(7).SendMessage("TakeItem");
		Engine.Step(0.02f);
		Assert.True(door);
		Assert.True(W(player).GetHealth() <= 0f);
	}

	// J22: a nightmare and a sound from the tile; the switch turns MainLights off; the lens beam follows
	// the camera, breaks the statue, stops when far; the mask moves and hurts the player down to
	// minHealth, and at nightmare_reprise removes the mortals and turns the lights on.
	[Fact]
	public void LightsMaskNightmareAndLens()
	{
		GameObject player = null, mask = null, statue = null, near = null, far = null;
		Light[] lights = new Light[2];
		GameObject[] mortals = new GameObject[2];
		var nightmares = Enumerable.Range(0, 5).Select(i => (Texture)new Texture2D { name = "n" + i }).ToArray();
		var sounds = Enumerable.Range(0, 4).Select(i => new AudioClip("s" + i, 3f)).ToArray();
		Engine.Build(() => {
			player = Stage();
			var tile = Box("NightmareTile", 0, -0.1f, 0, 2, 0.2f, 2).AddComponent<NightmareTileScript>();
			tile.nightmares = nightmares;
			tile.sounds = sounds;
			Add<LightSwitchScript>("LightSwitch");
			var main = new GameObject("MainLights");
			for (int i = 0; i < 2; i++) {
				var l = new GameObject("Lamp");
				l.transform.parent = main.transform;
				lights[i] = l.AddComponent<Light>();
				mortals[i] = new GameObject("Mortal");
			}
			(mask = Box("Mask", 30, 10, 30)).AddComponent<Rigidbody>().useGravity = false;
			var m = mask.AddComponent<MaskScript>();
			m.transportX = 30;
			m.transportZ = 25;
			m.transportR = 180;
			m.mortals = mortals;
			m.dropTimeout = m.fallTimeout = 0.1f;
			Box("nightmare_reprise", 30, 6, 30, 4, 1, 4);
			Put(near = Add<LensScript>("Lens").gameObject, 0, 1.8f, 2);
			Put(far = Add<LensScript>("Lens").gameObject, 0, 1.8f, 40);
			statue = Box("PatrickStatue", 10, 1.8f, 2);
		});
		Engine.Step(0.02f);
		Assert.Contains(player.audio.clip, sounds);
		Assert.Contains(GUI.drawn, d => nightmares.Contains(d.texture));

		GameObject.Find("LightSwitch").SendMessage("TakeItem");
		Assert.False(lights[1].enabled);

		near.SendMessage("TakeItem");
		far.SendMessage("TakeItem");
		Engine.Step(0.02f);
		Vector3[] beam = near.GetComponent<LineRenderer>().positions, farBeam = far.GetComponent<LineRenderer>().positions;
		Assert.Equal(new Vector3(0, 1.8f, 1002), beam[1]);
		Assert.Equal(farBeam[0], farBeam[1]);
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Run(0.04f);
		Assert.False(statue);
		Assert.Equal(beam[0], beam[1]);

		W(player).healthPoints = 1.05f;
		mask.SendMessage("Mask");
		Assert.Equal(new Vector3(30, 1, 25), player.transform.position);
		Assert.Equal(180f, player.transform.eulerAngles.y, 2);
		Run(5f);
		Assert.InRange(W(player).GetHealth(), 0.99f, 1.04f);
		Assert.False(mask);
		Assert.False(mortals[0]);
		Assert.True(lights[1].enabled && lights[0].enabled);
	}

	// J23: the walk through triggers slows the player, stops the extra, hides walls, drops the bridge,
	// fades the outro; the timer makes a crate rigid, sets the skybox, shows the ghost; Signal
	// teleports; the rock and the barrel are knocked loose once.
	[Fact]
	public void TriggersAndSignalsDriveTheirTargets()
	{
		GameObject player = null, wall = null, bridge = null, crate = null, ghost = null, rock = null, barrel = null;
		Heard extra = null, outro = null;
		var sky = new Material((Shader)null);
		Engine.Build(() => {
			player = Stage();
			Box("Slow", 0, 1, 3, 2, 2, 1, true).AddComponent<GeneralTriggerScript>().extras[0] = (extra = Add<Heard>("Ceiling")).gameObject;
			var r = Box("T", 0, 1, 5, 2, 2, 1, true).AddComponent<RendererScript>();
			r.renderString = new[] { "Wall" };
			r.toggle = new[] { false };
			(wall = new GameObject("Wall")).AddComponent<Renderer>();
			var brick = new GameObject("Brick");
			brick.transform.parent = wall.transform;
			brick.AddComponent<Renderer>();
			var trip = Box("Trip", 0, 1, 7, 2, 2, 1, true).AddComponent<TripScript>();
			trip.fn = "Fall";
			(trip.triggers[0] = bridge = Box("Bridge", 20, 5, 0)).AddComponent<BridgeFallScript>();
			Box("BottomlessPit", 20, 3, 0, 4, 0.5f, 4);
			Box("T", 0, 1, 9, 2, 2, 1, true).AddComponent<ExitTriggerScript>();
			outro = Add<Heard>("OutroController");
			var tp = Add<TeleporterScript>("Teleporter");
			tp.teleportX = -20;
			tp.teleportY = 1;
			tp.rotationY = 90;
			var sg = Add<SignalScript>("Speaker");
			sg.signal = tp.gameObject;
			sg.fn = "TeleportPlayer";
			(ghost = Box("Ghost", -10, 1, 0)).AddComponent<Renderer>();
			ghost.AddComponent<AppearScript>();
			(crate = Box("Crate", -10, 0.5f, 10)).AddComponent<BecomeRigidScript>();
			var sk = Add<SkyboxScript>("Sky");
			sk.box = sky;
			var tt = Add<TimeTriggerScript>("Timer");
			tt.runTime = 2;
			tt.obj = new[] { crate, sk.gameObject, ghost };
			tt.fn = new[] { "BecomeRigid", "Activate", "Appear" };
			(rock = Box("Rock", 2, 0.5f, 8)).AddComponent<MoveableRockScript>();
			barrel = Box("Barrel", -3, 0.5f, -3);
			Box("Boulder", -6, 0.5f, -3).AddComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
			GameObject.Find("Boulder").AddComponent<BarrelScript>();
		});
		Walk(1f, 1.8f);
		Assert.Equal(5f, W(player).speed);
		Assert.Equal(new[] { "Stuck" }, extra.got);
		Assert.False(wall.renderer.enabled || wall.transform.Find("Brick").renderer.enabled);
		Assert.True(bridge.rigidbody.velocity.y > 0f);
		Assert.True(W(player).GetFrozen());
		Assert.Equal(new[] { "FadeEnable" }, outro.got);
		Assert.Null(GameObject.Find("Slow") ?? GameObject.Find("Trip"));
		Assert.False(ghost.renderer.enabled || ghost.collider.enabled);
		Assert.True(Y(barrel) > 5f);
		Run(0.4f);
		Assert.NotNull(crate.rigidbody);
		Assert.Same(sky, RenderSettings.skybox);
		Assert.True(ghost.renderer.enabled && ghost.collider.enabled);

		Run(4f);
		Assert.True(Y(bridge) < 2.5f);

		rock.SendMessage("TakeItem");
		Vector3 push = rock.rigidbody.velocity;
		rock.SendMessage("TakeItem");
		Assert.True(push.x > 0f && push == rock.rigidbody.velocity);
		GameObject.Find("Speaker").SendMessage("Signal");
		Assert.Equal(new Vector3(-20, 1, 0), player.transform.position);
		Assert.Equal(90f, player.transform.eulerAngles.y, 2);
	}

	// J24: a ceiling started by Kill is stopped by the wooden gear (which removes the doors) and,
	// restarted, leaves the player be until it is down on their head, nudges them down while above
	// minTop and kills past it; the constrictor follows the player's x, pushes them, and Stuck holds it.
	[Fact]
	public void CrushersDescendFollowAndStop()
	{
		GameObject player = null, ceiling = null, wall = null, gear = null, door = null;
		Engine.Build(() => {
			player = Stage(3, 0);
			(ceiling = Box("CrushCeiling", 0, 3.5f, 0, 3, 1, 3)).AddComponent<CrushCeilingScript>().minTop = 1.8f;
			(gear = new GameObject("WoodenGear")).AddComponent<WoodenGearScript>().doors[1] = door = new GameObject("Door");
			var c = (wall = Box("Constrictor", 0, 1, -10, 10, 3, 1)).AddComponent<ConstrictorScript>();
			c.direction = new Vector3(0, 0, 1);
			c.minTop = 10;
		});
		ceiling.SendMessage("Kill");
		Run(0.5f);
		Assert.Equal(-8f, Z(wall), 3);
		gear.SendMessage("Stuck");
		Run(0.5f);
		Assert.Equal(3f, Y(ceiling), 1);
		Assert.False(door);
		Put(player, -5, 1, 0);
		Run(0.5f);
		Assert.Equal(0f, Z(wall), 3);
		Assert.Equal(1f, Z(player), 1);
		wall.SendMessage("Stuck");
		Put(player, -2, 1, 1);
		ceiling.SendMessage("Kill");
		Run(0.9f);
		Assert.Equal(1f, Y(player), 3);
		Run(0.2f);
		Assert.Equal(100f, W(player).GetHealth());
		Assert.InRange(Y(player), 0.9f, 0.99f);
		Run(0.2f);
		Assert.Equal(0f, Z(wall), 3);
		Assert.True(W(player).GetHealth() <= 0f);
	}

	// J25: the gun patrols and reverses at a post, fires on its timer; the beam hurts the player and
	// knocks them back to resetZ.
	[Fact]
	public void LaserGunFiresBeamThatKnocksPlayerBack()
	{
		GameObject player = null, gun = null;
		Engine.Build(() => {
			player = Stage(0, 5);
			GameObject beam = Scenes.Probe("LaserBeamPrefab", typeof(LaserBeamScript), Vector3.one);
			beam.GetComponent<LaserBeamScript>().ttl = 2;
			(gun = Box("LaserGun", 0, 1, 0)).AddComponent<Rigidbody>().useGravity = false;
			var g = gun.AddComponent<LaserGunScript>();
			g.projectile = beam;
			g.shootTime = 0.5f;
			Box("Post", 3, 1, 0);
		});
		Run(0.5f);
		Assert.True(gun.rigidbody.velocity.x > 0f);
		Run(0.7f);
		Assert.True(gun.rigidbody.velocity.x < 0f);
		Assert.Equal(9f, Z(player), 3);
		Assert.Equal(90f, W(player).GetHealth());
	}

	// J26: a burning tree sets terrain trees within 12 alight, which spread further, and dies after 50 s;
	// an attacking wanderer burns the trees within 4 of it.
	[Fact]
	public void BurningTreesSpreadAndDie()
	{
		GameObject fire = null;
		var data = new TerrainData();
		data.treeInstances = new[] { 0.1f, 0.2f, 0.9f, 0.6f }.Select((x, i) => new TreeInstance { position = new Vector3(x, 0, i == 3 ? 0.52f : 0.1f) }).ToArray();
		Engine.Build(() => {
			Terrain.activeTerrain = Add<Terrain>("Terrain");
			Terrain.activeTerrain.terrainData = data;
			Stage();
			GameObject prefab = Engine.MakePrefab("BurningTreePrefab"), dead = Engine.MakePrefab("DeadTreePrefab");
			var b = prefab.AddComponent<BurningTreeScript>();
			b.burningTree = prefab;
			b.deadTree = dead;
			fire = (GameObject)Object.Instantiate(prefab, new Vector3(5, 0, 5), Quaternion.identity);
			GameObject ai = Add<CharacterController>("Wanderer").gameObject;
			Put(ai, 60, 1, 50);
			ai.AddComponent<WanderAIScript>().burningTree = prefab;
		});
		Run(0.1f);
		Assert.Equal(3, data.treeInstances.Length);
		Run(5f);
		Assert.Equal(new[] { 0.2f, 0.9f }, data.treeInstances.Select(t => t.position.x));
		Run(5f);
		Assert.Equal(0.9f, data.treeInstances.Single().position.x);
		for (int i = 0; i < 40; i++) Engine.Step(1f);
		Assert.False(fire);
		Assert.NotNull(GameObject.Find("DeadTreePrefab(Clone)"));
	}

	// J27: the bomb explodes after its fuse; the blast pushes and hurts bodies in its radius with
	// linear falloff, leaves those outside alone, and goes after explosionTime.
	[Fact]
	public void BombBlastPushesAndHurtsWithFalloff()
	{
		GameObject bomb = null;
		Heard[] crates = new Heard[3];
		Engine.Build(() => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f));
			GameObject boom = Engine.MakePrefab("Explosion");
			boom.AddComponent<ExplosionScript>();
			Put(bomb = new GameObject("Bomb"), 0, 0.5f, 0);
			bomb.AddComponent<BombScript>().explosion = boom;
			for (int i = 0; i < 3; i++) {
				GameObject c = Box("Crate", 2.5f + 2 * i, 0.5f, 0);
				c.AddComponent<Rigidbody>();
				crates[i] = c.AddComponent<Heard>();
			}
		});
		Run(2.9f);
		Assert.True(bomb);
		Run(0.2f);
		Assert.False(bomb);
		Assert.Equal(new[] { 60f, 20f, 0f }, crates.Select(c => (float)System.Math.Round(c.damage, 3)));
		Assert.True(crates[0].rigidbody.velocity.x > crates[1].rigidbody.velocity.x);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Run(1f);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
	}

	// J28: ErrorOut shows the overlay; after the timeout the stoned player is moved through the spots
	// with the camera levelled, then unstoned, and the overlay removed.
	[Fact]
	public void ErrorMessageTransportsStonedPlayer()
	{
		GameObject player = null, camera = null;
		GUITexture overlay = null;
		Engine.Build(() => {
			player = Stage();
			var err = new GameObject("ErrorMessage");
			overlay = err.AddComponent<GUITexture>();
			var e = err.AddComponent<ErrorMessageScript>();
			e.timeout = 1;
			e.transportTimeout = 0.5f;
			e.transportX = new[] { 10f, 20f };
			e.transportZ = new[] { 5f, 15f };
			e.transportR = new[] { -1f, 90f };
			var t = Box("Trigger", 0, 1, 0, 2, 2, 2, true).AddComponent<GeneralTriggerScript>();
			t.fn = "TurnToStone";
			t.extras[0] = err;
			t.extra_fn = "ErrorOut";
		});
		(camera = GameObject.Find("Player/Main Camera")).transform.localEulerAngles = new Vector3(30, 0, 0);
		player.transform.rotation = Quaternion.Euler(0, 45, 0);
		Run(0.9f);
		Assert.Equal(1f, overlay.color.a);
		Assert.True(W(player).GetFrozen());
		Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
		Run(0.2f);
		Assert.Equal(0f, overlay.color.a);
		Assert.Equal(new Vector3(10, 1, 5), player.transform.position);
		Assert.Equal(0f, camera.transform.eulerAngles.x, 3);
		Assert.Equal(45f, player.transform.eulerAngles.y, 2);
		Run(0.5f);
		Assert.Equal(new Vector3(20, 1, 15), player.transform.position);
		Assert.Equal(90f, player.transform.eulerAngles.y, 2);
		Run(0.5f);
		Assert.False(W(player).GetFrozen());
		Assert.Null(GameObject.Find("ErrorMessage"));
	}
}
