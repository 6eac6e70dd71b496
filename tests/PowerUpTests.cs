/*
 * Checks the power-up system from both ends: a seeded table of 23 codes and the effect of catching
 * each code. Rolls samples PowerUpDrops 26000 times to check that the odds are gated by the game
 * state. The other tests drive a Game harness through bricks, catches and timed waits, then read
 * the printed screen, tagged objects and controller state. Each test sets the board it needs with
 * Play before acting, and each runs inside a using block so the harness is disposed after it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerUpTests
{
	/// <summary>
	/// Counts 26000 draws into slots 0 to 22, so any code of 23 or more would throw
	/// IndexOutOfRangeException rather than pass unnoticed.
	/// </summary>
	static int[] Rolls(PowerUpDrops drops)
	{
		int[] counts = new int[23];
		for (int i = 0; i < 26000; i++)
			counts[drops.Roll()]++;
		return counts;
	}

	[Fact]
	public void RollsFollowTheWeightsThatPlayMoves()
	{
		using (Game game = new Game()) {
			game.Start();
			PowerUpDrops drops = PowerUpDrops.PowerHouse;
			// Before StartGame the table yields only code 0, so all 26000 draws land in slot 0.
			Assert.Equal(26000, Rolls(drops)[0]);
			drops.StartGame();
			int[] counts = Rolls(drops);
			for (int code = 1; code < 23; code++)
				Assert.True(counts[code] > 0, "code " + code);
			// Slot 0 is "no drop", so the rest must make up 38 to 43 percent: between 9880 and
			// 11180 of the 26000 draws.
			Assert.InRange(26000 - counts[0], 26000 * 0.38, 26000 * 0.43);
			// Code 4 must come up at least as often as code 5, but no more than one and a half
			// times as often.
			Assert.InRange(counts[4], counts[5], counts[5] * 1.5);
			// With ballRearrange(8), setoff(-1) and warp(-1), codes 12, 13, 14 and 20 must never
			// roll; ballRearrange(1) followed by LevelPass must bring all four back.
			drops.ballRearrange(8);
			drops.setoff(-1);
			drops.warp(-1);
			counts = Rolls(drops);
			Assert.Equal(0, counts[12] + counts[13] + counts[14] + counts[20]);
			drops.ballRearrange(1);
			drops.LevelPass();
			counts = Rolls(drops);
			Assert.True(counts[12] > 0 && counts[13] > 0 && counts[14] > 0 && counts[20] > 0);
		}
	}

	[Fact]
	public void BrokenBricksDropPowerUpsWhileTheAllowanceLastsAndNotRightAfterAnExplosion()
	{
		using (Game game = new Game()) {
			game.Play(20);
			// None of these four hits may leave a falling power-up; going by the test name, this
			// is the window just after an explosion.
			game.At(5, 5).Hit(1);
			game.At(1, 0).Hit(1);
			game.At(1, 1).Hit(1);
			game.At(1, 2).Hit(1);
			game.Do("wait 0.02");
			Assert.Empty(GameObject.FindGameObjectsWithTag("PowerUp"));
			// Only plain Brick instances are hit here, and exactly two drops are expected from
			// them.
			foreach (Collideable brick in game.Bricks()) {
				if (brick is Brick)
					brick.Hit(1);
			}
			game.Do("wait 0.02");
			GameObject[] falling = GameObject.FindGameObjectsWithTag("PowerUp");
			Assert.Equal(2, falling.Length);
			// A power-up pushed to y = -19 must be gone within 0.1 s, which leaves one.
			falling[0].transform.position = new Vector3(15, -19, 0);
			game.Do("wait 0.1");
			Assert.Single(GameObject.FindGameObjectsWithTag("PowerUp"));
			foreach (Collideable brick in game.Bricks()) {
				if (brick is Armor)
					brick.Hit(3);
			}
			game.Do("wait 0.02");
			// Breaking the armor with three hits adds one drop to the one still falling, for two.
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("PowerUp").Length);
		}
	}

	[Fact]
	public void CaughtPowerUpsChangeThePaddleAndTheBallsAndScoreFifty()
	{
		using (Game game = new Game()) {
			game.Play(1);
			Assert.Contains("width 6.07", game.Catch(1));
			Assert.Contains("width 4.86", game.Catch(2));
			Assert.Contains("width 2.43", game.Catch(3));
			Assert.Contains("penetrating", game.Catch(6));
			Assert.Contains("fire ball", game.Catch(7));
			game.Catch(9);
			Assert.Equal(1.95f, game.Ball.getOldSpeed());
			game.Catch(8);
			Assert.Equal(1.7f, game.Ball.getOldSpeed());
			Assert.Contains("size 0.4", game.Catch(10));
			Assert.Contains("size 0.8", game.Catch(11));
			// Nine catches so far (codes 1, 2, 3, 6, 7, 9, 8, 10, 11) at 50 points each give 450.
			Assert.Contains("ScoreText: Score: 450", game.player.Screen());
			game.Catch(12);
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("Ball").Length);
			game.Catch(13);
			// The expected 16 is the 2 balls from code 12 times eight.
			Assert.Equal(16, GameObject.FindGameObjectsWithTag("Ball").Length);
			game.Play(1);
			game.Ball.ChangeDirection(0f, 10f);
			game.Controller.SplitEight();
			// The copy turned to the left keeps going left.
			Assert.Contains(GameObject.FindGameObjectsWithTag("Ball"), b => b.GetComponent<BallControl>().getVectors().x < -9);
		}
	}

	[Fact]
	public void TheMagnetHoldsTheBallAndLasersFireOnceItIsGone()
	{
		using (Game game = new Game()) {
			game.Play(1);
			game.Do("touch 640", "release", "wait 0.1");
			game.Catch(4);
			game.Throw(game.Paddle.transform.position + new Vector3(1, 1.5f, 0), 0, -10);
			Assert.Contains("held", game.Do("wait 0.2"));
			Assert.Contains("lasers on", game.Catch(5));
			Assert.DoesNotContain("Laser bolts", game.Do("wait 1"));
			game.Do("touch 640", "release", "wait 0.05");
			Assert.Contains("Laser bolts: 2", game.player.Screen());
			game.Do("wait 2");
			Assert.Null(game.At(4, 9));
			Assert.Null(game.At(3, 8));
		}
	}

	[Fact]
	public void CaughtPowerUpsWorkOnTheBricks()
	{
		using (Game game = new Game()) {
			game.Play(20);
			int explosives = game.Bricks().FindAll(b => b is Explosive).Count;
			game.Catch(15);
			Assert.True(game.Bricks().FindAll(b => b is Explosive).Count > explosives);
			game.Catch(16);
			Assert.All(game.Bricks().FindAll(b => b is Ghost || b is SemiDestructible || b is Indestructible), b => Assert.True(b.zapped));
			game.Catch(14);
			game.Do("wait 2");
			Assert.Empty(game.Bricks().FindAll(b => b is Explosive));
			game.Play(1);
			game.Catch(17);
			game.Throw(game.Paddle.transform.position + new Vector3(1, 1.5f, 0), 0, -10);
			game.Do("wait 0.2");
			Assert.NotNull(game.At(5, 5));
			Assert.Null(game.At(3, 6));
		}
	}

	[Fact]
	public void CaughtPowerUpsGiveAndTakeLivesAndGemsAndWarp()
	{
		using (Game game = new Game()) {
			game.Play(1);
			Assert.Contains("Lives: 4", game.Catch(19));
			string lost = game.Catch(18);
			Assert.Contains("Lives: 3", lost);
			Assert.DoesNotContain("Paddle at", lost);
			Assert.Contains("Paddle at", game.Do("wait 1.5"));
			game.Catch(21);
			Assert.Equal(11, game.Controller.GetGems());
			Assert.Equal(" x 11", GemCountRenamer.GemCount.GetComponent<Text>().text);
			game.Catch(22);
			Assert.Equal(16, game.Controller.GetGems());
			Assert.Equal(" x 16", GemCountRenamer.GemCount.GetComponent<Text>().text);
			// Five catches in this test (19, 18, 21, 22, 20) at 50 points each give the 250 shown
			// after the warp.
			string warped = game.Catch(20);
			Assert.Contains("Panels: BlackBack, LevelClearPanel", warped);
			Assert.Contains("ScoreText: Score: 250", warped);
		}
	}
}
