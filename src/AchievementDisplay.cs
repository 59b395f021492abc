/*
 * Shows queued achievement banners one at a time and pays out their rewards. Callers append
 * (number, level) pairs with AddToQueue. Update starts a banner whenever none is in progress and
 * queueCount is positive. DisplayAchievement writes the name and slides the panel in by lowering
 * the GUIPositioner offset. Once the panel has rested for two real-time seconds, the gold or jade
 * reward is credited and shown in the same text. After four seconds ReturnAchievement slides the
 * panel back, clears the flags and drops the head of the queue.
 */
using UnityEngine;

public class AchievementDisplay : MonoBehaviour 
{
	/// <summary>
	/// One pending banner: number selects an entry of achievements, and level selects the tier, 0
	/// to 2, within that entry's arrays.
	/// </summary>
	[System.Serializable]
	public class QueueAchievement
	{
		public int number;
		public int level;
	}
	
	/// <summary>
	/// Per-achievement table whose three arrays run in parallel and are indexed by tier; a tier
	/// pays gold if its gold value is nonzero, otherwise its jade value.
	/// </summary>
	[System.Serializable]
	public class AchievementData
	{
		public string[] names;
		public float[] rewardsGold;
		public float[] rewardsJade;
	}
	
	public Transform achievementDisplay;
	public TextMesh achievementName;
	
	/// <summary>
	/// displayAchievement means the panel is sliding in and displayedAchievement means it has
	/// arrived. displayedTime holds the realtimeSinceStartup of arrival, and the reward and return
	/// timers count from it.
	/// </summary>
	public bool displayAchievement;
	public bool displayedAchievement;
	public float displayedTime;
	
	/// <summary>
	/// Set from four seconds after arrival until the panel is fully back, so ReturnAchievement runs
	/// on each frame in between.
	/// </summary>
	public bool returnAchievement;
	
	/// <summary>
	/// Number of banners still to show. AddToQueue sets it to the array length, each finished
	/// banner lowers it by one, and Update only starts a banner while it is above zero.
	/// </summary>
	public int queueCount;
	
	private GameGUI m_GameGUI;
	private MainMenu m_MainMenu;
	
	private GUIPositioner m_GUIPositioner;
	private TimeKeeper m_TimeKeeper;
	
	public AchievementData[] achievements;
	
	/// <summary>
	/// The front element, index 0, is the banner being shown; it is removed only after the panel
	/// has returned.
	/// </summary>
	public QueueAchievement[] achievementQueue;
	
	/// <summary>
	/// nameSet keeps the name from being rewritten on each frame of the slide-in; rewardSet makes
	/// the payout happen once per banner.
	/// </summary>
	private bool nameSet;
	private bool setReward;
	
	private bool rewardSet;
	
	/// <summary>
	/// The table is rebuilt on every Awake, overwriting any serialized values of achievements.
	/// </summary>
	private void Awake()
	{
		SetAchievements();
	}
	
