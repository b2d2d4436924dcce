using System.Linq;
using UnityEngine;
using Xunit;

public class SwordTests : SceneTest
{
	// J14: "Attack" spawns the sword in front of the player; its hit sends ApplyDamage 100 to a DamageTaker.
	[Fact]
	public void AttackSpawnsSwordThatKillsDamageTaker()
	{
		GameObject enemy = Build(() => {
			Scenes.Floor(new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f));
			Scenes.Player(Vector3.zero);
			var e = new GameObject("Enemy");
			e.transform.position = new Vector3(0f, 1f, 1.6f);
			e.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			e.AddComponent<DamageTaker>();
			return e;
		});
		Engine.Step(0.02f);
		Press("Attack");
		Assert.NotNull(GameObject.Find("SwordPrefab(Clone)"));
		Run(0.2f);
		Assert.False(enemy);
		Assert.Null(GameObject.Find("SwordPrefab(Clone)"));
	}

	// J14: the "e" key makes OldItemScript spawn its item, at most once per reload time.
	[Fact]
	public void OldItemSpawnsItsItemOncePerReload()
	{
		Build(() => {
			Scenes.Player(Vector3.zero);
			var old = GameObject.Find("SwordHand").AddComponent<OldItemScript>();
			old.item = Scenes.Probe("Bomb", typeof(DestroyOnTakeScript), Vector3.one).rigidbody;
			return null;
		});
		Engine.Step(0.02f);
		PressE();
		PressE();
		Assert.Equal(1, Bombs());
		Run(0.5f);
		PressE();
		Assert.Equal(2, Bombs());
	}

	static int Bombs() { return GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Bomb(Clone)"); }

	static void PressE()
	{
		Input.SetKey("e", true);
		Engine.Step(0.02f);
		Input.SetKey("e", false);
		Engine.Step(0.02f);
	}
}
