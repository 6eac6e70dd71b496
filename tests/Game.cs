// Runs the game through the player's scene, with a PlayerPrefs file of its own.
using System;
using System.Collections.Generic;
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
		UnityEngine.Random.InitState(1);
	}

	public GameController Controller { get { return player.scene.controller; } }

	/// <summary>
	/// A saved game as the first start leaves it, with the given keys changed.
	/// </summary>
	public void Saved(params object[] keysAndValues)
	{
		Engine.Reset();
		object[] defaults = { "Version", 1, "Gem", 10, "Music", 1, "SFX", 1, "MaxUnlocked", 1, "LeftOff", 0 };
		foreach (object[] pairs in new object[][] { defaults, keysAndValues }) {
			for (int i = 0; i < pairs.Length; i += 2)
				PlayerPrefs.SetInt((string)pairs[i], (int)pairs[i + 1]);
		}
		PlayerPrefs.Save();
	}

	public string Start(bool launchVersion = false)
	{
		player = Player.Start(launchVersion);
		return player.Screen();
	}

	/// <summary>
	/// Starts the game on a save where the level is the next one, and plays it until the ball rests
	/// on the paddle.
	/// </summary>
	public string Play(int level)
	{
		Saved("MaxUnlocked", level, "LeftOff", level - 1);
		Start();
		return Do("click World No. " + ((level - 1) / 20 + 1), "click Level " + ((level - 1) % 20 + 1), "wait 1");
	}

	public string Do(params string[] commands)
	{
		foreach (string command in commands)
			player.Execute(command);
		Assert.Empty(Engine.Errors);
		return player.Screen();
	}

	public List<Collideable> Bricks()
	{
		List<Collideable> bricks = new List<Collideable>();
		foreach (GameObject brick in GameObject.FindGameObjectsWithTag("Brick")) {
			if (brick.GetComponent<Collideable>() != null)
				bricks.Add(brick.GetComponent<Collideable>());
		}
		return bricks;
	}

	/// <summary>
	/// The first brick of a kind (a Levels.txt character), leftmost column first.
	/// </summary>
	public Collideable Brick(char kind)
	{
		return Bricks().Find(b => GameScene.Legend[b.GetComponent<BrickType>().type] == kind);
	}

	public BallControl Ball { get { return GameObject.FindGameObjectWithTag("Ball").GetComponent<BallControl>(); } }

	public GameObject Paddle { get { return GameObject.FindGameObjectWithTag("Paddle"); } }

	/// <summary>
	/// Sends the ball from a point at its normal speed, in a direction.
	/// </summary>
	public void Throw(Vector3 from, float x, float y)
	{
		BallControl ball = Ball;
		ball.transform.position = from;
		ball.speed = ball.getOldSpeed();
		ball.ChangeDirection(x, y);
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefs);
	}
}
