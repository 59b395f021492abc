/*
 * Plays the game's levels, duels and tutorial through the inherited player helpers: it steers by
 * setting the phone tilt, swipes, drags and taps named buttons, then checks script fields, stored
 * keys and the lines the screen shows. Most tests begin with Battle, which starts a level with the
 * given stored keys, keeps the player and game status scripts in pm and gs, and lets two frames
 * pass. Until and the helpers built on it advance the game one frame at a time, counting sixty
 * frames to a second, and poll a condition instead of waiting for an event. Several tests start a
 * second level partway through, and after that pm and gs refer to the new scene's scripts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Player
{
	PlayerMovement pm;
	GameStatus gs;

	/// <summary>
	/// StopDeathWarning goes first and the caller's keys follow it, so the paused death-warning
	/// screen of early runs never blocks play. pm and gs are looked up again on every call because
	/// each start brings a new scene, and the old scripts would be stale.
	/// </summary>
	void Battle(string level, params (string, object)[] keys)
	{
		StartWith(level, new[] { ("StopDeathWarning", (object)1) }.Concat(keys).ToArray());
		pm = Script<PlayerMovement>("Player");
		gs = Script<GameStatus>("gameController");
		game.Frames(2);
	}

	/// <summary>
	/// Checks done before each of seconds * 60 frames and once more after the last, so a condition
	/// met on the final frame still counts; 0.5 seconds gives 30 frames and 31 checks. It returns
	/// false instead of throwing, so callers that need success wrap it in Assert.True, and callers
	/// that only want time to pass give a predicate that is always false.
	/// </summary>
	bool Until(Func<bool> done, float seconds)
	{
		for (int f = 0; f < seconds * 60; f++) { if (done()) return true; game.Frames(1); }
		return done();
	}

	// A live enemy in the player's lane, between near and far ahead.
	EnemyMovement Ahead(float near, float far)
	{
		// The lane is within one unit sideways, and near and far are exclusive bounds on the z
		// gap, so an enemy level with or behind the player is skipped. The first match in object
		// order is returned, which is not always the nearest, and null is returned when none
		// qualifies.
		return Engine.Objects.Select(g => g.GetComponent<EnemyMovement>()).FirstOrDefault(e => e && e.gameObject.activeInHierarchy && !e.isDead &&
			Math.Abs(e.transform.position.x - pm.transform.position.x) < 1 && e.transform.position.z - pm.transform.position.z is float dz && dz > near && dz < far);
	}

	// Tilts the phone toward x, or past a tree that stands in the way just ahead, as a player steers.
	void SteerTo(float x)
	{
		Vector3 p = pm.transform.position;
		// A tree counts when it is within 2 units sideways and from 1 behind to 6 ahead. The
		// player then tilts fully away from its side, and a player level with the tree tilts
		// right. Otherwise the tilt is the gap to x clamped to -1..1, so a gap of 0.3 tilts 0.3
		// and a gap of 4 tilts 1.
		GameObject tree = Engine.Objects.FirstOrDefault(g => g.name == "Tree" && g.activeInHierarchy && Math.Abs(g.transform.position.x - p.x) < 2 &&
			g.transform.position.z - p.z is float dz && dz > -1 && dz < 6);
		Input.acceleration = new Vector3(tree ? (p.x < tree.transform.position.x ? -1 : 1) : Mathf.Clamp(x - p.x, -1, 1), 0, 0);
	}

	// Makes the gesture as an enemy comes within reach, until it kills one.
	void KillWith(Action gesture, float near = 1.5f, float far = 3.5f)
	{
		// The kill count is read after the one-second wait, so kills in that second are not
		// counted. Each gesture is followed by half a second, and the loop gives up after sixty
		// seconds. Gestures that reach farther, such as the bow, widen the near and far range.
		game.Wait(1);
		int kills = gs.numOfKills;
		Assert.True(Until(() => { if (Ahead(near, far)) { gesture(); game.Wait(0.5f); } return gs.numOfKills > kills; }, 60));
	}

	[Fact]
	public void L1_TheLevelStartsWithTheStoredEquipmentAndPerks()
	{
		StartWith("Level1", ("HasRonin", 1), ("ExtraArmor", 50f), ("StartDistance", 40f), ("GoldMultiplier", 0.5f), ("ArmorCount", 1), ("HeadCount", 1));
		game.Frames(2);
		pm = Script<PlayerMovement>("Player");
		// Top health is expected as 100 + 100 + 30 + 50, the last matching ExtraArmor. The one-run
		// keys must be back at zero once the level has used them, and a stored multiplier of 0.5
		// must show as 1.5 in play.
		Assert.Equal(100 + 100 + 30 + 50, pm.topHealth);
		Assert.True(pm.transform.position.z >= 40);
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { "GoldMultiplier", "ExtraArmor", "StartDistance" }.Select(Float));
		Assert.Equal(1.5f, Script<GameStatus>("gameController").currentGoldMultiplier);

		// Early runs open on the death warning, paused; ticked, it is not shown again.
		Assert.True(GameHost.Find("DeathWarningText"));
		game.Wait(1);
		Assert.Equal(0, Time.timeScale);
		Taps("GUINewDeath_Checkbox", "GUINewDeath_Continue");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, Int("StopDeathWarning"));
		Assert.True(GameHost.Find("RoninButton").GetComponent<BoxCollider>().enabled);
		Assert.False(GameHost.Find("ArmyButton").GetComponent<BoxCollider>().enabled);
		// Start takes no keys, so this restart checks that the tick saved in StopDeathWarning
		// alone keeps the warning away.
		Start("Level1");
		game.Wait(1);
		Assert.False(GameHost.Find("DeathWarningText"));
	}

	[Fact]
	public void G1_TheRunCoversDistanceScoresAndCallsTheNextWave()
	{
		// The very large ExtraArmor raises health so far that the run does not end in death during
		// the test. A tilt of 0.5 held for two seconds must carry the player more than 2 units
		// right.
		Battle("Level1", ("ExtraArmor", 100000f));
		game.Command("tilt 0.5");
		game.Wait(2);
		Assert.True(pm.transform.position.x > 2);
		game.Command("tilt 0");
		// Passing 90 units must reach wave 2 and score at least 900, which is ten for each of
		// those units. A second later the score line must be non-zero and the wave announcement
		// and leave button shown.
		Assert.True(Until(() => gs.distanceTraveled > 90, 60));
		Assert.Equal(2, gs.currentWave);
		Assert.True(gs.totalScore >= 900);
		game.Wait(1);
		Assert.Contains(game.Show(), l => l.StartsWith("ScoreDisplay: Score: ") && l != "ScoreDisplay: Score: 0");
		Assert.Equal("Wave 2", GameHost.Find("Announcement").GetComponent<TextMesh>().text);
		Assert.True(GameHost.Find("WaveLeave"));
	}

	[Fact]
	public void G2_SwipesAndTheCircleKillAndCountTheirMoves()
	{
		Battle("Level1", ("ExtraArmor", 100000f));
		// Dragging the sheath button up draws the sword, as G4 checks. Each KillWith needs one
		// kill for its swipe, and the failure message prints all five move counters.
		game.Drag(0, 200, "SheathButton");
		KillWith(() => game.Swipe("left"));
		KillWith(() => game.Swipe("up"));
		KillWith(() => game.Swipe("downup"), 4, 8);
		Assert.True(gs.swingRight > 0 && gs.thrustMid > 0 && gs.uppercut > 0, $"{gs.swingRight} {gs.thrustMid} {gs.uppercut} {gs.swingHigh} {gs.swingLeft}");
		// Every kill must fall into one of the three enemy kinds counted, and the active blood
		// splatters must match the kills, capped at seven.
		Assert.Equal(gs.numOfKills, gs.killedAshigaru + gs.killedAshigaru2 + gs.killedSamurai);
		// Each kill splatters the next of the camera's blood splatters.
		Assert.Equal(Math.Min(7, gs.numOfKills), Engine.Objects.Count(g => g.name.StartsWith("BloodSplatter") && g.activeSelf));

		// The circle must be counted as the one special move and must turn the head camera.
		KillWith(() => game.Circle(), 1, 3);
		Assert.Equal(1, gs.special);
		Assert.True(Camera.main.GetComponent<HeadCamera>().specialRotation > 0);
	}

	[Fact]
	public void G3_ADefenceUpBlocksABlowAndSideDefencesDodge()
	{
		Battle("Level1", ("ExtraArmor", 100000f));
		game.Drag(0, 200, "SheathButton");
		game.Wait(1);
		// Defending left must move the player more than 1.5 units left within half a second. Then
		// defence up is made whenever an enemy within 3 units ahead is not in its cautious walk,
		// until a block is counted.
		game.Defend("left");
		game.Wait(0.5f);
		Assert.True(pm.transform.position.x < -1.5f);
		Assert.True(Until(() =>
		{
			EnemyMovement e = Ahead(0, 3);
			if (e && e.enemyAnimator.CurrentState != "2H_Cautious_walk") game.Defend("up");
			return gs.currentBlocks > 0;
		}, 60));
	}

	[Fact]
	public void G4_TheSwordIsDrawnUpAndSheathedDown()
	{
		Battle("Level1");
		game.Drag(0, 200, "SheathButton");
		game.Wait(1);
		// Once drawn, the sword must show in the combat run, the hasWeapon flag and the down-arrow
		// guide. A downward drag then sheathes it and returns to the plain run at a speed above 5.
		Assert.Equal("2H_combat_run", pm.mainAnimator.CurrentState);
		Assert.True(pm.mainAnimator.GetBool("hasWeapon"));
		Assert.True(GameHost.Find("guiDownArrowSword"));
		game.Drag(0, -200, "SheathButton");
		game.Wait(1.5f);
		Assert.Equal("M_run", pm.mainAnimator.CurrentState);
		Assert.True(pm.swordSheathed);
		Assert.True(pm.runningSpeed > 5);
	}

	[Fact]
	public void G5_TheBowIsDrawnChargedAndShootsAnArrowThatKills()
	{
		Battle("Level1", ("ExtraArmor", 100000f));
		// The bow is drawn with the same upward drag on its own button. A downward drag with no
		// button named then shoots, and the kill must be an arrow kill from 4 to 9 units ahead.
		game.Drag(0, 200, "BowButton");
		game.Wait(1);
		Assert.Equal("Archer_run", pm.mainAnimator.CurrentState);
		KillWith(() => game.Drag(0, -200), 4, 9);
		Assert.True(pm.numberOfArrows < 5);
		Assert.Equal(1, gs.arrowKills);
		// The arrows left must be fewer than five, and exactly that many arrow icons must stay
		// active.
		Assert.Equal(pm.numberOfArrows, gs.guiArrowCount.Count(a => a.gameObject.activeSelf));
		// Charging the bow slows time, which the slow-time overlay shows in its tint.
		game.Drag(0, -200);
		GUITexture tint = GameHost.Find("ScreenOverlaySlowTime").GetComponent<GUITexture>();
		Assert.True(Until(() => tint.color.a > 0.3f, 1));
		// Only the alpha may vary, because the tint's colour is fixed at 125, 110 and 80 out of
		// 255.
		Assert.Equal(new Color(125 / 255f, 110 / 255f, 80 / 255f, tint.color.a), tint.color);
	}

	[Fact]
	public void G6_SupportsFightForThePlayerOnce()
	{
		// Every support is bought through its stored key, and the player is held in the middle
		// lane while the ronin fights.
		Battle("Level1", ("ExtraArmor", 100000f), ("HasRonin", 1), ("HasArrows", 1), ("HasArmy", 1));
		Taps("RoninButton");
		RoninMovement ronin = Script<RoninMovement>("Ronin");
		// The ronin fights until its tenth kill, then runs on slowing down, falls behind and leaves.
		Assert.True(Until(() => { SteerTo(0); return ronin.roundKills >= 10; }, 150));
		float z = ronin.transform.position.z;
		Until(() => { SteerTo(0); return false; }, 1);
		// Over one second after the tenth kill, the ronin must still gain more than a unit before
		// it falls behind.
		Assert.True(ronin.transform.position.z > z + 1);
		Assert.True(Until(() => { SteerTo(0); return !ronin.gameObject.activeSelf; }, 20));
		int kills = gs.numOfKills;
		Taps("ArrowsButton", "ArmyButton");
		// Tapping arrows and army must put six RoninArmy objects in the scene and clear all three
		// keys. Ten seconds later they must have added at least three kills, and the army button
		// stays off.
		Assert.Equal(6, Engine.Objects.Count(g => g.name == "RoninArmy"));
		Assert.Equal(new[] { 0, 0, 0 }, new[] { "HasRonin", "HasArrows", "HasArmy" }.Select(Int));
		game.Wait(10);
		Assert.True(gs.numOfKills > kills + 2);
		Assert.False(GameHost.Find("ArmyButton").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void G7_PickupsHealAndEnrageAndRageTurnsTheThrust()
	{
		Battle("Level1", ("ExtraArmor", 1000f));
		Transform health = GameHost.Find("HealthPack").transform, rage = GameHost.Find("RagePack").transform;
		// With 1000 ExtraArmor the player survives losing more than 20 health, which leaves room
		// for the health pack to heal.
		Assert.True(Until(() => pm.playersHealth < pm.topHealth - 20, 60));
		// The aim follows the pack's current x each frame and swerves round trees, for up to sixty
		// seconds.
		bool Steer(Transform to, Func<bool> done) => Until(() => { SteerTo(to.position.x); return done(); }, 60);
		Assert.True(Steer(health, () => pm.playersHealth == pm.topHealth));
		Assert.True(Steer(rage, () => pm.rageTimer > 90));
		game.Wait(1);
		Assert.True(GameHost.Find("ScreenOverlayRage").GetComponent<GUITexture>().color.a > 0.1f);
		// SteerTo leaves its last tilt in Input.acceleration, so the tilt is cleared before
		// fighting.
		Input.acceleration = Vector3.zero;
		game.Drag(0, 200, "SheathButton");
		// With rage on, an upward swipe kill must count as one power thrust and one rage kill.
		KillWith(() => game.Swipe("up"));
		Assert.Equal(1, gs.powerThrust);
		Assert.Equal(1, gs.currentRageKills);
	}

	[Fact]
	public void G8_TheHorseCarriesTheRiderUntilBlowsKillIt()
	{
		Battle("Level1", ("HorseCount", 1));
		HorseMovement horse = Script<HorseMovement>("Horse");
		// With a horse, the player's transform starts parented to the horse's. No ExtraArmor is
		// given, so enemies can kill the horse within two minutes, while left swipes at enemies 2
		// to 5 ahead must count a spear blow.
		Assert.Equal(horse.transform, pm.transform.parent);
		Assert.True(Until(() => { if (Ahead(2, 5)) game.Swipe("left"); return gs.spearLeft > 0; }, 60));
		Assert.True(Until(() => horse.isDead, 120));
		game.Wait(1);
		// After the horse dies, the player must be unparented, without a horse, and in the armed
		// combat run.
		Assert.Null(pm.transform.parent);
		Assert.False(pm.hasHorse);
		Assert.False(pm.swordSheathed);
		Assert.Equal("2H_combat_run", pm.mainAnimator.CurrentState);
	}

	[Fact]
	public void G9_EnemiesComeAtThePassivePlayerAndKillIt()
	{
		Battle("Level1");
		// With no armor and no input, the player must die within a minute, and a Hit must be
		// logged along with the death animation and the first-gold screen.
		Assert.True(Until(() => pm.isDead, 60));
		game.Wait(1);
		Assert.Contains(log, l => l == "Hit");
		Assert.Equal("Death", pm.mainAnimator.CurrentState);
		Assert.True(GameHost.Find("GUINewFirstGold_Continue"));

		// Archers come from the fourth wave; one backs away only within 6 units of the player.
		Battle("Level1", ("ExtraArmor", 100000f), ("StartDistance", 525f));
		// Archer returns the first live Archer between near and far ahead, at any sideways
		// distance. archerReverse must be off at 8 to 30 units and on within 5.
		EnemyMovement Archer(float near, float far) => Engine.Objects.Where(g => g.name == "Archer" && g.activeInHierarchy).Select(g => g.GetComponent<EnemyMovement>())
			.FirstOrDefault(e => !e.isDead && e.transform.position.z - pm.transform.position.z is float dz && dz > near && dz < far);
		Assert.True(Until(() => Archer(8, 30), 30));
		Assert.False(Archer(8, 30).enemyAnimator.GetBool("archerReverse"));
		Assert.True(Until(() => Archer(0, 5), 30));
		Assert.True(Archer(0, 5).enemyAnimator.GetBool("archerReverse"));
	}

	[Fact]
	public void L8_SceneryComesAroundAheadAndTheWeatherChanges()
	{
		Battle("Level1", ("ExtraArmor", 100000f));
		game.Wait(40);
		float z = pm.transform.position.z;
		// After 40 seconds, each Grass child must lie less than 20 units behind the player, each
		// tree less than 10 and each terrain less than 230.
		Assert.All(GameHost.Find("Grass").transform.Cast<Transform>(), t => Assert.True(t.position.z > z - 20));
		Assert.All(GameHost.Find("Trees").transform.Cast<Transform>(), t => Assert.True(t.position.z > z - 10));
		Assert.All(Engine.Objects.Where(g => g.name == "Terrain"), t => Assert.True(t.transform.position.z > z - 230));
		// Each level's weather gets up to thirty seconds: wind emission of exactly 40 in Level1, a
		// blizzard above 100 in Level2 and light above 1 in Level3.
		Assert.True(Until(() => GameHost.Find("Wind").GetComponent<ParticleSystem>().emissionRate == 40, 30));

		Battle("Level2");
		Assert.True(Until(() => GameHost.Find("Blizzard").GetComponent<ParticleSystem>().emissionRate > 100, 30));
		Battle("Level3");
		Assert.True(Until(() => GameHost.Find("Weather").GetComponent<Light>().intensity > 1, 30));
	}

	[Fact]
	public void L9_OverlaysShowDamageAndDeathAndTheCameraFollows()
	{
		Battle("Level1", ("ExtraArmor", 0f));
		GUITexture Overlay(string name) => GameHost.Find(name).GetComponent<GUITexture>();
		// With no extra armor, the damage overlay must pass 0.2 alpha two seconds after health
		// falls below 40. The death overlay must pass 0.5 three seconds after death, and the
		// camera's z must match the player's to one decimal place.
		Assert.True(Until(() => pm.playersHealth < 40, 60));
		game.Wait(2);
		Assert.True(Overlay("ScreenOverlay").color.a > 0.2f);
		Assert.True(Until(() => pm.isDead, 60));
		game.Wait(3);
		Assert.True(Overlay("ScreenOverlayDeath").color.a > 0.5f);
		Assert.Equal(pm.transform.position.z, Camera.main.transform.position.z, 1);
	}

	/// <summary>
	/// The screen is read again on every use, so each check sees it as it is at that moment.
	/// </summary>
	string[] Shown { get { return game.Show(); } }

	[Fact]
	public void L2_PauseStopsTimeAndTheEndGoesBackToTheMapWithTheRecords()
	{
		Battle("Level1", ("ExtraArmor", 1000f), ("TotalGold", 500f), ("GoldSafe", 1), ("HasArmy", 1), ("EnergyCount", 0), ("GaveExtra10Energy", 1), ("DisplayedPerks", 1), ("ResetStats280915", 1));
		Taps("ArmyButton");
		// Twenty seconds pass with the army out. While paused, the player's z must not change over
		// five seconds; the second pause button resumes and the third ends the battle.
		Until(() => { SteerTo(0); return false; }, 20);
		Taps("PauseButton");
		Assert.Contains("PauseEndTitle: Game Paused", Shown);
		float z = pm.transform.position.z;
		game.Wait(5);
		Assert.Equal(z, pm.transform.position.z);
		Taps("GUINewPauseEnd_Two");
		Until(() => { SteerTo(0); return false; }, 1);
		Assert.True(pm.transform.position.z > z);
		Taps("PauseButton", "GUINewPauseEnd_Three");
		Assert.Contains("scoresTitle: Battle Ended", Shown);
		float gold = gs.totalGold, distance = gs.distanceTraveled;
		Assert.True(gold > 0);
		Taps("GUINewScores_Red");
		// The red scores button must load MainMenu with Level1's title. The stored run must hold
		// the distance, a score that is also the top score, the earned gold added to the 500 held,
		// and the one-run keys cleared.
		Assert.Contains("scene MainMenu", log);
		Assert.True(Showing("LevelTitle: Summer Assault"));
		Assert.Equal(0, Int("ReturnFromLevel"));
		Assert.Equal(distance, Float("Level1Distance"));
		Assert.True(Float("Level1Score") > 0 && Float("TopScore") == Float("Level1Score"));
		Assert.Equal(500 + gold, Float("TotalGold"));
		Assert.Equal(new[] { 0, 0, 0 }, new[] { "HasArmy", "GoldSafe", "DisplayMessageEnergy" }.Select(Int));
	}

	[Fact]
	public void L3_WaveButtonsOpenTheWaveScreenAndThePerkShopSellsForGold()
	{
		Battle("Level1", ("ExtraArmor", 1000f), ("TotalGold", 1000f));
		// Within forty seconds the WaveLeave button must appear. Tapping it pauses on the
		// wave-conquered screen, and green opens the perk shop.
		Assert.True(Until(() => GameHost.Find("WaveLeave"), 40));
		Taps("WaveLeave");
		Assert.Contains("scoresTitle: Wave 1 Conquered", Shown);
		Assert.Equal(0, Time.timeScale);
		Taps("GUINewScores_Green");
		Assert.Contains("purchaseTitle: Prepare for the next wave!", Shown);
		// Health and arrows are full, so only rage is for sale.
		Assert.False(GameHost.Find("GUINewPurchase_Arrows").GetComponent<BoxCollider>().enabled);
		Taps("GUINewPurchase_Rage", "GUINewPurchase_Yes");
		// Rage costs 100 of the 1000 gold and sets the rage timer to 100, after which its button
		// is off. Yes then closes the shop and time runs again.
		Assert.Equal(900, Float("TotalGold"));
		Assert.Equal(100, pm.rageTimer);
		Assert.False(GameHost.Find("GUINewPurchase_Rage").GetComponent<BoxCollider>().enabled);
		Taps("GUINewPurchase_Yes");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void L4_TheCurrencyShopsWorkInsideTheLevel()
	{
		// Started twice: the first level's Facebook handlers pay nothing in the second.
		Battle("Level1");
		Battle("Level1", ("TotalJade", 1f));
		game.Wait(1);
		Taps("PauseButton", "DisplayJade", "PurchaseJade1");
		// Before SetPayingForTests(true), the first jade pack leaves the jade at 1; after it, the
		// second pack adds 15. The first gold pack then trades one jade for 100 gold.
		Assert.Equal(1, Float("TotalJade"));
		OnePF.OpenIAB.SetPayingForTests(true);
		Taps("PurchaseJade2");
		Assert.Equal(16, Float("TotalJade"));
		Taps("PurchaseBackJade", "DisplayGold", "PurchaseGold1");
		Assert.Equal(new[] { 100f, 15f }, new[] { "TotalGold", "TotalJade" }.Select(Float));
		// An invite sent to nobody is cancelled and pays nothing.
		Taps("FreeGoldButton", "FreeGoldButtonInvite");
		Assert.Equal(100, Float("TotalGold"));
		SPFacebook.friends.AddRange(new[] { "ann", "bob" });
		Taps("FreeGoldButtonAd", "FreeGoldButtonInvite");
		// With two friends listed, the ad and the invite together add 150 gold, making 250.
		Assert.Equal(250, Float("TotalGold"));
		Taps("PurchaseBackGold");
		Assert.Contains("PauseEndTitle: Game Paused", Shown);
	}

	// A kill for some gold, then no input until the enemies kill the player.
	void DieWithGold()
	{
		game.Drag(0, 200, "SheathButton");
		KillWith(() => game.Swipe("left"));
		Assert.True(Until(() => pm.isDead, 90));
		game.Wait(1);
	}

	[Fact]
	public void L5_TheFirstDeathRefundsAllTheGoldAndSafeKeepingHalf()
	{
		Battle("Level1", ("TotalGold", 100f));
		DieWithGold();
		// The first death must bank the 100 held plus all of gs.totalGold and set FirstDeath.
		Assert.Contains("FirstDeathGoldText: Since this is your first lost battle / we have restored all your / earned gold. /  / Better luck next time!", Shown);
		Taps("GUINewFirstGold_Continue");
		Assert.Equal(100 + gs.totalGold, Float("TotalGold"));
		Assert.Equal(1, Int("FirstDeath"));

		Battle("Level1", ("TotalGold", 100f), ("FirstDeath", 1), ("GoldSafe", 1));
		DieWithGold();
		// With FirstDeath and GoldSafe set, the safe's screen shows instead. It clears GoldSafe,
		// banks 100 plus gs.totalGold as that script then holds it, and ends on Game Over.
		Assert.True(GameHost.Find("GUINew50Gold_Continue"));
		Taps("GUINew50Gold_Continue");
		Assert.Equal(0, Int("GoldSafe"));
		Assert.Equal(100 + gs.totalGold, Float("TotalGold"));
		Assert.True(gs.m_GameGUI.gold50shown);
		Assert.Contains("scoresTitle: Game Over", Shown);
	}

	[Fact]
	public void L5_GameOverRestoresTheGoldForJadeOrByAdAndASkippedAdGivesNothing()
	{
		(string, object)[] dead = { ("TotalGold", 100f), ("TotalJade", 2f), ("FirstDeath", 1) };
		Battle("Level1", dead);
		DieWithGold();
		Assert.Contains(Shown, l => l.StartsWith("scoresTexts:") && l.Contains("Gold lost:"));
		// A detour through the currency shops comes back to the restore screen it left.
		Taps("GUINewScores_Green", "DisplayJade", "PurchaseBackJade", "DisplayGold", "PurchaseBackGold");
		Assert.Contains("purchaseTitle: Restore Gold", Shown);
		Taps("GUINewPurchase_Yes", "DisplayGold", "PurchaseBackGold", "DisplayJade", "PurchaseBackJade");
		Assert.Contains("purchaseTitle: Select Method", Shown);
		Taps("GUINewPurchase_Yes");
		// Yes on the method screen must restore all the earned gold for one jade.
		Assert.Equal(new[] { 100 + gs.totalGold, 1 }, new[] { "TotalGold", "TotalJade" }.Select(Float));

		Battle("Level1", dead);
		DieWithGold();
		Taps("GUINewScores_Green", "GUINewPurchase_Yes", "GUINewPurchase_No");
		// No must restore half the earned gold rounded, with no jade spent; 30 earned would give
		// 115 in all.
		Assert.Equal(new[] { 100 + Mathf.Round(gs.totalGold / 2), 2 }, new[] { "TotalGold", "TotalJade" }.Select(Float));
		Assert.Contains(Shown, l => l.StartsWith("scoresTexts:") && l.Contains("Gold restored:"));

		Battle("Level1", dead);
		DieWithGold();
		UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Skipped;
		Taps("GUINewScores_Green", "GUINewPurchase_Yes", "GUINewPurchase_No");
		// A skipped ad must leave the 100 held and remove the green button, leaving only red.
		Assert.Equal(100, Float("TotalGold"));
		Assert.Contains("scoresTitle: Game Over", Shown);
		Assert.False(GameHost.Find("GUINewScores_Green"));
		Assert.True(GameHost.Find("GUINewScores_Red"));
	}

	[Fact]
	public void L6_KillingTheShogunEndsTheBattleWithItsReward()
	{
		Battle("Level1", ("ExtraArmor", 100000f), ("StartDistance", 1150f), ("HiltCount", 5), ("TotalJade", 3f));
		game.Drag(0, 200, "SheathButton");
		EnemyMovement shogun = Engine.Objects.First(g => g.name == "Shogun").GetComponent<EnemyMovement>();
		// Each frame the tilt follows the Shogun's x, and the player swipes when it is within a
		// unit sideways and 1 to 3 ahead. The kill must pause on the Shogun screen, set
		// ShogunBattle1 and add 10 jade to the 3 held.
		Assert.True(Until(() =>
		{
			Vector3 d = shogun.transform.position - pm.transform.position;
			Input.acceleration = new Vector3(Mathf.Clamp(d.x, -1, 1), 0, 0);
			if (Math.Abs(d.x) < 1 && d.z > 1 && d.z < 3) game.Swipe("left");
			return gs.killedShogun == 1;
		}, 60));
		Input.acceleration = Vector3.zero;
		Assert.Contains("scoresTitle: Shogun Killed!", Shown);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Int("ShogunBattle1"));
		Assert.Equal(13, Float("TotalJade"));
		Taps("GUINewScores_Red", "GUINewPauseEnd_Three");
		Assert.Contains("scene MainMenu", log);

		// The debug key ends the battle the same way, and the end screen stays paused.
		Battle("Level1");
		game.Key("L");
		game.Wait(1);
		Assert.Contains("scoresTitle: Shogun Killed!", Shown);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void L7_SwordAndSupportKillsCountInTheTotalsAsTheyHappen()
	{
		Battle("Level1", ("ExtraArmor", 1000f), ("TotalKills", 49), ("HasArmy", 1), ("ResetStats280915", 1));
		game.Drag(0, 200, "SheathButton");
		KillWith(() => game.Swipe("left"));
		// Starting at 49 TotalKills, one sword kill makes 50, and Achievement1Level1 must be set
		// right away, before the battle ends.
		Assert.Equal(1, Int("Achievement1Level1"));
		Taps("ArmyButton");
		game.Wait(10);
		Taps("PauseButton", "GUINewPauseEnd_Three");
		int kills = gs.numOfKills;
		Taps("GUINewScores_Red");
		// The army's kills must be included when the run's total is stored.
		Assert.Equal(49 + kills, Int("TotalKills"));
	}

	[Fact]
	public void L7_AnAchievementReachedInPlaySlidesInAndCreditsItsReward()
	{
		Battle("Level1", ("FootDistance", 495f), ("ExtraArmor", 1000f));
		// Starting the foot distance at 495 lets a short run set Achievement0Level1 within ten
		// seconds.
		Assert.True(Until(() => Int("Achievement0Level1") == 1, 10));
		Transform banner = GameHost.Find("AchievementBanner").transform;
		Assert.True(Until(() => banner.GetComponent<GUIPositioner>().offset < -0.2f, 2));
		// The banner must slide in, show the name with no reward, and then show the reward line
		// once the gold is credited, before it slides out past 1.5.
		Assert.Contains(Shown, l => l.StartsWith("AchievementName: ") && !l.Contains("Reward"));
		Assert.True(Until(() => Float("TotalGold") > 0, 4));
		Assert.Contains(Shown, l => l == "AchievementName: Reward: " + Float("TotalGold") + " GOLD!");
		Assert.True(Until(() => banner.GetComponent<GUIPositioner>().offset >= 1.5f, 4));
	}

	// Swipes at the duel's opponent as it comes within reach, and goes on to the next duel, until done.
	void Duel(EnemySpawnerDuel duel, Func<bool> done)
	{
		Assert.True(Until(() =>
		{
			Transform e = duel.currentEnemy;
			// A swipe needs the current opponent active and 1 to 3.5 units ahead. While done is
			// false, the green button moves on to the next duel, for up to 400 seconds.
			if (e && e.gameObject.activeInHierarchy && e.position.z - pm.transform.position.z is float dz && dz > 1 && dz < 3.5f) game.Swipe("left");
			if (!done() && GameHost.Find("GUINewScores_Green")) Taps("GUINewScores_Green");
			return done();
		}, 400));
	}

	[Fact]
	public void D1_DuelOpponentsComeOneAtATimeWithTheDuelScreenBetween()
	{
		Battle("Duel1", ("ExtraArmor", 1000f), ("ResetStats280915", 1));
		var duel = Script<EnemySpawnerDuel>("EnemySpawnerDuel");
		Assert.False(GameHost.Find("BowButton"));
		game.Drag(0, 200, "SheathButton");
		// A duel has no bow, and its first opponent, Ashigaru1, appears only after five seconds,
		// 30 units ahead when rounded to whole units.
		Assert.True(Until(() => duel.currentEnemy, 6));
		Assert.True(Time.timeSinceLevelLoad > 5);
		Assert.Equal("Ashigaru1", duel.currentEnemy.name);
		Assert.Equal(pm.transform.position.z + 30, duel.currentEnemy.position.z, 0);
		Duel(duel, () => GameHost.Find("GUINewScores_Green"));
		Assert.Contains("scoresTitle: Duel Won!", Shown);
		Assert.Contains("Label: Next Duel", Shown);
		Taps("GUINewScores_Green");
		// After green, the next opponent must arrive alive within five seconds.
		Assert.True(Until(() => duel.currentEnemy && duel.currentEnemy.GetComponent<EnemyMovement>().isDead == false, 5));
		Duel(duel, () => duel.kills == 3);
		// Three Ashigaru: 3 x 5 points x 100, times 1.3 for three duels won, on the screen as stored.
		Assert.Equal(1950, gs.totalScore, 1);
		Assert.True(Until(() => GameHost.Find("GUINewScores_Red"), 10));
		Taps("GUINewScores_Red");
		Assert.Contains("PauseEndTitle: Game Over", Shown);
		Taps("GUINewPauseEnd_Three");
		Assert.Contains("scene MainMenu", log);
		Assert.Equal(1950, Float("Duel1Score"), 1);
	}

	[Fact]
	public void D2_KillingTheDuelShogunUnlocksItsBladeOrPaysJade()
	{
		Battle("Duel1", ("ExtraArmor", 100000f), ("ResetStats280915", 1));
		var duel = Script<EnemySpawnerDuel>("EnemySpawnerDuel");
		game.Drag(0, 200, "SheathButton");
		Duel(duel, () => gs.killedShogun == 1);
		Assert.Contains("scoresTitle: Shogun Killed!", Shown);
		Assert.Equal(new[] { 1, 1 }, new[] { "ShogunDuel1", "Blade3Unlocked" }.Select(Int));
		// The numbers line is captured at the kill, before the ten-second wait, and held is the
		// gold before the red taps. So the checks below compare that screen with what was banked
		// and stored afterwards.
		string numbers = Shown.First(l => l.StartsWith("scoresNumbers:"));
		game.Wait(10);
		float held = Float("TotalGold");
		Taps("GUINewScores_Red", "GUINewPauseEnd_Three");
		Assert.Contains("scene MainMenu", log);
		// The end screen's kills, score and gold, the Shogun's included, are those stored and banked.
		Assert.Contains($" / {Int("TotalKills")} / {Float("Duel1Score"):f0} / ", numbers);
		Assert.EndsWith($">{Float("TotalGold") - held:f0}</color>", numbers);
	}

	// Plays each step's task with the gestures its screen asks for, and goes on from each screen; returns the screens.
	System.Collections.Generic.List<string> PlayTutorial(TutorialStatus tutorial)
	{
		var screens = new System.Collections.Generic.List<string>();
		// MainMenu loads logged earlier are counted first, so only a load made from this
		// tutorial's last screen ends the loop.
		int menus = log.Count(l => l == "scene MainMenu");
		Assert.True(Until(() =>
		{
			GameObject next = GameHost.Find("GUINewPauseEnd_Two");
			if (next)
			{
				screens.Add(tutorial.tutorialStep + " " + next.GetComponentInChildren<TextMesh>().text);
				Taps("GUINewPauseEnd_Two");
				return log.Count(l => l == "scene MainMenu") > menus;
			}
			int step = tutorial.tutorialStep;
			// Steps 1 to 3 steer at the current gate or target, aiming half a unit toward lower x
			// at step 2. Every other step holds the tilt at zero.
			Transform aim = step == 1 ? tutorial.currentHorseGate : step == 2 ? tutorial.currentHorseTarget : step == 3 ? tutorial.currentFootGate : null;
			Input.acceleration = aim ? new Vector3(Mathf.Clamp(aim.position.x - pm.transform.position.x - (step == 2 ? 0.5f : 0), -1, 1), 0, 0) : Vector3.zero;
			// Each branch runs on every frame while its step lasts, so its gestures repeat until
			// the step moves on.
			if (step == 4 || step == 16) game.Drag(0, 200, "SheathButton");
			if (step == 8) foreach (string d in new[] { "left", "right", "up", "down" }) { game.Swipe(d); game.Wait(1); }
			if (step == 9) { game.Swipe("left"); game.Wait(0.5f); }
			if (step == 10) { game.Defend("up"); game.Wait(1.2f); }
			if (step == 11) foreach (string d in new[] { "left", "right", "down" }) { game.Defend(d); game.Wait(1.2f); }
			if (step == 12) game.Drag(0, 200, "BowButton");
			if (step == 13) { game.Drag(0, -200); game.Wait(1.5f); }
			if ((step == 16 || step == 17) && Ahead(1, 3)) game.Swipe("left");
			return false;
		}, 400));
		return screens;
	}

	[Fact]
	public void T1_TheTutorialStepsCountEachTaskAndTheFinishPaysOnce()
	{
		StartWith("Tutorial", ("ResetStats280915", 1));
		pm = Script<PlayerMovement>("Player");
		TutorialStatus tutorial = Script<TutorialStatus>("gameController");
		game.Wait(2.5f);
		Assert.Contains("PauseEndTitle: Welcome!", Shown);
		Taps("GUINewPauseEnd_Two");
		game.Wait(2.5f);
		Assert.Contains("PauseEndTitle: (01/17) Horse movement", Shown);
		Taps("GUINewPauseEnd_Two");
		Assert.Equal("Tutorial: 1/17", tutorial.m_GameGUI.scoreDisplay.text);
		// The first two screens are tapped by hand. PlayTutorial must then see steps 2 to 19, 18
		// screens, each reading Next or Continue and Exit at the last.
		Assert.Equal(Enumerable.Range(2, 18).Select(s => s + " " + (s == 19 ? "Exit" : new[] { 5, 6, 7, 14, 15, 18 }.Contains(s) ? "Next" : "Continue")), PlayTutorial(tutorial));
		// Gates and horse targets must number five each, with three blocks. Targets cut, shot and
		// killed in rage must reach at least five each.
		Assert.Equal(new[] { 5, 5, 5, 3, 5, 5, 5 }, new[] { tutorial.totalHorseGates, tutorial.totalHorseTargets, tutorial.totalFootGates, tutorial.blocksCount,
			Math.Min(5, tutorial.cutTargetsTotal), Math.Min(5, tutorial.arrowTargetsTotal), Math.Min(5, tutorial.enemyTargetsRageTotal) });
		// The first finish pays 5 jade and no gold. A second pass adds no jade and leaves 250
		// gold.
		Assert.Equal(new[] { 1f, 5f, 0f }, new[] { Int("FinishedTutorial"), Float("TotalJade"), Float("TotalGold") });

		Start("Tutorial");
		pm = Script<PlayerMovement>("Player");
		PlayTutorial(Script<TutorialStatus>("gameController"));
		Assert.Equal(new[] { 5f, 250f }, new[] { Float("TotalJade"), Float("TotalGold") });
	}
}
