using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the player does, with its own save folder and Facebook graph, and gives the tests its objects.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Shared by every test, so the data server is started only once per test run. Its environment
	/// variables point the game at it.
	/// </summary>
	protected static string DataServerUrl;
	/// <summary>
	/// Each test gets its own new save folder, so no save carries over from another test. Dispose
	/// deletes it.
	/// </summary>
	protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "ig-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> Log = new List<string>();

	protected GameTest()
	{
		// The environment must be set before Restart, because starting the game reads the save
		// folder and the graph file.
		if (DataServerUrl == null)
			DataServerUrl = DataServerStandIn.Start();
		Environment.SetEnvironmentVariable("IG_SAVE_DIR", SaveDir);
		Environment.SetEnvironmentVariable("IG_FACEBOOK_GRAPH", Path.Combine(AppContext.BaseDirectory, "data", "graph.json"));
		Host.Log = line => Log.Add(line);
		// Null makes the next Graph read reload data/graph.json, dropping whatever the last test
		// posted or sent.
		FB.Graph = null;
		// A fixed seed makes the random layouts, such as card order and dropped bombs, the same on
		// every run.
		UnityEngine.Random.InitState(1);
		Restart();
	}

	// What a new start of the program has: no Archon yet, nothing left of the last run's statics.
	protected static void NewSession()
	{
		// The private field is found by name, so renaming Archon's _Instance breaks every test
		// here.
		typeof(Archon).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		TutorialManager.InMission = false;
		FacebookManager.Leaderboard.Clear();
	}

	// Quits and starts the program again on the same save.
	protected static void Restart()
	{
		// Reset comes first so the old scene's objects are gone. Scenes must be registered before
		// the "Game" scene can load. One frame runs its start.
		Host.Reset();
		NewSession();
		Program.RegisterScenes();
		Host.LoadScene("Game");
		Host.Frame();
	}

	/// <summary>
	/// xUnit disposes each test's instance, so the folder is removed even after a failed assertion.
	/// </summary>
	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(SaveDir))
			Directory.Delete(SaveDir, true);
	}

	protected static GameData Data { get { return Archon.Instance.GameData; } }
	protected static CityData City { get { return Archon.ActiveCity; } }
	/// <summary>
	/// Throws when no active camera tagged MainCamera exists, because Camera.main is then null.
	/// </summary>
	protected static GameController Game { get { return Camera.main.GetComponent<GameController>(); } }

	protected static T Find<T>(string path) where T : Component
	{
		return Program.Find(path).GetComponent<T>();
	}

	protected static string Text(string path)
	{
		return Find<TMPro.TextMeshProUGUI>(path).text;
	}
}
