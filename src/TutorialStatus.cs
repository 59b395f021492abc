/*
 * Runs a stepped tutorial whose current position is tutorialStep, an index into the title and
 * description arrays built by SetTutorialTasks. Each frame Update calls CheckTasks, which writes
 * the current task to the GUI, enables that step's gate maker or target, and advances once the
 * step's counter reaches its goal and a short delay has passed since the last success. The
 * counters, flags and timestamps CheckTasks reads are public, and nothing in this class increments
 * them. Each advance clears tutorialStarted, and Update then calls PauseTutorial to open the
 * tutorial screen for the new step.
 */
using UnityEngine;

public class TutorialStatus : MonoBehaviour {

	public GameStatus m_GameStatus;
	public GameGUI m_GameGUI;
	public int tutorialStep;
	public AchievementDisplay m_AchievementDisplay;
	
	[HideInInspector]
	public string[] tutorialDescriptions;
	[HideInInspector]
	public string[] tutorialTitles;
	[HideInInspector]
	public float continueTime;
	[HideInInspector]
	public bool tutorialPaused; //to display right description
	/// <summary>
	/// Stays true for one frame; Update clears it before CheckTasks runs again.
	/// </summary>
	[HideInInspector]
	public bool tutorialStepPassed; //to unpause time
	public bool tutorialStarted;

	[Header("Step 1")]
	public GatesMaker GatesMaker_horse;
	public Transform currentHorseGate;
	/// <summary>
	/// Unlike footGatesGoal, this goal is private, so it stays at 5 and cannot be set from the
	/// Inspector.
	/// </summary>
	int horseGatesGoal = 5;
	public int totalHorseGates;
	[HideInInspector]
	public float horseGateTime;

	[Header("Step 2")]
	public GatesMaker TargetMaker_Horse;
	public Transform currentHorseTarget;
	int horseCombatGoal = 5;
	public int totalHorseTargets;
	[HideInInspector]
	public float horseTargetHitTime;

	
	[Header("Step 3")]
	public GatesMaker GatesMaker_foot;
	public Transform currentFootGate;
	public int footGatesGoal = 5;
	public int totalFootGates;
	[HideInInspector]
	public float footGateTime;

	[HideInInspector]
	public bool drawnSword;
	[HideInInspector]
	public float drawSwordTime;

	[HideInInspector]
	public int attacksCount;
	[HideInInspector]
	public float lastAttackBasicTime;
	[HideInInspector]
	public bool doneDownAttackBasic;
	[HideInInspector]
	public bool doneUpAttackBasic;
	[HideInInspector]
	public bool doneLeftAttackBasic;
	[HideInInspector]
	public bool doneRightAttackBasic;

	[Header("Step 9")]
	public Transform cuttingTarget;
	[HideInInspector]
	public int cutTargetsGoal = 5;
	[HideInInspector]
	public int cutTargetsTotal;
	[HideInInspector]
	public float lastCutTime;
	
	[Header("Step 10")]
	[HideInInspector]
	public int blocksCount;
	[HideInInspector]
	public float lastBlockBasicTime;

	[Header("Step 11")]
	[HideInInspector]
	public float lastDodgeTime;
	[HideInInspector]
	public bool doneDownDodgeBasic;
	[HideInInspector]
	public bool doneUpDodgeBasic;
	[HideInInspector]
	public bool doneLeftDodgeBasic;
	[HideInInspector]
	public bool doneRightDodgeBasic;

	[HideInInspector]
	public bool drawnBow;
	[HideInInspector]
	public float drawBowTime;

	[Header("Step 13")]
	public Transform arrowTarget;
	[HideInInspector]
	public int arrowTargetsGoal = 5;
	[HideInInspector]
	public int arrowTargetsTotal;
	[HideInInspector]
	public float lastArrowTargetTime;
	
	[Header("Step 16")]
	public Transform enemyTarget;
	[HideInInspector]
	public int enemyTargetsGoal = 5;
	[HideInInspector]
	public int enemyTargetsTotal;
	[HideInInspector]
	public float lastEnemyKillTime;

	[Header("Step 17")]
	public Transform enemyTargetRage;
	[HideInInspector]
	public int enemyTargetsRageGoal = 5;
	[HideInInspector]
	public int enemyTargetsRageTotal;
	[HideInInspector]
	public float lastEnemyKillTimeRage;
	
