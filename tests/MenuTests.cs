/*
 * Menu tests that each open a Game, which gives them a prefs file of their own, write a save with
 * Saved, start the scene and then click, press keys or call the controller. They check the text
 * the player renders, the prefs and what gets printed. Saved writes the first-start defaults
 * before the test's own keys, so a test names only the keys it changes.
 */
using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// A day key of year times 365 plus the day of the year, which the tests write into DailyStart,
	/// WeeklyStart and CycleDay. For example, 31 December of a non-leap year Y gives Y*365+365, one
	/// below the key (Y+1)*365+1 of the next day.
	/// </summary>
	static int Today { get { return DateTime.UtcNow.Year * 365 + DateTime.UtcNow.DayOfYear; } }

	[Fact]
	public void FirstStartSavesTheDefaultsAndARestartKeepsThem()
	{
		// Starts on an empty prefs file, so the menu shows the defaults; a save edited between
		// runs must then be what the next start reads.
		using (Game game = new Game()) {
			string menu = game.Start();
			Assert.Contains("Panels: MainMenu, Worlds", menu);
			Assert.Contains("GemCount:  x 10", menu);
			Assert.Contains("Music: On", menu);
			Assert.Contains("Sound: On", menu);
			Assert.True(ChartboostSDK.Chartboost.hasRewardedVideo(CBLocation.Default));
			// After a quit the prefs hold the same defaults Game.Saved writes: 10 gems, one level
			// unlocked, none left off, and music and sound on.
			Engine.Quit();
			Engine.Reset();
			Assert.Equal(10, PlayerPrefs.GetInt("Gem"));
			Assert.Equal(1, PlayerPrefs.GetInt("MaxUnlocked"));
			Assert.Equal(0, PlayerPrefs.GetInt("LeftOff"));
			Assert.Equal(1, PlayerPrefs.GetInt("Music"));
			Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
			// Writing 4 gems straight to the file between runs shows that the menu takes the count
			// from the save.
			PlayerPrefs.SetInt("Gem", 4);
			PlayerPrefs.Save();
			Engine.Reset();
			Assert.Contains("GemCount:  x 4", game.Start());
		}
	}

	[Fact]
	public void AnOpenWorldOpensItsLevelListAndALockedOneDoesNothing()
	{
		using (Game game = new Game()) {
			string menu = game.Start();
			Assert.Contains("World No. 1: Play", menu);
			Assert.Contains("World No. 2: Locked", menu);
			Assert.Contains("[World No. 2 (lock)]", menu);
			// Clicking a locked world keeps the world list, while an open one replaces it with its
			// chapter list.
			Assert.Contains("Panels: MainMenu, Worlds", game.Do("click World No. 2"));
			Assert.Contains("Panels: MainMenu, Chapter 1", game.Do("click World No. 1"));
		}
	}

	[Fact]
	public void EveryTwentyFinishedLevelsOpenTheNextWorld()
	{
		using (Game game = new Game()) {
			// World n opens once MaxUnlocked reaches 20 × (n − 1): 19 keeps world 2 locked, 20
			// opens it and 40 opens world 3.
			game.Saved("MaxUnlocked", 19);
			Assert.Contains("World No. 2: Locked", game.Start());
			game.Saved("MaxUnlocked", 20);
			string menu = game.Start();
			Assert.Contains("World No. 2: Play", menu);
			Assert.Contains("World No. 3: Locked", menu);
			Assert.Contains("Panels: MainMenu, Chapter 2", game.Do("click World No. 2"));
			game.Saved("MaxUnlocked", 40);
			Assert.Contains("World No. 3: Play", game.Start());
		}
	}

	[Fact]
	public void TheLevelAfterLeftOffPlaysAndALockedOneScrollsTheChapter()
	{
		using (Game game = new Game()) {
			game.Saved("MaxUnlocked", 5, "LeftOff", 5);
			game.Start();
			string list = game.Do("click World No. 1");
			// Only the level after LeftOff is marked Play; with LeftOff 5 that is level 6, and
			// both earlier and later levels read Locked.
			Assert.Contains("Level 6: Level 6 | Play", list);
			Assert.Contains("Level 1: Level 1 | Locked", list);
			Assert.Contains("Level 7: Level 7 | Locked", list);
			Assert.Contains("[Level 6 (SS_06, level-frame@2x)]", list);
			// Clicking a locked level only scrolls the chapter and does not open the playfield.
			string locked = game.Do("click Level 9");
			Assert.Contains("Chapter 1 scrolled to x = -961.2", locked);
			Assert.DoesNotContain("Playfield", locked);
			Assert.Contains("Playfield", game.Do("click Level 6"));
		}
	}

	[Fact]
	public void ALockedLevelScrollsByWhereThePlayerLeftOff()
	{
		using (Game game = new Game()) {
			game.Saved("MaxUnlocked", 20, "LeftOff", 0);
			game.Start();
			// The scroll follows LeftOff, not the level clicked: the same click on level 9 lands
			// at −260 with LeftOff 0 and at −3240 with LeftOff 19.
			Assert.Contains("Chapter 1 scrolled to x = -260.0", game.Do("click World No. 1", "click Level 9"));
			game.Saved("MaxUnlocked", 20, "LeftOff", 19);
			game.Start();
			Assert.Contains("Chapter 1 scrolled to x = -3240.0", game.Do("click World No. 1", "click Level 9"));
			// Item n of chapter c is level 20 × (c − 1) + n, the mapping Game.Play also uses, so
			// item 1 of chapter 2 is level 21.
			string otherChapter = game.Do("click Back", "click World No. 2");
			Assert.Contains("Level 1: Level 21 | Play", otherChapter);
			Assert.Contains("Chapter 2 scrolled to x = -260.0", game.Do("click Level 3"));
			Assert.Contains("Playfield", game.Do("click Level 1"));
		}
	}

	[Fact]
	public void FinishedGamesFillTheScoreTablesInDescendingOrder()
	{
		using (Game game = new Game()) {
			game.Saved("AllTimeScore1", 50, "AllTimeScore2", 40, "AllTimeScore3", 30, "AllTimeScore4", 20, "AllTimeScore5", 10,
				"DailyStart", Today, "WeeklyStart", Today);
			game.Start();
			// Each table keeps the five highest scores. Against all-time 50 to 10, the 35 enters
			// and drops 10, the 5 stays below 20 and is left out, and the 60 goes first and drops
			// 20. The daily and weekly tables start today with no scores, so they keep all three.
			game.Controller.AddScore(35);
			game.Controller.AddScore(5);
			game.Controller.AddScore(60);
			Assert.Equal(new int[] { 60, 50, 40, 35, 30 }, game.Controller.getAllTime());
			Assert.Equal(new int[] { 60, 35, 5, 0, 0 }, game.Controller.getWeekly());
			Assert.Equal(new int[] { 60, 35, 5, 0, 0 }, game.Controller.getDaily());
			string scores = game.Do("click High Scores");
			Assert.Contains("All Time 1: 60", scores);
			Assert.Contains("Weekly 2: 35", scores);
			Assert.Contains("Daily 3: 5", scores);
		}
	}

	[Fact]
	public void ANewDayClearsTheDailyTableAndANewWeekTheWeeklyOne()
	{
		using (Game game = new Game()) {
			// A daily start one day back clears the daily 70, while a weekly start six days back
			// keeps the weekly 80, so 20 goes into second place behind it.
			game.Saved("DailyStart", Today - 1, "WeeklyStart", Today - 6, "DailyScore1", 70, "WeeklyScore1", 80, "AllTimeScore1", 90);
			game.Start();
			game.Controller.AddScore(20);
			Assert.Equal(new int[] { 20, 0, 0, 0, 0 }, game.Controller.getDaily());
			Assert.Equal(new int[] { 80, 20, 0, 0, 0 }, game.Controller.getWeekly());
			// Seven days back counts as a new week, so the weekly table starts again, while a
			// daily start of today keeps the 70.
			game.Saved("DailyStart", Today, "WeeklyStart", Today - 7, "WeeklyScore1", 80, "DailyScore1", 70);
			game.Start();
			string scores = game.Do("click High Scores");
			Assert.Contains("Weekly 1: 0", scores);
			Assert.Contains("Daily 1: 70", scores);
		}
	}

	[Fact]
	public void TheSoundButtonsFlipTheSettingPickTheMixerAndKeepIt()
	{
		using (Game game = new Game()) {
			game.Start();
			// Each button flips one setting, and the mixer snapshot follows the pair: music off
			// gives MusicMuted, both off give AllMuted, and music back on with sound off gives
			// SfxMuted.
			string musicOff = game.Do("click Music");
			Assert.Contains("Music: Off", musicOff);
			Assert.Contains("(mixer MusicMuted)", musicOff);
			Assert.Contains("(mixer AllMuted)", game.Do("click Sound"));
			string soundOff = game.Do("click Music");
			Assert.Contains("Music: On", soundOff);
			Assert.Contains("Sound: Off", soundOff);
			Assert.Same(game.player.scene.dj.SfxMuted, AudioMixerSnapshot.current);
			// After a quit, the restart keeps sound off, the button's sound-off look and the
			// SfxMuted snapshot.
			Engine.Quit();
			string restarted = game.Start();
			Assert.Contains("Sound: Off", restarted);
			Assert.Contains("[Sound (sound off)]", restarted);
			Assert.Contains("(mixer SfxMuted)", restarted);
		}
	}

	[Fact]
	public void AVideoFromTheMenuGivesGemsAndTheFourthOfACycleIsRefused()
	{
		using (Game game = new Game()) {
			game.Start();
			// A video from the menu opens GemWin with a gain of 2 or 3 gems, shown both on the
			// counter and on the panel.
			string won = game.Do("click Gem Video");
			Assert.Contains("Panels: MainMenu, Worlds, BlackBack, GemWin", won);
			int gems = game.Controller.GetGems();
			Assert.InRange(gems, 12, 13);
			Assert.Contains("GemCount:  x " + gems, won);
			Assert.Contains("GemWin" + (gems - 10) + ": +" + (gems - 10) + " gems", won);
			// Three videos make up a cycle, so the fourth click pays nothing and shows a countdown
			// of 23 or 24 hours.
			game.Do("click Collect", "click Gem Video", "click Collect", "click Gem Video", "click Collect");
			Assert.Equal(3, PlayerPrefs.GetInt("CycleWatched"));
			gems = game.Controller.GetGems();
			string refused = game.Do("click Gem Video", "wait 1");
			Assert.Equal(gems, game.Controller.GetGems());
			Assert.Matches("Gem Video: 2[34]h [0-9]+m", refused);
			Assert.Contains("[Gem Video (video unavailable)]", refused);
		}
	}

	[Fact]
	public void ACycleEndsAfterADayAndAFailedLoadDimsTheButton()
	{
		using (Game game = new Game()) {
			// A cycle whose day key is two days back counts as ended, so the next video starts a
			// new cycle and CycleWatched becomes 1.
			game.Saved("CycleWatched", 3, "CycleDay", Today - 2, "CycleTime", 0);
			game.Start();
			Assert.Contains("GemWin", game.Do("click Gem Video"));
			Assert.Equal(1, PlayerPrefs.GetInt("CycleWatched"));
			game.Saved();
			game.Start();
			// With no fill, the button still reads available but is dimmed after the click.
			Chartboost.noFill = true;
			Assert.Contains("[Gem Video (video available, dimmed)]", game.Do("click Gem Video"));
			// A cycle that began 28860 s (8 h 1 min) ago has 24 h − 8 h 1 min = 15 h 59 min left.
			// The pattern also accepts 58 min, in case a second passes during the run. CycleTime
			// holds that start as seconds since midnight UTC.
			DateTime started = DateTime.UtcNow.AddSeconds(-28860);
			game.Saved("CycleWatched", 3, "CycleDay", started.Year * 365 + started.DayOfYear, "CycleTime", started.Hour * 3600 + started.Minute * 60 + started.Second);
			game.Start();
			string refused = game.Do("click Gem Video", "wait 1");
			Assert.Matches("Gem Video: 15h 5[89]m", refused);
			Assert.Contains("[Gem Video (video unavailable)]", refused);
		}
	}

	[Fact]
	public void TheBackKeyShowsTheExitAdWhoseClosingQuits()
	{
		using (Game game = new Game()) {
			game.Start();
			string screen = Game.Printed(false, () => game.Do("key escape"));
			Assert.Contains("[interstitial ad interstitial-unit shown and closed]", screen);
			Assert.True(Engine.QuitRequested);
			game.Start();
			AdHandler ads = game.player.scene.ads;
			ads.InstantiateAdmobFields();
			// Calls NextLevel for levels 1, 2 and on until one call prints something, meaning an
			// ad came between levels; after that, the back key quits without the exit ad.
			for (int level = 1; Game.Printed(false, () => ads.NextLevel(level)).Length == 0; level++) {
			}
			Assert.DoesNotContain("[interstitial", Game.Printed(false, () => game.Do("key escape")));
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void QuittingKeepsLeftOffFromTheMenuAndSavesALossMidLevel()
	{
		using (Game game = new Game()) {
			game.Saved("MaxUnlocked", 5, "LeftOff", 5);
			game.Start();
			Engine.Quit();
			Engine.Reset();
			// Quitting from the menu leaves LeftOff at 5, while quitting inside level 6, which
			// Play opened with LeftOff 5, writes 0.
			Assert.Equal(5, PlayerPrefs.GetInt("LeftOff"));
			game.Play(6);
			Engine.Quit();
			Engine.Reset();
			Assert.Equal(0, PlayerPrefs.GetInt("LeftOff"));
		}
	}

	[Fact]
	public void ReturningToTheMenuShowsTheExitAdAtMostOnce()
	{
		using (Game game = new Game()) {
			game.Start();
			string screen = Game.Printed(false, () => {
				// Twenty returns to the menu, each followed by rearming the interstitial, must
				// still print exactly one interstitial line.
				for (int i = 0; i < 20; i++) {
					game.Controller.ReturnMainMenu();
					game.player.scene.ads.RearmInterstitial();
				}
			});
			Assert.Single(screen.Split('\n'), line => line.StartsWith("[interstitial"));
		}
	}

	[Fact]
	public void TheFacebookButtonOpensThePage()
	{
		using (Game game = new Game()) {
			game.Start();
			Assert.Contains("[the browser opens https://www.facebook.com/", Game.Printed(false, () => game.Do("click Facebook")));
		}
	}

	[Fact]
	public void BordersFitAWideScreenAndHideOnANarrowOne()
	{
		using (Game game = new Game()) {
			// SetResolution takes effect when the scene loads, so each Start uses the size set
			// just before it. The 16:9 and 16:10 screens get side borders of different widths,
			// while 4:3 gets camera size 17 and no borders.
			Screen.SetResolution(1280, 720, true);
			Assert.Contains("camera size 15, borders: Left Border 83, Right Border 78", game.Start());
			Screen.SetResolution(1280, 800, true);
			Assert.Contains("borders: Left Border 38.7, Right Border 37.4", game.Start());
			Screen.SetResolution(1024, 768, true);
			Assert.Contains("camera size 17, borders: hidden", game.Start());
		}
	}

	[Fact]
	public void TheLaunchVersionSendsItsEvents()
	{
		using (Game game = new Game()) {
			// Debug.Log writes to stderr, so Printed(true) gathers the analytics lines of a whole
			// run. The run covers a menu video, level 1 paused and cleared by HitAll, level 2 lost
			// by three dropped balls, and then declining the offer and giving up before pressing
			// the back key.
			string log = Game.Printed(true, () => {
				game.Start(true);
				game.Do("click Gem Video", "click Collect", "click World No. 1", "click Level 1", "wait 1", "click Pause", "click Continue");
				game.HitAll();
				game.Do("click Next", "wait 2");
				game.LoseBalls(3);
				game.Do("click No Thanks", "click Give Up", "touch 100", "key escape");
			});
			Assert.Contains("[analytics] session started", log);
			Assert.Contains("category=Rewarded Video action=From Menu Gem Button", log);
			Assert.Contains("category=Rewarded Video action=Button Pressed", log);
			Assert.Contains("category=Rewarded Video action=Finished Video", log);
			Assert.Contains("category=Pause action=Game Paused", log);
			Assert.Contains("category=Level Finish action=Success label=Level 1 Success", log);
			Assert.Contains("category=Level Finish action=GameOver label=Level 2 Gameover", log);
			Assert.Contains("category=Interstitial Static action=Shown", log);
		}
	}
}
