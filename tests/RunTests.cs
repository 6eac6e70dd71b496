/*
 * Checks how a run moves between states: losing balls and lives, the video and gem continues,
 * clearing levels, the fallback recount, interstitial pacing and pausing. Each test drives a Game
 * harness with Play, LoseBall(s), HitAll and timed Do scripts, then reads the printed screen,
 * controller counters, PlayerPrefs keys and the music clip. The harness starts a run with three
 * lives and ten gems. Continue and Next only act on the panels that earlier steps have opened.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void ALostBallCostsALifeClearsTheBoardElementsAndRespawns()
	{
		using (Game game = new Game()) {
			game.Play(1);
			game.Catch(5);
			game.Do("touch 640", "release", "wait 0.05");
			UnityEngine.Object.Instantiate(game.Controller.Powers[8], new Vector3(10, 0, 0), Quaternion.identity);
			// Losing the ball must take away the paddle, the ball, the falling power-up spawned
			// above and the laser bolts, all at once. One life icon shows for two lives.
			string lost = game.LoseBall();
			Assert.Contains("Lives: 2 (life icons shown: 1)", lost);
			Assert.DoesNotContain("Paddle at", lost);
			Assert.DoesNotContain("Ball at", lost);
			Assert.DoesNotContain("falling", lost);
			Assert.DoesNotContain("Laser bolts", lost);
			// The paddle is still absent 1.2 s after the loss and back by 1.4 s. Its width is
			// 4.86, the same value Catch(2) gives in the power-up tests.
			Assert.DoesNotContain("Paddle at", game.Do("wait 1.2"));
			string back = game.Do("wait 0.2");
			Assert.Contains("Paddle at (0.00, -15.00, 0.00), width 4.86", back);
			Assert.Contains("Ball at", back);
		}
	}

	[Fact]
	public void TheLastLifeOffersAVideoThenAGemContinueThenEndsTheGame()
	{
		using (Game game = new Game()) {
			game.Play(1);
			game.At(4, 5).Hit(1);
			// Three losses from three lives reach zero, and the first offer is a video, not the
			// game-over panel.
			string offer = game.LoseBalls(3);
			Assert.Contains("Panels: BlackBack, VideoPanel", offer);
			Assert.Contains("Lives: 0", offer);
			Assert.DoesNotContain("Paddle at", offer);
			string watched = game.Do("click Watch Video", "wait 2");
			Assert.Contains("Panels: TouchArea, Pause", watched);
			Assert.Contains("Lives: 1", watched);
			Assert.Contains("Paddle at", watched);
			// After the video restores one life, losing it again skips the video and offers the
			// gem continue, which shows the starting ten gems.
			string gems = game.LoseBalls(1);
			Assert.Contains("Panels: BlackBack, GameOverPanel", gems);
			Assert.Contains("RemainingGem: You Have 10x", gems);
			string continued = game.Do("click Use Gems", "wait 2");
			Assert.Contains("Lives: 3 (life icons shown: 2)", continued);
			Assert.Contains("Paddle at", continued);
			// The continue costs five gems: 10 - 5 = 5, and it gives back three lives.
			Assert.Equal(5, game.Controller.GetGems());
			string over = game.LoseBalls(3);
			Assert.Contains("Panels: TouchArea", over);
			Assert.Contains("ScoreText: Score: 8   (animation AnimStart)", over);
			Assert.Equal("game over", game.player.scene.dj.GetComponent<AudioSource>().clip.name);
			Assert.Equal(8, game.Controller.getAllTime()[0]);
			Assert.Equal(8, game.Controller.getDaily()[0]);
			// LeftOff returns to 0 when a run ends, so there is no level to resume.
			Assert.Equal(0, PlayerPrefs.GetInt("LeftOff"));
			string menu = game.Do("touch 300");
			Assert.Contains("Panels: MainMenu, Chapter 1", menu);
			Assert.Contains("GemCount:  x 5", menu);
		}
	}

	[Fact]
	public void WithoutFiveGemsTheContinueEndsTheGame()
	{
		using (Game game = new Game()) {
			game.Play(1);
			// 10 - 6 leaves 4 gems, below the five a continue needs.
			game.Controller.DeltaGems(-6);
			game.LoseBalls(3);
			// Declining the video leads to the gem panel, where Use Gems ends the game and leaves
			// the 4 gems untouched.
			game.Do("click No Thanks");
			string over = game.Do("click Use Gems");
			Assert.Contains("(animation AnimStart)", over);
			Assert.DoesNotContain("Paddle at", game.Do("wait 2"));
			Assert.Equal(4, game.Controller.GetGems());
		}
	}

	[Fact]
	public void AClearedLevelIsSavedAndNextStartsTheFollowingOne()
	{
		using (Game game = new Game()) {
			game.Play(20);
			game.HitAll();
			string cleared = game.player.Screen();
			Assert.Contains("Panels: BlackBack, LevelClearPanel", cleared);
			Assert.Contains("LevelClearText: Level Cleared!", cleared);
			Assert.Equal(20, PlayerPrefs.GetInt("LeftOff"));
			Assert.Equal(20, PlayerPrefs.GetInt("MaxUnlocked"));
			Assert.Contains("background: background 2", cleared);
			string next = game.Do("click Next", "wait 1");
			Assert.Contains("background: background 3", next);
			// Of the 81 bricks on screen, 7 do not count toward clearing the level.
			Assert.Contains("Playfield: 81 bricks on screen, 74 left to clear", next);
			Assert.Contains("held", next);
			game.HitAll();
			string menu = game.Do("click Main Menu", "click Back");
			Assert.Contains("World No. 2: Play", menu);
			Assert.Contains("background: menu background", menu);
		}
	}

	[Fact]
	public void ClearingLevelSixtyEndsTheRunAsAGameFinish()
	{
		using (Game game = new Game()) {
			game.Play(60);
			game.HitAll();
			string finished = game.Do("click Next");
			Assert.Contains("Panels: TouchArea", finished);
			Assert.Contains("(animation AnimStart)", finished);
			Assert.DoesNotContain("Playfield", finished);
			Assert.Equal(0, PlayerPrefs.GetInt("LeftOff"));
			Assert.Equal(60, PlayerPrefs.GetInt("MaxUnlocked"));
			// Waiting 16 s outlasts the 15-second recount, which must not bring up a clear panel
			// after the game has finished.
			Assert.DoesNotContain("LevelClearPanel", game.Do("wait 16"));
			Assert.Equal(60, PlayerPrefs.GetInt("MaxUnlocked"));
		}
	}

	[Fact]
	public void TheFifteenSecondRecountClearsALevelTheRunningCountMissed()
	{
		using (Game game = new Game()) {
			game.Play(20);
			// Zapping twice leaves the running brick count above zero even once every brick is
			// gone, so only the recount can clear the level.
			game.Controller.ZapBricks();
			game.Controller.ZapBricks();
			game.HitAll();
			Assert.Empty(game.Bricks());
			// 8 s plus the next 7 s makes the 15 seconds that must pass before the recount clears
			// the level.
			Assert.DoesNotContain("LevelClearPanel", game.Do("wait 8"));
			Assert.True(game.Controller.bricks > 0);
			Assert.Contains("LevelClearPanel", game.Do("wait 7"));
		}
	}

	[Fact]
	public void InterstitialsBetweenLevelsWaitForLevelFourAndStayApart()
	{
		using (Game game = new Game()) {
			game.Start();
			AdHandler ads = game.player.scene.ads;
			ads.InstantiateAdmobFields();
			string shown = "";
			// Records one character per level, x when NextLevel printed anything. Rearming after
			// each call keeps an ad always loaded, so only the pacing rules decide.
			for (int level = 1; level <= 40; level++) {
				shown += Game.Printed(false, () => ads.NextLevel(level)).Length > 0 ? "x" : ".";
				ads.RearmInterstitial();
			}
			// Levels 1 to 3 show nothing, and shown ads are separated by at least two quiet
			// levels. Levels 1 to 20 show one to four ads, and level 21 shows none.
			Assert.StartsWith("...", shown);
			Assert.DoesNotContain("xx", shown);
			Assert.DoesNotContain("x.x", shown);
			Assert.InRange(shown.Substring(0, 20).Replace(".", "").Length, 1, 4);
			Assert.StartsWith(".", shown.Substring(20));
		}
	}

	[Fact]
	public void APauseStopsPlayAndAContinueResumesItAfterAMoment()
	{
		using (Game game = new Game()) {
			game.Play(1);
			game.Catch(5);
			game.Do("touch 640", "release", "wait 0.05");
			UnityEngine.Object.Instantiate(game.Controller.Powers[8], new Vector3(10, 0, 0), Quaternion.identity);
			string paused = game.Do("click Pause", "wait 0.1");
			Assert.Contains("Panels: TouchArea, PausePanel", paused);
			Assert.DoesNotContain("falling", paused);
			Assert.DoesNotContain("Laser bolts", paused);
			Assert.DoesNotContain("lasers on", paused);
			Assert.Contains("stopped", paused);
			Vector3 ball = game.Ball.transform.position;
			// Dragging while paused must move neither the paddle nor the ball.
			game.Do("touch 640", "drag 50", "wait 0.5", "release");
			Assert.Equal(0, game.Paddle.transform.position.x);
			Assert.Equal(ball, game.Ball.transform.position);
			// Continue keeps the ball stopped for a moment: it is still stopped at 0.2 s and
			// moving by 0.4 s, with the lasers back on.
			string resumed = game.Do("click Continue", "wait 0.2");
			Assert.Contains("Panels: TouchArea, Pause", resumed);
			Assert.Contains("stopped", resumed);
			string moving = game.Do("wait 0.2");
			Assert.DoesNotContain("stopped", moving);
			Assert.Contains("lasers on", moving);
			// When Pause, Continue and Pause come quickly one after another, the last pause wins,
			// and the cancelled resume must not restart the ball or the lasers.
			string pausedAgain = game.Do("click Pause", "click Continue", "click Pause", "wait 0.5");
			Assert.Contains("stopped", pausedAgain);
			Assert.DoesNotContain("lasers on", pausedAgain);
			string movingAgain = game.Do("click Continue", "wait 0.4");
			Assert.DoesNotContain("stopped", movingAgain);
			Assert.Contains("lasers on", movingAgain);
		}
	}
}