	// Use this for initialization
	void Start () {
	
		// The descriptions are built here, once, from the goal values as they stand at Start.
		SetTutorialTasks();
		// Time.timeScale is reset to 1, because PauseTutorial pauses through GameStatus.isPaused
		// and pauseFactor rather than timeScale.
		Time.timeScale = 1;
		// The targets stay hidden until CheckTasks enables them for their own steps.
		cuttingTarget.gameObject.SetActive(false);
		arrowTarget.gameObject.SetActive(false);
		enemyTarget.gameObject.SetActive(false);
		enemyTargetRage.gameObject.SetActive(false);
		cutTargetsTotal=0;
		arrowTargetsTotal = 0;

	}
	
	// Update is called once per frame
	void Update () {
	
		// Clearing this before CheckTasks means a flag set by a step advance stays true through
		// the rest of that frame and the start of the next.
		if(tutorialStepPassed)
			tutorialStepPassed = false;

		CheckTasks();

		// This test runs after CheckTasks in the same frame, so a step advance opens the tutorial
		// screen at once. The first pause, showing the welcome text, waits until 2 seconds after
		// the level loads.
		if(!tutorialStarted && Time.timeSinceLevelLoad >2)
		{
			tutorialStarted = true;
			PauseTutorial();
		}

		// In tutorial mode the T key toggles the tutorial screen at any time.
		if(m_GameStatus.tutorialMode && Input.GetKeyDown(KeyCode.T))
			PauseTutorial();

	}

	public void PauseTutorial()
	{
		// This toggles the pause, so the same call opens the screen when playing and closes it
		// when paused.
		m_GameStatus.isPaused= !m_GameStatus.isPaused;
		// This is set true both when the screen opens and when it closes; nothing in this class
		// clears it.
		tutorialPaused = true;
		
		if(m_GameStatus.isPaused)
			m_GameGUI.SetTutorialScreen(true);
		else
			m_GameGUI.SetTutorialScreen(false);
		
		// While paused, the in-game GUI is hidden and pauseFactor is 0; on resume it is shown
		// again and pauseFactor returns to 1.
		if(m_GameStatus.isPaused)
		{
			m_GameGUI.gameGUI.gameObject.SetActive(false);
			m_GameStatus.pauseFactor=0.0f;
			
		}
		if(!m_GameStatus.isPaused)
		{
			m_GameGUI.gameGUI.gameObject.SetActive(true);
			m_GameStatus.pauseFactor=1.0f;
		}
	}

