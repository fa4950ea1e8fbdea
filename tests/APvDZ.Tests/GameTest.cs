using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game in the player with a fresh prefs file, as a player does from the console
public class GameTest : IDisposable
{
	protected Player player;
	protected List<string> log = new List<string>();
	/// <summary>
	/// A unique file per test, so no test sees another's saved progress. It is deleted in Dispose.
	/// </summary>
	string _prefs = Path.Combine(Path.GetTempPath(), "apvdz_test_" + Guid.NewGuid().ToString("N") + ".prefs");

	public GameTest()
	{
		// Set on every start, because a test may change LANG and tests run one after another.
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		player = new Player(_prefs, 1, 1024, 768, log.Add);
	}

	public void Dispose()
	{
		File.Delete(_prefs);
	}

	protected void Run(params string[] commands)
	{
		foreach (string c in commands) player.Command(c);
	}

	protected void NoExceptions()
	{
		Assert.Empty(Engine.exceptions);
	}
}