	// Use this for initialization
	void Start () 
	{
		// The panel's GUIPositioner offset drives the slide: 1.5 is the resting value
		// ReturnAchievement brings it back to, and DisplayAchievement lowers it to about -0.2 to
		// show the panel.
		m_GUIPositioner = achievementDisplay.gameObject.GetComponent<GUIPositioner>();
		m_TimeKeeper = this.gameObject.GetComponent<TimeKeeper>();
		
		m_GUIPositioner.offset = 1.5f;
		
		// GameGUI and MainMenu are both optional; whichever is present on this object receives the
		// rewards, and the reward code checks each for null.
		if(this.gameObject.GetComponent<GameGUI>())
		{
			m_GameGUI = this.gameObject.GetComponent<GameGUI>();
		}
		
		if(this.gameObject.GetComponent<MainMenu>())
		{
			m_MainMenu = this.gameObject.GetComponent<MainMenu>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A new banner starts only when none is sliding in or resting, so banners never overlap.
		if(!displayAchievement && !displayedAchievement && queueCount > 0)
		{
			displayAchievement = true;
		}
		
		if(displayAchievement)
		{
			DisplayAchievement();
		}
		
		if(displayedAchievement)
		{
			// The hold uses real time, so it keeps running even if the game's time scale is
			// changed.
			if(Time.realtimeSinceStartup > displayedTime + 2f)
			{
				if(!rewardSet)
				{
					int n = achievementQueue[0].number;
					int l = achievementQueue[0].level;
					
					string rewardName = string.Empty;
					
					// Gold wins over jade, so a tier with both nonzero pays only gold. For
					// example, achievements[9] tier 1 has gold 0 and jade 5, so it pays 5 jade and
					// shows "Reward: 5 JADE!". A tier with both values zero pays nothing and
					// leaves the text empty.
					if(achievements[n].rewardsGold[l] != 0)
					{
						rewardName  = "Reward: " + achievements[n].rewardsGold[l].ToString() + " GOLD!";
						
						// The scene name decides the receiver: MainMenu credits m_MainMenu and any
						// other scene credits m_GameGUI. If that receiver is missing, the reward
						// is shown but not credited.
						if(Application.loadedLevelName != "MainMenu")
						{
							if(m_GameGUI)
							{
								m_GameGUI.AddRewardGold(achievements[n].rewardsGold[l]);
							}
						}
						
						else if(Application.loadedLevelName == "MainMenu")
						{
							if(m_MainMenu)
							{
								m_MainMenu.AddGold(achievements[n].rewardsGold[l]);
							}
						}
					}
					
					else if(achievements[n].rewardsJade[l] != 0)
					{
						rewardName = "Reward: " + achievements[n].rewardsJade[l].ToString() + " JADE!";
						if(Application.loadedLevelName != "MainMenu")
						{
							if(m_GameGUI)
							{
								m_GameGUI.AddRewardJade(achievements[n].rewardsJade[l]);
							}
						}
						
						else if(Application.loadedLevelName == "MainMenu")
						{
							if(m_MainMenu)
							{
								m_MainMenu.AddJade(achievements[n].rewardsJade[l]);
							}
						}
					}
						
					achievementName.text = rewardName;
					rewardSet = true;
					Debug.Log("REWARD SET");
				}
			}
			
			// This check runs on every frame after four seconds; by then rewardSet is already
			// true, so the reward block above is skipped.
			if(Time.realtimeSinceStartup > displayedTime + 4f)
			{
				returnAchievement = true;
			}
		}
		
		if(returnAchievement)
		{
			ReturnAchievement();
		}
	}
	
	/// <summary>
	/// Runs each frame while displayAchievement is set. It writes the name once from the head of
	/// the queue, then moves the offset toward -0.21 by five times the TimeKeeper delta per frame;
	/// from 1.5 that is a distance of 1.71. Aiming just past -0.2 lets the offset reach the
	/// threshold that ends the slide.
	/// </summary>
	private void DisplayAchievement()
	{
		if(!nameSet)
		{
			// With an empty queue the name stays unset, but the panel still slides.
			if(achievementQueue.Length > 0)
			{
				int n = achievementQueue[0].number;
				int l = achievementQueue[0].level;
				
				Debug.Log(n.ToString() + "    " + l.ToString());
				
				achievementName.text = achievements[n].names[l];
				nameSet = true;
			}
		}
		
		if(m_GUIPositioner.offset > -0.2f && !displayedAchievement)
		{
			m_GUIPositioner.offset = Mathf.MoveTowards(m_GUIPositioner.offset, -0.21f, m_TimeKeeper.deltaTime*5);
		}
		
		else if(m_GUIPositioner.offset <= -0.2f && !displayedAchievement)
		{
			// On arrival, displayAchievement is cleared so this method stops running, and the two-
			// and four-second timers in Update start from displayedTime.
			displayedAchievement = true;
			displayAchievement = false;
			displayedTime = Time.realtimeSinceStartup;
		} 
	}
	
	/// <summary>
	/// Mirror of the slide-in: it moves the offset toward 1.51, just past the 1.5 rest value, then
	/// resets the per-banner flags so the next queued banner can start.
	/// </summary>
	private void ReturnAchievement()
	{
		if(m_GUIPositioner.offset < 1.5f)
		{
			m_GUIPositioner.offset = Mathf.MoveTowards(m_GUIPositioner.offset, 1.51f, m_TimeKeeper.deltaTime*5);
		}
		
		else if(m_GUIPositioner.offset >= 1.5f)
		{
			displayedAchievement = false;
			displayAchievement = false;
			returnAchievement = false;
			nameSet = false;
			setReward = false;
			
			rewardSet = false;
			
			// Dropping the head and lowering queueCount happen together, so queueCount keeps
			// matching the number of entries left.
			RemoveFirst();
			
			queueCount --;
		}
	}
	
	/// <summary>
	/// Appends by copying into an array one element longer, so each call is linear in the queue
	/// length; an empty queue takes the else branch and gets a one-element array.
	/// </summary>
	public void AddToQueue(int number, int level)
	{
		QueueAchievement qa = new QueueAchievement();
		qa.number = number;
		qa.level = level;
		
		if(achievementQueue.Length > 0)
		{
			QueueAchievement[] tempArray = achievementQueue;
			
			achievementQueue = new QueueAchievement[tempArray.Length + 1];
			
			for(int loop = 0; loop < tempArray.Length; loop ++)
			{
				achievementQueue[loop] = tempArray[loop];
			}
			
			achievementQueue[tempArray.Length] = qa;
		}
		
		else
		{
			achievementQueue = new QueueAchievement[1];
			achievementQueue[0] = qa;
		}
		
		// Recounts from the array rather than incrementing, which brings queueCount back in line
		// with the queue.
		queueCount = achievementQueue.Length;
	}
	
	/// <summary>
	/// Shifts every element down by one into a shorter array, dropping index 0; on an empty array
	/// it does nothing.
	/// </summary>
	public void RemoveFirst()
	{
		if(achievementQueue.Length >= 1)
		{
			QueueAchievement[] tempArray = achievementQueue;
			
			achievementQueue = new QueueAchievement[tempArray.Length -1];
			
			for(int loop = 0; loop < achievementQueue.Length; loop++)
			{
				achievementQueue[loop] = tempArray[loop+1];
			}
		}
	}
	
	/// <summary>
	/// Fills 15 entries with three tiers each. Entries that repeat one name across all tiers, such
	/// as Grunt, Social Samurai and Shogun, carry a reward only on tier 2.
	/// </summary>
	private void SetAchievements()
	{
		achievements = new AchievementData[15];
		
		for(int loop = 0; loop < 15; loop ++)
		{
			achievements[loop] = new AchievementData();
			achievements[loop].names = new string[3];
			achievements[loop].rewardsGold = new float[3];
			achievements[loop].rewardsJade = new float[3];
		}
		
		achievements[0].names[0] = "Runner - Bronze";
		achievements[0].names[1] = "Runner - Silver";
		achievements[0].names[2] = "Runner - Gold";
		
		achievements[0].rewardsGold[0] = 100;
		achievements[0].rewardsGold[1] = 500;
		achievements[0].rewardsGold[2] = 2500;
		
		achievements[0].rewardsJade[0] = 0;
		achievements[0].rewardsJade[1] = 0;
		achievements[0].rewardsJade[2] = 0;
		
		achievements[1].names[0] = "Assassin - Bronze";
		achievements[1].names[1] = "Assassin - Silver";
		achievements[1].names[2] = "Assassin - Gold";
		
		achievements[1].rewardsGold[0] = 250;
		achievements[1].rewardsGold[1] = 1000;
		achievements[1].rewardsGold[2] = 5000;
		
		achievements[1].rewardsJade[0] = 0;
		achievements[1].rewardsJade[1] = 0;
		achievements[1].rewardsJade[2] = 0;
		
		achievements[2].names[0] = "Executioner - Bronze";
		achievements[2].names[1] = "Executioner - Silver";
		achievements[2].names[2] = "Executioner - Gold";
		
		achievements[2].rewardsGold[0] = 250;
		achievements[2].rewardsGold[1] = 1000;
		achievements[2].rewardsGold[2] = 5000;
		
		achievements[2].rewardsJade[0] = 0;
		achievements[2].rewardsJade[1] = 0;
		achievements[2].rewardsJade[2] = 0;
		
		achievements[3].names[0] = "Archer - Bronze";
		achievements[3].names[1] = "Archer - Silver";
		achievements[3].names[2] = "Archer - Gold";
		
		achievements[3].rewardsGold[0] = 250;
		achievements[3].rewardsGold[1] = 1000;
		achievements[3].rewardsGold[2] = 5000;
		
		achievements[3].rewardsJade[0] = 0;
		achievements[3].rewardsJade[1] = 0;
		achievements[3].rewardsJade[2] = 0;
		
		achievements[4].names[0] = "Mindreader - Bronze";
		achievements[4].names[1] = "Mindreader - Silver";
		achievements[4].names[2] = "Mindreader - Gold";
		
		achievements[4].rewardsGold[0] = 250;
		achievements[4].rewardsGold[1] = 1000;
		achievements[4].rewardsGold[2] = 5000;
		
		achievements[4].rewardsJade[0] = 0;
		achievements[4].rewardsJade[1] = 0;
		achievements[4].rewardsJade[2] = 0;
		
		achievements[5].names[0] = "Grunt";
		achievements[5].names[1] = "Grunt";
		achievements[5].names[2] = "Grunt";
		
		achievements[5].rewardsGold[0] = 0;
		achievements[5].rewardsGold[1] = 0;
		achievements[5].rewardsGold[2] = 500;
		
		achievements[5].rewardsJade[0] = 0;
		achievements[5].rewardsJade[1] = 0;
		achievements[5].rewardsJade[2] = 0;
		
		achievements[6].names[0] = "Headhunter - Bronze";
		achievements[6].names[1] = "Headhunter - Silver";
		achievements[6].names[2] = "Headhunter - Gold";
		
		achievements[6].rewardsGold[0] = 500;
		achievements[6].rewardsGold[1] = 1000;
		achievements[6].rewardsGold[2] = 5000;
		
		achievements[6].rewardsJade[0] = 0;
		achievements[6].rewardsJade[1] = 0;
		achievements[6].rewardsJade[2] = 0;
		
		achievements[7].names[0] = "General - Bronze";
		achievements[7].names[1] = "General - Silver";
		achievements[7].names[2] = "General - Gold";
		
		achievements[7].rewardsGold[0] = 0;
		achievements[7].rewardsGold[1] = 0;
		achievements[7].rewardsGold[2] = 0;
		
		achievements[7].rewardsJade[0] = 5;
		achievements[7].rewardsJade[1] = 10;
		achievements[7].rewardsJade[2] = 30;
		
		achievements[8].names[0] = "Protect Your Head - Bronze";
		achievements[8].names[1] = "Protect Your Head - Silver";
		achievements[8].names[2] = "Protect Your Head - Gold";
		
		achievements[8].rewardsGold[0] = 0;
		achievements[8].rewardsGold[1] = 0;
		achievements[8].rewardsGold[2] = 0;
		
		achievements[8].rewardsJade[0] = 1;
		achievements[8].rewardsJade[1] = 3;
		achievements[8].rewardsJade[2] = 5;
		
		// Tier 1 of this entry pays jade while tier 2 pays gold, so the payout currency differs
		// between its tiers.
		achievements[9].names[0] = "Warrior Armor - Bronze";
		achievements[9].names[1] = "Warrior Armor - Silver";
		achievements[9].names[2] = "Warrior Armor - Gold";
		
		achievements[9].rewardsGold[0] = 0;
		achievements[9].rewardsGold[1] = 0;
		achievements[9].rewardsGold[2] = 1000;
		
		achievements[9].rewardsJade[0] = 0;
		achievements[9].rewardsJade[1] = 5;
		achievements[9].rewardsJade[2] = 0;
		
		achievements[10].names[0] = "Refined Sword - Bronze";
		achievements[10].names[1] = "Refined Sword - Silver";
		achievements[10].names[2] = "Refined Sword - Gold";
		
		achievements[10].rewardsGold[0] = 0;
		achievements[10].rewardsGold[1] = 0;
		achievements[10].rewardsGold[2] = 0;
		
		achievements[10].rewardsJade[0] = 1;
		achievements[10].rewardsJade[1] = 3;
		achievements[10].rewardsJade[2] = 5;
		
		achievements[11].names[0] = "Strong Grip - Bronze";
		achievements[11].names[1] = "Strong Grip - Silver";
		achievements[11].names[2] = "Strong Grip - Gold";
		
		achievements[11].rewardsGold[0] = 0;
		achievements[11].rewardsGold[1] = 0;
		achievements[11].rewardsGold[2] = 0;
		
		achievements[11].rewardsJade[0] = 1;
		achievements[11].rewardsJade[1] = 3;
		achievements[11].rewardsJade[2] = 5;
		
		achievements[12].names[0] = "Samurai Horseman - Bronze";
		achievements[12].names[1] = "Samurai Horseman - Silver";
		achievements[12].names[2] = "Samurai Horseman - Gold";
		
		achievements[12].rewardsGold[0] = 0;
		achievements[12].rewardsGold[1] = 0;
		achievements[12].rewardsGold[2] = 0;
		
		achievements[12].rewardsJade[0] = 1;
		achievements[12].rewardsJade[1] = 3;
		achievements[12].rewardsJade[2] = 5;
		
		achievements[13].names[0] = "Social Samurai";
		achievements[13].names[1] = "Social Samurai";
		achievements[13].names[2] = "Social Samurai";
		
		achievements[13].rewardsGold[0] = 0;
		achievements[13].rewardsGold[1] = 0;
		achievements[13].rewardsGold[2] = 150;
		
		achievements[13].rewardsJade[0] = 0;
		achievements[13].rewardsJade[1] = 0;
		achievements[13].rewardsJade[2] = 0;
		
		achievements[14].names[0] = "Shogun";
		achievements[14].names[1] = "Shogun";
		achievements[14].names[2] = "Shogun";
		
		achievements[14].rewardsGold[0] = 0;
		achievements[14].rewardsGold[1] = 0;
		achievements[14].rewardsGold[2] = 50000;
		
		achievements[14].rewardsJade[0] = 0;
		achievements[14].rewardsJade[1] = 0;
		achievements[14].rewardsJade[2] = 0;
	}
}
