/*
 * Tracks one play session's state: pause state and time scale, wave, per-enemy kill and per-move
 * counters, score and gold, and lifetime totals and achievement flags stored in PlayerPrefs. Awake
 * resets the time scale, starts the scene running, loads the stored totals and uses up the stored
 * gold bonus. Each frame Update derives the wave and gold multiplier, multiplies three factors
 * into Time.timeScale, fades the audio after death, checks distance achievements and, while alive,
 * recomputes score and gold through CalculateStats. The counters are public fields, and
 * CountKills, CountMoves, UpdateArrows, SetScores(true), AddGold and NextWave are public methods
 * that Update does not call. Screens, displays and the gold50shown flag live on GameGUI;
 * achievements are queued on AchievementDisplay.
 */
using UnityEngine;

public class GameStatus : MonoBehaviour {
	
	public GameGUI m_GameGUI;
	public AchievementDisplay m_AchievementDisplay;

	//GUI Buttons
	public bool duelMode;
	/// <summary>
	/// duelMode and tutorialMode choose the scoring branch: battle when both are false, duel
	/// whenever duelMode is true, and tutorial alone leaves score and gold untouched.
	/// </summary>
	public bool tutorialMode;
	
	public Transform guiPauseButton;
	public Transform guiSheathButton;
	public Transform guiBowButton;
	public Transform guiSheathArrows;
	public Transform guiDefenseButton;
	public Transform guiPowerups;
	
	public Transform guiUpArrowSword;
	public Transform guiDownArrowSword;
	public Transform guiUpArrowBow;
	public Transform guiDownArrowBow;
	
	public Transform guiUpArrowBowShadow;
	public Transform guiDownArrowBowShadow;
	
	public Transform guiArrowsHolder;
	/// <summary>
	/// UpdateArrows reads indices 0 to 4, so all five entries must be assigned.
	/// </summary>
	public Transform[] guiArrowCount = new Transform[5];
	public Transform guiTexts;
	
	public Transform randomThunder;
	

	//timers and stuff
	public float pauseFactor;
	[HideInInspector]
	public float externalTimeFactor;
	public bool isPaused;
	public bool isDead;
	
	public bool duelPaused;
	public bool battlePaused;
	/// <summary>
	/// 0 while duelPaused or battlePaused is set, otherwise 1.
	/// </summary>
	private float duelPauseFactor;
	/// <summary>
	/// Counts down only while positive and nothing is paused, so it can end slightly below zero,
	/// e.g. 0.01 minus a 0.016 frame leaves -0.006.
	/// </summary>
	public float duelTimer;
	
	public int currentWave;
	
	
	//kills and score stuff
	public GUIText killCounter;
	public GUIText movesCounter;
	
	//variables to use
	[HideInInspector]
	public float distanceTraveled;
	[HideInInspector]
	public float totalScore;
	
	[Header("TOTAL GOLD")]
	public float totalGold;
	
	[HideInInspector]
	public float halfGold;
	
	[HideInInspector]
	public float currentGold;
	[HideInInspector]
	public float currentJade;
	
	[HideInInspector]
	public bool scoresSet;
	
	[HideInInspector]
	public int numOfKills;
	[HideInInspector]
	public int numOfKillsNoDamage;
	[HideInInspector]
	public int numOfKillsNoDamageArmy;
	[HideInInspector]
	public int killedAshigaru;
	[HideInInspector]
	public int killedAshigaru2;
	[HideInInspector]
	public int killedArcher;
	[HideInInspector]
	public int killedSamurai;
	[HideInInspector]
	public int killedGeneral1;
	[HideInInspector]
	public int killedGeneral2;
	[HideInInspector]
	public int killedShogun;
	[HideInInspector]
	public int spearLeft;
	[HideInInspector]
	public int spearRight;
	[HideInInspector]
	public int horseKills;
	
