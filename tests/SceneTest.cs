using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, fresh engine state and empty player preferences.</summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "scene-test-prefs.txt");
		PlayerPrefs.DeleteAll();
	}

	/// <summary>Steps frames of 20 ms for the given game time.</summary>
	protected static void Run(float seconds)
	{
		for (float t = 0f; t < seconds - 1e-4f; t += 0.02f) Engine.Step(0.02f);
	}

	/// <summary>Holds a button for one frame and lets it go.</summary>
	protected static void Press(string button)
	{
		Input.SetButton(button, true);
		Engine.Step(0.02f);
		Input.SetButton(button, false);
	}

	protected static GameObject Build(Func<GameObject> build)
	{
		GameObject made = null;
		Engine.Build(() => made = build());
		return made;
	}
}