	public void SetTutorialTasks()
	{
		// There are 20 entries: 0 is the welcome, 1 to 17 are the numbered steps, 18 is the
		// congratulations and 19 is the reward.
		tutorialDescriptions = new string[20];
		tutorialTitles = new string[20];

		//About
		tutorialTitles[0] = "Welcome!";
		tutorialDescriptions[0] = "\n" + "In this tutorial You will"
			+ "\n" + "learn all required skills"
				+ "\n" + "to survive through battle"
				+ "\n" + "and become a great warrior!" + "\n";

		//Steps
		tutorialTitles[1] = "(01/17) Horse movement";
		// The goal numbers are joined into the text here, so changing a goal after Start does not
		// update its description.
		tutorialDescriptions[1] = "\n" + "To steer, tilt your device"
								+ "\n" + "in desired direction."
								+ "\n" + "Navigate your horse "
								+ "\n" + "through " + horseGatesGoal + " bamboo gates!" + "\n";
								
		tutorialTitles[2] = "(02/17) Horse Combat";
		tutorialDescriptions[2] = "\n" + "To attack, swipe left or right"
								+ "\n" + "depending on target position."
								+ "\n" + "You can also run them over."
								+ "\n" + "Try to destroy " + horseCombatGoal + " targets!";

		tutorialTitles[3] = "(03/17) On Foot Movement";
		tutorialDescriptions[3] = "\n" + "When You lose Your horse"
								+ "\n" + "You will continue on foot."
								+ "\n" + "Navigate throught the field."
								+ "\n" + "and pass " + footGatesGoal + " gates!";
		
		tutorialTitles[4] = "(04/17) Drawing sword";
		tutorialDescriptions[4] = "\n" + "To draw Your sword"
								+ "\n" + "Touch the sword icon on the"
								+ "\n" + "Right side of the screen."
								+ "\n" + "and swipe up!";
		
		tutorialTitles[5] = "(05/17) - Upgrades";
		tutorialDescriptions[5] = "\n" + "You can purchase better"
								+ "\n" + "weapons, armor and horses"
								+ "\n" + "to assist you in combat."
								+ "\n" + "To do so, please visit"
								+ "\n" + "Armory and Stable menus.";

		tutorialTitles[6] = "(06/17) - Currency (1/2)";
		tutorialDescriptions[6] = "\n" + "There are two types of " 
									+ "\n" + "currency: Gold and Jade."
									+ "\n" + "You can earn both in"
									+ "\n" + "battle, or you can buy"
									+ "\n" + "them instead.";
		
		tutorialTitles[7] = "(07/17) - Currency (2/2)";
		tutorialDescriptions[7] = "\n" + "You can also receive " 
								+ "\n" + "FREE gold and jade, "
								+ "\n" + "For more details please visit"
								+ "\n" + "gold/jade purchase menus by"
								+ "\n" + "touching gold/jade counters"; 
		

		tutorialTitles[8] = "(08/17) Basic attack";
		tutorialDescriptions[8] = "\n" + "To attack with the sword"
								+ "\n" + "You just need to swipe"
								+ "\n" + "Left, Right, Up or ."
								+ "\n" + "Down!";


		tutorialTitles[9] = "(09/17) Cutting the targets";
		tutorialDescriptions[9] = "\n" + "Use attacks that you " 
								+ "\n" + "have just learned" 
								+ "\n" + "To cut " + cutTargetsGoal + " targets" 
								+ "\n" + "ahead!"; 
		
		tutorialTitles[10] = "(10/17) Basic blocking";
		tutorialDescriptions[10] = "\n" + "To block, touch and hold" 
									+ "\n" + "defense button at the left" 
									+ "\n" + "side of the screen and" 
									+ "\n" + "swipe up with other finger";


		tutorialTitles[11] = "(11/17) Basic dodging";
		tutorialDescriptions[11] = "\n" + "To dodge attacks or " 
										+ "\n" + "obstacles, hold  defense " 
										+ "\n" + "button and swipe left, right " 
										+ "\n" + "or down with other finger.";	
		
		tutorialTitles[12] = "(12/17) Drawing bow";
		tutorialDescriptions[12] = "\n" + "To draw Your bow"
															+ "\n" + "Touch the bow icon on the"
															+ "\n" + "Right side of the screen."
															+ "\n" + "and swipe up!";

		tutorialTitles[13] = "(13/17) Shooting arrows";
		tutorialDescriptions[13] = "\n" + "To shoot, swipe down" 
										+ "\n" + "and hold to aim. To " 
										+ "\n" + "release the arrow lift" 
										+ "\n" + "the finger off the screen!";

		tutorialTitles[14] = "(14/17) - Map";
		tutorialDescriptions[14] = "\n" + "Explore the world map " 
									+ "\n" + "to discover enemy locations, " 
									+ "\n" + "and engage them."
									+ "\n" + "There are two types of"
									+ "\n" + "challenges: Battle and Duel";
		
		
		tutorialTitles[15] = "(15/17) - Battle preparation";
		tutorialDescriptions[15] = "\n" + "Before each battle make sure " 
									+ "\n" + "to prepare yourself well. " 
									+ "\n" + "You can purchase multiple"
									+ "\n" + "perks and upgrades to " 
									+ "\n" + "assist you on the battlefield.";

		tutorialTitles[16] = "(16/17) Fighting Enemies";
		tutorialDescriptions[16] = "\n" + "Use the skill you've " 
									+ "\n" + "learned to fight against " 
									+ "\n" + "real enemies. Don't forget" 
									+ "\n" + "to use defensive moves to!";

		tutorialTitles[17] = "(17/17) Rage Mode";
		// The 5 in this text is literal and is not read from enemyTargetsRageGoal.
		tutorialDescriptions[17] = "\n" + "After killing 5 enemies " 
									+ "\n" + "without taking damage, you" 
									+ "\n" + "will enter rage mode, which"
									+ "\n" + "gives you great strength, and" 
									+ "\n" + "temporary invincibility!";
		
		tutorialTitles[18] = "Congratulations!";
		tutorialDescriptions[18] = "\n" + "You have successfully " 
									+ "\n" + "completed all tutorial"
									+ "\n" + "tasks.";
		
		tutorialTitles[19] = "Reward";
		// PlayerPrefs.GetInt returns 0 for a missing key, so a player with no stored value sees
		// the jade text, and any nonzero value gives the gold text.
		if(PlayerPrefs.GetInt("FinishedTutorial") == 0)
		{
			tutorialDescriptions[19] = "\n" + "As a reward for finishing" 
									+ "\n" + "this tutorial you will receive"
									+ "\n" + "5 Jade crystals."
									+ "\n" + "Spend them wisely"
									+ "\n" + "";
		}
		else
		{
			tutorialDescriptions[19] = "\n" + "As a reward for finishing" 
									+ "\n" + "this tutorial you will receive"
									+ "\n" + "250 gold coins."
									+ "\n" + ""
									+ "\n" + "";
		}
	
	}
	
	
	
	
	
	
	/// <summary>
	/// The steps are tested with separate ifs in rising order, so a step that advances lets the
	/// next step's block run in the same call. It has no branch for steps 5 to 7, 14, 15 or 18 and
	/// above, so those steps neither change the task text nor advance here.
	/// </summary>
	public void CheckTasks()
	{
		
		if(tutorialStep == 0)
		{
			// The welcome step shows no task text.
			m_GameGUI.tasksDisplay.text = string.Empty;
			
			// This step advances 2 seconds after continueTime, which is not set in this class; a
			// value of 0 means the step waits.
			if(continueTime != 0 && Time.time >continueTime + 2)
			{
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
		
		
		if(tutorialStep == 1)
		{

			m_GameGUI.tasksDisplay.text = "Navigate through " + horseGatesGoal.ToString()+ " gates: " + totalHorseGates.ToString()  + "/" +  horseGatesGoal.ToString() + "\n" + "by tilting your device";

			// A new gate is requested when there is no current gate, or when the player is more
			// than 3 units past it on z. The flag is set again on every frame that this holds.
			if(currentHorseGate == null)
			{
				GatesMaker_horse.placeGate = true;
			}
			else if(currentHorseGate != null)
			{
				if( GatesMaker_horse.playerTrans.position.z > currentHorseGate.position.z +3)
					GatesMaker_horse.placeGate = true;
			}

			
			// The extra second after the last gate lets that gate's feedback play before the
			// tutorial screen opens.
			if(totalHorseGates >= horseGatesGoal && Time.time > horseGateTime + 1)
			{
				// Disabling the gate maker stops it placing gates once the step is done.
				GatesMaker_horse.gameObject.SetActive(false);
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
		
		if(tutorialStep == 2)
		{
			
			m_GameGUI.tasksDisplay.text = "Destroy " + horseCombatGoal.ToString()+ " targets: " + totalHorseTargets.ToString()  + "/" +  horseCombatGoal.ToString() + "\n" + "by stabbing them with spear," + "\n" + "or running over them";
			
			if(currentHorseTarget == null)
			{
				TargetMaker_Horse.placeGate = true;
			}
			else if(currentHorseTarget != null)
			{
				if( TargetMaker_Horse.playerTrans.position.z > currentHorseTarget.position.z +3)
					TargetMaker_Horse.placeGate = true;
			}
			
			
			if(totalHorseTargets >= horseCombatGoal && Time.time > horseTargetHitTime + 1)
			{
				TargetMaker_Horse.gameObject.SetActive(false);
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
		
		if(tutorialStep == 3)
		{
			m_GameGUI.tasksDisplay.text = "Navigate through " + footGatesGoal.ToString()+ " gates: " + totalFootGates.ToString()  + "/" +  footGatesGoal.ToString() + "\n" + "by tilting your device";
			
			if(currentFootGate == null)
			{
				GatesMaker_foot.placeGate = true;
			}
			else if(currentFootGate != null)
			{
				if( GatesMaker_foot.playerTrans.position.z > currentFootGate.position.z +3)
					GatesMaker_foot.placeGate = true;
			}
			
			
			if(totalFootGates >= footGatesGoal && Time.time > footGateTime + 1)
			{
				GatesMaker_foot.gameObject.SetActive(false);
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
		
		if(tutorialStep == 4)
		{
			m_GameGUI.tasksDisplay.text = "Draw Your sword by touching " + "\n" + "sword button and swipping up";;

			
			// Drawing the sword needs a 3 second wait after drawSwordTime rather than the 1 second
			// used by the counted steps.
			if(drawnSword && Time.time > drawSwordTime + 3)
			{
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}

		if(tutorialStep == 8)
		{
			// Convert.ToInt32 turns each flag into 1 or 0, so this counts the distinct directions
			// done; for example, up and left alone give 2, however many attacks were made.
			int attackBasicCount = System.Convert.ToInt32(doneUpAttackBasic) + System.Convert.ToInt32(doneDownAttackBasic) + System.Convert.ToInt32(doneLeftAttackBasic) + System.Convert.ToInt32(doneRightAttackBasic); 
			m_GameGUI.tasksDisplay.text = "Do four basic attacks " + "\n" + "(swipe left, right, up or down): " + attackBasicCount.ToString() + "/4";
			
			if(attackBasicCount >=4 && Time.time > lastAttackBasicTime + 1)
			{
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
		
		if(tutorialStep == 9)
		{
			m_GameGUI.tasksDisplay.text = "Cut down " + cutTargetsGoal.ToString()+ " targets: " + cutTargetsTotal.ToString()  + "/" +  cutTargetsGoal.ToString();

			// The target is kept active every frame until enough cuts are counted.
			if(cutTargetsTotal < cutTargetsGoal)
			{
				cuttingTarget.gameObject.SetActive(true);
				
			}
			else if(cutTargetsTotal >= cutTargetsGoal && Time.time > lastCutTime + 1)
			{
				// The target is hidden only after the last cut is at least a second old, so it
				// stays visible during that second.
				cuttingTarget.gameObject.SetActive(false);
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
		
		if(tutorialStep == 10)
		{
			
			m_GameGUI.tasksDisplay.text = "Do three basic blocks " + "\n" +  "(hold defense button and swipe up): " + blocksCount.ToString() + "/3";
			
			// Unlike the attacks and dodges, this is a raw count, so three blocks in the same
			// direction pass.
			if(blocksCount >=3 && Time.time > lastBlockBasicTime + 1)
			{
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
		
		if(tutorialStep == 11)
		{
			
			// Three of the four directions pass this step, so the count can reach 4 even though
			// the text shows a total of 3.
			int dodgeBasicCount = System.Convert.ToInt32(doneUpDodgeBasic) + System.Convert.ToInt32(doneDownDodgeBasic) + System.Convert.ToInt32(doneLeftDodgeBasic) + System.Convert.ToInt32(doneRightDodgeBasic); 
			m_GameGUI.tasksDisplay.text = "Do three basic dodges: " + dodgeBasicCount.ToString() + "/3" + "\n" + "(hold defense button and " + "\n"+ "swipe left, right or down): ";
			
			if(dodgeBasicCount >=3 && Time.time > lastDodgeTime + 1)
			{
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}

		
		if(tutorialStep == 12)
		{
			m_GameGUI.tasksDisplay.text = "Draw Your bow " + "\n" + "(touch bow icon and swipe up)";;
			
			
			if(drawnBow && Time.time > drawBowTime + 3)
			{
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}


		
		if(tutorialStep == 13)
		{
			m_GameGUI.tasksDisplay.text = "Shoot " + arrowTargetsGoal.ToString()+ " archery targets: " + arrowTargetsTotal.ToString()  + "/" +  arrowTargetsGoal.ToString() + ".\n"+ "(To shoot, swipe down, "+ "\n" + "hold to aim, and release)";
			
			// This follows the same show-until-goal, then hide-after-a-second pattern as the
			// cutting step.
			if(arrowTargetsTotal < arrowTargetsGoal)
			{
				arrowTarget.gameObject.SetActive(true);
				
			}
			else if(arrowTargetsTotal >= arrowTargetsGoal && Time.time > lastArrowTargetTime + 1)
			{
				arrowTarget.gameObject.SetActive(false);
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}

		if(tutorialStep == 16)
		{
			m_GameGUI.tasksDisplay.text = "Defeat " + enemyTargetsGoal.ToString()+ " enemy Samurai: " + enemyTargetsTotal.ToString()  + "/" +  enemyTargetsGoal.ToString() + "\n"+ "(Don't forget to use defensive moves)";
			
			if(enemyTargetsTotal < enemyTargetsGoal)
			{
				enemyTarget.gameObject.SetActive(true);
				
			}
			else if(enemyTargetsTotal >= enemyTargetsGoal && Time.time > lastEnemyKillTime + 1)
			{
				enemyTarget.gameObject.SetActive(false);
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}

		if(tutorialStep == 17)
		{
			// This step has its own counter and timestamp, separate from step 16's enemy kills.
			m_GameGUI.tasksDisplay.text = "Defeat " + enemyTargetsRageGoal.ToString()+ " enemy Samurai using Rage Mode: " + enemyTargetsRageTotal.ToString()  + "/" +  enemyTargetsRageGoal.ToString();
			
			if(enemyTargetsRageTotal < enemyTargetsRageGoal)
			{
				enemyTargetRage.gameObject.SetActive(true);
				
			}
			else if(enemyTargetsRageTotal >= enemyTargetsRageGoal && Time.time > lastEnemyKillTimeRage + 1)
			{
				enemyTargetRage.gameObject.SetActive(false);
				tutorialStarted = false;
				tutorialStepPassed = true;
				tutorialStep ++;
			}
		}
	}
	

}