	[HideInInspector]
	public int thrustMid;
	[HideInInspector]
	public int powerThrust;
	[HideInInspector]
	public int swingHigh;
	[HideInInspector]
	public int heavySmash;
	[HideInInspector]
	public int swingRight;
	[HideInInspector]
	public int swingLeft;
	[HideInInspector]
	public int uppercut;
	[HideInInspector]
	public int special;
	[HideInInspector]
	public int arrowKills;
	
	
	/// <summary>
	/// Bonus read from PlayerPrefs once in Awake and then zeroed there, so it applies to a single
	/// scene load.
	/// </summary>
	private float startGoldMultiplier;
	[HideInInspector]
	public float currentGoldMultiplier;
	[HideInInspector]
	public float nextGoldMultiplier;
	[HideInInspector]
	public float duelMultiplier;
	[HideInInspector]
	public bool battleEnded;
	
	/// <summary>
	/// Fixed at 2 in Awake and used as a factor in every gold formula.
	/// </summary>
	private float newGoldMultiplier;
	
	//distances
	public float footDistance;
	public float horseDistance;
	public int totalKills;
	/// <summary>
	/// Lifetime totals equal the stored start value plus this run's counter; CountKills recomputes
	/// them outside tutorial mode.
	/// </summary>
	public int totalRageKills;
	public int totalArrowKills;
	public int totalBlocks;
	
	[HideInInspector]
	public float lastFootPosition;
	[HideInInspector]
	public float lastHorsePosition;
	
	[HideInInspector]
	public int startKills;
	[HideInInspector]
	public int startRageKills;
	[HideInInspector]
	public int startArrowKills;
	[HideInInspector]
	public int startBlocks;
		
	[HideInInspector]
	public int currentRageKills;
	[HideInInspector]
	public int currentArrowKills;
	[HideInInspector]
	public int currentBlocks;
	
