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

	/// <summary>
	/// The brick at a cell of the level's grid, or null.
	/// </summary>
	public Collideable At(int row, int column)
	{
		return Bricks().Find(b => Mathf.Round(b.transform.localPosition.x) == Mathf.Round(-25.5f + 2.5f * column)
			&& Mathf.Round(b.transform.localPosition.y - 0.5f) == 16 - row);
	}

	/// <summary>
	/// Hits each brick that stands unlit, one a frame, as hard as a penetrating ball, until the
	/// level is cleared.
	/// </summary>
	public void HitAll()
	{
		foreach (Collideable brick in Bricks()) {
			if (brick != null && brick.GetComponent<BoxCollider2D>() != null && !Controller.LevelClearPanel.activeSelf) {
				brick.Hit(3);
				Do("wait 0.02");
			}
		}
	}

	/// <summary>
	/// Lets a power-up fall onto the paddle from just above it.
	/// </summary>
	public string Catch(int code)
	{
		UnityEngine.Object.Instantiate(Controller.Powers[code], Paddle.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
		return Do("wait 0.5");
	}

	/// <summary>
	/// Sends the ball into the kill zone.
	/// </summary>
	public string LoseBall()
	{
		Throw(new Vector3(10, -17, 0), 0, -10);
		return Do("wait 0.2");
	}

	/// <summary>
	/// Loses balls one after another, each once the next has come.
	/// </summary>
	public string LoseBalls(int count)
	{
		for (int i = 0; i < count; i++) {
			LoseBall();
			Do("wait 2");
		}
		return player.Screen();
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
		ball.GetComponent<Rigidbody2D>().velocity = new Vector2(x, y) * ball.speed;
	}

	/// <summary>
	/// What the stand-ins and the player write to the screen (stdout) or the log (stderr) meanwhile.
	/// </summary>
	public static string Printed(bool log, Action action)
	{
		TextWriter before = log ? Console.Error : Console.Out;
		StringWriter printed = new StringWriter();
		if (log)
			Console.SetError(printed);
		else
			Console.SetOut(printed);
		try {
			action();
		} finally {
			if (log)
				Console.SetError(before);
			else
				Console.SetOut(before);
		}
		return printed.ToString();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefs);
	}
}
