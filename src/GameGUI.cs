/*
 * Runs the in-battle 2D interface: every frame it handles mouse presses, fades the wave buttons,
 * refreshes the score or tutorial counter, starts the death sequence and updates button tints. A
 * press is raycast against layer-10 colliders tagged "2DButton" and dispatched on the hit object's
 * name. For buttons shared by several screens, it is dispatched on the label text the last Set*
 * method wrote into them. The Set* methods relabel the shared pause, scores and purchase panels
 * and record currentScreen; lastScreenJade and lastScreenGold remember which panel to reopen when
 * a shop closes. Gold and jade are always read after m_GameStatus.UpdateGoldAndJade("get") and
 * saved with "set". Jade bought in-app arrives through OpenIAB events: purchase, then inventory
 * query, then consume, then credit.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class GameGUI : MonoBehaviour
{
	private const string SKU = "sku";
	
	#region Object References
	//OBJECT REFERENCES
	public Camera touchCamera;
	/// <summary>
	/// Holds the GameStatus, GameTouchDetection and TutorialStatus components that Awake and Update
	/// fetch with GetComponent.
	/// </summary>
	public Transform gameController;
	public Transform playerTrans;
	/// <summary>
	/// Awake overwrites whatever is assigned here with the PlayerMovement found on playerTrans.
	/// </summary>
	public PlayerMovement m_PlayerMovement;
	/// <summary>
	/// The in-battle HUD root, hidden by SetDeathScreen when the Game Over results appear.
	/// </summary>
	public Transform gameGUI;
	/// <summary>
	/// The gold and jade display group; the death screen shows it, and starting a restore ad or
	/// finishing a restore hides it.
	/// </summary>
	public Transform displaysGUI;
	//COMPONENT REFERENCES
	private GameStatus m_GameStatus;
	private GameTouchDetection m_GameTouchDetection;
    /// <summary>
    /// Its deltaTime drives the fade of tapped buttons back to white in CheckButtonsState.
    /// </summary>
    private TimeKeeper m_TimeKeeper;
	#endregion
	
	#region GAME GUI
	//SCREEN REFERENCES
	private string currentScreen;
	
	//GAME DISPLAYS
	[Header ("GAME GUI")]
	[Space (10)]
	public TextMesh scoreDisplay;
	#endregion
	
	#region GUI SCREENS
	[Header ("GUI SCREENS")]
	[Space (10)]
	//SCREENS
	public Transform pauseEndScreen;
	/// <summary>
	/// Shared results panel for death, wave end, duel end, battle end and pause-end. Each Set*
	/// method relabels scoresNo and scoresYes, and the click handler acts on those labels.
	/// </summary>
	public Transform scoresScreen;
	/// <summary>
	/// Shared panel for the perk shop and both gold-restore screens; the labels of purchaseNo and
	/// purchaseYes decide what their presses do.
	/// </summary>
	public Transform purchaseScreen;
	
	//WAVE CONTAINER
	public Transform waveButtons;
	/// <summary>
	/// Its red channel pulses with the same sine term as the two wave buttons while they are
	/// visible.
	/// </summary>
	public TextMesh waveText;
	public SpriteRenderer waveLeave;
	public SpriteRenderer wavePerks;
	/// <summary>
	/// Time.time when SetWaveButtons(true) last ran. Update fades the buttons in from it and hides
	/// them 10 seconds later.
	/// </summary>
	[HideInInspector] public float waveTime;
	/// <summary>
	/// True when the perk shop was opened with "WavePerks". SetPurchaseScreen then labels the no
	/// button "Exit", which resumes play. Otherwise it labels it "Back", which returns to the wave
	/// results.
	/// </summary>
	[HideInInspector] public bool fromWavePerks;
	
	
	[Space (10)]
	[Header ("Pause / End parts")]
	//PAUSE / END
	//Texts
	public TextMesh pauseEndTitle;
	/// <summary>
	/// Holds the current score on the pause screen, and the tutorial step description when the same
	/// panel is used by SetTutorialScreen.
	/// </summary>
	public TextMesh pauseEndSubTitle;
	//Buttons
	public Transform pauseButtonOne;
	/// <summary>
	/// Its label is set to "Resume", "Continue", "Next" or "Exit" by SetPauseScreen and
	/// SetTutorialScreen; the "GUINewPauseEnd_Two" handler compares that text to choose the action.
	/// </summary>
	public Transform pauseButtonTwo;
	/// <summary>
	/// Labelled "End Game", "Exit" or "Back To Map" by the screen that last showed the pause panel.
	/// </summary>
	public Transform pauseButtonThree;
	
	
	[Space (10)]
	[Header ("Score screen parts")]
	//SCORES / 
	//Texts
	public TextMesh scoresTitle;
	/// <summary>
	/// Heading line under scoresTitle, such as "-Total Scores-" or a duel reward text.
	/// </summary>
	public TextMesh scoresSubTitle;
	/// <summary>
	/// Left column of result labels. Its lines pair up by newline with scoresNumbers, and the fifth
	/// line is the colored gold row.
	/// </summary>
	public TextMesh scoresTexts;
	/// <summary>
	/// Right column of values matching scoresTexts line for line. The gold value is green when kept
	/// or restored and red when lost.
	/// </summary>
	public TextMesh scoresNumbers;
	//Buttons
	public Transform scoresNo;
	/// <summary>
	/// Hidden when no gold can be restored; scoresNo is then moved to the centre position.
	/// </summary>
	public Transform scoresYes;
	
	
	[Space (10)]
	[Header ("Purchase screen parts")]
	
	
	
	//PURCHASE SCREEN
	//Texts
	public TextMesh purchaseTitle;
	/// <summary>
	/// Rewritten for the shop intro, each perk and the restore screens.
	/// </summary>
	public TextMesh purchaseDescription;
	/// <summary>
	/// Empty on the shop intro. When a perk is selected it shows the price in green, or in red with
	/// "Not enough gold".
	/// </summary>
	public TextMesh purchasePrice;
	//Icons
	public Transform purchaseIcons;
	/// <summary>
	/// Each perk icon is turned off by disabling its BoxCollider and dimming it to alpha 0.2. Grey
	/// marks the selected perk and white an available one.
	/// </summary>
	public Transform purchaseIconHealth; 
	public Transform purchaseIconArrows; 
	public Transform purchaseIconRage;
	public SpriteRenderer purchaseHealth; 
	public SpriteRenderer purchaseArrows; 
	public SpriteRenderer purchaseRage; 
	//Buttons
	public Transform purchaseNo;
	public Transform purchaseYes;
	/// <summary>
	/// Shown by CheckButtonsState only while the purchase panel is open and the yes button reads
	/// the jade-restore label.
	/// </summary>
	public Transform restoreJadeIcon;
	
	
	[Space (10)]
	[Header ("Jade Gold Purchase")]
	//Jade gold purchase
	public TextMesh jadeDisplay;
	/// <summary>
	/// Refreshed on every press from the stored gold, and after each purchase or reward.
	/// </summary>
	public TextMesh goldDisplay;
	public Transform jadePurchaseScreen;
	public Transform goldPurchaseScreen;
	/// <summary>
	/// Pressing it swaps it for the ad and invite sub-buttons and starts a 3600-second cooldown
	/// tracked by lastFreeGold.
	/// </summary>
	public Transform freeGoldButton;
	public Transform freeGoldButtonInvite;
	public Transform freeGoldButtonAd;
	/// <summary>
	/// Receives "FreeGoldButtonInvite" presses.
	/// </summary>
	public FBGame m_FBGame;
	/// <summary>
	/// Plays the reward video for free gold and the restore video offered on the gold-restore
	/// screen.
	/// </summary>
	public UnityAdsHolderGame m_UnityAdsHolderGame;
	public ChartboostHolderGame m_ChartboostHolderGame;
    #endregion
	
	
	/// <summary>
	/// "Pause", "Purchase" or "Scores": the panel hidden when the jade shop opened, reopened by
	/// "PurchaseBackJade". Opening the jade shop from the gold shop copies lastScreenGold, so the
	/// original panel is still the one restored.
	/// </summary>
	private string lastScreenJade = string.Empty;
	/// <summary>
	/// Same role as lastScreenJade for the gold shop and "PurchaseBackGold".
	/// </summary>
	private string lastScreenGold = string.Empty;
	/// <summary>
	/// Latches once any death screen has been shown, so Update does not rebuild death screens every
	/// frame while isDead stays true. No method in this class clears it.
	/// </summary>
	private bool deathScreenShown;
	/// <summary>
	/// Once true, SetDeathScreen hides the "Restore Gold" button, so gold can be restored at most
	/// once per death.
	/// </summary>
	private bool goldRestored;
	
	//SELECTED POWER UP
	private string selectedPowerup = string.Empty;
	/// <summary>
	/// These three prices are replaced in Awake, so Inspector values have no effect. Health ends at
	/// 200, arrows at 50 and rage at 100.
	/// </summary>
	public float healthPrice = 100;
	public float arrowsPrice = 50;
	public float ragePrice = 100;
	/// <summary>
	/// Once a perk is bought its flag keeps the icon disabled each time the shop is rebuilt; no
	/// method in this class resets the flags.
	/// </summary>
	public bool purchasedHealth;
	public bool purchasedArrows;
	public bool purchasedRage;
	
	#region Reacting Buttons
	//UI BUTTONS
	[Header ("Reacting Buttons")]
	[Space (10)]
	public SpriteRenderer[] reactButtons;
	/// <summary>
	/// Tapped buttons are tinted grey and CheckButtonsState fades them back to white, except the
	/// free gold and free jade buttons, whose grey marks a cooldown.
	/// </summary>
	public SpriteRenderer[] simpleReactButtons;
	#endregion
	
	
	#region DeathWarning
	
	[Space (10)]
	[Header ("DeathWarning")]
	public Transform deathWarningScreen;
	/// <summary>
	/// Filled in Awake with the warning about losing gold on death.
	/// </summary>
	public TextMesh deathWarningText;
	public SpriteRenderer deathCheckBox;
	/// <summary>
	/// Toggled by the checkbox. If true when "GUINewDeath_Continue" is pressed, the
	/// "StopDeathWarning" preference is set, and Start stops showing the warning in later battles.
	/// </summary>
	public bool deathCheck;
	public Sprite checkOn;
	public Sprite checkOff;
	
	[Space (10)]
	[Header ("50%GOLD")]
	public Transform gold50Screen;
	public TextMesh gold50Text;
	/// <summary>
	/// Prevents the 50% gold screen from showing more than once per death; SetFirstDeathScreen
	/// clears it.
	/// </summary>
	public bool gold50shown;
	
	[Space (10)]
	[Header ("FIRST DEATH GOLD")]
	public Transform firstDeathGoldScreen;
	public TextMesh firstDeathGoldText;
	/// <summary>
	/// Set when the first-death screen is shown.
	/// </summary>
	public bool firstDeathGoldshown;
	#endregion
	
	
	#region TUTORIAL
	
	[Header ("Tutorial")]
	[Space (10)]
	public TextMesh tasksDisplay;
	/// <summary>
	/// The sword, defense and bow icons appear from tutorial steps 4, 10 and 12 on, and glow
	/// highlights each on the step it appears.
	/// </summary>
	public Transform swordIcon;
	public Transform bowIcon;
	public Transform powerUpsIcon;
	public Transform defenseIcon;
	/// <summary>
	/// Placed one unit closer on z than the highlighted icon, so it draws in front of it.
	/// </summary>
	public Transform glow;
	
	//SPECIFIC
	private TutorialStatus m_TutorialStatus;
	#endregion
	
	#region ACHIEVEMENTS
	//SPECIFIC
	private AchievementDisplay m_AchievementDisplay;
	#endregion
	
	#region SOCIAL
	
	/// <summary>
	/// Free-reward timestamps compared against Time.time with a 3600-second cooldown.
	/// </summary>
	private float lastFreeJade;
	private float lastFreeGold;
	
	#endregion
	
	#region In App Purchases
	// true if billing service is supported
	private bool _isInitialized;
	
	/// <summary>
	/// The three jade pack buttons. The billing event handlers restore them to full color and
	/// re-enable their colliders when a purchase fails or is consumed.
	/// </summary>
	public SpriteRenderer jade5Sprite;
	public SpriteRenderer jade15Sprite;
	public SpriteRenderer jade50Sprite;
	
	/// <summary>
	/// Product ids passed to OpenIAB; Start maps each to the same id in the iOS and Google stores.
	/// </summary>
	private string SKU_Jade5 = "jade5";
	private string SKU_Jade15 = "jade15";
	private string SKU_Jade50 = "jade50";
	
	/// <summary>
	/// The last inventory returned by OpenIAB; its owned SKUs are consumed when a query succeeds.
	/// </summary>
	private Inventory _inventory;
	/// <summary>
	/// Latest billing status text, written by each billing event handler.
	/// </summary>
	private string _label = string.Empty;
	
	/// <summary>
	/// Chooses which jade button purchaseFailedEvent re-enables, and is emptied after each failure.
	/// </summary>
	private string lastPurchase;
	
	#endregion

	/// <summary>
	/// Caches component references and fixed values before any Start or Update runs. Start needs
	/// m_GameStatus, and Update needs it along with the GUI references.
	/// </summary>
	void Awake () 
	{
		// Starting 3600 seconds in the past makes the cooldown test Time.time >= last + 3600 pass
		// from the first moment of the level. For example, at Time.time 5 the test is 5 >= 0.
		lastFreeGold = -3600.0f;
		lastFreeJade = -3600.0f;
		
		healthPrice = 200;
		arrowsPrice = 50;
		ragePrice = 100;
		
		m_TimeKeeper = GetComponent<TimeKeeper>();
		// Start and every Update read m_GameStatus, so gameController must carry a GameStatus
		// component.
		m_GameStatus = gameController.gameObject.GetComponent<GameStatus>();
		m_GameTouchDetection = gameController.gameObject.GetComponent<GameTouchDetection>();
		m_AchievementDisplay = GetComponent<AchievementDisplay>();
		m_PlayerMovement = playerTrans.gameObject.GetComponent<PlayerMovement>();
		
		// TutorialStatus is only fetched in tutorial mode. Update and SetTutorialScreen fetch it
		// again if it is still missing.
		if (m_GameStatus.tutorialMode && !m_TutorialStatus)
		{
			m_TutorialStatus = gameController.gameObject.GetComponent<TutorialStatus>();
		}
		
		// Text for the death warning panel, which Start may show.
		deathWarningText.text = "Beware, if you get killed in a battle\nyou can lose your earned gold.\nTo avoid that you can either retreat\non time or purchase 'Safe-keeping' perk\nthat will save 50% of your gold";
		
	}
	
	/// <summary>
	/// Shows the death warning outside the tutorial and maps the jade SKUs for both stores.
	/// </summary>
	void Start () 
	{
    	// A missing "StopDeathWarning" key reads as 0, so the warning shows until the player ticks
    	// the checkbox and continues.
    	if (PlayerPrefs.GetInt("StopDeathWarning") == 0 && !m_GameStatus.tutorialMode)
		{
			deathWarningScreen.gameObject.SetActive (true);
			// The matching PauseGame call is made by "GUINewDeath_Continue" when the warning is
			// dismissed.
			m_GameStatus.PauseGame();
		}
		
        // Each jade id is mapped to an identical store id, so the same strings are used on iOS and
        // on the Google store.
        OpenIAB.mapSku(SKU_Jade5, OpenIAB_iOS.STORE, SKU_Jade5);
        OpenIAB.mapSku(SKU_Jade15, OpenIAB_iOS.STORE, SKU_Jade15);
        OpenIAB.mapSku(SKU_Jade50, OpenIAB_iOS.STORE, SKU_Jade50);
        
        OpenIAB.mapSku(SKU_Jade5, OpenIAB_Android.STORE_GOOGLE, SKU_Jade5);
        OpenIAB.mapSku(SKU_Jade15, OpenIAB_Android.STORE_GOOGLE, SKU_Jade15);
        OpenIAB.mapSku(SKU_Jade50, OpenIAB_Android.STORE_GOOGLE, SKU_Jade50);
        
        Debug.Log ("SOUND  " + PlayerPrefs.GetInt ("SoundLevel").ToString());
        Debug.Log ("MUSIC " + PlayerPrefs.GetInt ("MusicLevel").ToString());
	}
	
	/// <summary>
	/// Order each frame: handle a press, fade or hide the wave buttons, update the score or
	/// tutorial counter and icons, run the death sequence, then refresh button tints.
	/// </summary>
	void Update () 
	{
		// Handles any press first, so screens opened or closed by it are seen by the checks below
		// in the same frame.
		GetTouch2D();
		
		//WAVE BUTTONS FADING
		if (waveButtons.gameObject.activeSelf)
		{
			// The wave buttons close on their own after 10 seconds, or at once when the player
			// dies or the game is paused.
			if (Time.time > waveTime + 10.0f || m_GameStatus.isDead || m_GameStatus.isPaused)
			{
				SetWaveButtons (false);
			}
			// Fades in over half a second. For example, 0.25 s after waveTime alpha is 0.5, and
			// from 0.5 s on it stays 1.
			float alpha = Mathf.Clamp01 ((Time.time - waveTime) * 2.0f);
			Debug.Log (alpha);
			// Pulses by ±0.15 at 4 radians per second. The buttons' blue channel swings between
			// 0.7 and 1, and the text's red channel between 0.6 and 0.9.
			float sinAlpha1 = Mathf.Sin (Time.time * 4.0f) * 0.15f;
			Color nColor = new Color (1,1,0.85f+sinAlpha1,alpha);
			waveText.color = new Color (0.75f+sinAlpha1,0,0,alpha);
			waveLeave.color = nColor;
			wavePerks.color = nColor;
		}
		
		// Tutorial mode replaces the score with a step counter and unlocks the action icons step
		// by step.
		if (m_GameStatus.tutorialMode)
		{
			if (!m_TutorialStatus)
			{
				m_TutorialStatus = gameController.gameObject.GetComponent<TutorialStatus>();
			}
			else
			{
				// At these steps the counter text is blanked.
				bool hideDisplay = (m_TutorialStatus.tutorialStep == 5 || 
									m_TutorialStatus.tutorialStep == 6 ||
									m_TutorialStatus.tutorialStep == 7 ||
									m_TutorialStatus.tutorialStep == 14 ||
									m_TutorialStatus.tutorialStep == 15 ||
									m_TutorialStatus.tutorialStep == 18 ||
									m_TutorialStatus.tutorialStep == 19);
				
				if (m_TutorialStatus.tutorialStep == 0)
				{
					scoreDisplay.text = "Tutorial";
				}
				else if (!hideDisplay && m_TutorialStatus.tutorialStep > 0)
				{
					// For example, step 3 shows "Tutorial: 3/17".
					scoreDisplay.text = "Tutorial: " + m_TutorialStatus.tutorialStep.ToString() + "/17";
				}
				else
				{
					scoreDisplay.text = string.Empty;
				}
				
				
			}
			
			//GAME GUI PARTS
			powerUpsIcon.gameObject.SetActive (false);
			
			// The sword icon stays hidden until step 4 and is shown from then on.
			if (m_TutorialStatus.tutorialStep < 4)
			{
				swordIcon.gameObject.SetActive (false);
			}
			else
			{
				swordIcon.gameObject.SetActive (true);
			}
			
			if (m_TutorialStatus.tutorialStep == 4)
			{
				glow.gameObject.SetActive (true);
				// Subtracting 1 on z places the glow just in front of the sword icon.
				glow.position = swordIcon.position - new Vector3 (0,0,1);
			}
			
			// The defense icon appears from step 10.
			if (m_TutorialStatus.tutorialStep < 10)
			{
				defenseIcon.gameObject.SetActive (false);
			}
			else
			{
				defenseIcon.gameObject.SetActive (true);
			}
			
			if (m_TutorialStatus.tutorialStep == 10)
			{
				glow.gameObject.SetActive (true);
				glow.position = defenseIcon.position - new Vector3 (0,0,1);
			}
			
			// The bow icon appears from step 12.
			if (m_TutorialStatus.tutorialStep < 12)
			{
				bowIcon.gameObject.SetActive (false);
			}
			else
			{
				bowIcon.gameObject.SetActive (true);
			}
			
			if (m_TutorialStatus.tutorialStep == 12)
			{
				glow.gameObject.SetActive (true);
				glow.position = bowIcon.position - new Vector3 (0,0,1);
			}
			
			// The glow is only kept at the three steps that introduce an icon; at every other step
			// it is hidden.
			if (m_TutorialStatus.tutorialStep != 4 && 
				m_TutorialStatus.tutorialStep != 10 && 
				m_TutorialStatus.tutorialStep != 12)
			{
				glow.gameObject.SetActive (false);
			}
		}
		else
		{
			// "f0" rounds the score to a whole number.
			scoreDisplay.text = "Score: " + m_GameStatus.totalScore.ToString ("f0");
		}
		
		
		// Read each frame; missing keys read as 0, so a new player has no Safe-keeping and no
		// recorded first death.
		int goldSafe = PlayerPrefs.GetInt ("GoldSafe");
		int firstDeath = PlayerPrefs.GetInt ("FirstDeath");
		
		// The death sequence runs once per death, guarded by deathScreenShown. On a first death
		// the first-death screen wins and GoldSafe is cleared. With Safe-keeping the 50% screen is
		// shown. Otherwise the Game Over results appear directly.
		if (m_GameStatus.isDead && !deathScreenShown)
		{
			// The first death is saved at once, so later deaths skip this branch; Safe-keeping is
			// also cleared so the 50% screen cannot follow it.
			if (firstDeath == 0)
			{
				firstDeath = 1;
				PlayerPrefs.SetInt ("FirstDeath", 1);
				PlayerPrefs.SetInt ("GoldSafe", 0);
				goldSafe = 0;
				gold50shown = false;
				
				SetFirstDeathScreen ();
			}
			
			
			// The 50% screen sets deathScreenShown, so the else branch does not also run; its
			// Continue button opens the results later. Clearing GoldSafe spends the perk.
			if (goldSafe == 1 && !gold50shown)
			{
				//Show set 50% gold screen
				Set50GoldScreen ();
				PlayerPrefs.SetInt ("GoldSafe", 0);
			}
			else if (goldSafe == 0 && !deathScreenShown)
			{
				SetDeathScreen (true);
			}
		}
		
		// Runs after the press handling, so a button greyed this frame starts fading back to white
		// on the next frame.
		CheckButtonsState ();
	}
	
	/// <summary>
	/// Handles the frame in which the left mouse button or a touch goes down. It refreshes both
	/// currency displays from storage, then raycasts to find the pressed button.
	/// </summary>
	void GetTouch2D()
	{
		if (Input.GetMouseButtonDown (0))
		{
			// Every handler in this class calls "get" before reading currentGold or currentJade
			// and "set" after changing them.
			m_GameStatus.UpdateGoldAndJade ("get");
		
			jadeDisplay.text = m_GameStatus.currentJade.ToString ("f0");
			goldDisplay.text = m_GameStatus.currentGold.ToString ("f0");
			
			Ray ray = touchCamera.ScreenPointToRay (Input.mousePosition);
            RaycastHit hit;
            // 1 << 10 is 1024, a mask that only hits colliders on layer 10; the ray also stops
            // after 100 units.
            int layerMask = 1 << 10;
            
            if (Physics.Raycast (ray, out hit, 100f, layerMask))
			{
                // Objects on layer 10 without this tag are ignored.
                if (hit.transform.tag == "2DButton")
				{
					Debug.Log (hit.transform.name);
                    switch (hit.transform.name)
                    {
						// Flips the "don't show again" choice and swaps the checkbox sprite to
						// match.
						case "GUINewDeath_Checkbox":
							deathCheck = !deathCheck;
							if (!deathCheck)
							{
								deathCheckBox.sprite = checkOff;
							}
							else
							{
								deathCheckBox.sprite = checkOn;
							}
						break;
						
						// Closes the warning and makes the PauseGame call that pairs with the one
						// in Start.
						case "GUINewDeath_Continue":
							if (deathCheck)
							{
								PlayerPrefs.SetInt ("StopDeathWarning", 1);
							}
							
							deathWarningScreen.gameObject.SetActive (false);
							m_GameStatus.PauseGame();
						break;
						
						// Banks the gold with AddGold, refreshes both displays, then opens the
						// results. goldRestored is still false, so "Restore Gold" is offered there
						// when totalGold is above 0.
						case "GUINew50Gold_Continue":
							gold50Screen.gameObject.SetActive (false);
							m_GameStatus.AddGold();
							
							//Update visuals
							m_GameStatus.UpdateGoldAndJade ("get");
							goldDisplay.text = m_GameStatus.currentGold.ToString ("f0");
							jadeDisplay.text = m_GameStatus.currentJade.ToString ("f0");
							m_GameStatus.UpdateGoldAndJade ("set");
							
							SetDeathScreen (true);
						break;
						
						// Banks all battle gold and sets goldRestored, so the results offer no
						// restore.
						case "GUINewFirstGold_Continue":
							firstDeathGoldScreen.gameObject.SetActive (false);
							m_GameStatus.AddGold();
							
							//Update visuals
							m_GameStatus.UpdateGoldAndJade ("get");
							goldDisplay.text = m_GameStatus.currentGold.ToString ("f0");
							jadeDisplay.text = m_GameStatus.currentJade.ToString ("f0");
							m_GameStatus.UpdateGoldAndJade ("set");
							
							goldRestored = true;
							
							// SetDeathScreen writes a red "Gold lost" row, so the green "Gold
							// restored" rows below must come after it to replace it.
							SetDeathScreen (true);
							
							string end1First = "Total distance:\nTotal kills:\nTotal score:\nGold multiplier:\n";
							scoresTexts.text = end1First + "<color=#005522>Gold restored:</color>";
							
							string end2First = "<color=#005522>" + m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + "\n" + "</color>";
							scoresNumbers.text = end2First + "<color=#005522>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
						break;
						
						// Pauses and opens the wave results with "Forfeit" and "Next Wave".
						// Clearing fromWavePerks makes a shop opened from there show "Back".
						case "WaveLeave":
							m_GameStatus.PauseGame();
							fromWavePerks = false;
							SetWaveButtons (false);
							SetWaveScreen (true);
						break;
						
						// Pauses and opens the perk shop directly. fromWavePerks makes its no
						// button "Exit", which resumes the game.
						case "WavePerks":
							m_GameStatus.PauseGame();
							fromWavePerks = true;
							selectedPowerup = string.Empty;
							scoresScreen.gameObject.SetActive (false);
							SetWaveButtons (false);
							SetPurchaseScreen (true);
							purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Exit";
						break;
						
						
						// Pauses and opens the pause screen; SetScores(false) runs with it.
						case "PauseButton":
							Debug.Log ("PAUSE GAME");
							m_GameStatus.PauseGame();
							SetPauseScreen (true);
							m_GameStatus.SetScores (false);
						break;
						
						// Button one only shows the grey press tint.
						case "GUINewPauseEnd_One":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
						break;
						
						// Acts on the current label. The labels compared below are all different,
						// so at most one branch runs.
						case "GUINewPauseEnd_Two":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
							
							string buttonTwoText = pauseButtonTwo.gameObject.GetComponentInChildren<TextMesh>().text;
							
							if (buttonTwoText == "Resume")
							{
								m_GameStatus.PauseGame();
								SetPauseScreen (false);
							}
							
							// Resumes the tutorial and stamps continueTime. At step 17 it also
							// sets playRage before the screen closes.
							if (m_GameStatus.tutorialMode && buttonTwoText == "Continue")
							{
								m_GameStatus.PauseGame();
								m_TutorialStatus.continueTime = Time.time;
								m_TutorialStatus.tutorialPaused = false;
								if (m_TutorialStatus.tutorialStep == 17) m_PlayerMovement.playRage = true;
								SetTutorialScreen (false);
							}
							
							// Advances one step and rebuilds the same screen with the next step's
							// title, text and button label.
							if (m_GameStatus.tutorialMode && buttonTwoText == "Next")
							{
								m_TutorialStatus.tutorialStep ++;
								SetTutorialScreen (true);
							}
							
							// Leaving the finished tutorial gives 5 jade the first time, and sets
							// "FinishedTutorial" so that each later finish gives 250 gold instead.
							// For example, 40 gold becomes 290.
							if (m_GameStatus.tutorialMode && buttonTwoText == "Exit")
							{
								if (PlayerPrefs.GetInt ("FinishedTutorial") == 1)
								{
									//Have finished the tutorial
									//Reward 250 gold
									m_GameStatus.UpdateGoldAndJade ("get");
									float currentGold = m_GameStatus.currentGold;
									currentGold += 250;
									goldDisplay.text = currentGold.ToString ("f0");
									m_GameStatus.currentGold = currentGold;
									m_GameStatus.UpdateGoldAndJade ("set");
								}
								else
								{
									PlayerPrefs.SetInt ("FinishedTutorial", 1);
									//Reward is 5 jade crystals
									m_GameStatus.UpdateGoldAndJade ("get");
									float currentJade = m_GameStatus.currentJade;
									currentJade += 5;
									jadeDisplay.text = currentJade.ToString ("f0");
									m_GameStatus.currentJade = currentJade;
									m_GameStatus.UpdateGoldAndJade ("set");
								}
								
								DoAction ("MainMenu");
							}
							
							if (buttonTwoText == "Back To Map")
							{
								DoAction ("BackToMap");
							}
						break;
						
						// Acts on button three's label, which SetPauseScreen, SetTutorialScreen
						// and SetEndScreen set.
						case "GUINewPauseEnd_Three":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.gray; 
							string buttonThreeText = pauseButtonThree.gameObject.GetComponentInChildren<TextMesh>().text;
							
							// Swaps the pause panel for the "Battle Ended" results. PauseGame is
							// not called, so the game stays paused.
							if (buttonThreeText == "End Game")
							{
								SetPauseScreen (false);
								SetPauseEndScreen (true);
							}
							
							if (buttonThreeText == "Main Menu")
							{
								DoAction ("MainMenu");
							}
							
							if (m_GameStatus.tutorialMode && buttonThreeText == "Exit")
							{
								DoAction ("MainMenu");
							}
							
							if (buttonThreeText == "Back To Map")
							{
								DoAction ("BackToMap");
							}
						break;
						
						// On the results panel's left button, "Exit" and "Forfeit" both open the
						// Game Over screen built by SetEndScreen.
						case "GUINewScores_Red":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.gray; 
							string scoresNoText = scoresNo.gameObject.GetComponentInChildren<TextMesh>().text;
							
							switch (scoresNoText)
							{
								case "Main Menu":
									DoAction ("MainMenu");
								break;
								
								case "Exit":
									scoresScreen.gameObject.SetActive (false);
									SetEndScreen (true);
								break;
								
								case "Back To Map":
									DoAction ("BackToMap");
								break;
								
								case "Forfeit":
									scoresScreen.gameObject.SetActive (false);
									SetEndScreen (true);
								break;
							}
						break;
						
						// The right button of the results panel.
						case "GUINewScores_Green":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.gray; 
							string scoresYesText = scoresYes.gameObject.GetComponentInChildren<TextMesh>().text;
							switch (scoresYesText)
							{
								case "Back To Map":
									DoAction ("BackToMap");
								break;
								
								case "Restore Gold":
									scoresScreen.gameObject.SetActive (false);
									// Opens the first restore screen, which offers "Restore" and
									// "Return".
									SetRestoreScreenFirst (true);
								break;
								
								// Opens the perk shop before the next wave. This label is set by
								// SetWaveScreen, reached through "WaveLeave", so the shop's no
								// button reads "Back".
								case "Next Wave":
									selectedPowerup = string.Empty;
									scoresScreen.gameObject.SetActive (false);
									SetPurchaseScreen (true);
								break;
								
								// Closes the duel results and resumes with the PauseGame call.
								case "Next Duel":
									selectedPowerup = string.Empty;
									scoresScreen.gameObject.SetActive (false);
									m_GameStatus.PauseGame();
								break;
							}
						break;
						
						// Acts on the purchase panel's right button. Its label changes between
						// "Restore", the jade-restore label, "Get Gold", "Purchase" and "To
						// Battle!".
						case "GUINewPurchase_Yes":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
							string purchaseYesText = purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text;
							
							switch (purchaseYesText)
							{
								default: 
									
								break;
								
								case "Restore":
									Debug.Log ("RESTORE");
									// Moves from the first restore screen to the screen that
									// offers the jade restore or an ad.
									SetRestoreScreen (true);
								break;
								
								// Restores the battle gold for one jade. AddGold runs first. Then,
								// with at least one jade, the results are rebuilt with a green
								// "Gold restored" row and jade drops by one before "set" saves it.
								// For example, 3 jade leaves 2.
								case "Restore (-1       )":
									Debug.Log ("AD");
									//Check if we have 1 Jade Crystal
									//If yes just reduce 1 Jade, add our total gold
									m_GameStatus.AddGold();
									
									m_GameStatus.UpdateGoldAndJade("get");
									if (m_GameStatus.currentJade >= 1)
									{
										purchaseScreen.gameObject.SetActive (false);
										
										goldRestored = true;
										SetDeathScreen (true);
										
										string end1 = "Total distance:\nTotal kills:\nTotal score:\nGold multiplier:\n";
										scoresTexts.text = end1 + "<color=#005522>Gold restored:</color>";
										
										string end2 = "<color=#005522>" + m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + "\n" + "</color>";
										scoresNumbers.text = end2 + "<color=#005522>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
										
										float currentJade = m_GameStatus.currentJade;
										currentJade -= 1;
										m_GameStatus.currentJade = currentJade;
										jadeDisplay.text = currentJade.ToString ("f0");
										
										goldDisplay.text = m_GameStatus.currentGold.ToString ("f0");
									}
									m_GameStatus.UpdateGoldAndJade("set");
								break;
								
								
								
								// Opens the gold shop from a perk the player cannot afford. It
								// records which panel it hid so that "PurchaseBackGold" can reopen
								// it.
								case "Get Gold":
									if (pauseEndScreen.gameObject.activeSelf)
									{
										lastScreenGold = "Pause";
										pauseEndScreen.gameObject.SetActive (false);
									}
									
									if (purchaseScreen.gameObject.activeSelf)
									{
										lastScreenGold = "Purchase";
										purchaseScreen.gameObject.SetActive (false);
									}
									
									if (scoresScreen.gameObject.activeSelf)
									{
										lastScreenGold = "Scores";
										scoresScreen.gameObject.SetActive (false);
									}
									
									// Opening the gold shop from the jade shop keeps the jade
									// shop's origin.
									if (jadePurchaseScreen.gameObject.activeSelf)
									{
										lastScreenGold = lastScreenJade;
									}
									
									jadePurchaseScreen.gameObject.SetActive (false);
									goldPurchaseScreen.gameObject.SetActive (true);
								break;
								
								case "Purchase":
									// The perk's price is taken from the stored gold.
									m_GameStatus.currentGold -= selectedPowerup == "Health" ? healthPrice : selectedPowerup == "Arrows" ? arrowsPrice : ragePrice;
									// Saving and then reloading makes currentGold the stored value
									// before the perk is applied.
									m_GameStatus.UpdateGoldAndJade("set");
									m_GameStatus.UpdateGoldAndJade("get");
									// The chosen perk is applied, marked bought and its icon
									// disabled. SetPurchaseScreen then returns to the shop intro.
									// For example, 350 gold buying arrows leaves 300 gold and 5
									// arrows.
									if (selectedPowerup == "Health")
									{
										//Add health to player
										m_PlayerMovement.playersHealth = m_PlayerMovement.topHealth;
										//Disable that
										purchasedHealth = true;
										purchaseIconHealth.gameObject.GetComponent<BoxCollider>().enabled = false;
										purchaseIconHealth.gameObject.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
										//Show prev screen
										SetPurchaseScreen (true);
									}
									else if (selectedPowerup == "Arrows")
									{
										//Add arrows to player
										m_PlayerMovement.numberOfArrows = 5;
										// Passes the new arrow count to GameStatus.
										m_GameStatus.UpdateArrows (m_PlayerMovement.numberOfArrows);
										//Disable that
										purchasedArrows = true;
										purchaseIconArrows.gameObject.GetComponent<BoxCollider>().enabled = false;
										purchaseIconArrows.gameObject.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
										//Show prev screen
										SetPurchaseScreen (true);
									}
									else if (selectedPowerup == "Rage")
									{
										//Add rage to player
										m_PlayerMovement.rageTimer = 100.0f;
										//Disable that
										purchasedRage = true;
										purchaseIconRage.gameObject.GetComponent<BoxCollider>().enabled = false;
										purchaseIconRage.gameObject.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
										//Show prev screen
										SetPurchaseScreen (true);	
									}
								break;
								
								// Closes the shop and resumes. A full rage timer of 100, as set by
								// buying rage, also plays the rage scream.
								case "To Battle!":
									purchaseScreen.gameObject.SetActive (false);
									m_GameStatus.PauseGame();
									
									if (m_PlayerMovement.rageTimer >= 100.0f)
									{
										m_PlayerMovement.rageScream.Play ();
									}
								break;
							}
						break;
						
						// Acts on the purchase panel's left button label: "Watch Ad", "Return",
						// "Back", "Cancel" or "Exit".
						case "GUINewPurchase_No":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
							string purchaseNoText = purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text;
							
							switch (purchaseNoText)
							{
								default:
								
								break;
								
								// Hides the currency displays and asks m_UnityAdsHolderGame to
								// play the restore video for half the battle gold, rounded by
								// Mathf.RoundToInt. For example, 300 gold offers 150.
								case "Watch Ad":
									Debug.Log ("Watch Ad!");
									displaysGUI.gameObject.SetActive (false);
									m_UnityAdsHolderGame.ShowRestoreVideo (Mathf.RoundToInt (m_GameStatus.totalGold/2));
								break;
								
								// Declines the restore: goldRestored is cleared and the results
								// show the battle gold in red as lost.
								case "Return":
									Debug.Log ("Return");
									purchaseScreen.gameObject.SetActive (false);
									goldRestored = false;
									SetDeathScreen (true);
									
									string end1 = "Total distance:\nTotal kills:\nTotal score:\nGold multiplier:\n";
									scoresTexts.text = end1 + "<color=#bb0000>Gold lost:</color>";
									
									string end2 = "<color=#005522>" + m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + "\n" + "</color>";
									scoresNumbers.text = end2 + "<color=#bb0000>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
								break;
								
								// Leaves the shop and returns to the wave results, dropping any
								// selected perk.
								case "Back":
									Debug.Log ("Back");
									selectedPowerup = string.Empty;
									purchaseScreen.gameObject.SetActive (false);
									SetWaveScreen (true);
								break;
								
								// Drops the selected perk by rebuilding the shop intro.
								case "Cancel":
									Debug.Log ("Cancel");
									SetPurchaseScreen (true);
								break;
								
								// Closes a shop opened with "WavePerks" and resumes the game.
								case "Exit":
									Debug.Log ("Exit");
									selectedPowerup = string.Empty;
									purchaseScreen.gameObject.SetActive (false);
									m_GameStatus.PauseGame();
								break;
							}
						break;
						
						// Selects health and fills in its details. The yes button reads "Purchase"
						// only when gold is strictly above the price. At exactly 200 gold it reads
						// "Get Gold" and shows "Not enough gold".
						case "GUINewPurchase_Health":
							m_GameStatus.UpdateGoldAndJade("get");
							
							selectedPowerup = "Health";
							if (m_GameStatus.currentGold > healthPrice)
							{
								purchaseTitle.text = "Restore Health and Armor";
								string desc = "Start next wave with fully \n";
								string desc2 = "restored health and armor \n";
								purchaseDescription.text = desc + desc2;
								purchasePrice.text = "<color=#005522>Price: " + healthPrice.ToString ("f0") + "</color>";
								
								purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Cancel";
								purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Purchase";
							}
							else
							{
								purchaseTitle.text = "Restore Health and Armor";
								string desc = "Start next wave with fully \n";
								string desc2 = "restored health and armor \n";
								purchaseDescription.text = desc + desc2;
								purchasePrice.text = "<color=#bb0000>Price: " + healthPrice.ToString ("f0") + " - Not enough gold</color>";
								
								purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Cancel";
								purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Get Gold";
							}
							//Selecting Health
							purchaseIconHealth.GetComponent<SpriteRenderer>().color = Color.grey;
							
							// Re-checks the other two icons each time: each is pressable only if
							// not yet bought this session and not already full, meaning 5 arrows
							// or a rage timer of exactly 100.
							if (!purchasedArrows && m_PlayerMovement.numberOfArrows != 5)
							{
								//Enable arrows
								purchaseIconArrows.gameObject.GetComponent<BoxCollider>().enabled = true;
								purchaseIconArrows.GetComponent<SpriteRenderer>().color = Color.white;
							}
							else if (purchasedArrows || m_PlayerMovement.numberOfArrows == 5)
							{
								//Disable arrows
								purchaseIconArrows.gameObject.GetComponent<BoxCollider>().enabled = false;
								purchaseIconArrows.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
							}
							
							if (!purchasedRage && m_PlayerMovement.rageTimer != 100.0f)
							{
								//Enable rage
								purchaseIconRage.gameObject.GetComponent<BoxCollider>().enabled = true;
								purchaseIconRage.GetComponent<SpriteRenderer>().color = Color.white;
							}
							else if (purchasedRage || m_PlayerMovement.rageTimer == 100.0f)
							{
								//Disable rage
								purchaseIconRage.gameObject.GetComponent<BoxCollider>().enabled = false;
								purchaseIconRage.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
							}
							
							// Saves the values loaded by the "get" above; nothing is spent on
							// selection.
							m_GameStatus.UpdateGoldAndJade("set");
						break;
						
						// Selects arrows with the same affordability rule and price display as
						// health; the other two icons are re-checked.
						case "GUINewPurchase_Arrows":
							m_GameStatus.UpdateGoldAndJade("get");
							
							selectedPowerup = "Arrows";
							if (m_GameStatus.currentGold > arrowsPrice)
							{
								purchaseTitle.text = "Restore Arrows";
								string desc = "Start the next wave with \n";
								string desc2 = "5 arrows available\n";
								purchaseDescription.text = desc + desc2;
								purchasePrice.text = "<color=#005522>Price: " + arrowsPrice.ToString ("f0") + "</color>";
								
								purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Cancel";
								purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Purchase";
							}
							else
							{
								purchaseTitle.text = "Restore Arrows";
								string desc = "Start the next wave with \n";
								string desc2 = "5 arrows available\n";
								purchaseDescription.text = desc + desc2;
								purchasePrice.text = "<color=#bb0000>Price: " + arrowsPrice.ToString ("f0") + " - Not enough gold</color>";
								
								purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Cancel";
								purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Get Gold";
							}
							
							
							if (!purchasedHealth && m_PlayerMovement.playersHealth != m_PlayerMovement.topHealth)
							{
								//Enable health
								purchaseIconHealth.gameObject.GetComponent<BoxCollider>().enabled = true;
								purchaseIconHealth.GetComponent<SpriteRenderer>().color = Color.white;
							}
							else if (purchasedHealth || m_PlayerMovement.playersHealth == m_PlayerMovement.topHealth)
							{
								//Disable health
								purchaseIconHealth.gameObject.GetComponent<BoxCollider>().enabled = false;
								purchaseIconHealth.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
							}
							
							//Selecting arrows
							purchaseIconArrows.GetComponent<SpriteRenderer>().color = Color.grey;
							
							if (!purchasedRage && m_PlayerMovement.rageTimer != 100.0f)
							{
								//Enable rage
								purchaseIconRage.gameObject.GetComponent<BoxCollider>().enabled = true;
								purchaseIconRage.GetComponent<SpriteRenderer>().color = Color.white;
							}
							else if (purchasedRage || m_PlayerMovement.rageTimer == 100.0f)
							{
								//Disable rage
								purchaseIconRage.gameObject.GetComponent<BoxCollider>().enabled = false;
								purchaseIconRage.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
							}
							
							
							m_GameStatus.UpdateGoldAndJade("set");
						break;
						
						// Selects rage with the same rule as health and arrows, so 100 gold for a
						// 100 price reads "Get Gold".
						case "GUINewPurchase_Rage":
							m_GameStatus.UpdateGoldAndJade("get");
							
							selectedPowerup = "Rage";
							if (m_GameStatus.currentGold > ragePrice)
							{
								purchaseTitle.text = "Instant Rage Mode";
								string desc = "Get full rage mode at \n";
								string desc2 = "the start of the next wave \n";
								purchaseDescription.text = desc + desc2;
								purchasePrice.text = "<color=#005522>Price: " + ragePrice.ToString ("f0") + "</color>";
								
								purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Cancel";
								purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Purchase";
							}
							else
							{
								purchaseTitle.text = "Instant Rage Mode";
								string desc = "Get full rage mode at \n";
								string desc2 = "the start of the next wave \n";
								purchaseDescription.text = desc + desc2;
								purchasePrice.text = "<color=#bb0000>Price: " + ragePrice.ToString ("f0") + " - Not enough gold</color>";
								
								purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Cancel";
								purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Get Gold";
							}
							
							
							
							if (!purchasedHealth && m_PlayerMovement.playersHealth != m_PlayerMovement.topHealth)
							{
								//Enable health
								purchaseIconHealth.gameObject.GetComponent<BoxCollider>().enabled = true;
								purchaseIconHealth.GetComponent<SpriteRenderer>().color = Color.white;
							}
							else if (purchasedHealth || m_PlayerMovement.playersHealth == m_PlayerMovement.topHealth)
							{
								//Disable health
								purchaseIconHealth.gameObject.GetComponent<BoxCollider>().enabled = false;
								purchaseIconHealth.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
							}
							
							if (!purchasedArrows && m_PlayerMovement.numberOfArrows != 5)
							{
								//Enable arrows
								purchaseIconArrows.gameObject.GetComponent<BoxCollider>().enabled = true;
								purchaseIconArrows.GetComponent<SpriteRenderer>().color = Color.white;
							}
							else if (purchasedArrows || m_PlayerMovement.numberOfArrows == 5)
							{
								//Disable arrows
								purchaseIconArrows.gameObject.GetComponent<BoxCollider>().enabled = false;
								purchaseIconArrows.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
							}
							
							//Selecting rage
							purchaseIconRage.GetComponent<SpriteRenderer>().color = Color.grey;
							
							m_GameStatus.UpdateGoldAndJade("set");
						break;
				
				
						// Opens the jade shop over whichever panel is showing and records that
						// panel in lastScreenJade.
						case "DisplayJade":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							
							if (pauseEndScreen.gameObject.activeSelf)
							{
								lastScreenJade = "Pause";
								pauseEndScreen.gameObject.SetActive (false);
							}
							
							if (purchaseScreen.gameObject.activeSelf)
							{
								lastScreenJade = "Purchase";
								purchaseScreen.gameObject.SetActive (false);
							}
							
							if (scoresScreen.gameObject.activeSelf)
							{
								lastScreenJade = "Scores";
								scoresScreen.gameObject.SetActive (false);
							}
							
							// Coming from the gold shop, the gold shop's origin is kept, so
							// closing the jade shop returns to the screen the player started from.
							if (goldPurchaseScreen.gameObject.activeSelf)
							{
								lastScreenJade = lastScreenGold;
							}
							jadePurchaseScreen.gameObject.SetActive (true);
							goldPurchaseScreen.gameObject.SetActive (false);
						break;
						
						// The three jade buttons start store purchases for jade5, jade15 and
						// jade50. Jade is credited later, when the purchase is consumed.
						case "PurchaseJade1":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							PurchaseProduct (SKU_Jade5);
						break;
						
						case "PurchaseJade2":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							PurchaseProduct (SKU_Jade15);
						break;
						
						case "PurchaseJade3":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							PurchaseProduct (SKU_Jade50);
						break;
						
						// Closes the jade shop and reopens the panel recorded in lastScreenJade.
						case "PurchaseBackJade":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							
							jadePurchaseScreen.gameObject.SetActive (false);
							
							if (lastScreenJade == "Pause")
							{
								pauseEndScreen.gameObject.SetActive (true);
							}
							
							// On return, the restore label is kept and its button is checked
							// again, since jade may have been bought in the meantime. The perk
							// shop is rebuilt to its default layout; the first restore screen
							// stays as it was.
							if (lastScreenJade == "Purchase")
							{
								//Checking if that is Restore (-1)
								purchaseScreen.gameObject.SetActive (true);
								// A stored jade-restore label is re-checked: the button is enabled
								// only if at least one jade is now held.
								if (purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text == "Restore (-1       )")
								{
									if (m_GameStatus.currentJade >= 1)
									{
										//We can make the purchase one more time
										purchaseYes.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
										purchaseYes.gameObject.GetComponent<BoxCollider>().enabled = true;
									}
									else
									{
										//We have to buy more jade
										purchaseYes.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
										purchaseYes.gameObject.GetComponent<BoxCollider>().enabled = false;
									}
								}
								else if (currentScreen == "Purchase")
								{
									SetPurchaseScreen (true);
									purchaseYes.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
									purchaseYes.gameObject.GetComponent<BoxCollider>().enabled = true;
								}
							}
							
							if (lastScreenJade == "Scores")
							{
								scoresScreen.gameObject.SetActive (true);
							}
						break;
						
			
						// Opens the gold shop and shows the free gold button again with its
						// sub-buttons hidden. The button is enabled only once the 3600-second
						// cooldown has passed.
						case "DisplayGold":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							
							if (pauseEndScreen.gameObject.activeSelf)
							{
								lastScreenGold = "Pause";
								pauseEndScreen.gameObject.SetActive (false);
							}
							
							if (purchaseScreen.gameObject.activeSelf)
							{
								lastScreenGold = "Purchase";
								// The perk shop is reset to its default layout before it is
								// hidden. "PurchaseBackGold" then lands on a clean screen instead
								// of a half-chosen perk. A restore screen is kept for the return.
								if (currentScreen == "Purchase")
								{
									SetPurchaseScreen(true);
								}
								purchaseScreen.gameObject.SetActive (false);
							}
							
							if (scoresScreen.gameObject.activeSelf)
							{
								lastScreenGold = "Scores";
								scoresScreen.gameObject.SetActive (false);
							}
							
							if (jadePurchaseScreen.gameObject.activeSelf)
							{
								lastScreenGold = lastScreenJade;
							}
							
							jadePurchaseScreen.gameObject.SetActive (false);
							goldPurchaseScreen.gameObject.SetActive (true);
							freeGoldButton.gameObject.SetActive (true);
							freeGoldButtonAd.gameObject.SetActive (false);
							freeGoldButtonInvite.gameObject.SetActive (false);
							
							// For example, a free-gold press at Time.time 100 keeps the button
							// grey and disabled until Time.time reaches 3700.
							if (Time.time >= lastFreeGold + 3600.0f)
							{
								freeGoldButton.gameObject.GetComponent<SpriteRenderer>().color = new Color (1,1,1,1);
								freeGoldButton.gameObject.GetComponent<BoxCollider>().enabled = true;
								Debug.Log ("ENABLED");
							}
							else if (Time.time < lastFreeGold + 3600.0f)
							{
								freeGoldButton.gameObject.GetComponent<SpriteRenderer>().color = new Color (0.75f,0.75f,0.75f,1);
								freeGoldButton.gameObject.GetComponent<BoxCollider>().enabled = false;
								Debug.Log ("ENABLED");
							}
							
						break;
						
						
						// Trades 1 jade for 100 gold. The other two packs trade 3 for 1000 and 5
						// for 10000. With too little jade nothing changes, but the "set" below
						// still runs.
						case "PurchaseGold1":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							
							m_GameStatus.UpdateGoldAndJade("get");
							if (m_GameStatus.currentJade >= 1)
							{
								float goldUpdate = m_GameStatus.currentGold;
								goldUpdate += 100;
								goldDisplay.text = goldUpdate.ToString("f0");
								m_GameStatus.currentGold = goldUpdate;
								
								float jadeUpdate = m_GameStatus.currentJade - 1;
								m_GameStatus.currentJade = jadeUpdate;
								jadeDisplay.text = jadeUpdate.ToString ("f0");
							}
							
							m_GameStatus.UpdateGoldAndJade("set");
						break;
						
						// For example, 4 jade and 20 gold become 1 jade and 1020 gold.
						case "PurchaseGold2":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							
							m_GameStatus.UpdateGoldAndJade("get");
							if (m_GameStatus.currentJade >= 3)
							{
								float goldUpdate = m_GameStatus.currentGold;
								goldUpdate += 1000;
								goldDisplay.text = goldUpdate.ToString("f0");
								m_GameStatus.currentGold = goldUpdate;
								
								float jadeUpdate = m_GameStatus.currentJade - 3;
								m_GameStatus.currentJade = jadeUpdate;
								jadeDisplay.text = jadeUpdate.ToString ("f0");
							}
							m_GameStatus.UpdateGoldAndJade("set");
						break;
						
						case "PurchaseGold3":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							
							m_GameStatus.UpdateGoldAndJade("get");
							if (m_GameStatus.currentJade >= 5)
							{
								float goldUpdate = m_GameStatus.currentGold;
								goldUpdate += 10000;
								goldDisplay.text = goldUpdate.ToString("f0");
								m_GameStatus.currentGold = goldUpdate;
								
								float jadeUpdate = m_GameStatus.currentJade - 5;
								m_GameStatus.currentJade = jadeUpdate;
								jadeDisplay.text = jadeUpdate.ToString ("f0");
							}
							m_GameStatus.UpdateGoldAndJade("set");
						break;
						
						// Replaces the button with its ad and invite sub-buttons and starts the
						// cooldown at the time of this press.
						case "FreeGoldButton":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							//Hide FreeGoldButton and show sub buttons
							freeGoldButton.gameObject.SetActive (false);
							
							freeGoldButtonAd.gameObject.SetActive (true);
							freeGoldButtonInvite.gameObject.SetActive (true);
							
							lastFreeGold = Time.time;
							
						break;
						
						case "FreeGoldButtonAd":
							// Asks m_UnityAdsHolderGame to play the reward video with the "gold"
							// tag.
							m_UnityAdsHolderGame.ShowRewardVideo ("gold");
						break;
						
						case "FreeGoldButtonInvite":
							m_FBGame.InviteFriends (); 
						break;
						
						// Closes the gold shop and reopens the panel recorded in lastScreenGold.
						case "PurchaseBackGold":
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
							goldPurchaseScreen.gameObject.SetActive (false);
							
							if (lastScreenGold == "Pause")
							{
								pauseEndScreen.gameObject.SetActive (true);
							}
							
							// A restore screen comes back as it was left; the jade restore is
							// built again, since gold bought here may have spent its jade.
							if (lastScreenGold == "Purchase")
							{
								// Neither shop changes currentScreen, so it still names the
								// purchase-panel screen that was open when the gold shop was
								// entered. A first restore screen matches neither branch and is
								// reopened unchanged.
								if (currentScreen == "Restore (-1       )")
								{
									SetRestoreScreen (true);
								}
								else if (currentScreen == "Purchase")
								{
									SetPurchaseScreen (true);
								}
								// Both Set* calls above already show the panel; this line also
								// shows it when currentScreen matched neither.
								purchaseScreen.gameObject.SetActive (true);
							}
							
							if (lastScreenGold == "Scores")
							{
								scoresScreen.gameObject.SetActive (true);
							}
						break;
						
						
						
                    }
                }
            }
		}
	}
	
	/// <summary>
	/// Opening shows the pause panel, with labels that depend on tutorial mode. Closing only hides
	/// it and resets currentScreen. Both paths save the stats.
	/// </summary>
	public void SetPauseScreen (bool screenStatus)
	{
		if (screenStatus)
		{
			currentScreen = "Pause";
			
			// Button three may have been hidden by SetTutorialScreen, so it is shown again here.
			pauseButtonThree.gameObject.SetActive (true);
			pauseEndScreen.gameObject.SetActive (true);
			
			if (m_GameStatus.tutorialMode)
			{
				pauseEndTitle.text = "Tutorial Paused";
			}
			else
			{
				pauseEndTitle.text = "Game Paused";
			}
			
			if (m_GameStatus.tutorialMode)
			{
				pauseEndSubTitle.text = string.Empty;
			}
			else
			{
				pauseEndSubTitle.text = "Current Score: " + m_GameStatus.totalScore.ToString("f0");
			}
			
			if (m_GameStatus.tutorialMode)
			{
				// In both modes button two resumes; button three is "Exit" in the tutorial and
				// "End Game" otherwise.
				pauseButtonTwo.gameObject.GetComponentInChildren<TextMesh>().text = "Resume";
				pauseButtonThree.gameObject.GetComponentInChildren<TextMesh>().text = "Exit";
			}
			else
			{
				pauseButtonTwo.gameObject.GetComponentInChildren<TextMesh>().text = "Resume";
				pauseButtonThree.gameObject.GetComponentInChildren<TextMesh>().text = "End Game";
			}
		}
		else
		{
			currentScreen = "None";
			pauseEndScreen.gameObject.SetActive (false);
		}
		
		SetStats ();
	}
	
	/// <summary>
	/// Reuses the pause panel to show the current tutorial step. tutorialTitles and
	/// tutorialDescriptions are indexed by tutorialStep, so each needs an entry for every step
	/// reached.
	/// </summary>
	public void SetTutorialScreen (bool screenStatus)
	{
		if (!m_TutorialStatus)
		{
			m_TutorialStatus = gameController.gameObject.GetComponent<TutorialStatus>();
		}
		
		if (screenStatus)
		{
			currentScreen = "Pause";
			
			pauseEndScreen.gameObject.SetActive (true);
			
			pauseEndTitle.text = m_TutorialStatus.tutorialTitles [m_TutorialStatus.tutorialStep];
			pauseEndSubTitle.text = m_TutorialStatus.tutorialDescriptions [m_TutorialStatus.tutorialStep];
			
			int currentStep = m_TutorialStatus.tutorialStep;
			// These steps show "Next", which advances without resuming. Step 19 shows "Exit", and
			// every other step shows "Continue", which resumes play.
			bool hideNextButton = (currentStep == 5 || 
									currentStep == 6 ||
									currentStep == 7 ||
									currentStep == 14 ||
									currentStep == 15 ||
									currentStep == 18);
			
			if (!hideNextButton && m_TutorialStatus.tutorialStep != 19)
			{
				pauseButtonTwo.gameObject.GetComponentInChildren<TextMesh>().text = "Continue";
			}
			else if (hideNextButton)
			{
				pauseButtonTwo.gameObject.GetComponentInChildren<TextMesh>().text = "Next";
			}
			else if (m_TutorialStatus.tutorialStep == 19)
			{
				pauseButtonTwo.gameObject.GetComponentInChildren<TextMesh>().text = "Exit";
				Debug.Log ("BLEEE");
				//UNLOCK ACHIEVEMENT
				if (PlayerPrefs.GetInt ("Achievement5Level3", 0) == 0)
				{
					PlayerPrefs.SetInt ("Achievement5Level3", 1);
					PlayerPrefs.SetInt ("ReceivedReward5Level3", 1);
					m_AchievementDisplay.AddToQueue (5, 2);
				}
			}
			
			// Only button two stays, moved down to -2.49; closing moves it back to -0.9 and shows
			// button three again.
			pauseButtonOne.gameObject.SetActive (false);
			pauseButtonTwo.localPosition = new Vector3 (0,-2.49f,-0.099f);
			pauseButtonThree.gameObject.SetActive (false);
		}
		else
		{
			currentScreen = "None";
			pauseButtonThree.gameObject.SetActive (true);
			pauseButtonTwo.localPosition = new Vector3 (0,-0.9f,-0.099f);
			pauseEndScreen.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Builds the Game Over results from GameStatus totals. deathScreenShown is latched even when
	/// called with false.
	/// </summary>
	public void SetDeathScreen (bool screenStatus)
	{
		deathScreenShown = true;
		if (screenStatus)
		{
			currentScreen = "Death";
			
			gameGUI.gameObject.SetActive (false);
			displaysGUI.gameObject.SetActive (true);
			scoresScreen.gameObject.SetActive (true);
			
			scoresTitle.text = "Game Over";
			scoresSubTitle.text = "-Total Scores-";
			
			string end1 = "Total distance:\nTotal kills:\nTotal score:\nGold multiplier:\n";
			// The gold row starts as lost in red; the restore paths overwrite it in green
			// afterwards.
			scoresTexts.text = end1 + "<color=#bb0000>Gold lost:</color>";
			
			string end2 = "<color=#005522>" + m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + "\n" + "</color>";
			scoresNumbers.text = end2 + "<color=#bb0000>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
			
			scoresNo.gameObject.GetComponentInChildren<TextMesh>().text = "Exit";
			// "Restore Gold" is offered only when there is gold left to restore and no restore
			// happened yet. Otherwise "Exit" moves to the centre and is the only button.
			if (m_GameStatus.totalGold > 0 && !goldRestored)
			{
				scoresNo.localPosition = new Vector3 (-2.3f,-2.49f,-0.1f);
				scoresYes.gameObject.SetActive (true);
				scoresYes.gameObject.GetComponentInChildren<TextMesh>().text = "Restore Gold";
			}
			else if (m_GameStatus.totalGold <= 0 || goldRestored)
			{
				scoresNo.localPosition = new Vector3 (0f,-2.49f,-0.1f);
				scoresYes.gameObject.SetActive (false);
			}
		}
		else
		{
			currentScreen = "None";
		}
		
		SetStats ();
	}
	
	/// <summary>
	/// Shows the Safe-keeping notice over the death state. Clearing scoresSet before
	/// SetScores(false) is the same order used by the other end screens.
	/// </summary>
	public void Set50GoldScreen ()
	{
		currentScreen = "50Gold";
		gold50shown = true;
		
		m_GameStatus.scoresSet = false;
		m_GameStatus.SetScores (false);
		
		//Show 50% gold restored screen
		gold50Text.text = "50% of earned gold restored\nautomatically by 'Safe-keeping' perk,\nyou can restore the\nrest on a next screen.";
		gold50Screen.gameObject.SetActive (true);
		
		deathScreenShown = true;
	}
	
	/// <summary>
	/// Shows the first-death notice. Its Continue button banks all gold with AddGold.
	/// </summary>
	public void SetFirstDeathScreen ()
	{
		currentScreen = "FirstDeath";
		gold50shown = false;
		firstDeathGoldshown = true;
		
		m_GameStatus.scoresSet = false;
		m_GameStatus.SetScores (false);
		
		//That's users's first death in game
		//Show screen abourt gold restored
		firstDeathGoldText.text = "Since this is your first lost battle\nwe have restored all your\nearned gold.\n\nBetter luck next time!";
		firstDeathGoldScreen.gameObject.SetActive (true);
		
		deathScreenShown = true;
	}
	
	/// <summary>
	/// Showing the wave buttons restarts the fade-in and the 10-second auto-hide in Update.
	/// </summary>
	public void SetWaveButtons (bool screenStatus)
	{
		if (screenStatus)
		{
			waveTime = Time.time;
			waveButtons.gameObject.SetActive (true);
		}
		else
		{
			waveButtons.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Fills the results panel with the current run totals and the "Forfeit" and "Next Wave"
	/// buttons.
	/// </summary>
	public void SetWaveScreen (bool screenStatus)
	{
		if (screenStatus == true)
		{
			currentScreen = "WaveEnd";
			scoresScreen.gameObject.SetActive (true);
			
			// Shows the wave one below currentWave. For example, currentWave 4 gives "Wave 3
			// Conquered".
			scoresTitle.text = "Wave " + (m_GameStatus.currentWave-1) + " Conquered";
			scoresSubTitle.text = "-Current Scores-";
			
			string end1 = "Current distance:\nCurrent kills:\nCurrent score:\nGold multiplier:\n";
			scoresTexts.text = end1 + "<color=#000000>Potential gold:</color>";
			
			// Also shows the next gold multiplier in brackets. For example, "x1.50 (next: x1.75)".
			string end2 = m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + " (next: x" + m_GameStatus.nextGoldMultiplier.ToString ("f2") + ")" + "\n";
			scoresNumbers.text = end2 + "<color=#005522>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
			
			scoresNo.gameObject.GetComponentInChildren<TextMesh>().text = "Forfeit";
			scoresYes.gameObject.GetComponentInChildren<TextMesh>().text = "Next Wave";
		}
		else
		{
			currentScreen = "None";
		}
		
		SetStats ();
	}
	
	/// <summary>
	/// Same layout as the wave results, with a duel title and a "Next Duel" button that resumes
	/// play.
	/// </summary>
	public void SetDuelScreen (bool screenStatus)
	{
		if (screenStatus == true)
		{
			currentScreen = "DuelEnd";
			scoresScreen.gameObject.SetActive (true);
			
			scoresTitle.text = "Duel Won!";
			scoresSubTitle.text = "-Current Scores-";
			
			string end1 = "Current distance:\nCurrent kills:\nCurrent score:\nGold multiplier:\n";
			scoresTexts.text = end1 + "<color=#000000>Potential gold:</color>";
			
			string end2 = m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + " (next: x" + m_GameStatus.nextGoldMultiplier.ToString ("f2") + ")" + "\n";
			scoresNumbers.text = end2 + "<color=#005522>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
			
			scoresNo.gameObject.GetComponentInChildren<TextMesh>().text = "Forfeit";
			scoresYes.gameObject.GetComponentInChildren<TextMesh>().text = "Next Duel";
		}
		else
		{
			currentScreen = "None";
		}
		
		SetStats ();
	}
	
	/// <summary>
	/// Turns the pause panel into a Game Over screen whose only visible button is button three,
	/// labelled "Back To Map". currentScreen ends up as "Pause".
	/// </summary>
	public void SetEndScreen (bool screenStatus)
	{
		if (screenStatus)
		{
			currentScreen = "End";
			//GAME OVER / WAVE ENDED
			currentScreen = "Pause";
			
			pauseEndScreen.gameObject.SetActive (true);
			
			pauseEndTitle.text = "Game Over";
			pauseEndSubTitle.text = "Total Score: " + m_GameStatus.totalScore.ToString("f0");
			
			pauseButtonThree.gameObject.GetComponentInChildren<TextMesh>().text = "Back To Map";
			
			pauseButtonOne.gameObject.SetActive (false);
			pauseButtonTwo.gameObject.SetActive (false);
		}
		else
		{
			currentScreen = "None";
		}
		
		SetStats ();
	}
	
	/// <summary>
	/// Pauses if needed and shows the victory results. It records which shogun was beaten, hands
	/// out the reward and checks the shogun achievements.
	/// </summary>
	public void SetBattleEndScreen (bool screenStatus)
	{
		if (!m_GameStatus.isPaused)
		{
			m_GameStatus.PauseGame ();
		}
		
		if (screenStatus == true)
		{
			currentScreen = "BattleEnd";
			scoresScreen.gameObject.SetActive (true);
			
			scoresTitle.text = "Shogun Killed!";
			
			//Setting reward
			if (m_GameStatus.duelMode)
			{
				// In duel mode the level number is the character at index 4 of the loaded scene's
				// name, compared as "1", "2" or "3".
				string currentLevel = Application.loadedLevelName [4].ToString();
				if (currentLevel == "1")
				{
					PlayerPrefs.SetInt ("ShogunDuel1", 1);
					SetShogunAchievements();
					// A blade is given only if it is neither unlocked nor ordered; otherwise the
					// reward is 10 jade added through GameStatus.
					if (PlayerPrefs.GetInt ("Blade3Unlocked") == 0 && PlayerPrefs.GetInt ("Blade3Ordered") == 0)
					{
						PlayerPrefs.SetInt ("Blade3Unlocked", 1);
						scoresSubTitle.text = "Reward: Blade KEN";
						//UNLOCK ACHIEVEMENT
						if (PlayerPrefs.GetInt ("Achievement10Level2") == 0)
						{
							PlayerPrefs.SetInt ("Achievement10Level2", 1);
							m_AchievementDisplay.AddToQueue (10, 1);
						}
					}
					else
					{
						scoresSubTitle.text = "Reward: 10 Jade Crystals";
						m_GameStatus.UpdateGoldAndJade("get");
						float currentJade = m_GameStatus.currentJade;
                    	currentJade += 10;
                    	m_GameStatus.currentJade = currentJade;
                    	jadeDisplay.text = currentJade.ToString("f0");
                    	m_GameStatus.UpdateGoldAndJade("set");
					}
				}
				else if (currentLevel == "2")
				{
					PlayerPrefs.SetInt ("ShogunDuel2", 1);
					SetShogunAchievements();
					if (PlayerPrefs.GetInt ("Blade4Unlocked") == 0 && PlayerPrefs.GetInt ("Blade4Ordered") == 0)
					{
						PlayerPrefs.SetInt ("Blade4Unlocked", 1);
						scoresSubTitle.text = "Reward: Blade KIRIHA";
					}
					else
					{
						scoresSubTitle.text = "Reward: 10 Jade Crystals";
						m_GameStatus.UpdateGoldAndJade("get");
						float currentJade = m_GameStatus.currentJade;
                    	currentJade += 10;
                    	m_GameStatus.currentJade = currentJade;
                    	jadeDisplay.text = currentJade.ToString("f0");
                    	m_GameStatus.UpdateGoldAndJade("set");
					}
				}
				else if (currentLevel == "3")
				{
					PlayerPrefs.SetInt ("ShogunDuel3", 1);
					SetShogunAchievements();
					if (PlayerPrefs.GetInt ("Blade5Unlocked") == 0 && PlayerPrefs.GetInt ("Blade5Ordered") == 0)
					{
						PlayerPrefs.SetInt ("Blade5Unlocked", 1);
						scoresSubTitle.text = "Reward: Blade KOGARASU";
						//UNLOCK ACHIEVEMENT
						if (PlayerPrefs.GetInt ("Achievement10Level3") == 0)
						{
							PlayerPrefs.SetInt ("Achievement10Level3", 1);
							m_AchievementDisplay.AddToQueue (10, 2);
						}
					}
					else
					{
						scoresSubTitle.text = "Reward: 10 Jade Crystals";
						m_GameStatus.UpdateGoldAndJade("get");
						float currentJade = m_GameStatus.currentJade;
                    	currentJade += 10;
                    	m_GameStatus.currentJade = currentJade;
                    	jadeDisplay.text = currentJade.ToString("f0");
                    	m_GameStatus.UpdateGoldAndJade("set");
					}
				}
			}
			else if (!m_GameStatus.duelMode)
			{
				// In battle mode the level is the character at index 5 of the scene name, and the
				// reward adds 10 directly to the "TotalJade" preference without going through
				// m_GameStatus.
				string currentLevel = Application.loadedLevelName [5].ToString();
				PlayerPrefs.SetInt ("ShogunBattle" + currentLevel.ToString(), 1);
				Debug.Log ("ShogunBattle" + currentLevel.ToString());
				float storedJade = PlayerPrefs.GetFloat("TotalJade");
				scoresSubTitle.text = "Reward: 10 Jade Crystals";
				PlayerPrefs.SetFloat("TotalJade", storedJade + 10);
				// Runs after the win flag is saved, so the count in SetShogunAchievements includes
				// this victory.
				SetShogunAchievements();
			}
			
			m_GameStatus.scoresSet = false;
			m_GameStatus.SetScores (false);
			
			string end1 = "Total distance:\nTotal kills:\nTotal score:\nGold multiplier:\n";
			scoresTexts.text = end1 + "<color=#000000>Gold earned:</color>";
			
			string end2 = "<color=#005522>" + m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + "\n" + "</color>";
			scoresNumbers.text = end2 + "<color=#005522>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
			
			scoresNo.gameObject.GetComponentInChildren<TextMesh>().text = "Exit";
			// Victory results have a single centred "Exit" button.
			scoresNo.localPosition = new Vector3 (0f,-2.49f,-0.1f);
			scoresYes.gameObject.SetActive (false);
		}
		else
		{
			currentScreen = "None";
		}
		
		SetStats ();
	}
	
	/// <summary>
	/// The results panel opened by "End Game": run totals, the gold shown as earned, and a single
	/// "Back To Map" button.
	/// </summary>
	public void SetPauseEndScreen (bool screenStatus)
	{
		if (screenStatus == true)
		{
			currentScreen = "PauseBattleEnd";
			scoresScreen.gameObject.SetActive (true);
			
			scoresTitle.text = "Battle Ended";
			scoresSubTitle.text = "-Total Scores-";
			
			string end1 = "Total distance:\nTotal kills:\nTotal score:\nGold multiplier:\n";
			scoresTexts.text = end1 + "<color=#000000>Gold earned:</color>";
			
			string end2 = "<color=#005522>" + m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + "\n" + "</color>";
			scoresNumbers.text = end2 + "<color=#005522>" + m_GameStatus.totalGold.ToString("f0") + "</color>";
			
			scoresNo.gameObject.GetComponentInChildren<TextMesh>().text = "Back To Map";
			scoresNo.localPosition = new Vector3 (0f,-2.49f,-0.1f);
			scoresYes.gameObject.SetActive (false);
		}
		else
		{
			currentScreen = "None";
		}
		
		SetStats ();
	}
	
	
	/// <summary>
	/// Rebuilds the perk shop intro, whatever screenStatus is. It clears the selection,
	/// re-evaluates all three icons and resets the yes button to an enabled "To Battle!".
	/// </summary>
	public void SetPurchaseScreen (bool screenStatus)
	{
		purchaseScreen.gameObject.SetActive (true);
		
		currentScreen = "Purchase";
		
		purchaseTitle.text = "Prepare for the next wave!";
		string desc = "You can lose all gold if you \n";
		string desc2 = "get killed. Purchase upgrades \n";
		string desc3 = "below to handle enemies easier";
		purchaseDescription.text = desc + desc2 + desc3;
		purchasePrice.text = string.Empty;
		
		//Icons
		selectedPowerup = string.Empty;
		// Health is offered only if not yet bought this session and the player is not at
		// topHealth.
		if (!purchasedHealth && m_PlayerMovement.playersHealth != m_PlayerMovement.topHealth)
		{
			//Enable health
			purchaseIconHealth.gameObject.GetComponent<BoxCollider>().enabled = true;
			purchaseIconHealth.GetComponent<SpriteRenderer>().color = Color.white;
		}
		else if (purchasedHealth || m_PlayerMovement.playersHealth == m_PlayerMovement.topHealth)
		{
			//Disable health
			purchaseIconHealth.gameObject.GetComponent<BoxCollider>().enabled = false;
			purchaseIconHealth.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
		}
		
		if (!purchasedArrows && m_PlayerMovement.numberOfArrows != 5)
		{
			//Enable arrows
			purchaseIconArrows.gameObject.GetComponent<BoxCollider>().enabled = true;
			purchaseIconArrows.GetComponent<SpriteRenderer>().color = Color.white;
		}
		else if (purchasedArrows || m_PlayerMovement.numberOfArrows == 5)
		{
			//Disable arrows
			purchaseIconArrows.gameObject.GetComponent<BoxCollider>().enabled = false;
			purchaseIconArrows.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
		}
		
		if (!purchasedRage && m_PlayerMovement.rageTimer != 100.0f)
		{
			//Enable rage
			purchaseIconRage.gameObject.GetComponent<BoxCollider>().enabled = true;
			purchaseIconRage.GetComponent<SpriteRenderer>().color = Color.white;
		}
		else if (purchasedRage || m_PlayerMovement.rageTimer == 100.0f)
		{
			//Disable rage
			purchaseIconRage.gameObject.GetComponent<BoxCollider>().enabled = false;
			purchaseIconRage.GetComponent<SpriteRenderer>().color = new Color (1,1,1,0.2f);
		}
		
		purchaseIcons.gameObject.SetActive (true);
		
		// The no button's label depends on how the shop was reached, so it must be set again on
		// every rebuild.
		if (fromWavePerks)
		{
			purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Exit";
		}
		else
		{
			purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Back";
		}
		
		purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "To Battle!";
		purchaseYes.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
		purchaseYes.gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// First restore screen: it states the full amount for one jade and half for free with an ad.
	/// For example, 300 gold reads 300 and 150. The perk icons are hidden.
	/// </summary>
	public void SetRestoreScreenFirst (bool screenStatus)
	{
		purchaseScreen.gameObject.SetActive (true);
		
		currentScreen = "RestoreFirst";
		
		purchaseTitle.text = "Restore Gold";
		purchaseDescription.text = "Restore " + "<color=#bb0000>" + m_GameStatus.totalGold + " gold</color>" + " you \nearned in battle by spending\n1 jade crystal.\n" + "You can also restore" + " <color=#bb0000>" + Mathf.RoundToInt (m_GameStatus.totalGold/2) + " gold</color>" +"\n" + "for free, by watching an Ad";
		purchasePrice.text = string.Empty;
		
		//Icons
		purchaseIcons.gameObject.SetActive (false);
		
		purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Return";
		purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Restore";
	}
	
	/// <summary>
	/// Offers the jade restore and the ad. currentScreen is set to the same text as the
	/// jade-restore label, which "PurchaseBackGold" compares against to rebuild this screen.
	/// </summary>
	public void SetRestoreScreen (bool screenStatus)
	{
		purchaseScreen.gameObject.SetActive (true);
		
		currentScreen = "Restore (-1       )";
		
		purchaseTitle.text = "Select Method";
		purchaseDescription.text = "Restore " + "<color=#bb0000>" + m_GameStatus.totalGold + " gold</color>" + " you \nearned in battle by spending\n1 jade crystal.\n" + "You can also restore" + " <color=#bb0000>" + Mathf.RoundToInt (m_GameStatus.totalGold/2) + " gold</color>" +"\n" + "for free, by watching an Ad";
		purchasePrice.text = string.Empty;
		
		//Icons
		purchaseIcons.gameObject.SetActive (false);
		
		purchaseNo.gameObject.GetComponentInChildren<TextMesh>().text = "Watch Ad";
		purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text = "Restore (-1       )";
		
		//Clarify if button is not active
		if (purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text == "Restore (-1       )")
		{
			// The jade-restore button stays pressable only with at least one jade. Otherwise it is
			// greyed and its collider disabled until more jade is bought.
			if (m_GameStatus.currentJade >= 1)
			{
				//We can make the purchase one more time
				purchaseYes.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				purchaseYes.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				//We have to buy more jade
				purchaseYes.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
				purchaseYes.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
		else
		{
			purchaseYes.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
			purchaseYes.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Leaves the level for the "MainMenu" scene. "MainMenu" clears LastLevel and ReturnFromLevel.
	/// "BackToMap" stores the current scene name, sets ReturnFromLevel to 1 and, outside the
	/// tutorial, also runs SetScores(true).
	/// </summary>
	public void DoAction (string targetMenu)
	{
		if (targetMenu == "MainMenu")
		{
			//Load main menu
			PlayerPrefs.SetString ("LastLevel", string.Empty);
            PlayerPrefs.SetInt ("ReturnFromLevel", 0);
            
            if (!m_GameStatus.tutorialMode)
            {
	            //Setting messages
				if (PlayerPrefs.GetInt ("EnergyCount") == 0 &&
					PlayerPrefs.GetInt ("GaveExtra10Energy") == 0)
				{
					PlayerPrefs.SetInt ("DisplayMessageEnergy", 1);
					PlayerPrefs.SetInt ("DisplayMessage", 1);
				}
		        
		        if (PlayerPrefs.GetInt ("DisplayedPerks") == 0)
				{
					PlayerPrefs.SetInt ("DisplayMessagePerks", 1);
					PlayerPrefs.SetInt ("DisplayMessage", 1);
				}
	            
	        }
	        
			// Normal time scale is restored before the scene loads. The per-battle perk
			// preferences are reset, including GoldSafe.
			Time.timeScale = 1;
			PlayerPrefs.SetInt("HasRonin", 0);
			PlayerPrefs.SetInt("HasArmy", 0);
			PlayerPrefs.SetInt("HasArrows", 0);
			PlayerPrefs.SetFloat("StartDistance", 0);
			PlayerPrefs.SetInt("HealthSpawnRate", 1);
			PlayerPrefs.SetFloat("GoldMultiplier", 0);
			PlayerPrefs.SetFloat("ExtraArmor", 0);
			PlayerPrefs.SetInt("GoldSafe", 0);
			// Battle gold is banked on leaving only if the player is alive. After a death it is
			// added only by the restore paths.
			if (!m_GameStatus.isDead)
			{
				m_GameStatus.AddGold();
			}
			//Set distance
			PlayerPrefs.SetFloat ("FootDistance", m_GameStatus.footDistance);
			PlayerPrefs.SetFloat ("HorseDistance", m_GameStatus.horseDistance);
			
			Application.LoadLevel ("MainMenu");
		}
		else if (targetMenu == "BackToMap")
		{
			PlayerPrefs.SetString ("LastLevel", Application.loadedLevelName);
            PlayerPrefs.SetInt ("ReturnFromLevel", 1);
            
            if (!m_GameStatus.tutorialMode)
            {
	            //Setting messages
				if (PlayerPrefs.GetInt ("EnergyCount") == 0 &&
					PlayerPrefs.GetInt ("GaveExtra10Energy") == 0)
				{
					PlayerPrefs.SetInt ("DisplayMessageEnergy", 1);
					PlayerPrefs.SetInt ("DisplayMessage", 1);
				}
		        
		        if (PlayerPrefs.GetInt ("DisplayedPerks") == 0)
				{
					PlayerPrefs.SetInt ("DisplayMessagePerks", 1);
					PlayerPrefs.SetInt ("DisplayMessage", 1);
				}
	            
	            m_GameStatus.scoresSet = false;
            	m_GameStatus.SetScores (true);
	        }
	        
            Time.timeScale = 1;
            PlayerPrefs.SetInt("HasRonin", 0);
            PlayerPrefs.SetInt("HasArmy", 0);
            PlayerPrefs.SetInt("HasArrows", 0);
            PlayerPrefs.SetFloat("StartDistance", 0);
            PlayerPrefs.SetInt("HealthSpawnRate", 1);
            PlayerPrefs.SetFloat("GoldMultiplier", 0);
            PlayerPrefs.SetFloat("ExtraArmor", 0);
            PlayerPrefs.SetInt("GoldSafe", 0);
			if (!m_GameStatus.isDead)
			{
				m_GameStatus.AddGold();
			}
			//Set distance
			PlayerPrefs.SetFloat ("FootDistance", m_GameStatus.footDistance);
			PlayerPrefs.SetFloat ("HorseDistance", m_GameStatus.horseDistance);
			
			Application.LoadLevel ("MainMenu");
		}
	}
	
	/// <summary>
	/// Tints the action buttons grey while their action is active in GameTouchDetection, and fades
	/// every other tapped button back to white.
	/// </summary>
	private void CheckButtonsState ()
	{
		for (int i = 0; i < reactButtons.Length; i ++)
		{
			bool buttonActive = false;
			
			switch (reactButtons[i].gameObject.name)
			{
				case "SheathButton":
					buttonActive = m_GameTouchDetection.sheathActive;
				break;
				
				case "BowButton":
					buttonActive = m_GameTouchDetection.bowActive;
				break;
				
				case "DefenseButton":
					buttonActive = m_GameTouchDetection.defenseActive;
				break;
			}
		
			if (buttonActive)
			{
				reactButtons [i].color = Color.grey;
			}
			else
			{
				// Lerp with t = deltaTime × 3 closes that fraction of the gap each frame. For
				// example, at deltaTime 0.02 about 6% per frame, so a tint mostly fades within
				// about a second.
				reactButtons [i].color = Color.Lerp (reactButtons [i].color, Color.white, m_TimeKeeper.deltaTime * 3);
			}
		}
		
		for (int i = 0; i < simpleReactButtons.Length; i ++)
		{
			// The free gold and free jade buttons are left as they are, so their grey cooldown
			// tint is not faded away.
			if (simpleReactButtons [i].color != Color.white && 
         		simpleReactButtons [i].transform.name != "FreeGoldButton" &&
         		simpleReactButtons [i].transform.name != "FreeJadeButton")
			{
				simpleReactButtons [i].color = Color.Lerp (simpleReactButtons [i].color, Color.white, m_TimeKeeper.deltaTime * 3);
			}
		}
		
		// Polled every frame, so the jade icon follows the yes button's label whichever path
		// changed it.
		if (purchaseScreen.gameObject.activeSelf && purchaseYes.gameObject.GetComponentInChildren<TextMesh>().text == "Restore (-1       )")
		{
			restoreJadeIcon.gameObject.SetActive (true);
		}
		else
		{
			restoreJadeIcon.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Counts the defeated duel and battle shoguns, 0 to 3 each, and grants the achievement level
	/// equal to the count. Only that one level is checked. Each level is granted once, guarded by
	/// its own preference.
	/// </summary>
	public void SetShogunAchievements()
	{
		//Check if shogun defeated
		int duels1 = PlayerPrefs.GetInt ("ShogunDuel1", 0);
		int duels2 = PlayerPrefs.GetInt ("ShogunDuel2", 0);
		int duels3 = PlayerPrefs.GetInt ("ShogunDuel3", 0);
		int duels = duels1 + duels2 + duels3;
		
		// For example, a second duel win gives a count of 2 and queues achievement 6 with index 1;
		// a count of 0 grants nothing.
		if (duels == 1)
		{
			//Set achievement
			if (PlayerPrefs.GetInt ("Achievement6Level1") == 0)
			{
				PlayerPrefs.SetInt ("Achievement6Level1", 1);
				m_AchievementDisplay.AddToQueue (6, 0);
			}
		}
		else if (duels == 2)
		{
			//Set achievement
			if (PlayerPrefs.GetInt ("Achievement6Level2") == 0)
			{
				PlayerPrefs.SetInt ("Achievement6Level2", 1);
				m_AchievementDisplay.AddToQueue (6, 1);
			}
		}
		else if (duels == 3)
		{
			//Set achievement
			if (PlayerPrefs.GetInt ("Achievement6Level3") == 0)
			{
				PlayerPrefs.SetInt ("Achievement6Level3", 1);
				m_AchievementDisplay.AddToQueue (6, 2);
			}
		}
		
		
		int battles1 = PlayerPrefs.GetInt ("ShogunBattle1", 0);
		int battles2 = PlayerPrefs.GetInt ("ShogunBattle2", 0);
		int battles3 = PlayerPrefs.GetInt ("ShogunBattle3", 0);
		int battles = battles1 + battles2 + battles3;
		
		if (battles == 1)
		{
			//Set achievement
			if (PlayerPrefs.GetInt ("Achievement7Level1") == 0)
			{
				PlayerPrefs.SetInt ("Achievement7Level1", 1);
				m_AchievementDisplay.AddToQueue (7, 0);
			}
		}
		else if (battles == 2)
		{
			//Set achievement
			if (PlayerPrefs.GetInt ("Achievement7Level2") == 0)
			{
				PlayerPrefs.SetInt ("Achievement7Level2", 1);
				m_AchievementDisplay.AddToQueue (7, 1);
			}
		}
		else if (battles == 3)
		{
			//Set achievement
			if (PlayerPrefs.GetInt ("Achievement7Level3") == 0)
			{
				PlayerPrefs.SetInt ("Achievement7Level3", 1);
				m_AchievementDisplay.AddToQueue (7, 2);
			}
		}
	}
	
	/// <summary>
	/// Saves the run's kill, block and distance totals to PlayerPrefs. Every screen toggle that
	/// calls it saves the current values.
	/// </summary>
	public void SetStats ()
	{
		//Save kills
		PlayerPrefs.SetInt ("TotalKills", m_GameStatus.totalKills);
		PlayerPrefs.SetInt ("TotalRageKills", m_GameStatus.totalRageKills);
		PlayerPrefs.SetInt ("TotalArrowKills", m_GameStatus.totalArrowKills);
		PlayerPrefs.SetInt ("TotalBlocks", m_GameStatus.totalBlocks);
		
		PlayerPrefs.SetFloat ("FootDistance", m_GameStatus.footDistance);
		PlayerPrefs.SetFloat ("HorseDistance", m_GameStatus.horseDistance);
		
		Debug.Log ("KILLS SET");
	}
	
	/// <summary>
	/// Adds a reward to the stored gold and shows it. The compound assignment updates currentGold
	/// and gives outputGold the same sum. For example, 500 and 100 give 600.
	/// </summary>
	public void AddRewardGold (float goldAmount)
	{
		m_GameStatus.UpdateGoldAndJade ("get");
		
		Debug.Log ("CURRENT GOLD: " + m_GameStatus.currentGold.ToString ("f0"));
		float outputGold = m_GameStatus.currentGold += goldAmount;
		goldDisplay.text = outputGold.ToString ("f0");
		
		m_GameStatus.currentGold = outputGold;
		
		m_GameStatus.UpdateGoldAndJade ("set");
		
		Debug.Log ("UPDATED GOLD: " + m_GameStatus.currentGold.ToString ("f0"));
	}
	
	/// <summary>
	/// Called with the amount restored elsewhere. It closes the restore panel and shows the Game
	/// Over results with that amount in green. It also lowers jade by one in m_GameStatus and on
	/// the display.
	/// </summary>
	public void SetAfterRestoreScreen (int restoredAmount)
	{
		purchaseScreen.gameObject.SetActive (false);
										
		goldRestored = true;
		SetDeathScreen (true);
		// The results hide the currency displays again after SetDeathScreen turned them on.
		displaysGUI.gameObject.SetActive (false);
										
		string end1 = "Total distance:\nTotal kills:\nTotal score:\nGold multiplier:\n";
		scoresTexts.text = end1 + "<color=#005522>Gold restored:</color>";
										
		string end2 = "<color=#005522>" + m_GameStatus.distanceTraveled.ToString("f0") + "\n" + m_GameStatus.numOfKills.ToString("f0") + "\n" + m_GameStatus.totalScore.ToString("f0") + "\n" + "x" + m_GameStatus.currentGoldMultiplier.ToString("f2") + "\n" + "</color>";
		scoresNumbers.text = end2 + "<color=#005522>" + restoredAmount.ToString () + "</color>";
										
		float currentJade = m_GameStatus.currentJade;
		currentJade -= 1;
		m_GameStatus.currentJade = currentJade;
		jadeDisplay.text = currentJade.ToString ("f0");
										
		goldDisplay.text = m_GameStatus.currentGold.ToString ("f0");
	}
	
	/// <summary>
	/// When a restore fails the results still show, but goldRestored is set so "Restore Gold" is
	/// not offered again.
	/// </summary>
	public void SetAfterRestoreFailed ()
	{
		purchaseScreen.gameObject.SetActive (false);
										
		goldRestored = true;
		SetDeathScreen (true);
		displaysGUI.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Adds a jade reward to the stored total and shows it. For example, 12 plus 5 is 17.
	/// </summary>
	public void AddRewardJade (float jadeAmount)
	{
		m_GameStatus.UpdateGoldAndJade ("get");
		
		Debug.Log ("CURRENT JADE: " + m_GameStatus.currentJade.ToString ("f0"));
		float outputJade = m_GameStatus.currentJade + jadeAmount;
		jadeDisplay.text = outputJade.ToString ("f0");
		
		m_GameStatus.currentJade = outputJade;
		
		m_GameStatus.UpdateGoldAndJade ("set");
		
		Debug.Log ("UPDATED JADE: " + m_GameStatus.currentJade.ToString ("f0"));
	}
	
	/// <summary>
	/// Unlocks achievement 13 at level 3, queued with index 2, the first time only.
	/// </summary>
	public void UnlockSocialAchievement ()
	{
		//Set achievement
		if (PlayerPrefs.GetInt ("Achievement13Level3") == 0)
		{
			PlayerPrefs.SetInt ("Achievement13Level3", 1);
			m_AchievementDisplay.AddToQueue (13, 2);
		}
	}
	
	#region IN APP
	
	/// <summary>
	/// The billing events are static, so handlers are added while enabled and removed in OnDisable.
	/// A disabled or destroyed component then no longer receives them.
	/// </summary>
	private void OnEnable()
    {
        // Listen to all billing events
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    private void OnDisable()
    {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
    
    /// <summary>
    /// Sets up OpenIAB for the Google store only: a 20-second inventory timeout, a 10-second store
    /// discovery timeout, no inventory check during setup, and verification of every purchase.
    /// billingSupportedEvent, handled below, starts QueryAll.
    /// </summary>
    public void InitializeOpenIAB ()
    {
    	var publicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
        Options options = new Options();
        options.checkInventoryTimeoutMs = 20000;
        options.discoveryTimeoutMs = 10000;
        options.checkInventory = false;
        options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        options.prefferedStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
        options.availableStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
        options.storeKeys = new Dictionary<string, string> {{ OpenIAB_Android.STORE_GOOGLE, publicKey }, };
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        OpenIAB.init (options);
    }

    /// <summary>
    /// One query per product, including the store's test product. Each success leads to consuming
    /// whatever is owned.
    /// </summary>
    private void QueryAll ()
    {
    	OpenIAB.queryInventory (new [] {"android.test.purchased"});
    	OpenIAB.queryInventory (new [] {SKU_Jade5});
    	OpenIAB.queryInventory (new [] {SKU_Jade15});
    	OpenIAB.queryInventory (new [] {SKU_Jade50});
    }

    /// <summary>
    /// Starts a store purchase with an empty payload string. The result arrives through
    /// purchaseSucceededEvent or purchaseFailedEvent.
    /// </summary>
    public void PurchaseProduct(string product)
    {
        OpenIAB.purchaseProduct(product, string.Empty);
    }

    /// <summary>
    /// Billing is available, so the inventory is queried at once and any purchases still owned are
    /// consumed and credited.
    /// </summary>
    private void billingSupportedEvent() {
        _isInitialized = true;
        QueryAll ();
    }

    private void billingNotSupportedEvent(string error) {
    }

    /// <summary>
    /// Every owned product is consumed. Jade is credited only in consumePurchaseSucceededEvent, so
    /// a purchase left unconsumed is credited the next time a query succeeds.
    /// </summary>
    private void queryInventorySucceededEvent(Inventory inventory) {
        if(inventory != null) {
            _label = inventory.ToString();
            _inventory = inventory;
            //See if we need to consume any
            List<string> ownedSkus = _inventory.GetAllOwnedSkus();
            foreach (string sku in ownedSkus)
            {
                OpenIAB.consumeProduct (_inventory.GetPurchase(sku));
            }
        }
    }

    private void queryInventoryFailedEvent(string error) {
        UnityEngine.Debug.Log ("queryInventoryFailedEvent: " + error);
        _label = error;
    }

    /// <summary>
    /// A successful purchase is followed by an inventory query for that product. That query
    /// consumes it, and the consume event adds the jade.
    /// </summary>
    private void purchaseSucceededEvent(Purchase purchase) {
        _label = "PURCHASED:" + purchase.ToString();
        Debug.Log ("QUERY: " + purchase.Sku);
        OpenIAB.queryInventory(new [] {purchase.Sku});
    }

    /// <summary>
    /// Keeps the error text and re-enables the jade button matching lastPurchase, then clears it so
    /// a later failure does not reuse the value.
    /// </summary>
    private void purchaseFailedEvent(int errorCode, string errorMessage) {
        _label = "Purchase Failed: " + errorMessage;
        switch (lastPurchase)
        {
        	default:
        	
        	break;
        	
        	case "android.test.purchased":
        		jade5Sprite.color = new Color (1,1,1,1);
        		jade5Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        	break;
        	
        	case "android.test.canceled":
        		jade15Sprite.color = new Color (1,1,1,1);
        		jade15Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        	break;
        	
        	case "android.test.item_unavailable":
        		jade50Sprite.color = new Color (1,1,1,1);
        		jade50Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        	break;
        	
        	case "jade5":
        		jade5Sprite.color = new Color (1,1,1,1);
        		jade5Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        	break;
        	
        	case "jade15":
        		jade15Sprite.color = new Color (1,1,1,1);
        		jade15Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        	break;
        	
        	case "jade50":
        		jade50Sprite.color = new Color (1,1,1,1);
        		jade50Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        	break;
        }
        
        lastPurchase = string.Empty;
    }

    /// <summary>
    /// After consumption, the test product re-enables all three jade buttons. A jade pack
    /// re-enables its button and adds 5, 15 or 50 jade. For example, 12 jade plus jade15 saves 27.
    /// </summary>
    private void consumePurchaseSucceededEvent(Purchase purchase) {
        _label = "CONSUMED: " + purchase.ToString();
        switch (purchase.Sku)
        {
        	case "android.test.purchased":
        		jade5Sprite.color = new Color (1,1,1,1);
        		jade15Sprite.color = new Color (1,1,1,1);
        		jade50Sprite.color = new Color (1,1,1,1);
        		jade5Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        		jade15Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        		jade50Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
        	break;
        	
        	case "jade5":
				jade5Sprite.color = new Color (1,1,1,1);
				jade5Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
            	m_GameStatus.UpdateGoldAndJade("get");
	            float currentJade = m_GameStatus.currentJade;
	            currentJade += 5;
	            jadeDisplay.text = currentJade.ToString("f0");
	            m_GameStatus.currentJade = currentJade;
	            m_GameStatus.UpdateGoldAndJade("set");
        	break;
        	
        	case "jade15":
				jade15Sprite.color = new Color (1,1,1,1);
				jade15Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
            	m_GameStatus.UpdateGoldAndJade("get");
	            float currentJade2 = m_GameStatus.currentJade;
	            currentJade2 += 15;
	            jadeDisplay.text = currentJade2.ToString("f0");
	            m_GameStatus.currentJade = currentJade2;
	            m_GameStatus.UpdateGoldAndJade("set");
        	break;
        	
        	case "jade50":
				jade50Sprite.color = new Color (1,1,1,1);
				jade50Sprite.gameObject.GetComponent<BoxCollider>().enabled = true;
            	m_GameStatus.UpdateGoldAndJade("get");
	            float currentJade3 = m_GameStatus.currentJade;
	            currentJade3 += 50;
	            jadeDisplay.text = currentJade3.ToString("f0");
	            m_GameStatus.currentJade = currentJade3;
	            m_GameStatus.UpdateGoldAndJade("set");
        	break;
        }
    }

    /// <summary>
    /// Only the error text is kept.
    /// </summary>
    private void consumePurchaseFailedEvent(string error) {
        _label = "Consume Failed: " + error;
    }
    
	#endregion
}
