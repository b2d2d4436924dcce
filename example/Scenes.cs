using System;
using UnityEngine;

/// <summary>
/// Builds the scene pieces the game's levels are made of, the way the editor's scenes join them:
/// a floor, and the Player with its camera, sword hand and the probe prefabs its scripts spawn.
/// Used by the example and by the tests.
/// </summary>
public static class Scenes
{
	public static GameObject Floor(Vector3 centre, Vector3 size, string name = "Floor")
	{
		var floor = new GameObject(name);
		floor.transform.position = centre;
		floor.AddComponent<BoxCollider>().size = size;
		return floor;
	}

	/// <summary>A prefab (outside the scene) with a box collider, a rigidbody without gravity and the given script.</summary>
	public static GameObject Probe(string name, Type script, Vector3 size)
	{
		GameObject prefab = Engine.MakePrefab(name);
		prefab.AddComponent<BoxCollider>().size = size;
		prefab.AddComponent<Rigidbody>().useGravity = false;
		prefab.AddComponent(script);
		return prefab;
	}

	/// <summary>
	/// The Player (tag "Player", CharacterController, FPSWalker, MouseLook, AudioSource) standing with its feet at
	/// feet, its child "Main Camera" (MouseLook, SoundScript, AudioSource) and that one's child "SwordHand"
	/// (InventoryScript with the taker and acter probes, AttackScript with the sword). The sword hand sits so that
	/// what it spawns at its local (1.5, 2.5, 0) lies one unit in front of the camera.
	/// </summary>
	public static GameObject Player(Vector3 feet)
	{
		var player = new GameObject("Player") { tag = "Player" };
		player.transform.position = feet + new Vector3(0f, 1f, 0f);
		player.AddComponent<CharacterController>();
		player.AddComponent<FPSWalker>();
		player.AddComponent<MouseLook>();
		player.AddComponent<AudioSource>();

		var camera = new GameObject("Main Camera");
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0f, 0.8f, 0f);
		camera.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
		camera.AddComponent<SoundScript>();
		camera.AddComponent<AudioSource>();

		var hand = new GameObject("SwordHand");
		hand.transform.parent = camera.transform;
		hand.transform.localPosition = new Vector3(-1.5f, -2.5f, 1f);
		var inventory = hand.AddComponent<InventoryScript>();
		inventory.taker = Probe("TakerPrefab", typeof(TakerScript), new Vector3(0.5f, 0.5f, 1.5f)).rigidbody;
		GameObject acter = Probe("ActionPrefab", typeof(ActionScript), new Vector3(0.5f, 0.5f, 1.5f));
		acter.AddComponent<AudioSource>();
		inventory.acter = acter.rigidbody;
		hand.AddComponent<AttackScript>().weapon = Probe("SwordPrefab", typeof(SwordScript), new Vector3(0.5f, 0.5f, 1.5f)).rigidbody;
		return player;
	}
}
