// Starts the host's scenes in this process with a fresh prefs file, as a player would start the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Player : IDisposable
{
	protected readonly List<string> log = new List<string>();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");
	protected GameHost game;

	protected GameHost Start(string scene = "MainMenu")
	{
		game = new GameHost(prefs, log.Add);
		game.Start(scene);
		return game;
	}

	// Stores keys before the game starts, as an earlier session would have left them.
	protected GameHost StartWith(string scene, params (string key, object value)[] keys)
	{
		PlayerPrefs.path = prefs;
		PlayerPrefs.SetInt("FirstPlay", 1);
		foreach (var (key, value) in keys)
		{
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else if (value is float f) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, (string)value);
		}
		PlayerPrefs.Save();
		return Start(scene);
	}

	// The title dismissed, the first-launch message closed and the camera arrived on the main menu.
	protected GameHost OnMainMenu(float gold = 0, float jade = 0)
	{
		Start();
		game.Wait(3);
		game.Tap("Title");
		game.Wait(2);
		game.Tap("MessageContinueButton");
		game.Wait(6);
		PlayerPrefs.SetFloat("TotalGold", gold);
		PlayerPrefs.SetFloat("TotalJade", jade);
		return game;
	}

	protected void Taps(params string[] names) { foreach (string n in names) { game.Tap(n); game.Wait(0.5f); } }
	protected bool Showing(string line) { return game.Show().Contains(line); }
	protected static T Script<T>(string objectName) where T : Component { return GameHost.Find(objectName).GetComponent<T>(); }
	protected static int Now { get { return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

	protected static int Int(string key) { return PlayerPrefs.GetInt(key); }
	protected static float Float(string key) { return PlayerPrefs.GetFloat(key); }

	public void Dispose()
	{
		OnePF.OpenIAB.SetPayingForTests(false);
		UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Finished;
		SPFacebook.friends.Clear();
		Assert.Empty(Engine.errors);
		File.Delete(prefs);
	}
}
