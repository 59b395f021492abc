using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : Player
{
	[Fact]
	public void M1_FirstLaunchShowsTheTitleThenWelcomesOnTheMainMenu()
	{
		Start();
		game.Wait(3);
		game.Tap("Title");
		game.Wait(2);
		Assert.Contains("MessageTitle: Welcome", game.Show());
		Assert.Equal(new[] { 1, 1, 5, 5, 1, 1, 0 }, new[] { "FirstPlay", "ResetStats280915", "SoundLevel", "MusicLevel", "Head0Unlocked", "Blade0Unlocked", "BladeCount" }.Select(Int));

		// A second run keeps the stored keys and has no welcome to show.
		PlayerPrefs.SetInt("SoundLevel", 3);
		PlayerPrefs.Save();
		Start();
		game.Wait(3);
		game.Tap("Title");
		game.Wait(2);
		Assert.DoesNotContain("MessageTitle: Welcome", game.Show());
		Assert.Equal(3, Int("SoundLevel"));
	}
}
