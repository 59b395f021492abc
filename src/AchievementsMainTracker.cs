/*
 * Builds a 15-entry table of achievement titles and descriptions at startup, and manages unlock
 * flags stored in PlayerPrefs under keys of the form "Achievement{index}Level{1-3}". Three debug
 * keys drive the flag writers: P sets random levels, F sets the level-3 flags, and O resets all
 * progress. Except for the reset, these writers queue notifications on m_AchievementDisplay with a
 * zero-based level. Each writer then calls UpdateAchievements, which asks every tracker under
 * achievementsHolder to re-read its state. CheckFinalAchievement grants index 14 once indices 0
 * through 13 all hold their level-3 flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsMainTracker : MonoBehaviour {

	/// <summary>
	/// Cached transform, assigned in Start and again in UpdateAchievements; the shown code reads it
	/// only to log its name.
	/// </summary>
	private Transform thisTrans;

	/// <summary>
	/// Receives notifications as (achievement index, zero-based level), so a level-3 unlock is
	/// queued with 2.
	/// </summary>
	public AchievementDisplay m_AchievementDisplay;

	/// <summary>
	/// Parent whose direct children must each carry an AchievementTracker component, because
	/// UpdateAchievements calls into every child without checking.
	/// </summary>
	public Transform achievementsHolder;
	
	/// <summary>
	/// Text table indexed by achievement number 0 to 14; it is rebuilt in Start, replacing anything
	/// assigned in the Inspector.
	/// </summary>
	public AchievementData[] achievementData;
	

	// Use this for initialization
	void Start () {

		thisTrans = transform;

		// Size 15 matches the loop below and the highest index, 14, handled by
		// SetAchievementDescriptions.
		achievementData = new AchievementData[15];
		
		for(int i = 0; i < 15; i++)
		{
			// The array must exist before this call, because each call stores a fresh
			// AchievementData at its index.
			SetAchievementDescriptions(i);
		}

		
	}
	
	// Update is called once per frame
	void Update () {

		// GetKeyDown is true only on the frame the key goes down, so holding a key triggers each
		// action once.
		if(Input.GetKeyDown(KeyCode.P))
		{
			SetRandomAchievements();
		}

		if(Input.GetKeyDown(KeyCode.F))
		{
			SetAllAchievements();
		}

		if(Input.GetKeyDown(KeyCode.O))
		{
			ResetAllAchievements();
		}

	}


	/// <summary>
	/// Marks level 3 of indices 0 through 12 as unlocked and queues each with display level 2, then
	/// refreshes the trackers.
	/// </summary>
	public void SetAllAchievements()
	{
		// The bound is exclusive, so index 12 is the last one written here.
		for(int i = 0; i < 13; i++)
		{
			// Only the Level3 key is written; the Level1 and Level2 flags keep whatever value they
			// had.
			PlayerPrefs.SetInt("Achievement" + i.ToString() + "Level3", 1);
			m_AchievementDisplay.AddToQueue(i, 2);
		}

		UpdateAchievements();
	}

	/// <summary>
	/// Reads the level-3 flags of indices 0 to 13; a key that was never written reads as 0, which
	/// counts as locked.
	/// </summary>
	public void CheckFinalAchievement()
	{
		//check if all achievements from 0 - 13 are unlocked, if so, unlock final achievement
		bool check0 = PlayerPrefs.GetInt("Achievement0Level3") == 1 ? true : false;
		bool check1 = PlayerPrefs.GetInt("Achievement1Level3") == 1 ? true : false;
		bool check2 = PlayerPrefs.GetInt("Achievement2Level3") == 1 ? true : false;
		bool check3 = PlayerPrefs.GetInt("Achievement3Level3") == 1 ? true : false;
		bool check4 = PlayerPrefs.GetInt("Achievement4Level3") == 1 ? true : false;
		bool check5 = PlayerPrefs.GetInt("Achievement5Level3") == 1 ? true : false;
		bool check6 = PlayerPrefs.GetInt("Achievement6Level3") == 1 ? true : false;
		bool check7 = PlayerPrefs.GetInt("Achievement7Level3") == 1 ? true : false;
		bool check8 = PlayerPrefs.GetInt("Achievement8Level3") == 1 ? true : false;
		bool check9 = PlayerPrefs.GetInt("Achievement9Level3") == 1 ? true : false;
		bool check10 = PlayerPrefs.GetInt("Achievement10Level3") == 1 ? true : false;
		bool check11 = PlayerPrefs.GetInt("Achievement11Level3") == 1 ? true : false;
		bool check12 = PlayerPrefs.GetInt("Achievement12Level3") == 1 ? true : false;
		bool check13 = PlayerPrefs.GetInt("Achievement13Level3") == 1 ? true : false;

		// Becomes true only when all fourteen checks pass; a single locked index keeps the final
		// achievement locked.
		bool unlock = false;

		if(check0 && check1 && check2 && check3 && check4 && check5 && check6 && check7 && check8 && check9 && check10 && check11 && check12 && check13)
		{
			unlock = true;
		}
		else
		{
			unlock = false;
		}

		// The test for 0 makes the grant happen once; a second call after the unlock neither
		// rewrites the flag nor queues another notification.
		if(PlayerPrefs.GetInt("Achievement14Level3") == 0 && unlock)
		{
			PlayerPrefs.SetInt("Achievement14Level3", 1);

			m_AchievementDisplay.AddToQueue(14, 2);
		}

	}

	/// <summary>
	/// Pushes the current PlayerPrefs state to the trackers; the writers call it after changing
	/// flags so the on-screen entries match storage.
	/// </summary>
	public void UpdateAchievements()
	{
		thisTrans = transform;

		Debug.Log(thisTrans.name);

		// Enumerating a Transform visits only its direct children, not deeper descendants.
		foreach (Transform child in achievementsHolder){
			// GetComponent returns null on a child without an AchievementTracker, and the call
			// then throws, stopping the loop for the remaining children.
			child.gameObject.GetComponent<AchievementTracker>().CheckAchievementUpdate();
		}
	}
	/// <summary>
	/// Fills one entry of achievementData with three titles, three descriptions and three "next"
	/// texts for the given index.
	/// </summary>
	public void SetAchievementDescriptions(int currentIndex)
	{
		// An index outside 0 to 14 fails at this store before any branch runs.
		achievementData[currentIndex] = new AchievementData();

		// Each branch writes all nine strings for one index; to add an achievement, enlarge the
		// array in Start and the loop bound together.
		if(currentIndex == 0)
		{
			achievementData[0].achievementTitleLvl1 = "Runner - Bronze";
			achievementData[0].achievementTitleLvl2 = "Runner - Silver";
			achievementData[0].achievementTitleLvl3 = "Runner - Gold";
			achievementData[0].achievementDescriptionLvl1 = "Run 500m";
			achievementData[0].achievementDescriptionLvl2 = "Run 2500m";
			achievementData[0].achievementDescriptionLvl3 = "Run 5000m";
			
			// The "next" text for a level is the description of the following level, so the
			// descriptions must be assigned first; otherwise null would be copied. For index 0,
			// level 1 shows "Run 2500m" as its next goal.
			achievementData[0].achievementNextLvl1 = achievementData[0].achievementDescriptionLvl2;
			achievementData[0].achievementNextLvl2 = achievementData[0].achievementDescriptionLvl3;
			// Level 3 has no following level, so its next text is empty.
			achievementData[0].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 1)
		{
			achievementData[1].achievementTitleLvl1 = "Assassin - Bronze";
			achievementData[1].achievementTitleLvl2 = "Assassin - Silver";
			achievementData[1].achievementTitleLvl3 = "Assasssin - Gold";
			achievementData[1].achievementDescriptionLvl1 = "Kill 50\nenemies";
			achievementData[1].achievementDescriptionLvl2 = "Kill 500\nenemies";
			achievementData[1].achievementDescriptionLvl3 = "Kill 5000\nenemies";
			
			achievementData[1].achievementNextLvl1 = achievementData[1].achievementDescriptionLvl2;
			achievementData[1].achievementNextLvl2 = achievementData[1].achievementDescriptionLvl3;
			achievementData[1].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 2)
		{
			achievementData[2].achievementTitleLvl1 = "Executioner - Bronze";
			achievementData[2].achievementTitleLvl2 = "Executioner - Silver";
			achievementData[2].achievementTitleLvl3 = "Executioner - Gold";			
			achievementData[2].achievementDescriptionLvl1 = "Kill 50 enemies\nduring Rage";
			achievementData[2].achievementDescriptionLvl2 = "Kill 500 enemies\nduring Rage";
			achievementData[2].achievementDescriptionLvl3 = "Kill 5000 enemies\nduring Rage";
			
			achievementData[2].achievementNextLvl1 = achievementData[2].achievementDescriptionLvl2;
			achievementData[2].achievementNextLvl2 = achievementData[2].achievementDescriptionLvl3;
			achievementData[2].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 3)
		{
			achievementData[3].achievementTitleLvl1 = "Archer - Bronze";
			achievementData[3].achievementTitleLvl2 = "Archer - Silver";
			achievementData[3].achievementTitleLvl3 = "Archer - Gold";			
			achievementData[3].achievementDescriptionLvl1 = "Hit 50 enemies\nwith Bow and Arrow";
			achievementData[3].achievementDescriptionLvl2 = "Hit 500 enemies\nwith Bow and Arrow";
			achievementData[3].achievementDescriptionLvl3 = "Hit 5000 enemies\nwith Bow and Arrow";
			
			achievementData[3].achievementNextLvl1 = achievementData[3].achievementDescriptionLvl2;
			achievementData[3].achievementNextLvl2 = achievementData[3].achievementDescriptionLvl3;
			achievementData[3].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 4)
		{
			achievementData[4].achievementTitleLvl1 = "Mindreader - Bronze";
			achievementData[4].achievementTitleLvl2 = "Mindreader - Silver";
			achievementData[4].achievementTitleLvl3 = "Mindreader - Gold";			
			achievementData[4].achievementDescriptionLvl1 = "Defend 50\nattacks";
			achievementData[4].achievementDescriptionLvl2 = "Defend 250\nattacks";
			achievementData[4].achievementDescriptionLvl3 = "Defend 1000\nattacks";
			
			achievementData[4].achievementNextLvl1 = achievementData[4].achievementDescriptionLvl2;
			achievementData[4].achievementNextLvl2 = achievementData[4].achievementDescriptionLvl3;
			achievementData[4].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 5)
		{
			// Single-stage achievements repeat the same title and description on all three levels,
			// so any stored level shows the same text.
			achievementData[5].achievementTitleLvl1 = "Grunt";
			achievementData[5].achievementTitleLvl2 = "Grunt";
			achievementData[5].achievementTitleLvl3 = "Grunt";
			achievementData[5].achievementDescriptionLvl1 = "Complete tutorial";
			achievementData[5].achievementDescriptionLvl2 = "Complete tutorial";
			achievementData[5].achievementDescriptionLvl3 = "Complete tutorial";
			
			achievementData[5].achievementNextLvl1 = achievementData[5].achievementDescriptionLvl2;
			achievementData[5].achievementNextLvl2 = achievementData[5].achievementDescriptionLvl3;
			achievementData[5].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 6)
		{
			achievementData[6].achievementTitleLvl1 = "Headhunter - Bronze";
			achievementData[6].achievementTitleLvl2 = "Headhunter - Silver";
			achievementData[6].achievementTitleLvl3 = "Headhunter - Gold";			
			achievementData[6].achievementDescriptionLvl1 = "Kill 1 Shogun\nin Duel";
			achievementData[6].achievementDescriptionLvl2 = "Kill 2 Shoguns\nin Duel";
			achievementData[6].achievementDescriptionLvl3 = "Kill 3 Shoguns\nin Duel";
			
			achievementData[6].achievementNextLvl1 = achievementData[6].achievementDescriptionLvl2;
			achievementData[6].achievementNextLvl2 = achievementData[6].achievementDescriptionLvl3;
			achievementData[6].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 7)
		{
			achievementData[7].achievementTitleLvl1 = "General - Bronze";
			achievementData[7].achievementTitleLvl2 = "General - Silver";
			achievementData[7].achievementTitleLvl3 = "General - Gold";
			achievementData[7].achievementDescriptionLvl1 = "Kill 1 Shogun\nin Battle";
			achievementData[7].achievementDescriptionLvl2 = "Kill 2 Shoguns\nin Battle";
			achievementData[7].achievementDescriptionLvl3 = "Kill 3 Shoguns\nin Battle";
			
			achievementData[7].achievementNextLvl1 = achievementData[7].achievementDescriptionLvl2;
			achievementData[7].achievementNextLvl2 = achievementData[7].achievementDescriptionLvl3;
			achievementData[7].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 8)
		{
			achievementData[8].achievementTitleLvl1 = "Protect Your Head - Bronze";
			achievementData[8].achievementTitleLvl2 = "Protect Your Head - Silver";
			achievementData[8].achievementTitleLvl3 = "Protect Your Head - Gold";			
			achievementData[8].achievementDescriptionLvl1 = "Purchase Jingasa\nhat";
			achievementData[8].achievementDescriptionLvl2 = "Purchase Tatami\nKabuto";
			achievementData[8].achievementDescriptionLvl3 = "Purchase Suji Bachi\nKabuto";
			
			achievementData[8].achievementNextLvl1 = achievementData[8].achievementDescriptionLvl2;
			achievementData[8].achievementNextLvl2 = achievementData[8].achievementDescriptionLvl3;
			achievementData[8].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 9)
		{
			achievementData[9].achievementTitleLvl1 = "Warrior Armor - Bronze";
			achievementData[9].achievementTitleLvl2 = "Warrior Armor - Silver";
			achievementData[9].achievementTitleLvl3 = "Warrior Armor - Gold";			
			achievementData[9].achievementDescriptionLvl1 = "Purchase Leather\nArmor";
			achievementData[9].achievementDescriptionLvl2 = "Purchase Leather\nArmor";
			achievementData[9].achievementDescriptionLvl3 = "Purchase Iron\nArmor";
			
			achievementData[9].achievementNextLvl1 = achievementData[9].achievementDescriptionLvl2;
			achievementData[9].achievementNextLvl2 = achievementData[9].achievementDescriptionLvl3;
			achievementData[9].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 10)
		{
			achievementData[10].achievementTitleLvl1 = "Refined Sword - Bronze";
			achievementData[10].achievementTitleLvl2 = "Refined Sword - Silver";
			achievementData[10].achievementTitleLvl3 = "Refined Sword - Gold";			
			achievementData[10].achievementDescriptionLvl1 = "Get Katana blade";
			achievementData[10].achievementDescriptionLvl2 = "Get Ken blade";
			achievementData[10].achievementDescriptionLvl3 = "Get Kogarasu blade";
			
			achievementData[10].achievementNextLvl1 = achievementData[10].achievementDescriptionLvl2;
			achievementData[10].achievementNextLvl2 = achievementData[10].achievementDescriptionLvl3;
			achievementData[10].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 11)
		{
			achievementData[11].achievementTitleLvl1 = "Strong Grip - Bronze";
			achievementData[11].achievementTitleLvl2 = "Strong Grip - Silver";
			achievementData[11].achievementTitleLvl3 = "Strong Grip - Gold";			
			achievementData[11].achievementDescriptionLvl1 = "Purchase Jeweled\nHilt";
			achievementData[11].achievementDescriptionLvl2 = "Purchase Black\nHilt";
			achievementData[11].achievementDescriptionLvl3 = "Purchase Dragon\nHilt";
			
			achievementData[11].achievementNextLvl1 = achievementData[11].achievementDescriptionLvl2;
			achievementData[11].achievementNextLvl2 = achievementData[11].achievementDescriptionLvl3;
			achievementData[11].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 12)
		{
			achievementData[12].achievementTitleLvl1 = "Samurai Horseman - Bronze";
			achievementData[12].achievementTitleLvl2 = "Samurai Horseman - Silver";
			achievementData[12].achievementTitleLvl3 = "Samurai Horseman - Gold";			
			achievementData[12].achievementDescriptionLvl1 = "Purchase Palomino\nHorse ";
			achievementData[12].achievementDescriptionLvl2 = "Purchase Sorrel\nHorse";
			achievementData[12].achievementDescriptionLvl3 = "Purchase Black\nHorse";
			
			achievementData[12].achievementNextLvl1 = achievementData[12].achievementDescriptionLvl2;
			achievementData[12].achievementNextLvl2 = achievementData[12].achievementDescriptionLvl3;
			achievementData[12].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 13)
		{
			achievementData[13].achievementTitleLvl1 = "Social Samurai";
			achievementData[13].achievementTitleLvl2 = "Social Samurai";
			achievementData[13].achievementTitleLvl3 = "Social Samurai";
			achievementData[13].achievementDescriptionLvl1 = "Invite friends";
			achievementData[13].achievementDescriptionLvl2 = "Invite friends";
			achievementData[13].achievementDescriptionLvl3 = "Invite friends";
			
			achievementData[13].achievementNextLvl1 = achievementData[13].achievementDescriptionLvl2;
			achievementData[13].achievementNextLvl2 = achievementData[13].achievementDescriptionLvl3;
			achievementData[13].achievementNextLvl3 = string.Empty;
		}

		else if(currentIndex == 14)
		{
			// Index 14 is the one CheckFinalAchievement unlocks after indices 0 to 13 reach level
			// 3.
			achievementData[14].achievementTitleLvl1 = "Shogun";
			achievementData[14].achievementTitleLvl2 = "Shogun";
			achievementData[14].achievementTitleLvl3 = "Shogun";
			achievementData[14].achievementDescriptionLvl1 = "Unlock everything!";
			achievementData[14].achievementDescriptionLvl2 = "Unlock everything!";
			achievementData[14].achievementDescriptionLvl3 = "Unlocked everything!";
			
			achievementData[14].achievementNextLvl1 = achievementData[14].achievementDescriptionLvl2;
			achievementData[14].achievementNextLvl2 = achievementData[14].achievementDescriptionLvl3;
			achievementData[14].achievementNextLvl3 = string.Empty;
		}
	}

	/// <summary>
	/// Clears progress for all fifteen indices and the counters the achievements are measured from,
	/// then refreshes the trackers; unlike the other writers it queues no notifications.
	/// </summary>
	public void ResetAllAchievements()
	{
		for(int i = 0; i < 15; i++)
		{
			// All three level flags and all three reward flags are zeroed, so earned levels and
			// collected rewards are both forgotten.
			PlayerPrefs.SetInt("Achievement" + i.ToString()+ "Level1", 0);
			PlayerPrefs.SetInt("Achievement" + i.ToString()+ "Level2", 0);
			PlayerPrefs.SetInt("Achievement" + i.ToString()+ "Level3", 0);
			PlayerPrefs.SetInt("ReceivedReward" + i.ToString() + "Level1", 0);
			PlayerPrefs.SetInt("ReceivedReward" + i.ToString() + "Level2", 0);
			PlayerPrefs.SetInt("ReceivedReward" + i.ToString() + "Level3", 0);
		}



		// Per-Shogun flags for the duel and battle kills, three of each.
		PlayerPrefs.SetInt("ShogunDuel1", 0);
		PlayerPrefs.SetInt("ShogunDuel2", 0);
		PlayerPrefs.SetInt("ShogunDuel3", 0);

		PlayerPrefs.SetInt("ShogunBattle1", 0);
		PlayerPrefs.SetInt("ShogunBattle2", 0);
		PlayerPrefs.SetInt("ShogunBattle3", 0);

		// Kill, block and distance totals start again from zero; the distances are stored as
		// floats, so they use SetFloat.
		PlayerPrefs.SetInt("TotalKills", 0);
		PlayerPrefs.SetInt("TotalRageKills", 0);
		PlayerPrefs.SetInt("TotalArrowKills", 0);

		PlayerPrefs.SetInt("TotalBlocks", 0);

		PlayerPrefs.SetFloat("FootDistance", 0);
		PlayerPrefs.SetFloat("HorseDistance", 0);

		// Without this refresh the trackers would keep showing the cleared achievements as
		// unlocked.
		UpdateAchievements();


	}

	/// <summary>
	/// Unlocks one random level for each of ten fixed indices and queues a notification for each,
	/// then refreshes the trackers.
	/// </summary>
	public void SetRandomAchievements()
	{
		// Fixed set of indices to unlock; the other five indices are left untouched.
		List<int> randAchievement = new List<int>();


		randAchievement.Add(1);
		randAchievement.Add(2);
		randAchievement.Add(4);
		randAchievement.Add(5);
		randAchievement.Add(7);
		randAchievement.Add(8);
		randAchievement.Add(9);
		randAchievement.Add(11);
		randAchievement.Add(12);
		randAchievement.Add(14);

	
		for(int i = 0; i < randAchievement.Count; i++)
		{
			// The integer overload of Random.Range excludes its upper bound, so it yields 1, 2 or
			// 3 and the clamp keeps that range.
			int currentLevel = Mathf.Clamp(Random.Range(1, 4), 1, 3);


			// Only the chosen level's key is set. For example, index 5 with level 2 writes
			// "Achievement5Level2" = 1 and leaves Level1 and Level3 as they were.
			PlayerPrefs.SetInt("Achievement" + randAchievement[i].ToString() + "Level" + (currentLevel).ToString(), 1);
			// The display takes zero-based levels, so level 2 is queued as 1.
			m_AchievementDisplay.AddToQueue(randAchievement[i], currentLevel - 1);


		}

		// CheckFinalAchievement is not called here, although index 14 can be set directly by the
		// loop.
		UpdateAchievements();
	}
	
	/// <summary>
	/// Serializable so that the achievementData array can be shown and edited in the Inspector.
	/// </summary>
	[System.Serializable]
	public class AchievementData
	{
		/// <summary>
		/// Title shown for each of the three levels of one achievement.
		/// </summary>
		public string achievementTitleLvl1;
		public string achievementTitleLvl2;
		public string achievementTitleLvl3;

		public string achievementDescriptionLvl1;
		public string achievementDescriptionLvl2;
		public string achievementDescriptionLvl3;


		/// <summary>
		/// Description of the following level, or empty at level 3.
		/// </summary>
		public string achievementNextLvl1;
		public string achievementNextLvl2;
		public string achievementNextLvl3;

		/// <summary>
		/// Not set by SetAchievementDescriptions, so these and the fields below keep the default 0
		/// after Start.
		/// </summary>
		public int goalLvl1;
		public int goalLvl2;
		public int goalLvl3;

		/// <summary>
		/// Per-level reward flags, stored as integers.
		/// </summary>
		public int receivedLvl1Reward;
		public int receivedLvl2Reward;
		public int receivedLvl3Reward;

		/// <summary>
		/// Per-level status values, stored as integers.
		/// </summary>
		public int lvl1Status;
		public int lvl2Status;
		public int lvl3Status;
	}


	

}
