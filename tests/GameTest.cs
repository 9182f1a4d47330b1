/*
 * Base for the xUnit tests. Its constructor resets saved preferences, ownership and prices and
 * restarts the scenes. The helpers send commands, load scenes, find objects and read the log.
 * Parallel runs are turned off so tests sharing static state don't interleave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from the example's main menu with nothing bought; the engine's state is static.
/// </summary>
public abstract class GameTest {

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		GlobalVariables.removeAdsOwned = GlobalVariables.hospital2Owned = GlobalVariables.hospital23Owned = GlobalVariables.allInappsOwned = false;
		GlobalVariables.removeAdsPrice = GlobalVariables.hospital2Price = GlobalVariables.hospital23Price = GlobalVariables.allInappsPrice = "";
		Scenes.Start();
		// Cleared after Start so the log holds only what the test causes.
		Engine.log.Clear();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Scenes.Do(command);
	}

	protected static void Load(int level)
	{
		Application.LoadLevel(level);
		Engine.Frame();
	}

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	protected static bool Logged(string line) => Engine.log.Contains(line);

	protected static int Count(string line) => Engine.log.Count(l => l == line);
}
