/*
 * Runs the game without a real engine. It registers a Cellar level (floor, player, a key item, a
 * skeleton with AI, an exit trigger and an outro controller whose fade leads to Tower) and a bare
 * Tower level. It loads Cellar, then steps 0.02 s frames under scripted input until the game quits
 * or 3000 frames pass. It logs level changes, the skeleton's removal and, every 50th frame, the
 * player's position, health and item, and returns 0 only if the game quit.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of the engine: registers two small levels made of the game's own components, feeds a fixed
/// sequence of input, and steps frames until the game quits, printing what happens. All game logic is in src/.
/// </summary>
public static class Program
{
	public static int Main()
	{
		// Prefs live in a temp file that is wiped first, so no saved state carries over between
		// runs.
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "example-playerprefs.txt");
		PlayerPrefs.DeleteAll();
		GameObject enemy = null;

		Engine.AddLevel("Cellar", () => {
			Scenes.Floor(new Vector3(0f, -0.5f, 10f), new Vector3(20f, 1f, 40f));
			Scenes.Player(Vector3.zero);
			var key = new GameObject("Key");
			key.transform.position = new Vector3(0f, 1.8f, 1.5f);
			key.AddComponent<BoxCollider>();
			key.AddComponent<ItemScript>().itemType = "towerKey";
			enemy = new GameObject("Skeleton");
			enemy.transform.position = new Vector3(0f, 1f, 12f);
			enemy.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			enemy.AddComponent<CharacterController>();
			enemy.AddComponent<BasicAIScript>();
			var exit = new GameObject("Exit");
			exit.transform.position = new Vector3(0f, 1f, 24f);
			var trigger = exit.AddComponent<BoxCollider>();
			trigger.size = new Vector3(20f, 2f, 1f);
			trigger.isTrigger = true;
			exit.AddComponent<ExitTriggerScript>();
			var outro = new GameObject("OutroController");
			outro.AddComponent<AudioSource>();
			var fade = outro.AddComponent<FadeOutScript>();
			fade.nextLevel = "Tower";
			fade.fadeBegin = 1f;
			fade.fadeTime = 1f;
		});
		Engine.AddLevel("Tower", () => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f));
			Scenes.Player(Vector3.zero);
		});

		Application.LoadLevel("Cellar");
		string level = null;
		float loadedAt = 0f;
		bool enemyGone = false;
		for (int frame = 0; !Engine.HasQuit && frame < 3000; frame++) {
			// Scripted input by time t: use item for t in [1, 1.1), walk forward in Cellar for [2,
			// 3) and from 5 on, attack for [3.5, 3.6), and hold Escape once Tower has been loaded
			// for more than 2 s of game time.
			float t = frame * 0.02f;
			Input.SetButton("Action/Use Item", t >= 1f && t < 1.1f);
			Input.SetAxis("Vertical", level == "Cellar" && (t >= 2f && t < 3f || t >= 5f) ? 1f : 0f);
			Input.SetButton("Attack", t >= 3.5f && t < 3.6f);
			Input.SetKey(KeyCode.Escape, level == "Tower" && Time.time > loadedAt + 2f);
			Engine.Step(0.02f);

			if (Application.loadedLevelName != level) {
				level = Application.loadedLevelName;
				loadedAt = Time.time;
				Console.WriteLine($"{Time.time,5:F1}s level {level} loaded");
			}
			// enemy still refers to the skeleton after it is destroyed; its bool conversion then
			// gives false, and enemyGone makes this log only once.
			if (level == "Cellar" && !enemyGone && !enemy) {
				enemyGone = true;
				Console.WriteLine($"{Time.time,5:F1}s the skeleton is gone");
			}
			if (frame % 50 == 49) Report();
		}
		Console.WriteLine(Engine.HasQuit ? $"{Time.time,5:F1}s quit" : "did not quit");
		return Engine.HasQuit ? 0 : 1;
	}

	static void Report()
	{
		GameObject player = GameObject.Find("Player");
		GameObject hand = GameObject.Find("SwordHand");
		if (player == null || hand == null) return;
		var walker = player.GetComponent<FPSWalker>();
		var inventory = hand.GetComponent<InventoryScript>();
		Console.WriteLine($"{Time.time,5:F1}s {Application.loadedLevelName}: player at {player.transform.position}, " +
			$"health {walker.healthPoints}, item {inventory.GetCurrentInventoryItem()}");
	}
}