	//music and sounds
	public AudioSource backgroundMusic;
	public AudioSource backgroundBuzz;
	

	
	// Use this for initialization
	void Awake () {
	
		// Starts from a normal time scale, since Update later drives Time.timeScale to 0 whenever
		// the game is paused.
		Time.timeScale = 1.0f;
		externalTimeFactor = 1.0f;
		
		//now enable gui pause screen
		isPaused = true;
		
		pauseFactor = 1;
	
		// isPaused is set to true just before, so this toggle leaves it false: the scene starts
		// running, with gameGUI shown and pauseFactor 1.
		PauseGame();
		
		// isDead still has its default false here, so this enables the thunder object.
		PlayerDead();
		
		isDead = false;
		
		duelPauseFactor = 1;
		
		// Fills the counter texts and loads stored gold and jade into the displays; m_GameGUI must
		// already be assigned.
		CountKills();
		CountMoves();
		UpdateGoldAndJade("get");
		startGoldMultiplier = PlayerPrefs.GetFloat("GoldMultiplier");
		// GetFloat returns 0 when the key is missing, so a player with no bonus starts at a
		// multiplier of 1.
		PlayerPrefs.SetFloat("GoldMultiplier",0.0f);
				
		// For example, a stored bonus of 0.5 gives 1.5. In battle and duel modes the first Update
		// overwrites it.
		currentGoldMultiplier = 1 + startGoldMultiplier;
		newGoldMultiplier = 2.0f; //this is the multiplier for battles
		
		// Each lifetime counter defaults to 0 for a new player.
		startKills = PlayerPrefs.GetInt("TotalKills",0);
		startRageKills = PlayerPrefs.GetInt("TotalRageKills",0);
		startArrowKills = PlayerPrefs.GetInt("TotalArrowKills",0);
		startBlocks = PlayerPrefs.GetInt("TotalBlocks",0);
		totalKills = startKills;
		totalRageKills = startRageKills;
		totalArrowKills = startArrowKills;
		totalBlocks = startBlocks;
		
		//SOUND
		if(!backgroundBuzz) {
		
			//set the buzz sound
			backgroundBuzz = GameObject.Find("BuzzSound").GetComponent<AudioSource>();
			// The buzz stays disabled and silent until Update fades it in after death.
			backgroundBuzz.enabled = false;
			backgroundBuzz.volume = 0;
		} else {
			backgroundBuzz.enabled = false;
			backgroundBuzz.volume = 0;
		}
		
		
		if(!backgroundMusic) {
			// Same lookup by name as the buzz, for an object named BackgroundMusic.
			backgroundMusic = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
			backgroundMusic.volume = 0.8f;
		} else {
			backgroundMusic.volume = 0.8f;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
		// For example, 400 units traveled gives 400/175 = 2.29, which rounds to 2, so wave 3; the
		// clamp keeps the wave between 1 and 9.
		currentWave = 1 + Mathf.RoundToInt(distanceTraveled/175.0f);
		
		currentWave = Mathf.Clamp(currentWave,1,9);
		
		// Runs before CalculateStats at the end of the frame, so the stats use this frame's
		// multiplier.
		UpdateGoldMultiplier();
		
		if(duelTimer > 0 && !isPaused
		   		&& !duelPaused && !battlePaused) {
			duelTimer -= Time.deltaTime;
		}
		
		//Pause and Unpause game
		if(duelPaused || battlePaused) {
			duelPauseFactor = 0.0f;
		} else if(!duelPaused && !battlePaused) {
			duelPauseFactor = 1f;
		}
		
		// Any zero factor freezes time. Paused gives 0 whatever the others are; running with no
		// duel or battle pause gives 1 × 1 × 1 = 1.
		Time.timeScale = pauseFactor * externalTimeFactor * duelPauseFactor;
		
		//SOUND
		if(isDead) {
			backgroundBuzz.volume = Mathf.Lerp(backgroundBuzz.volume,0.15f,Time.deltaTime);
			backgroundMusic.volume = Mathf.Lerp(backgroundMusic.volume,0f,Time.deltaTime);
			backgroundBuzz.enabled = true;
			
			SetScores(false);
		}
		
		if(!isPaused && !isDead) {
			scoresSet = false;
		}
		
		
		
		
		// Runs every frame for as long as battleEnded stays true; the L key also triggers it.
		if(battleEnded || Input.GetKeyDown(KeyCode.L)) {
			EndBattle();
		}
		
		// Each level's flag is stored in PlayerPrefs and reads as 0 when missing, so each level is
		// queued at most once until its flag is cleared.
		if(footDistance > 500 && PlayerPrefs.GetInt("Achievement0Level1") == 0) {
			PlayerPrefs.SetInt("Achievement0Level1",1);
			m_AchievementDisplay.AddToQueue(0,0);
		}
		if(footDistance > 2500 && PlayerPrefs.GetInt("Achievement0Level2") == 0) {
			PlayerPrefs.SetInt("Achievement0Level2",1);
			m_AchievementDisplay.AddToQueue(0,1);
		}
		if(footDistance > 5000 && PlayerPrefs.GetInt("Achievement0Level3") == 0) {
			PlayerPrefs.SetInt("Achievement0Level3",1);
			m_AchievementDisplay.AddToQueue(0,2);
		}
		
		// Stats stop updating on death, so the values fixed by SetScores stay in place.
		if(!isDead) {
			CalculateStats();
		}
	}
	
	/// <summary>
	/// The gold multiplier of the current wave, or in a duel of the kills so far.
	/// </summary>
	public void UpdateGoldMultiplier() {
		// Does nothing once battleEnded is set, which keeps EndBattle's value. In tutorial mode
		// the value from Awake, 1 plus the bonus, stays.
		if(!battleEnded) {
			if(!duelMode && !tutorialMode) {
				// For example, wave 3 with a bonus of 0.5 gives 1.2, so current is 1.2 + 0.6 = 1.8
				// and next is 1.3 + 0.65 = 1.95.
				float tempGoldMultiplier = 1 + (currentWave-1) * 0.1f;
					
				currentGoldMultiplier = tempGoldMultiplier + tempGoldMultiplier * startGoldMultiplier;
				nextGoldMultiplier = (tempGoldMultiplier + 0.1f) + ((tempGoldMultiplier + 0.1f)*startGoldMultiplier);
			
			} else if(duelMode) {
				// Every kill adds 0.1 whatever the enemy type, so 4 kills gives 1.4.
				duelMultiplier = 1 + (killedAshigaru + killedAshigaru2 + killedArcher + killedSamurai + killedGeneral1 + killedGeneral2 + killedShogun ) * 0.1f;
				
				currentGoldMultiplier = duelMultiplier + duelMultiplier * startGoldMultiplier;
				nextGoldMultiplier = (duelMultiplier + 0.1f) + ((duelMultiplier + 0.1f) * startGoldMultiplier);
			}
		}
	}
	
	/// <summary>
	/// Goes through PauseGame's toggle, so calling it while paused resumes the game. The duel
	/// screen opens only while no shogun has been killed.
	/// </summary>
	public void PauseDuel() {
		//pause it
		PauseGame();
		
		if(killedShogun == 0) {
			//now set the duel gui
			m_GameGUI.SetDuelScreen(true);
		}
	}
	
	/// <summary>
	/// Toggles isPaused. The thunder object is active only while running. Pausing reloads gold and
	/// jade from prefs, hides the game GUI and sets pauseFactor to 0; resuming reverses the
	/// displays and sets it to 1.
	/// </summary>
	public void PauseGame() {
	
		isPaused = !isPaused;
		
		if(randomThunder) {
			randomThunder.gameObject.SetActive(!isPaused);
		}

		if(isPaused == true) {
		
			UpdateGoldAndJade("get");
			
			//show pause
			m_GameGUI.gameGUI.gameObject.SetActive(false);
			
			// Within the first quarter second of the scene, pausing leaves the displays panel
			// hidden.
			if(Time.timeSinceLevelLoad > 0.25f) {
				m_GameGUI.displaysGUI.gameObject.SetActive(true);
			}
			
			pauseFactor = 0;
		}
		if(isPaused == false) {
						
			//show gameGUI
			m_GameGUI.gameGUI.gameObject.SetActive(true);
			m_GameGUI.displaysGUI.gameObject.SetActive(false);
			
			pauseFactor = 1;
		}
	}
	
	/// <summary>
	/// Only reflects the current isDead in the thunder object; it does not set isDead itself.
	/// </summary>
	public void PlayerDead() {
		//check for random thunder
		if(randomThunder) {
			randomThunder.gameObject.SetActive(!isDead);
		}
	}
	
	/// <summary>
	/// Hides all five icons, then shows the first arrows of them, e.g. 3 shows indices 0 to 2.
	/// Values above 5 index past the array, and 0 or less shows none.
	/// </summary>
	public void UpdateArrows(int arrows) {
		
		for(int i = 0; i < 5; i++) {
			//set them false
			guiArrowCount[i].gameObject.SetActive(false);
		}
		
		for(int j = 0; j < arrows; j++)
		{
			guiArrowCount[j].gameObject.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// Writes the kill text only when killCounter is assigned. Outside tutorial mode it refreshes
	/// the lifetime totals and queues any newly reached achievement levels: 50/500/5000 for kills,
	/// rage kills and arrow kills, and 50/250/1000 for blocks.
	/// </summary>
	public void CountKills() {
		
		if(killCounter) {
			killCounter.text = 
			"Ashigaru: " + killedAshigaru + 
			"\nAshigaru2: " + killedAshigaru2 +
			"\nArcher: " + killedArcher +
			"\nSamurai: " + killedSamurai +
			"\nGeneral1: " + killedGeneral1 +
			"\nGeneral2: " + killedGeneral2 +
			"\nShogun: " + killedShogun +
			"\nTotal: " + Mathf.RoundToInt(killedAshigaru + killedAshigaru2 + killedArcher + killedSamurai + killedGeneral1 + killedGeneral2 + killedShogun);
		}
		
		if(!tutorialMode) {
			totalKills = startKills + numOfKills;
			totalRageKills = startRageKills + currentRageKills;
			totalBlocks = startBlocks + currentBlocks;
			totalArrowKills = startArrowKills + currentArrowKills;
		
			if(totalKills >= 50 && PlayerPrefs.GetInt("Achievement1Level1") == 0) {
				PlayerPrefs.SetInt("Achievement1Level1",1);
				m_AchievementDisplay.AddToQueue(1,0);
			}
			if(totalKills >= 500 && PlayerPrefs.GetInt("Achievement1Level2") == 0) {
				PlayerPrefs.SetInt("Achievement1Level2",1);
				m_AchievementDisplay.AddToQueue(1,1);
			}
			if(totalKills >= 5000 && PlayerPrefs.GetInt("Achievement1Level3") == 0) {
				PlayerPrefs.SetInt("Achievement1Level3",1);
				m_AchievementDisplay.AddToQueue(1,2);
			}
			
			if(totalRageKills >= 50 && PlayerPrefs.GetInt("Achievement2Level1") == 0) {
				PlayerPrefs.SetInt("Achievement2Level1",1);
				m_AchievementDisplay.AddToQueue(2,0);
			}
			if(totalRageKills >= 500 && PlayerPrefs.GetInt("Achievement2Level2") == 0) {
				PlayerPrefs.SetInt("Achievement2Level2",1);
				m_AchievementDisplay.AddToQueue(2,1);
			}
			if(totalRageKills >= 5000 && PlayerPrefs.GetInt("Achievement2Level3") == 0) {
				PlayerPrefs.SetInt("Achievement2Level3",1);
				m_AchievementDisplay.AddToQueue(2,2);
			}
			
			if(totalArrowKills >= 50 && PlayerPrefs.GetInt("Achievement3Level1") == 0) {
				PlayerPrefs.SetInt("Achievement3Level1",1);
				m_AchievementDisplay.AddToQueue(3,0);
			}
			if(totalArrowKills >= 500 && PlayerPrefs.GetInt("Achievement3Level2") == 0) {
				PlayerPrefs.SetInt("Achievement3Level2",1);
				m_AchievementDisplay.AddToQueue(3,1);
			}
			if(totalArrowKills >= 5000 && PlayerPrefs.GetInt("Achievement3Level3") == 0) {
				PlayerPrefs.SetInt("Achievement3Level3",1);
				m_AchievementDisplay.AddToQueue(3,2);
			}
			
			if(totalBlocks >= 50 && PlayerPrefs.GetInt("Achievement4Level1") == 0) {
				PlayerPrefs.SetInt("Achievement4Level1",1);
				m_AchievementDisplay.AddToQueue(4,0);
			}
			if(totalBlocks >= 250 && PlayerPrefs.GetInt("Achievement4Level2") == 0) {
				PlayerPrefs.SetInt("Achievement4Level2",1);
				m_AchievementDisplay.AddToQueue(4,1);
			}
			if(totalBlocks >= 1000 && PlayerPrefs.GetInt("Achievement4Level3") == 0) {
				PlayerPrefs.SetInt("Achievement4Level3",1);
				m_AchievementDisplay.AddToQueue(4,2);
			}
		}
	}
	
	/// <summary>
	/// enemyTotal weights kills for gold (1,1,3,5,10,10,25). The local totalKills hides the field
	/// of the same name and weights kills for score (5,5,8,10,25,25,100).
	/// </summary>
	public void CalculateStats() {
	
		float enemyTotal = killedAshigaru + killedAshigaru2 + (killedArcher * 3) + (killedSamurai * 5) +
			(killedGeneral1 * 10) + (killedGeneral2 * 10) + (killedShogun * 25);
			
		float totalKills = (killedAshigaru*5) + (killedAshigaru2*5) + (killedArcher * 8) + (killedSamurai * 10) +
			(killedGeneral1 * 25) + (killedGeneral2 * 25) + (killedShogun * 100);
			
		// For example, 10 ashigaru and 2 samurai over 250 units give 70 points, so 2500 + 7000 =
		// 9500.
		float battleCalcScore = (distanceTraveled * 10) + (totalKills * 100);
		float duelCalcScore = (100 * totalKills);
		
		if(!duelMode && !tutorialMode) {
				
			// Rounds to the nearest hundred, e.g. 9530 becomes 9500; the clamp keeps the score
			// from going negative.
			totalScore = Mathf.RoundToInt(battleCalcScore/100)*100;
			totalScore = Mathf.Clamp(totalScore,0,Mathf.Infinity);
			
			if(m_GameGUI.gold50shown == true) {
				
				// Same example: enemyTotal 20 × (1 + 250/500) = 30, × 1.2 = 36, × 2 = 72, then
				// halved to 36 once gold50shown is set.
				totalGold = Mathf.Round(enemyTotal
					* ((1+(distanceTraveled/500)))	//distance multiplier	1
					* currentGoldMultiplier			//battle multiplier
					* newGoldMultiplier * 0.5f);				//Game constant to make more valuable
					
			} else {
				totalGold = Mathf.Round(enemyTotal
					* ((1+(distanceTraveled/500)))	//distance multiplier	1
					* currentGoldMultiplier			//battle multiplier
					* newGoldMultiplier);				//Game constant to make more valuable
			}
		}
		
		if(duelMode) {
			// In a duel the score is scaled by the multiplier after rounding, e.g. 3 samurai give
			// 30 points, 3000, and × 1.3 = 3900.
			totalScore = Mathf.RoundToInt(duelCalcScore/100)*100;
			totalScore = totalScore * currentGoldMultiplier;
		}
		
		if(duelMode) {
			
			if(m_GameGUI.gold50shown == true) {
			
				totalGold = Mathf.Round((enemyTotal)
					* currentGoldMultiplier			//battle multiplier
					* newGoldMultiplier				//Game constant to make more valuable
					* 5.0f				//Game constant to make more valuable
					* 0.5f);
			} else {
				// Same duel example: enemyTotal 15 × 1.3 × 2 × 5 = 195.
				totalGold = Mathf.Round((enemyTotal)
					* currentGoldMultiplier			//battle multiplier
					* newGoldMultiplier				//Game constant to make more valuable
					* 5.0f);				//Game constant to make more valuable
			}
		}
	}
	
	/// <summary>
	/// Repeats CalculateStats' formulas once per scoresSet cycle. With setPrefs it records new
	/// bests for the level and overall, and adds this run's kills per enemy type to the stored
	/// running totals.
	/// </summary>
	public void SetScores(bool setPrefs) {
		if(!scoresSet) {
			//get scores before setting new ones
			float levelStoredScore = PlayerPrefs.GetFloat(Application.loadedLevelName + "Score");
			float levelStoredDistance = PlayerPrefs.GetFloat(Application.loadedLevelName + "Distance");
			
			float enemyTotal = killedAshigaru + killedAshigaru2 + (killedArcher * 3) + (killedSamurai * 5) + 
				(killedGeneral1 * 10) + (killedGeneral2 * 10) + (killedShogun * 25);
				
			float totalKills = (killedAshigaru*5) + (killedAshigaru2*5) + (killedArcher * 8) + (killedSamurai * 10) +
				(killedGeneral1 * 25) + (killedGeneral2 * 25) + (killedShogun * 100);
				
			float battleCalcScore = (distanceTraveled * 10) + (totalKills * 100);
			float duelCalcScore = (100 * totalKills);
			
			if(!duelMode && !tutorialMode) {
				totalScore = Mathf.RoundToInt(battleCalcScore/100)*100;
				totalScore = Mathf.Clamp(totalScore,0,Mathf.Infinity);
				
				if(m_GameGUI.gold50shown == true) {
				
					totalGold = Mathf.Round(enemyTotal
						* ((1+(distanceTraveled/500)))	//distance multiplier	1
						* currentGoldMultiplier			//battle multiplier
						* newGoldMultiplier * 0.5f);				//Game constant to make more valuable
						
				} else {
					totalGold = Mathf.Round(enemyTotal
						* ((1+(distanceTraveled/500)))	//distance multiplier	1
						* currentGoldMultiplier			//battle multiplier
						* newGoldMultiplier);				//Game constant to make more valuable
				}
			}
			
			if(duelMode) {
				totalScore = Mathf.RoundToInt(duelCalcScore/100)*100;
				totalScore = totalScore * currentGoldMultiplier;
				
				if(m_GameGUI.gold50shown == true) {
				
					totalGold = Mathf.Round((enemyTotal)
						* currentGoldMultiplier			//battle multiplier
						* newGoldMultiplier				//Game constant to make more valuable
						* 5.0f				//Game constant to make more valuable
						* 0.5f);
				} else {
					totalGold = Mathf.Round((enemyTotal)
						* currentGoldMultiplier			//battle multiplier
						* newGoldMultiplier				//Game constant to make more valuable
						* 5.0f);				//Game constant to make more valuable
				}
			}
		
			if(setPrefs == true) {
				float topStoredScore = PlayerPrefs.GetFloat("TopScore");
				float topStoredDistance = PlayerPrefs.GetFloat("TopDistance");
				float topStoredKills = PlayerPrefs.GetFloat("TopKills");
				

				if(totalScore > levelStoredScore) {
					PlayerPrefs.SetFloat(Application.loadedLevelName + "Score", totalScore);
				}
				
				if(totalScore > topStoredScore) {
					PlayerPrefs.SetFloat("TopScore", totalScore);
				}
				
				if(distanceTraveled > topStoredDistance) {
					PlayerPrefs.SetFloat("TopDistance",distanceTraveled);
				}
				
				// this.totalKills is the lifetime kill count from CountKills, not the local
				// weighted sum.
				if(this.totalKills > topStoredKills) {
					PlayerPrefs.SetFloat("TopKills", this.totalKills);
				}
			
			
				if(distanceTraveled > levelStoredDistance) {
					PlayerPrefs.SetFloat(Application.loadedLevelName + "Distance", distanceTraveled);
				}
			
				float tempAshigaruLow;
				float tempAshigaruHigh;
				float tempArcher;
				float tempSamurai;
				float tempGeneralMaul;
				float tempGeneralBat;
				float tempShogun;
			
				// Each stored total defaults to 0, so a run's kills are added to it once for each
				// SetScores(true) that runs its body.
				tempAshigaruLow = PlayerPrefs.GetFloat("TotalKillsAshigaruLow") + killedAshigaru;
				tempAshigaruHigh = PlayerPrefs.GetFloat("TotalKillsAshigaruHigh") + killedAshigaru2;
				tempArcher = PlayerPrefs.GetFloat("TotalKillsArcher") + killedArcher;
				tempSamurai = PlayerPrefs.GetFloat("TotalKillsSamurai") + killedSamurai;
				tempGeneralMaul = PlayerPrefs.GetFloat("TotalKillsGeneralMaul") + killedGeneral1;
				tempGeneralBat = PlayerPrefs.GetFloat("TotalKillsGeneralBat") + killedGeneral2;
				tempShogun = PlayerPrefs.GetFloat("TotalKillsShogun") + killedShogun;
				
				PlayerPrefs.SetFloat("TotalKillsAshigaruLow",tempAshigaruLow);
				PlayerPrefs.SetFloat("TotalKillsAshigaruHigh",tempAshigaruHigh);
				PlayerPrefs.SetFloat("TotalKillsArcher",tempArcher);
				PlayerPrefs.SetFloat("TotalKillsSamurai",tempSamurai);
				PlayerPrefs.SetFloat("TotalKillsGeneralMaul",tempGeneralMaul);
				PlayerPrefs.SetFloat("TotalKillsGeneralBat",tempGeneralBat);
				PlayerPrefs.SetFloat("TotalKillsShogun",tempShogun);
			}
			
			scoresSet = true;
		}
	}
	
	/// <summary>
	/// Clears the three purchase flags so each can be bought again, then shows the wave buttons.
	/// </summary>
	public void NextWave() {
		m_GameGUI.purchasedHealth = false;
		m_GameGUI.purchasedArrows = false;
		m_GameGUI.purchasedRage = false;
		
		m_GameGUI.SetWaveButtons(true);
	}
	
	/// <summary>
	/// Fixes the multiplier at 2 × (1 + bonus) and opens the battle end screen, which pauses.
	/// </summary>
	public void EndBattle() {
		
		// For example, a bonus of 0.5 gives 3. UpdateGoldMultiplier leaves it unchanged while
		// battleEnded is set.
		currentGoldMultiplier = 2 + (2*startGoldMultiplier);
		
		m_GameGUI.SetBattleEndScreen(true);
	}
	
	/// <summary>
	/// "get" loads both currencies from prefs into the fields and displays, "set" writes the fields
	/// back, and any other string does nothing.
	/// </summary>
	public void UpdateGoldAndJade(string action) {
		if(action == "get") {
			currentGold = PlayerPrefs.GetFloat("TotalGold");
			currentJade = PlayerPrefs.GetFloat("TotalJade");
			
			m_GameGUI.goldDisplay.text = currentGold.ToString("f0");
			m_GameGUI.jadeDisplay.text = currentJade.ToString("f0");
		} else if(action == "set") {
			PlayerPrefs.SetFloat("TotalGold",currentGold);
			PlayerPrefs.SetFloat("TotalJade",currentJade);
		}
	}
	
	public void AddGold() {
		float originalGold;
		
		//make sure it always counts up
		originalGold = PlayerPrefs.GetFloat("TotalGold");
		
		Debug.Log("CURRENT: " + PlayerPrefs.GetFloat("TotalGold").ToString("f0"));
		
		originalGold += totalGold;
		PlayerPrefs.SetFloat("TotalGold",originalGold);
		
		Debug.Log("CURRENT: " + PlayerPrefs.GetFloat("TotalGold").ToString("f0"));
	}
	 
	/// <summary>
	/// Writes the text only when movesCounter is assigned; the total line sums all twelve move
	/// counters.
	/// </summary>
	public void CountMoves() {
		if(movesCounter) {
			movesCounter.text =
			"Swing Left: " + swingLeft +
			"\nSwing Right: " + swingRight +
			"\nSwing High: " + swingHigh +
			"\nThrust: " + thrustMid +
			"\nHeavy Smash: " + heavySmash +
			"\nPower Thrust: " + powerThrust +
			"\nUppercut: " + uppercut +
			"\nSpecial: " + special +
			"\nSpear Left: " + spearLeft +
			"\nSpear Right: " + spearRight +
			"\nHorse Kills: " + horseKills +
			"\nArrow: " + arrowKills +
			"\nTotal: " + Mathf.RoundToInt(swingLeft + swingRight + swingHigh + thrustMid + heavySmash + powerThrust + uppercut + special + spearLeft + spearRight + horseKills + arrowKills) +
			"";
		}
	}
}
