using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : Player
{
	PlayerMovement pm;
	GameStatus gs;

	void Battle(string level, params (string, object)[] keys)
	{
		StartWith(level, new[] { ("StopDeathWarning", (object)1) }.Concat(keys).ToArray());
		pm = Script<PlayerMovement>("Player");
		gs = Script<GameStatus>("gameController");
		game.Frames(2);
	}

	bool Until(Func<bool> done, float seconds)
	{
		for (int f = 0; f < seconds * 60; f++) { if (done()) return true; game.Frames(1); }
		return done();
	}

	// A live enemy in the player's lane, between near and far ahead.
	EnemyMovement Ahead(float near, float far)
	{
		return Engine.Objects.Select(g => g.GetComponent<EnemyMovement>()).FirstOrDefault(e => e && e.gameObject.activeInHierarchy && !e.isDead &&
			Math.Abs(e.transform.position.x - pm.transform.position.x) < 1 && e.transform.position.z - pm.transform.position.z is float dz && dz > near && dz < far);
	}

	// Makes the gesture as an enemy comes within reach, until it kills one.
	void KillWith(Action gesture, float near = 1.5f, float far = 3.5f)
	{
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
		Start("Level1");
		game.Wait(1);
		Assert.False(GameHost.Find("DeathWarningText"));
	}

	[Fact]
	public void G1_TheRunCoversDistanceScoresAndCallsTheNextWave()
	{
		Battle("Level1", ("ExtraArmor", 100000f));
		game.Command("tilt 0.5");
		game.Wait(2);
		Assert.True(pm.transform.position.x > 2);
		game.Command("tilt 0");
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
		game.Drag(0, 200, "SheathButton");
		KillWith(() => game.Swipe("left"));
		KillWith(() => game.Swipe("up"));
		KillWith(() => game.Swipe("downup"), 4, 8);
		Assert.True(gs.swingRight > 0 && gs.thrustMid > 0 && gs.uppercut > 0, $"{gs.swingRight} {gs.thrustMid} {gs.uppercut} {gs.swingHigh} {gs.swingLeft}");
		Assert.Equal(gs.numOfKills, gs.killedAshigaru + gs.killedAshigaru2 + gs.killedSamurai);
		// Each kill splatters the next of the camera's blood splatters.
		Assert.Equal(Math.Min(7, gs.numOfKills), Engine.Objects.Count(g => g.name.StartsWith("BloodSplatter") && g.activeSelf));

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
		game.Drag(0, 200, "BowButton");
		game.Wait(1);
		Assert.Equal("Archer_run", pm.mainAnimator.CurrentState);
		KillWith(() => game.Drag(0, -200), 4, 9);
		Assert.True(pm.numberOfArrows < 5);
		Assert.Equal(1, gs.arrowKills);
		Assert.Equal(pm.numberOfArrows, gs.guiArrowCount.Count(a => a.gameObject.activeSelf));
	}

	[Fact]
	public void G6_SupportsFightForThePlayerOnce()
	{
		Battle("Level1", ("ExtraArmor", 100000f), ("HasRonin", 1), ("HasArrows", 1), ("HasArmy", 1));
		Taps("RoninButton");
		RoninMovement ronin = Script<RoninMovement>("Ronin");
		Assert.True(Until(() => ronin.roundKills > 0, 40));
		int kills = gs.numOfKills;
		Taps("ArrowsButton", "ArmyButton");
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
		Assert.True(Until(() => pm.playersHealth < pm.topHealth - 20, 60));
		bool Steer(Transform to, Func<bool> done) => Until(() =>
		{
			Input.acceleration = new Vector3(Mathf.Clamp(to.position.x - pm.transform.position.x, -1, 1), 0, 0);
			return done();
		}, 60);
		Assert.True(Steer(health, () => pm.playersHealth == pm.topHealth), $"{pm.transform.position} {health.position} {pm.playersHealth} {pm.isDead}");
		Assert.True(Steer(rage, () => pm.rageTimer > 90));
		Input.acceleration = Vector3.zero;
		game.Drag(0, 200, "SheathButton");
		KillWith(() => game.Swipe("up"));
		Assert.Equal(1, gs.powerThrust);
		Assert.Equal(1, gs.currentRageKills);
	}

	[Fact]
	public void G8_TheHorseCarriesTheRiderUntilBlowsKillIt()
	{
		Battle("Level1", ("HorseCount", 1));
		HorseMovement horse = Script<HorseMovement>("Horse");
		Assert.Equal(horse.transform, pm.transform.parent);
		Assert.True(Until(() => { if (Ahead(2, 5)) game.Swipe("left"); return gs.spearLeft > 0; }, 60));
		Assert.True(Until(() => horse.isDead, 120));
		game.Wait(1);
		Assert.Null(pm.transform.parent);
		Assert.False(pm.hasHorse);
		Assert.False(pm.swordSheathed);
		Assert.Equal("2H_combat_run", pm.mainAnimator.CurrentState);
	}

	[Fact]
	public void G9_EnemiesComeAtThePassivePlayerAndKillIt()
	{
		Battle("Level1");
		Assert.True(Until(() => pm.isDead, 60));
		game.Wait(1);
		Assert.Contains(log, l => l == "Hit");
		Assert.Equal("Death", pm.mainAnimator.CurrentState);
		Assert.True(GameHost.Find("GUINewFirstGold_Continue"));
	}

	[Fact]
	public void L8_SceneryComesAroundAheadAndTheWeatherChanges()
	{
		Battle("Level1", ("ExtraArmor", 100000f));
		game.Wait(40);
		float z = pm.transform.position.z;
		Assert.All(GameHost.Find("Grass").transform.Cast<Transform>(), t => Assert.True(t.position.z > z - 20));
		Assert.All(GameHost.Find("Trees").transform.Cast<Transform>(), t => Assert.True(t.position.z > z - 10));
		Assert.All(Engine.Objects.Where(g => g.name == "Terrain"), t => Assert.True(t.transform.position.z > z - 230));
		Assert.True(Until(() => GameHost.Find("Wind").GetComponent<ParticleSystem>().emissionRate == 40, 30));

		Battle("Level2");
		Assert.True(Until(() => GameHost.Find("Blizzard").GetComponent<ParticleSystem>().emissionRate > 100, 30));
		Battle("Level3");
		Assert.True(Until(() => GameHost.Find("Weather").GetComponent<Light>().intensity > 1, 30));
	}

	[Fact]
	public void L9_OverlaysShowDamageRageAndSlowTime()
	{
		Battle("Level1", ("ExtraArmor", 0f));
		GUITexture Overlay(string name) => GameHost.Find(name).GetComponent<GUITexture>();
		Assert.True(Until(() => pm.playersHealth < 40, 60));
		game.Wait(2);
		Assert.True(Overlay("ScreenOverlay").color.a > 0.2f);
		Assert.True(Until(() => pm.isDead, 60));
		game.Wait(3);
		Assert.True(Overlay("ScreenOverlayDeath").color.a > 0.5f);
		Assert.Equal(pm.transform.position.z, Camera.main.transform.position.z, 1);
	}
}
