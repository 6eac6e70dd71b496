// Runs the game through the player's scene, with a PlayerPrefs file of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
	public readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	public Player player;

	public Game()
	{
		PlayerPrefs.path = prefs;
	}

	public GameController Controller { get { return player.scene.controller; } }

	public string Start(bool launchVersion = false)
	{
		player = Player.Start(launchVersion);
		return player.Screen();
	}

	public string Do(params string[] commands)
	{
		foreach (string command in commands)
			player.Execute(command);
		Assert.Empty(Engine.Errors);
		return player.Screen();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefs);
	}
}
