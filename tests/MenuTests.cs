using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartSavesTheDefaultsAndARestartKeepsThem()
	{
		using (Game game = new Game()) {
			string menu = game.Start();
			Assert.Contains("Panels: MainMenu, Worlds", menu);
			Assert.Contains("GemCount:  x 10", menu);
			Assert.Contains("Music: On", menu);
			Assert.Contains("Sound: On", menu);
			Engine.Quit();
			Engine.Reset();
			Assert.Equal(10, PlayerPrefs.GetInt("Gem"));
			Assert.Equal(1, PlayerPrefs.GetInt("MaxUnlocked"));
			Assert.Equal(0, PlayerPrefs.GetInt("LeftOff"));
			Assert.Equal(1, PlayerPrefs.GetInt("Music"));
			Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
			PlayerPrefs.SetInt("Gem", 4);
			PlayerPrefs.Save();
			Engine.Reset();
			Assert.Contains("GemCount:  x 4", game.Start());
		}
	}
}
