/*
 * Drives the main menu scene end to end as a player would: each test taps named objects through a
 * GameHost, waits, and then checks stored PlayerPrefs keys, lines the host shows, scene loads
 * written to the shared log, or component fields. The Player base gives each test its own fresh
 * prefs file. StartWith seeds keys before launch as if from an earlier session. OnMainMenu gets
 * past the title and welcome, then overwrites gold and jade. Calling Start again mid-test reuses
 * that same file, which is how tests check what survives a relaunch. Dispose resets the payment,
 * ad and friend stubs and fails on any engine error.
 */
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
		Assert.True(Showing("MessageTitle: Welcome"));
		// Select(Int) reads the keys in order and compares them by position: a first launch writes
		// FirstPlay 1, ResetStats280915 1, SoundLevel 5, MusicLevel 5, Head0Unlocked 1,
		// Blade0Unlocked 1 and BladeCount 0.
		Assert.Equal(new[] { 1, 1, 5, 5, 1, 1, 0 }, new[] { "FirstPlay", "ResetStats280915", "SoundLevel", "MusicLevel", "Head0Unlocked", "Blade0Unlocked", "BladeCount" }.Select(Int));

		// A second run keeps the stored keys and has no welcome to show.
		PlayerPrefs.SetInt("SoundLevel", 3);
		// Saved so the new host built by Start reads 3 from the shared prefs file.
		PlayerPrefs.Save();
		Start();
		game.Wait(3);
		game.Tap("Title");
		game.Wait(2);
		Assert.False(Showing("MessageTitle: Welcome"));
		Assert.Equal(3, Int("SoundLevel"));
	}

	[Fact]
	public void M2_BackFromALevelOpensThatLevelsScreen()
	{
		StartWith("MainMenu", ("ReturnFromLevel", 1), ("LastLevel", "Level2"));
		game.Wait(1);
		Assert.True(Showing("LevelTitle: Winter Campaign"));
		// Both return keys are cleared on arrival, so a later launch does not reopen the level
		// screen.
		Assert.Equal(0, Int("ReturnFromLevel"));
		Assert.Equal("", PlayerPrefs.GetString("LastLevel"));
	}

	[Fact]
	public void M3_EnergyRefillsByWholePeriodsSinceTheLastFill()
	{
		// Worked case: 3*600+100 = 1900 seconds ago. Three whole 600-second periods add 3 to an
		// empty count.
		StartWith("MainMenu", ("LastEnergyFill", Now - 3 * 600 - 100), ("EnergyCount", 0));
		game.Wait(2);
		Assert.Equal(3, Int("EnergyCount"));
		// The fill time moves to about now rather than to Now-100, so the leftover 100 seconds are
		// not carried over.
		Assert.True(Int("LastEnergyFill") >= Now - 5);
		// Skip(1) leaves out the first dial. No later dial stays lit after the refill.
		Assert.Equal(0, Script<Clock>("Clock").clockDials.Skip(1).Count(d => d.enabled));
	}

	[Fact]
	public void M4_TheMapOpensEachLevelsScreen()
	{
		OnMainMenu();
		Taps("Campaign", "Level1");
		Assert.True(Showing("LevelTitle: Summer Assault"));
		Assert.True(Showing("LevelTopScore: Top Score: 0"));
		Assert.True(Showing("ContinueButtonText: Continue"));
		// LevelBack returns to the map, where another level's button can be tapped.
		Taps("LevelBack", "Duel2");
		Assert.True(Showing("LevelTitle: Revenge Duel!"));
		Taps("LevelBack", "MapBack", "TutorialMain");
		// The tutorial's screen labels the button Start, where Level1's reads Continue.
		Assert.True(Showing("ContinueButtonText: Start"));
	}

	[Fact]
	public void M5_DragPinchAndArrowKeysMoveTheMapCamera()
	{
		OnMainMenu();
		Taps("Campaign");
		var cam = Script<MenuCamera>("MainMenu");
		Vector3 before = cam.currentTarget.camPos;
		game.Drag(200, 0);
		// A drag of 200 to the right moves the camera target left by more than 10 units, against
		// the drag.
		Assert.True(cam.currentTarget.camPos.x < before.x - 10);
		game.Key("UpArrow");
		Assert.Equal(8, cam.currentHeightValue);
		game.Pinch(-150);
		// A negative pinch raises the height above 9.
		Assert.True(cam.currentHeightValue > 9);
		for (int i = 0; i < 10; i++) game.Key("DownArrow");
		// Ten presses from above 9 end exactly at 3, so the height stops there instead of
		// following every press.
		Assert.Equal(3, cam.currentHeightValue);
	}

	[Fact]
	public void M6_PerksCostGoldAndLeavingRefundsThemOnce()
	{
		OnMainMenu(gold: 1000);
		Taps("Campaign", "Level1");
		game.Wait(1);
		Taps("LevelContinueButton", "SupportRonin", "PerksBuy");
		// The Ronin perk costs 250: 1000 becomes 750.
		Assert.Equal(750, Float("TotalGold"));
		Assert.Equal(1, Int("HasRonin"));
		Taps("PerksBack");
		// Leaving the perks screen gives the gold back and clears HasRonin.
		Assert.Equal(1000, Float("TotalGold"));
		Assert.Equal(0, Int("HasRonin"));
		Taps("LevelContinueButton", "PerksBack");
		// A second visit left without buying keeps 1000, so the refund is not paid again.
		Assert.Equal(1000, Float("TotalGold"));
	}

	[Fact]
	public void M7_PlayStartsTheBattleForOneEnergy()
	{
		OnMainMenu();
		Taps("Campaign", "Level3");
		game.Wait(1);
		Taps("LevelContinueButton", "PlayLevelButton");
		// Starting from a fresh prefs file, one play leaves 9 energy.
		Assert.Equal(9, Int("EnergyCount"));
		// The host writes a "scene <name>" line to the log when a scene loads.
		Assert.Contains("scene Level3", log);
	}

	[Fact]
	public void M8_DuelCostsEnergyTutorialIsFreeAndNoEnergyOpensTheShop()
	{
		StartWith("MainMenu", ("ReturnFromLevel", 1), ("LastLevel", "Duel1"), ("EnergyCount", 3), ("LastEnergyFill", Now));
		game.Wait(2);
		// Back from a level the first tap only caches an ad.
		Taps("LevelContinueButton");
		Assert.DoesNotContain("scene Duel1", log);
		Taps("LevelContinueButton");
		// The second tap starts the duel and takes one energy: 3 becomes 2.
		Assert.Equal(2, Int("EnergyCount"));
		Assert.Contains("scene Duel1", log);

		StartWith("MainMenu", ("ReturnFromLevel", 1), ("LastLevel", "Tutorial"), ("EnergyCount", 2), ("LastEnergyFill", Now));
		game.Wait(2);
		Taps("LevelContinueButton", "LevelContinueButton");
		Assert.Contains("scene Tutorial", log);
		// Two taps start the tutorial and still leave 2 energy.
		Assert.Equal(2, Int("EnergyCount"));

		StartWith("MainMenu", ("ReturnFromLevel", 1), ("LastLevel", "Duel3"), ("EnergyCount", 0), ("LastEnergyFill", Now));
		game.Wait(2);
		// With no energy, the same button opens the energy shop instead of a scene.
		Taps("LevelContinueButton");
		Assert.True(GameHost.Find("PurchaseEnergy1"));
	}

	[Fact]
	public void M9_EnergyForJadeAndOneFreeEnergyAnHour()
	{
		OnMainMenu(jade: 3);
		PlayerPrefs.SetInt("EnergyCount", 5);
		// The stored key and the Clock component's field are both set to 5, so the purchase starts
		// from 5 whichever one it reads.
		Script<Clock>("Clock").energyCount = 5;
		Taps("DisplayEnergy", "PurchaseEnergy3");
		// The third pack turns 3 jade into 5 energy: 5 becomes 10, and jade becomes 0.
		Assert.Equal(10, Int("EnergyCount"));
		Assert.Equal(0, Float("TotalJade"));
		Taps("FreeEnergyButton");
		// The free claim adds one even above 10.
		Assert.Equal(11, Int("EnergyCount"));
		Taps("DisplayEnergy");
		// Reopening the shop within the hour shows the free button with its collider off, so it
		// cannot be claimed again.
		Assert.False(GameHost.Find("FreeEnergyButton").GetComponent<BoxCollider>().enabled);
		Taps("PurchaseBackEnergy");
		Assert.True(GameHost.Find("Campaign"));
	}

	[Fact]
	public void M10_JadePacksAreRefusedUnpaidAndCreditedWhenPaid()
	{
		OnMainMenu();
		Taps("DisplayJade", "PurchaseJade1");
		Assert.Equal(0, Float("TotalJade"));
		var button = GameHost.Find("PurchaseJade1");
		Assert.True(button.GetComponent<BoxCollider>().enabled);
		// Without payment, the pack credits nothing and its button stays enabled and white.
		Assert.Equal(Color.white, button.GetComponent<SpriteRenderer>().color);

		// From here purchases are paid; Dispose switches this back off after the test.
		OnePF.OpenIAB.SetPayingForTests(true);
		Taps("PurchaseJade1", "PurchaseJade2", "PurchaseJade3");
		// The three paid packs together credit 70 jade.
		Assert.Equal(70, Float("TotalJade"));
		Assert.True(button.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void M11_GoldForJadeAndFreeGoldByAdOrInviteOnceAnHour()
	{
		OnMainMenu(jade: 1);
		Taps("DisplayGold", "PurchaseGold1");
		// One jade buys 100 gold.
		Assert.Equal(100, Float("TotalGold"));
		Taps("FreeGoldButton", "FreeGoldButtonAd");
		// The ad reward adds another 100.
		Assert.Equal(200, Float("TotalGold"));
		Taps("DisplayGold");
		Assert.False(GameHost.Find("FreeGoldButton").GetComponent<BoxCollider>().enabled);

		OnMainMenu();
		SPFacebook.friends.AddRange(new[] { "ann", "bob", "cy" });
		Taps("DisplayGold", "FreeGoldButton", "FreeGoldButtonInvite");
		// An invite to the three stub friends pays 75 and sets Achievement13Level3.
		Assert.Equal(75, Float("TotalGold"));
		Assert.Equal(1, Int("Achievement13Level3"));

		// An invite sent to nobody is cancelled and pays nothing.
		OnMainMenu();
		SPFacebook.friends.Clear();
		Taps("DisplayGold", "FreeGoldButton", "FreeGoldButtonInvite");
		Assert.Equal(0, Float("TotalGold"));
	}

	[Fact]
	public void M12_ArmoryBrowsesAndEquipsUnlockedItems()
	{
		OnMainMenu();
		// Set before the armory opens, so the third blade shows as unlocked.
		PlayerPrefs.SetInt("Blade2Unlocked", 1);
		Taps("Armory");
		Assert.True(Showing("ArmoryName: NO HELMET"));
		Taps("ArmoryButtonRight");
		// The next helmet is not owned, so the main button offers ORDER.
		Assert.True(Showing("ArmoryButtonText: ORDER"));
		Taps("ArmoryBlade", "RadioArmory03");
		Assert.True(Showing("ArmoryButtonText: UNLOCKED"));
		// Equipping the blade stores BladeCount 2. Leaving then swaps the shown Blade00 for
		// Blade02.
		Assert.Equal(2, Int("BladeCount"));
		Taps("ArmoryBack");
		Assert.True(GameHost.Find("Blade02"));
		Assert.False(GameHost.Find("Blade00"));
	}

	[Fact]
	public void M13_AnOrderTakesGoldAndUnlocksWhenBuiltOrSkippedForJade()
	{
		OnMainMenu(gold: 600, jade: 5);
		Taps("Armory", "ArmoryButtonRight", "ArmoryOrderButton");
		// The order takes 500 gold: 600 becomes 100. It shows a countdown and leaves the helmet
		// locked.
		Assert.Equal(100, Float("TotalGold"));
		Assert.Contains(game.Show(), l => l.StartsWith("ArmoryPrice: BUILT IN:"));
		Assert.Equal(0, Int("Head1Unlocked"));

		// Restarted once the build time has passed.
		PlayerPrefs.SetInt("Head1OrderTime", Now - 301);
		PlayerPrefs.Save();
		Start();
		game.Wait(3);
		game.Tap("Title");
		game.Wait(6);
		Taps("Armory", "ArmoryButtonRight");
		Assert.Equal(1, Int("Head1Unlocked"));
		Assert.Equal(1, Int("HeadCount"));

		OnMainMenu(gold: 2000, jade: 5);
		// The second tap on the order button finishes the build for jade, which unlocks the blade
		// at once.
		Taps("Armory", "ArmoryBlade", "RadioArmory03", "ArmoryOrderButton", "ArmoryOrderButton");
		Assert.Equal(1, Int("Blade2Unlocked"));
		Assert.True(Float("TotalJade") < 5);

		// Offline, an order is offered for gold and jade at once; short of jade, the popup goes
		// back to the armory.
		OnMainMenu(gold: 2000);
		// Points the Clock at a port where nothing answers. The wait lets its time request fail,
		// leaving it offline.
		Script<Clock>("Clock").timeServerURL = "http://127.0.0.1:1/time.php";
		game.Wait(2);
		Taps("Armory", "ArmoryButtonRight", "ArmoryOrderButton", "OnlineGetButton");
		Assert.Equal(2000, Float("TotalGold"));
		// With no jade, the combined offer charges nothing and returns to the armory's order
		// button.
		Assert.True(GameHost.Find("ArmoryOrderButton"));
	}

	[Fact]
	public void M14_StableOrdersHorses()
	{
		OnMainMenu(gold: 1500);
		Taps("Stable", "StableButtonRight");
		Assert.True(Showing("StableName: PALOMINO"));
		Taps("StableOrderButton");
		Assert.Equal(1, Int("Horse1Ordered"));
		// The palomino costs 1000: 1500 becomes 500. It is marked ordered, and after the relaunch
		// the stable counts it.
		Assert.Equal(500, Float("TotalGold"));
		PlayerPrefs.SetInt("Horse1OrderTime", Now - 301);
		PlayerPrefs.Save();
		Start();
		game.Wait(3);
		game.Tap("Title");
		game.Wait(6);
		Taps("Stable", "StableButtonRight");
		Assert.Equal(1, Int("HorseCount"));
	}

	[Fact]
	public void M15_ProgressPagesShowRecordsAndKills()
	{
		OnMainMenu();
		PlayerPrefs.SetFloat("TopScore", 1234);
		// Stored before the progress screen opens, so its pages read these values.
		PlayerPrefs.SetFloat("TotalKillsArcher", 7);
		Taps("Progress");
		Assert.Contains(game.Show(), l => l.StartsWith("ProgProgressText: TOP SCORE: 1234"));
		Taps("ProgressButtonRight");
		Assert.Contains(game.Show(), l => l.Contains("ARCHER: 7"));
		Taps("ProgressButtonRight");
		// The third page lists achievements.
		Assert.True(GameHost.Find("Ach00"));
	}

	[Fact]
	public void M16_AchievementsShowTheirLevelAndTheBannerPaysItsReward()
	{
		OnMainMenu(gold: 1000);
		PlayerPrefs.SetInt("Achievement3Level2", 1);
		Taps("Progress", "ProgressRadio03");
		// With Achievement3Level2 set, the third child of Ach03 is active.
		Assert.True(GameHost.Find("Ach03").transform.GetChild(2).gameObject.activeSelf);
		Taps("Ach03");
		Assert.True(Showing("AchievementLocked: UNLOCKED"));
		Taps("AchievementBack", "ProgressBack");

		// Ordering the first helmet earns an achievement; its banner slides in and pays.
		Taps("Armory", "ArmoryButtonRight", "ArmoryOrderButton");
		var banner = Script<GUIPositioner>("AchievementBanner");
		game.Wait(1);
		Assert.True(banner.offset < 0);
		Assert.True(Showing("AchievementName: Protect Your Head - Bronze"));
		game.Wait(5);
		Assert.Equal(1, Float("TotalJade"));
		// The banner sits below offset 0 while shown. Five seconds later it has paid 1 jade and
		// moved out to at least 1.5.
		Assert.True(banner.offset >= 1.5f);
	}

	[Fact]
	public void M17_ScreenshotsArePostedAndTheLeaderboardShown()
	{
		OnMainMenu();
		// Each share button and the leaderboard write a log line, checked below.
		Taps("Progress", "ProgressTw", "ProgressIn", "ProgressFB", "ShowLeaderboard");
		Assert.Contains("Twitter share: ", log);
		Assert.Contains("Posting Successful", log);
		Assert.Contains("SCREENSHOT complete", log);
		Assert.Contains(log, l => l.StartsWith("Leaderboard shown"));
	}

	[Fact]
	public void M18_SoundAndMusicLevelsAreSavedAndFollowed()
	{
		OnMainMenu();
		Taps("Settings", "SoundBar03", "Music_VolBar05");
		Assert.Equal(3, Int("SoundLevel"));
		Assert.Equal(5, Int("MusicLevel"));
		// Sound bar 3 stores level 3 and sets the effects volume to 0.3, compared to three
		// decimals.
		Assert.Equal(0.3f, Script<AudioSource>("SoundFX").volume, 3);
		Taps("SettingsSound");
		Assert.Equal(0, Int("SoundLevel"));
		Taps("SettingsSound");
		// The switch turns sound off, and a second press restores the earlier 5.
		Assert.Equal(5, Int("SoundLevel"));
		// A level set by a bar is what the switch turns off.
		Taps("SettingsSound", "SoundBar03", "SettingsSound");
		Assert.Equal(0, Int("SoundLevel"));
		Taps("SoundBar03");
		Taps("SettingsBack");
		Assert.Equal(0.3f, Script<AudioSource>("SoundFX").volume, 3);
		// After leaving settings, the volumes are the stored levels over ten: sound 0.3 and music
		// 0.5.
		Assert.Equal(0.5f, Script<AudioSource>("Music").volume, 3);
	}

	[Fact]
	public void M19_ResetClearsProgressAndDisablesTheButton()
	{
		OnMainMenu(gold: 500, jade: 5);
		PlayerPrefs.SetInt("Head2Unlocked", 1);
		PlayerPrefs.SetInt("Achievement1Level1", 1);
		Taps("Settings", "SettingsResetButton");
		Assert.Equal(new[] { 0f, 0f }, new[] { Float("TotalGold"), Float("TotalJade") });
		Assert.Equal(new[] { 0, 0 }, new[] { Int("Head2Unlocked"), Int("Achievement1Level1") });
		// Reset zeroes the currencies, unlocks and achievement levels, then turns off its own
		// button's collider.
		Assert.False(GameHost.Find("SettingsResetButton").GetComponent<BoxCollider>().enabled);
	}
}
