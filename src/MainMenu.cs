/*
 * Runs the game's menu scene. Gold, jade, energy, item unlocks, timed item orders, perks and sound
 * levels are kept in PlayerPrefs and shown through TextMesh labels and Transforms that the code
 * switches on and off. Each frame, Update shows queued pop-up messages, keeps the title and menu
 * GUI in step with MenuCamera, drives the bow animator and routes taps: GetTouch2D sends a tapped
 * button's name first to DoAction and then to the handler chosen by lastMenu, and GetTouch3D turns
 * a map tap into a level choice. The armory and stable share one pattern: a per-category target
 * index selects a preview, SetArmory redraws it, ArmoryOrder or StableOrder spend currency, and
 * CheckTimer, run about once a second, completes orders whose wait has passed. Start must call
 * SetDescriptions before anything that reads the item tables, and several steps are deferred
 * through Invoke by method name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects MenuCamera, AchievementDisplay and AchievementsMainTracker on the same GameObject,
/// because Start fetches all three with GetComponent.
/// </summary>
public class MainMenu : MonoBehaviour {

	[Space(10)]

	public Transform mainGUI;
	/// <summary>
	/// Update switches these together with mainGUI and levelRainFormation, always opposite to
	/// titleFormation, whenever MenuCamera.fromTitle changes.
	/// </summary>
	public Transform displaysGUI;
	public Transform titleFormation;
	public Transform levelRainFormation;

	[Space(10)]

	public Animator samuraiAnimator;
	/// <summary>
	/// The Animator on this holder is cached in bowAnimator at the end of Start, and Update only
	/// drives it while the holder is active in the hierarchy.
	/// </summary>
	public Transform bowAnimatorHolder;
	private Animator bowAnimator;

	[Space(10)]

	public Transform energyPurchaseMenu;

	[Space(10)]

	public Transform jadePurchaseMenu;
	/// <summary>
	/// When a jade pack button is tapped, it loses its collider and fades to 75% alpha, so a second
	/// tap cannot start another purchase of that pack.
	/// </summary>
	public SpriteRenderer jade5Sprite;
	public SpriteRenderer jade15Sprite; 
	public SpriteRenderer jade50Sprite;

	[Space(10)]

	public Transform goldPurchaseMenu;

	[Space(10)]

	public Transform freeEnergyButton;
	public Transform freeGoldButton;
	public Transform freeGoldInvite;
	public Transform freeGoldAd;

	[Space(10)]

	public Transform mainMenu;
	public Transform armoryMenu;
	public Transform stableMenu;
	public Transform progressMenu;
	public Transform achievementSingleMenu;
	public Transform settingsMenu;
	public Transform mapMenu;
	public Transform levelMenu;
	public Transform perksMenu;
	public Transform messageMenu;
	public Transform onlineMessageMenu;

	[Space(10)]

	public TextMesh continueButtonText;
	/// <summary>
	/// DoActionPerks compares this label with the exact text Refill Energy to decide between
	/// loading the level and opening the energy store, so both places must use the same wording.
	/// </summary>
	public TextMesh perksMenuButtonText;
	public Transform battleEnergyIcon;
	public Transform duelEnergyIcon;

	[Space(10)]
	
	public Camera touchCamera;
	public Camera mainCamera;
	public Camera guiCamera;

	[Space(10)]

	public TextMesh currentGold;
	public TextMesh currentJade;
	public TextMesh currentEnergy;
	/// <summary>
	/// This class reads and writes m_Clock's energyCount, timeStamp, isOnline and lastEnergyFill
	/// directly, and each site that changes energy also writes the EnergyCount key by hand.
	/// </summary>
	public Clock m_Clock;
	public FBMain m_FBMain;
	public SocialMain m_SocialMain;
	public UnityAdsHolder m_UnityAdsHolder;
	public ChartboostHolder m_ChartboostHolder;
	public AdMobMain m_AdMobMain;
	public GP_Leaderboard m_GP;
	public InAppPurchases m_IAP;



	[Space(10)]

	public TextMesh armoryName;
	public TextMesh armoryDescription;
	public TextMesh armoryStatsText;
	/// <summary>
	/// The Set methods light the first N bars, where N is the item's stat. The highest stat is 5,
	/// so this array needs at least five entries.
	/// </summary>
	public Transform[] armoryStatsBars;
	public TextMesh armoryPrice;
	public TextMesh armoryWait;
	public TextMesh armoryButtonText;
	public Transform armoryJadeIcon;

	/// <summary>
	/// SetIconsWhite whitens all six tab icons, and the tapped tab's icon is then tinted grey to
	/// mark it as open.
	/// </summary>
	public SpriteRenderer headIcon;
	public SpriteRenderer maskIcon;
	public SpriteRenderer armorIcon;
	public SpriteRenderer bladeIcon;
	public SpriteRenderer hiltIcon;
	public SpriteRenderer bowIcon;

	[Space(10)]

	public TextMesh stableName;
	public TextMesh stableDescription;
	public TextMesh stableStatsText;
	/// <summary>
	/// Same bar rule as the armory: a horse with stat N lights the first N bars, up to 5.
	/// </summary>
	public Transform[] stableStatsBars;
	public TextMesh stablePrice;
	public TextMesh stableWait;
	public TextMesh stableButtonText;
	public Transform stableJadeIcon;

	[Space(10)]

	public Transform[] playerHeads;
	public Transform[] playerMasks;
	public Transform[] playerArmors;
	/// <summary>
	/// SetDescriptions fills fixed indices, so there must be at least 4 heads, 3 armors, 6 blades,
	/// 6 hilts, 3 bows and 6 horses, or it throws.
	/// </summary>
	public Transform[] playerBlades;
	public Transform[] playerHilts;
	/// <summary>
	/// Read with the same index as playerHilts in every loop, so it must be at least as long.
	/// </summary>
	public Transform[] playerHiltsScab;
	public Transform[] playerBows;
	/// <summary>
	/// Parallel to playerBows and indexed together with it, so the lengths must match.
	/// </summary>
	public Transform[] playerBowsBack;
	public Transform[] playerHorses;

	public Transform bowsHolder;

	/// <summary>
	/// The holder is shifted so that the visible buttons stay centred: x becomes
	/// (radioButtonsArmory.Length minus the item count) times 0.5. The current-item marker sits one
	/// unit in front (z -1) of the chosen button.
	/// </summary>
	public Transform radioButtonsHolderArmory;
	public Transform radioButtonsCurrentArmory;
	public Transform[] radioButtonsArmory;
	public Transform radioButtonsHolderStable;
	public Transform radioButtonsCurrentStable;
	public Transform[] radioButtonsStable;

	[Space(10)]

	public Transform arrowHandTrans;
	public Transform bowHandTrans;
	public Transform bowBackTrans;
	public Transform swordHandTrans;
	public Transform swordScabTrans;

	[Space(10)]
	
	public Transform[] progScreens;
	public Transform progSingleAchievement;
	public TextMesh progProgressText;
	public TextMesh progKillsText;
	public SpriteRenderer[] achIcons;
	/// <summary>
	/// The marker is placed one unit in front (z -1) of the radio button for the current page.
	/// </summary>
	public Transform radioButtonCurrentProgress;
	public Transform[] radioButtonsProgress;

	[Space(10)]

	public Transform soundX;
	public Transform musicX;
	public Transform soundLevelBar;
	public Transform musicLevelBar;
	/// <summary>
	/// ResetStats greys this button and disables its collider. Opening Settings from the main menu
	/// whitens it and enables it again.
	/// </summary>
	public SpriteRenderer resetStatsButton;

	[Space(10)]

	public TextMesh levelTitle;
	public TextMesh levelDescription;
	public TextMesh levelTopScore;
	/// <summary>
	/// SetLevelScreen lights the first diff bars, with diff up to 5, so at least five are needed.
	/// </summary>
	public Transform[] levelDiffBars;
	/// <summary>
	/// Start shows this button. DoAction hides it while an ad is cached before a duel or the
	/// tutorial, and ResetContinueButton shows it again; its collider is enabled only by Update,
	/// after that method's timing checks.
	/// </summary>
	public Transform continueButton;

	[Space(10)]

	public TextMesh messageTitle;
	public TextMesh messageText;
	public Transform messageContinueButton;
	/// <summary>
	/// Time.time when the message pop-up was closed. Update keeps the level continue button unarmed
	/// until one second after this.
	/// </summary>
	float messageCloseTime = 0f;

	[Space(10)]

	public TextMesh onlineMessageTitle;
	public TextMesh onlineMessageText;
	/// <summary>
	/// State for the offline pop-up: the category and index of the item the player tried to order,
	/// and which menu, Armory or Stable, to reopen once the pop-up closes.
	/// </summary>
	string lastOnlineMessageMenu;
	string onlineMessageItem;
	int onlineMessageItemCount;

	[Space(10)]

	public TextMesh perksTitle;
	public TextMesh perksDescription;
	public TextMesh perksPrice;
	public Transform buyPerkButton;
	public Transform playLevelButton;
	public SpriteRenderer roninButton;
	public SpriteRenderer armyButton;
	public SpriteRenderer armorButton;
	public SpriteRenderer distanceButton;
	public SpriteRenderer arrowsButton;
	public SpriteRenderer pickupsButton;
	public SpriteRenderer goldButton;
	public SpriteRenderer safeButton;

	/// <summary>
	/// Routing key. GetTouch2D reads it to pick the per-menu handler, and ReturnToMenu reads it to
	/// reopen the right panel after a store closes. The values used are Main, Armory, Stable,
	/// Progress, Settings, Perks, Level and Map.
	/// </summary>
	public string lastMenu;
	[HideInInspector]
	public string lastArmoryMenu;
	
	/// <summary>
	/// Index of the item previewed in each category. Arrow buttons step it with wrap-around, radio
	/// buttons set it directly, and SetArmory with All resets each one to the equipped index saved
	/// under its Count key.
	/// </summary>
	int headTarget = 0;
	int maskTarget = 0;
	int armorTarget = 0;
	int bladeTarget = 0;
	int hiltTarget = 0;
	int bowTarget = 0;
	int horseTarget = 0;
	
	/// <summary>
	/// Per-category item tables built by SetDescriptions: title, description, number of stat bars,
	/// gold price, build wait, jade price to skip the wait, and the m_Clock.timeStamp at which the
	/// item was ordered.
	/// </summary>
	string[] headTitles;
	string[] maskTitles;
	string[] armorTitles;
	string[] bladeTitles;
	string[] hiltTitles;
	string[] bowTitles;
	string[] horseTitles;
	
	string[] headDescriptions;
	string[] maskDescriptions;
	string[] armorDescriptions;
	string[] bladeDescriptions;
	string[] hiltDescriptions;
	string[] bowDescriptions;
	string[] horseDescriptions;
	
	int[] headStats;
	int[] maskStats;
	int[] armorStats;
	int[] bladeStats;
	int[] hiltStats;
	int[] bowStats;
	int[] horseStats;
	
	int[] headPrices;
	int[] maskPrices;
	int[] armorPrices;
	int[] bladePrices;
	int[] hiltPrices;
	int[] bowPrices;
	int[] horsePrices;
	
	/// <summary>
	/// Waits share the unit of m_Clock.timeStamp, because CheckTimer subtracts one from the other.
	/// The tables mark 300 as 5 min, so the unit is seconds.
	/// </summary>
	int[] headWaits;
	int[] maskWaits;
	int[] armorWaits;
	int[] bladeWaits;
	int[] hiltWaits;
	int[] bowWaits;
	int[] horseWaits;
	
	/// <summary>
	/// Skip prices are charged in jade. They are used both to skip a running order and, together
	/// with the gold price, for the offline instant purchase.
	/// </summary>
	int[] headSkipPrices;
	int[] maskSkipPrices;
	int[] armorSkipPrices;
	int[] bladeSkipPrices;
	int[] hiltSkipPrices;
	int[] bowSkipPrices;
	int[] horseSkipPrices;
	
	/// <summary>
	/// Kept in step with the OrderTime keys: written when an item is ordered and re-read by
	/// CheckTimer for every pending item.
	/// </summary>
	int[] headOrderTimes;
	int[] maskOrderTimes;
	int[] armorOrderTimes;
	int[] bladeOrderTimes;
	int[] hiltOrderTimes;
	int[] bowOrderTimes;
	int[] horseOrderTimes;

	int radioCount;

	
	/// <summary>
	/// Time.time of the last periodic CheckTimer call made from Update.
	/// </summary>
	float lastCheck;
	
	/// <summary>
	/// Requested weapon placement. Armory buttons set these flags at once, but they reach the
	/// mounts only after the delay below, so the mounts change some time after the tap rather than
	/// on it.
	/// </summary>
	bool arrowHand;
	bool bowHand;
	bool bowBack;
	bool swordHand;
	bool swordScab;

	/// <summary>
	/// While weaponVisibilitySet is false, Update calls SetWeaponsVisibility once Time.time passes
	/// weaponVisibilityTime + weaponVisibilityDelay, and that call sets the flag back to true.
	/// Example: a tap at 10.0 with a 0.7 delay switches the mounts on the first frame after 10.7.
	/// </summary>
	float weaponVisibilityTime;
	float weaponVisibilityDelay;
	bool weaponVisibilitySet = false;

	/// <summary>
	/// Progress page index, 0 to 3, used by SetProgress.
	/// </summary>
	int progTarget = 0;
	int progCurrentAch = 0;
	string[] achTitles;
	string[] achText;
	string[] achScore;
	string[] achLocked;
	
	/// <summary>
	/// Audio levels stored under SoundLevel and MusicLevel, with 0 meaning off. The toggle buttons
	/// switch between 0 and 5, and the level bars set values parsed from their own names.
	/// </summary>
	int soundLevel = 0;
	int musicLevel = 0;
	
	MenuCamera m_MenuCamera;
	AchievementDisplay m_AchievementDisplay;
	AchievementsMainTracker m_AchievementsMainTracker;
	[HideInInspector]
	public string selectedLevel;
	string selectedPerk;
	/// <summary>
	/// Gold spent on perks since the last ReturnPerks. ReturnPerks adds it back to TotalGold and
	/// zeroes it.
	/// </summary>
	float perksGold;
	/// <summary>
	/// Update sets this to 2.25 s ahead of Time.time on every frame while the Blade or Hilt tab is
	/// open, so the bow can only charge from 2.25 s after leaving those tabs.
	/// </summary>
	float bowTime;
	/// <summary>
	/// Times of the last free reward, compared with m_Clock.timeStamp minus 3600 before the free
	/// buttons are enabled. They are only fields, not saved, so they start at 0 each time the scene
	/// loads.
	/// </summary>
	float lastFreeGoldTime; 
	float lastFreeJadeTime;
	float lastFreeEnergyTime;
	/// <summary>
	/// One-shot request, set through SetPlayTexts, that makes the next Update rewrite the battle
	/// and duel button labels and then clear the flag.
	/// </summary>
	bool setPlayTexts;
	/// <summary>
	/// Set when the scene is entered back from a level. The first LevelBack press, or the first
	/// duel or tutorial start, after that caches an ad and clears the flag.
	/// </summary>
	bool showMenuAd;
	/// <summary>
	/// Audio sources to re-check after a level change. SetSound and SetMusic call DoCheck on the
	/// AudioSourceCheck of each source that has one.
	/// </summary>
	public AudioSource[] audioSources;

	public bool SetPlayTexts
	{
		get { return setPlayTexts; }
		set { setPlayTexts = value; }
	}

	// Use this for initialization
	void Start () {
	
		// GetInt returns 0 for a missing key, so only a fresh save enters here. It queues the
		// welcome and tutorial pop-ups that Update shows once the player reaches the main menu.
		if(PlayerPrefs.GetInt("FirstPlay") == 0)
		{
			PlayerPrefs.SetInt("FirstPlay", 1);
			PlayerPrefs.SetInt("DisplayMessage", 1);
			PlayerPrefs.SetInt("DisplayMessageTutorial", 1);
		}

		// These three components must sit on this same GameObject; the fields are then used
		// throughout without another lookup.
		m_MenuCamera = GetComponent<MenuCamera>();
		m_AchievementDisplay = GetComponent<AchievementDisplay>();
		m_AchievementsMainTracker = GetComponent<AchievementsMainTracker>();

		// Time.timeScale is global and survives scene loads, so it is put back to 1 in case a
		// level changed it before returning here.
		Time.timeScale = 1f;

		// ReturnFromLevel is set to 1 when a level is picked, not when it ends, so the next load
		// of this scene lands on that level's panel. It is cleared below so that a later start
		// shows the title again.
		if(PlayerPrefs.GetInt("ReturnFromLevel") == 1)
		{
			Debug.Log ("A");
			lastMenu = "Level";
			mainMenu.gameObject.SetActive(false);
			m_MenuCamera.titleScreenActive = false;
			m_MenuCamera.fromTitle = false;
			m_MenuCamera.levelSelected = true;
			m_MenuCamera.enteredMap = true;
			// Same height value that the Campaign button sets when the map is entered from the
			// title.
			m_MenuCamera.currentHeightValue = 7f;

			selectedLevel = PlayerPrefs.GetString("LastLevel");
			SetLevelScreen(selectedLevel);
			levelMenu.gameObject.SetActive(true);
			m_MenuCamera.currentTarget.camEul = new Vector3(10f, 0f, 0f);
			// Each level has a fixed camera position over the map; a name that is not listed
			// leaves currentTarget.camPos unchanged.
			switch(selectedLevel)
			{
			case "Level1":
				m_MenuCamera.currentTarget.camPos = new Vector3(-260f, 45f, -350f);
				break;
			case "Level2":
				m_MenuCamera.currentTarget.camPos = new Vector3(-290f, 75f, -5f);
				break;
			case "Level3":
				m_MenuCamera.currentTarget.camPos = new Vector3(350f, 50f, 25f);
				break;
			case "Duel1":
				m_MenuCamera.currentTarget.camPos = new Vector3(-280f, 45f, -450f);
				break;
			case "Duel2":
				m_MenuCamera.currentTarget.camPos = new Vector3(-150f, 65f, -75f);
				break;
			case "Duel3":
				m_MenuCamera.currentTarget.camPos = new Vector3(250f, 40f, -40f);
				break;
			case "Tutorial":
				m_MenuCamera.currentTarget.camPos = new Vector3(-170f, 45f, -490f);
				break;
			}

			// LastLevel is emptied after use, while selectedLevel keeps the name for this session.
			PlayerPrefs.SetInt("ReturnFromLevel", 0);
			PlayerPrefs.SetString("LastLevel", string.Empty);

			showMenuAd = true;
		}
		else
		{
			// Normal start: the title screen, with the camera at the main target.
			lastMenu = "Main";
			mainMenu.gameObject.SetActive(true);
			m_MenuCamera.titleScreenActive = true;
			m_MenuCamera.fromTitle = true;
			m_MenuCamera.currentTarget.camPos = m_MenuCamera.mainTarget.camPos;
			m_MenuCamera.currentTarget.camEul = m_MenuCamera.mainTarget.camEul;
		}

		// Both buttons are hidden while a level loads, so they are shown again here.
		playLevelButton.gameObject.SetActive(true);
		continueButton.gameObject.SetActive(true);

		// SetDescriptions allocates the item tables that SetArmory, CheckTimer and the order code
		// index into, so it must run before any of them.
		SetDescriptions();
		// Sets every perk key back to its default and re-enables every perk tile. perksGold is 0
		// on a fresh load, so TotalGold does not change.
		ReturnPerks();
		// One-time key: any save without it gets a full ResetStats once, which wipes unlocks,
		// orders, gold, jade and achievements.
		if(PlayerPrefs.GetInt("ResetStats280915") == 0)
		{
			PlayerPrefs.SetInt("ResetStats280915", 1);
			ResetStats();
		}


		// Both audio levels default to 5 the first time only; after that the stored values are
		// kept.
		if(PlayerPrefs.GetInt("MusicFirstSet", 0) != 1)
		{
			PlayerPrefs.SetInt("SoundLevel", 5);
			PlayerPrefs.SetInt("MusicLevel", 5);
			PlayerPrefs.SetInt("MusicFirstSet", 1);
		}
		
		soundLevel = PlayerPrefs.GetInt("SoundLevel");
		musicLevel = PlayerPrefs.GetInt("MusicLevel");
		SetSound(soundLevel);
		SetMusic(musicLevel);
		
		// FirstSet records that item 0 of each category has been unlocked and equipped. The All
		// pass that follows dresses the model from the saved Count keys.
		if(PlayerPrefs.GetInt("FirstSet") != 1)
		{
			SetArmory("First", 0);
		}
		SetArmory("All", 0);
		
		// The menu pose starts with the bow on the back and the sword in its scabbard; the other
		// three flags keep their default of false.
		bowBack = true;
		swordScab = true;
		SetWeaponsVisibility();
		
		// Cached last, because Update reads it only while bowAnimatorHolder is active.
		bowAnimator = bowAnimatorHolder.GetComponent<Animator>();

		m_IAP.InitializeOpenIAB();
	}

	/// <summary>
	/// Returns the save to a new-game state: every unlock and order flag is cleared, item 0 of each
	/// category is unlocked and equipped, gold and jade go to 0, and all achievements are reset.
	/// The OrderTime keys are left as they are; with Ordered at 0, CheckTimer never reads them.
	/// </summary>
	void ResetStats()
	{
		for(int i=0;i<playerHeads.Length;i++)
		{
			PlayerPrefs.SetInt("Head"+i+"Unlocked", 0);
			PlayerPrefs.SetInt("Head"+i+"Ordered", 0);
		}	
		
		for(int i=0;i<playerMasks.Length;i++)
		{
			PlayerPrefs.SetInt("Mask"+i+"Unlocked", 0);
			PlayerPrefs.SetInt("Mask"+i+"Ordered", 0);
		}

		for(int i=0;i<playerArmors.Length;i++)
		{
			PlayerPrefs.SetInt("Armor"+i+"Unlocked", 0);
			PlayerPrefs.SetInt("Armor"+i+"Ordered", 0);
		}
		
		for(int i=0;i<playerBlades.Length;i++)
		{
			PlayerPrefs.SetInt("Blade"+i+"Unlocked", 0);
			PlayerPrefs.SetInt("Blade"+i+"Ordered", 0);
		}
		
		for(int i=0;i<playerHilts.Length;i++)
		{
			PlayerPrefs.SetInt("Hilt"+i+"Unlocked", 0);
			PlayerPrefs.SetInt("Hilt"+i+"Ordered", 0);
		}
		
		for(int i=0;i<playerBows.Length;i++)
		{
			PlayerPrefs.SetInt("Bow"+i+"Unlocked", 0);
			PlayerPrefs.SetInt("Bow"+i+"Ordered", 0);
		}
		
		for(int i=0;i<playerHorses.Length;i++)
		{
			PlayerPrefs.SetInt("Horse"+i+"Unlocked", 0);
			PlayerPrefs.SetInt("Horse"+i+"Ordered", 0);
		}

		// The Count keys hold the equipped index per category, and SetArmory with All below
		// indexes the model arrays with them.
		PlayerPrefs.SetInt("HeadCount", 0);
		PlayerPrefs.SetInt("MaskCount", 0);
		PlayerPrefs.SetInt("ArmorCount", 0);
		PlayerPrefs.SetInt("BladeCount", 0);
		PlayerPrefs.SetInt("HiltCount", 0);
		PlayerPrefs.SetInt("BowCount", 0);
		PlayerPrefs.SetInt("HorseCount", 0);
		
		PlayerPrefs.SetInt("Head0Unlocked", 1);
		PlayerPrefs.SetInt("Mask0Unlocked", 1);
		PlayerPrefs.SetInt("Armor0Unlocked", 1);
		PlayerPrefs.SetInt("Blade0Unlocked", 1);
		PlayerPrefs.SetInt("Hilt0Unlocked", 1);
		PlayerPrefs.SetInt("Bow0Unlocked", 1);
		PlayerPrefs.SetInt("Horse0Unlocked", 1);

		// Targets are zeroed so the next tab refresh previews item 0.
		headTarget = 0;
		maskTarget = 0;
		armorTarget = 0;
		bladeTarget = 0;
		hiltTarget = 0;
		bowTarget = 0;
		horseTarget = 0;

		SetArmory("All", 0);
		
		PlayerPrefs.SetFloat("TotalGold", (0));
		PlayerPrefs.SetFloat("TotalJade", (0));
		PlayerPrefs.SetFloat("FirstDeath", 0);
		currentGold.text = "0";
		currentJade.text = "0";

		m_AchievementsMainTracker.ResetAllAchievements();
		// The button is greyed and made untappable until Settings is reopened from the main menu.
		resetStatsButton.color = Color.grey;
		resetStatsButton.gameObject.GetComponent<BoxCollider>().enabled = false;

	}

	void LateUpdate () {
	}
	
	// Update is called once per frame
	bool popUpActive;
	/// <summary>
	/// Per-frame menu logic. The blocks are independent, except that taps are handled after this
	/// frame's button colliders have been armed.
	/// </summary>
	void Update () {

		// True once the title is gone and either the map has been entered or the main panel is
		// showing; the pop-up messages wait for this.
		bool onMainMenu = !m_MenuCamera.titleScreenActive && (m_MenuCamera.enteredMap || !m_MenuCamera.enteredMap && mainMenu.gameObject.activeSelf == true);
		popUpActive = onlineMessageMenu.gameObject.activeSelf;

		// DisplayMessage is a one-shot flag that is cleared at once. The three blocks below each
		// write the same title and text fields, so when more than one condition holds, the last
		// block's text is the one shown.
		if(PlayerPrefs.GetInt("DisplayMessage") == 1 && onMainMenu)
		{
			PlayerPrefs.SetInt("DisplayMessage", 0);
			messageMenu.gameObject.SetActive(true);

			if(PlayerPrefs.GetInt("DisplayMessageTutorial") == 1)
			{
				PlayerPrefs.SetInt("DisplayMessageTutorial", 0);
				PlayerPrefs.SetInt("FirstPlay", 1);
				messageTitle.text = "Welcome";
				messageText.text = "Before you enter a real " + "\n" +
									"battle, it would be wise" + "\n" +
									"to play through tutorial" + "\n" + 
					"level";
			}
			// Shown when the energy pop-up has already been used (DisplayMessageEnergy is 0) and
			// the perks pop-up is pending; DisplayedPerks records that it was shown.
			if(PlayerPrefs.GetInt("DisplayMessageEnergy") == 0 && PlayerPrefs.GetInt("DisplayMessagePerks") == 1)
			{
				PlayerPrefs.SetInt("DisplayedPerks", 1);
				PlayerPrefs.SetInt("DisplayMessagePerks", 0);
				messageTitle.text = "Advice";
				messageText.text = "Purchasing perks and " + "\n" +
					"upgrades before the battle" +"\n" +
					"will help you to survive" + "\n" +
								"longer on the battlefield";
			}
			// Once per save, guarded by GaveExtra10Energy, and only at 10 energy or less, energy
			// is set to exactly 10: a player at 3 ends with 10 and one at 10 stays at 10. The
			// label and the EnergyCount key are updated at the same time.
			if(m_Clock.energyCount <= 10 && PlayerPrefs.GetInt("DisplayMessageEnergy") == 1 && PlayerPrefs.GetInt("GaveExtra10Energy") == 0)
			{
				PlayerPrefs.SetInt("GaveExtra10Energy", 1);
				PlayerPrefs.SetInt("DisplayMessageEnergy", 0);
				messageTitle.text = "Reward for Loyalty";
				messageText.text = "As a reward for your " + "\n" +
					"loyalty, you have received" + "\n" +
						"10 FREE energy units" + "\n" +
						"Best of luck in your" + "\n" + "future battles!";
				int newVal = 10;
				m_Clock.energyCount = 10;
				currentEnergy.text = newVal.ToString("f0");
				PlayerPrefs.SetInt("EnergyCount", m_Clock.energyCount);
			}
		}
		
		
		// The comparison comes first so that the four SetActive calls only run on the frame where
		// fromTitle changes.
		if(mainGUI.gameObject.activeSelf != !m_MenuCamera.fromTitle)
		{
			mainGUI.gameObject.SetActive(!m_MenuCamera.fromTitle);
			displaysGUI.gameObject.SetActive(!m_MenuCamera.fromTitle);
			levelRainFormation.gameObject.SetActive(!m_MenuCamera.fromTitle);
			titleFormation.gameObject.SetActive(m_MenuCamera.fromTitle);
		}
		
		// Each label is rewritten only if its panel is visible and the player has at least 1
		// energy; with 0 energy the labels are left as they were.
		if(setPlayTexts)
		{
			Debug.Log(Time.time);
			if(m_Clock.energyCount >= 1)
			{
				
				if(selectedLevel == "Level1" || selectedLevel == "Level2"  || selectedLevel == "Level3"  )
				{
					if(perksMenu.gameObject.activeSelf)
					{
						perksMenuButtonText.text = "To Battle! ( -1      )";
						battleEnergyIcon.gameObject.SetActive(true);
					}
				}
			}
			
			if(m_Clock.energyCount >= 1)
			{
				if(selectedLevel == "Duel1" || selectedLevel == "Duel2"  || selectedLevel == "Duel3"  )
				{
					if(levelMenu.gameObject.activeSelf)
					{
						continueButtonText.text = "Duel (-1       )";
						duelEnergyIcon.gameObject.SetActive(true);
					}
				}
			}
			
			if(m_Clock.energyCount >= 1 && selectedLevel == "Tutorial")
			{
				if(levelMenu.gameObject.activeSelf)
				{
					continueButtonText.text = "Start";
					duelEnergyIcon.gameObject.SetActive(false);
				}
			}
			setPlayTexts = false;
		}


		// Pushed forward again on every frame while the Blade or Hilt tab is open; see bowTime.
		if(lastArmoryMenu == "Blade" || lastArmoryMenu == "Hilt")
		{
			bowTime = Time.time + 2.25f;
		}
		if(bowAnimatorHolder.gameObject.activeInHierarchy)
		{
			if(Time.time > bowTime)
			{
				// The bow charges while the samurai is in the take-bow-out or aim state and
				// bowTime has passed; in every other case it is sent back to idle.
				if(samuraiAnimator.GetCurrentAnimatorStateInfo(0).IsName("Archer_takeBow_out") || samuraiAnimator.GetCurrentAnimatorStateInfo(0).IsName("Archer_aim"))
				{
					for(int i=0;i<3;i++)
					{
						bowAnimator.SetBool("bowToIdle", false);
						bowAnimator.SetBool("bowCharge", true);
					}
				}
				else
				{
					for(int i=0;i<3;i++)
					{
						bowAnimator.SetBool("bowToIdle", true);
						bowAnimator.SetBool("bowCharge", false);
					}
				}
			}
			else
			{
				for(int i=0;i<3;i++)
				{
					bowAnimator.SetBool("bowToIdle", true);
					bowAnimator.SetBool("bowCharge", false);
				}
			}	
		}

		// The level continue button is armed only after 1.5 s in the scene, while no message is
		// showing, and at least 1 s after a message was closed, so the tap that closes a message
		// does not also press this button.
		if(Time.timeSinceLevelLoad > 1.5f && !messageMenu.gameObject.activeSelf && Time.time > messageCloseTime + 1f) {
			continueButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		}


		// The message continue button can be tapped only while the message is up and after the
		// first 1.5 s of the scene.
		if(Time.timeSinceLevelLoad > 1.5f && messageMenu.gameObject.activeSelf){
			messageContinueButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		else{
			messageContinueButton.gameObject.GetComponent<BoxCollider>().enabled = false;
		}

		// Map landmarks are only raycast after the map has been entered.
		GetTouch2D();
		if(m_MenuCamera.enteredMap) GetTouch3D();

		
		// Time.time == 0 covers the first frame. After that, CheckTimer runs from here at most
		// about once a second, in addition to the call after each tap.
		if(Time.time == 0 || Time.time > lastCheck + 1)
		{
			//This check is necessary if player ordered something the arrived earlier than Unity app restarted
			CheckTimer();
			lastCheck = Time.time;
		}
		
		// Applies the weapon flags once the delay set by an armory button has passed.
		if(!weaponVisibilitySet && Time.time > weaponVisibilityTime + weaponVisibilityDelay)
		{
			SetWeaponsVisibility();
		}
	}


	/// <summary>
	/// Handles a press on a 2D button, then refreshes the gold, jade and energy labels on every
	/// frame.
	/// </summary>
	void GetTouch2D()
	{

		if(Input.GetMouseButtonDown(0))
		{
			
			Ray ray;
			RaycastHit hit;
			ray = touchCamera.ScreenPointToRay(Input.mousePosition);
			// Layer 10 as a bit mask: 1 << 10 = 1024.
			int mask = 1 << 10; //Only triggered by "2DButton" layer
			
			// Both the layer and the 2DButton tag must match, and the button's GameObject name is
			// used as the action key.
			if(Physics.Raycast(ray, out hit, 100f, mask) && hit.transform.tag == "2DButton")
			{
				// DoAction runs first for every button, and the switch then reads lastMenu, which
				// DoAction may just have changed. For example, tapping Campaign on the main menu
				// leaves lastMenu at Main in DoAction, so DoActionMain runs next and sets it to
				// Map.
				DoAction(hit.transform.name);
				switch(lastMenu)
				{
				case "Main":
					DoActionMain(hit.transform.name);
					break;
				case "Armory":
					DoActionArmory(hit.transform.name);
					break;
				case "Stable":
					DoActionStable(hit.transform.name);
					break;
				case "Progress":
					// Achievement tiles are named Ach followed by 0 or 1 and open the
					// single-achievement view through their own AchievementTracker; any other name
					// goes to DoActionProgress.
					if(hit.transform.name.Length >=3)
					{
						if(hit.transform.name[0] + "" + hit.transform.name[1] + "" + hit.transform.name[2] == "Ach" &&
						   (hit.transform.name[3]+"" == "0" || hit.transform.name[3]+"" == "1"))
						{
							hit.transform.gameObject.GetComponent<AchievementTracker>().SetAchievementData();
							progressMenu.gameObject.SetActive(false);
							achievementSingleMenu.gameObject.SetActive(true);
						}
						else DoActionProgress(hit.transform.name, hit.transform);
					}
					break;
				case "Settings":
					DoActionSettings(hit.transform.name);
					break;
				case "Perks":
					DoActionPerks(hit.transform.name);
					break;

					
				}
			}
			// Runs on every press, whether or not it hit a button, so a pending order shown in a
			// tab updates immediately.
			CheckTimer();
		}

		// The labels are read back from PlayerPrefs and m_Clock on every frame, so a value written
		// anywhere else appears on the next frame.
		currentGold.text = PlayerPrefs.GetFloat("TotalGold", 0f).ToString("f0");
		currentJade.text = PlayerPrefs.GetFloat("TotalJade", 0f).ToString("f0");
		currentEnergy.text = m_Clock.energyCount.ToString();

		
	}

	/// <summary>
	/// Turns a press on a map landmark into a level choice. Presses are ignored while a level panel
	/// is already open.
	/// </summary>
	void GetTouch3D()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(m_MenuCamera.levelSelected) return;


			// Raycasts through Camera.main, the camera tagged MainCamera, up to 150 units.
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			Debug.DrawRay(ray.origin, ray.direction*10f, Color.yellow); 
			// Layer 8 as a bit mask: 1 << 8 = 256.
			int mask = 1 << 8; //Only triggered by "3DButton" layer
			
			if(Physics.Raycast(ray, out hit, 150f, mask) && hit.transform.tag == "3DButton")
			{
				Debug.Log (hit.transform.name);
				
				// Each case hides the menus, opens the level panel for that name and stores
				// LastLevel with ReturnFromLevel = 1, so Start comes back to this panel when the
				// scene is loaded again.
				switch(hit.transform.name)
				{
				case "Level1":
					DisableMenu();
					lastMenu = "Level";
					m_MenuCamera.levelSelected = true;
					levelMenu.gameObject.SetActive(true);
					selectedLevel = "Level1";
					PlayerPrefs.SetString("LastLevel", "Level1");
					PlayerPrefs.SetInt("ReturnFromLevel", 1);
					SetLevelScreen(selectedLevel);
					break;
				case "Level2":
					DisableMenu();
					lastMenu = "Level";
					m_MenuCamera.levelSelected = true;
					levelMenu.gameObject.SetActive(true);
					selectedLevel = "Level2";
					PlayerPrefs.SetString("LastLevel", "Level2");
					PlayerPrefs.SetInt("ReturnFromLevel", 1);
					SetLevelScreen(selectedLevel);
					break;
				case "Level3":
					DisableMenu();
					lastMenu = "Level";
					m_MenuCamera.levelSelected = true;
					levelMenu.gameObject.SetActive(true);
					selectedLevel = "Level3";
					PlayerPrefs.SetString("LastLevel", "Level3");
					PlayerPrefs.SetInt("ReturnFromLevel", 1);
					SetLevelScreen(selectedLevel);
					break;
				case "Duel1":
					DisableMenu();
					lastMenu = "Level";
					m_MenuCamera.levelSelected = true;
					levelMenu.gameObject.SetActive(true);
					selectedLevel = "Duel1";
					PlayerPrefs.SetString("LastLevel", "Duel1");
					PlayerPrefs.SetInt("ReturnFromLevel", 1);
					SetLevelScreen(selectedLevel);
					break;
				case "Duel2":
					DisableMenu();
					lastMenu = "Level";
					m_MenuCamera.levelSelected = true;
					levelMenu.gameObject.SetActive(true);
					selectedLevel = "Duel2";
					PlayerPrefs.SetString("LastLevel", "Duel2");
					PlayerPrefs.SetInt("ReturnFromLevel", 1);
					SetLevelScreen(selectedLevel);
					break;
				case "Duel3":
					DisableMenu();
					lastMenu = "Level";
					m_MenuCamera.levelSelected = true;
					levelMenu.gameObject.SetActive(true);
					selectedLevel = "Duel3";
					PlayerPrefs.SetString("LastLevel", "Duel3");
					PlayerPrefs.SetInt("ReturnFromLevel", 1);
					SetLevelScreen(selectedLevel);
					break;
				case "Tutorial":
					DisableMenu();
					lastMenu = "Level";
					m_MenuCamera.levelSelected = true;
					levelMenu.gameObject.SetActive(true);
					selectedLevel = "Tutorial";
					PlayerPrefs.SetString("LastLevel", "Tutorial");
					PlayerPrefs.SetInt("ReturnFromLevel", 1);
					SetLevelScreen(selectedLevel);
					break;

				}
			}
		}
	}
	/// <summary>
	/// Handles buttons that work from any menu: map navigation, level start, the three stores and
	/// their purchases, free rewards and the message pop-ups. Names it does not know fall through
	/// with no effect, leaving the per-menu handler in GetTouch2D to act on them.
	/// </summary>
	void DoAction (string buttonName) {
		
		switch(buttonName)
		{
		case "Campaign":
			// Sets the fixed entry view of the map. Clearing mouseTotalMovement and copying the
			// position into tempMapCamPos makes map panning start from this point.
			m_MenuCamera.enterMapTarget.camPos = new Vector3(-191.5f, 0f, -580f);
			m_MenuCamera.enterMapTarget.camEul = new Vector3(10f, 0f, 0f);
			m_MenuCamera.mouseTotalMovement = Vector3.zero;
			m_MenuCamera.tempMapCamPos = m_MenuCamera.enterMapTarget.camPos;
			m_MenuCamera.enteredMap = true;
			m_MenuCamera.currentHeightValue = 7f;
			DisableMenu();
			mapMenu.gameObject.SetActive(true);
			break;
		// Enters the map and goes straight to the tutorial panel, with the same steps and
		// PlayerPrefs writes as picking Tutorial on the map.
		case "TutorialMain":
			m_MenuCamera.enteredMap = true;
			DisableMenu();
			mapMenu.gameObject.SetActive(true);
			DisableMenu();
			lastMenu = "Level";
			m_MenuCamera.levelSelected = true;
			levelMenu.gameObject.SetActive(true);
			selectedLevel = "Tutorial";
			PlayerPrefs.SetString("LastLevel", "Tutorial");
			PlayerPrefs.SetInt("ReturnFromLevel", 1);
			SetLevelScreen(selectedLevel);
			break;
		case "MapBack":
			Debug.Log (buttonName);
			m_MenuCamera.levelSelected = false;
			m_MenuCamera.enteredMap = false;
			DisableMenu();
			lastMenu = "Main";
			mainMenu.gameObject.SetActive(true);
			break;
		// Goes back from a level panel to the map; the first time after returning from a level, it
		// also caches an ad.
		case "LevelBack":
			Debug.Log (buttonName);
			DisableMenu();
			lastMenu = "Map";
			if(showMenuAd)
			{
				showMenuAd = false;
				m_ChartboostHolder.CacheAd();
			}
			m_MenuCamera.levelSelected = false;
			mapMenu.gameObject.SetActive(true);
			break;
		// Levels whose name starts with L go through the perks screen. For the others, the first
		// character of continueButtonText, as set by SetLevelScreen, picks the action. Example:
		// Duel2 with 3 energy shows the Duel label, so 'D' applies; with 0 energy it shows the
		// Refill label and the energy store opens.
		case "LevelContinueButton":
			if(selectedLevel[0] + "" == "L")
			{
				Debug.Log (buttonName);
				DisableMenu();
				lastMenu = "Perks";
				perksTitle.text = "BATTLE SUPPORT";
				perksDescription.text = "Purchase perks to give you" + "\n" + "an edge in the battle";
				perksPrice.text = string.Empty;
				buyPerkButton.gameObject.SetActive(false);
				// The button label depends on energy: with at least 1 it starts the battle,
				// otherwise DoActionPerks reads the Refill Energy label as a request for the
				// energy store.
				if(m_Clock.energyCount >= 1)
				{
					
					perksMenuButtonText.text = "To Battle! ( -1      )";
					battleEnergyIcon.gameObject.SetActive(true);
				}
				else 
				{
					perksMenuButtonText.text = "Refill Energy";
					battleEnergyIcon.gameObject.SetActive(false);
				}
				perksMenu.gameObject.SetActive(true);
			}
			else if(continueButtonText.text[0] + "" == "D")
			{
				currentEnergy.text = m_Clock.energyCount.ToString();
				continueButton.gameObject.SetActive(false);
				// After returning from a level, the first press only caches an ad and hides the
				// button for 0.5 s; a second press then spends the energy and loads the duel.
				if(showMenuAd)
				{
					showMenuAd = false;
					m_ChartboostHolder.CacheAd();
					Invoke("ResetContinueButton", 0.5f);
				}
				else
				{
					// Energy is spent and saved before LoadLevel leaves this scene.
					m_Clock.energyCount -= 1;
					PlayerPrefs.SetInt("EnergyCount", m_Clock.energyCount);
					Application.LoadLevel(selectedLevel);
				}
			}
			else if(continueButtonText.text[0] + "" == "S")
			{
				currentEnergy.text = m_Clock.energyCount.ToString();
				continueButton.gameObject.SetActive(false);
				if(showMenuAd)
				{
					showMenuAd = false;
					m_ChartboostHolder.CacheAd();
					Invoke("ResetContinueButton", 0.5f);
				}
				else
				{
					m_Clock.energyCount -= 1;
					Application.LoadLevel(selectedLevel);
				}
			}
			else
			{
				Debug.Log (buttonName);
				DisableMenu();
				energyPurchaseMenu.gameObject.SetActive(true);
				goldPurchaseMenu.gameObject.SetActive(false);
				jadePurchaseMenu.gameObject.SetActive(false);
			}
			break;

		
		// Opens the energy store. The free-energy button is enabled only while online and at least
		// 3600 after lastFreeEnergyTime: with lastFreeEnergyTime at 0 and timeStamp at 5000 it is
		// enabled, and with lastFreeEnergyTime at 2000 it stays greyed until 5600.
		case "DisplayEnergy":
			Debug.Log (buttonName);
			DisableMenu();
			energyPurchaseMenu.gameObject.SetActive(true);
			goldPurchaseMenu.gameObject.SetActive(false);
			jadePurchaseMenu.gameObject.SetActive(false);
			if(m_Clock.timeStamp >= lastFreeEnergyTime + 3600f && m_Clock.isOnline)
			{
				freeEnergyButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
				freeEnergyButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			else if(m_Clock.timeStamp < lastFreeEnergyTime + 3600f || !m_Clock.isOnline)
			{
				freeEnergyButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
				freeEnergyButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			break;


		case "DisplayJade":
			Debug.Log (buttonName);
			DisableMenu();
			jadePurchaseMenu.gameObject.SetActive(true);
			energyPurchaseMenu.gameObject.SetActive(false);
			goldPurchaseMenu.gameObject.SetActive(false);
			break;
			
		case "DisplayGold":
			Debug.Log (buttonName);
			DisableMenu();
			goldPurchaseMenu.gameObject.SetActive(true);
			jadePurchaseMenu.gameObject.SetActive(false);
			energyPurchaseMenu.gameObject.SetActive(false);

			freeGoldButton.gameObject.SetActive(true);
			
			if(m_Clock.timeStamp >= lastFreeGoldTime + 3600f && m_Clock.isOnline)
			{
				freeGoldButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
				freeGoldButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			else if(m_Clock.timeStamp < lastFreeGoldTime + 3600f || !m_Clock.isOnline)
			{
				freeGoldButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
				freeGoldButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			freeGoldAd.gameObject.SetActive(false);
			freeGoldInvite.gameObject.SetActive(false);
			break;

		case "PurchaseBackEnergy":
			Debug.Log (buttonName);
			ReturnToMenu("energy", lastMenu);
			break;
		// Energy packs: 1 jade buys 1 energy, 2 jade buy 3 and 3 jade buy 5, and nothing happens
		// when jade is short. The label shows the stored EnergyCount plus the pack, while the
		// saved value comes from m_Clock.energyCount plus the pack.
		case "PurchaseEnergy1":

			if(PlayerPrefs.GetFloat("TotalJade") >= 1)
			{
				int newValue = PlayerPrefs.GetInt("EnergyCount");
				newValue += 1;
				m_Clock.energyCount += 1;
				currentEnergy.text = newValue.ToString("f0");
				PlayerPrefs.SetInt("EnergyCount", m_Clock.energyCount);
				
				float newVal = PlayerPrefs.GetFloat("TotalJade") - 1;
				PlayerPrefs.SetFloat("TotalJade", newVal);
				currentJade.text = newVal.ToString("f0");
			}
			break;
		case "PurchaseEnergy2":

			if(PlayerPrefs.GetFloat("TotalJade") >= 2)
			{
				int newValue = PlayerPrefs.GetInt("EnergyCount");
				newValue += 3;
				m_Clock.energyCount += 3;
				currentEnergy.text = newValue.ToString("f0");
				PlayerPrefs.SetInt("EnergyCount", m_Clock.energyCount);
				
				float newVal = PlayerPrefs.GetFloat("TotalJade") - 2;
				PlayerPrefs.SetFloat("TotalJade", newVal);
				currentJade.text = newVal.ToString("f0");
			}
			break;

		case "PurchaseEnergy3":

			if(PlayerPrefs.GetFloat("TotalJade") >= 3)
			{
				int newValue = PlayerPrefs.GetInt("EnergyCount");
				newValue += 5;
				m_Clock.energyCount += 5;
				currentEnergy.text = newValue.ToString("f0");
				PlayerPrefs.SetInt("EnergyCount", m_Clock.energyCount);
				
				float newVal = PlayerPrefs.GetFloat("TotalJade") - 3;
				PlayerPrefs.SetFloat("TotalJade", newVal);
				currentJade.text = newVal.ToString("f0");
			}
			break;
		// Offered only below 12 energy. The store closes, and the free-energy cooldown starts, as
		// soon as the video is requested.
		case "FreeEnergyButton":

			if(m_Clock.energyCount < 12)
			{
				m_UnityAdsHolder.ShowRewardVideo("energy");
				ReturnToMenu("energy", lastMenu);
				lastFreeEnergyTime = m_Clock.timeStamp;
			}
			break;
		case "PurchaseBackJade":
			Debug.Log (buttonName);
			ReturnToMenu("jade", lastMenu);
			break;
		// Disabling the collider and fading the tile stops repeat taps on this pack, and
		// lastPurchase names the product just requested.
		case "PurchaseJade1":

			jade5Sprite.gameObject.GetComponent<BoxCollider>().enabled = false;
			jade5Sprite.color = new Color(1f, 1f, 1f, 0.75f);
			m_IAP.socialStatus.text += "  a";
			m_IAP.PurchaseProduct("jade5");
			m_IAP.lastPurchase = "jade5";
			break;
		case "PurchaseJade2":

			jade15Sprite.gameObject.GetComponent<BoxCollider>().enabled = false;
			jade15Sprite.color = new Color(1f, 1f, 1f, 0.75f);
			m_IAP.socialStatus.text += "  b";
			m_IAP.PurchaseProduct("jade15");
			m_IAP.lastPurchase = "jade15";
			break;
		case "PurchaseJade3":

			jade50Sprite.gameObject.GetComponent<BoxCollider>().enabled = false;
			jade50Sprite.color = new Color(1f, 1f, 1f, 0.75f);
			m_IAP.socialStatus.text += "  c";
			m_IAP.PurchaseProduct("jade50");
			m_IAP.lastPurchase = "jade50";
			break;
			
		case "PurchaseBackGold":
			Debug.Log (buttonName);
			ReturnToMenu("gold",lastMenu);
			break;
		// Gold packs: 1 jade buys 100 gold, 3 jade buy 1000 and 5 jade buy 10000, each only if the
		// player has enough jade.
		case "PurchaseGold1":

			
			if(PlayerPrefs.GetFloat("TotalJade") >= 1)
			{
				float newValue = PlayerPrefs.GetFloat("TotalGold");
				newValue += 100;
				currentGold.text = newValue.ToString("f0");
				PlayerPrefs.SetFloat("TotalGold", newValue);

				float newVal = PlayerPrefs.GetFloat("TotalJade") - 1;
				PlayerPrefs.SetFloat("TotalJade", newVal);
				currentJade.text = newVal.ToString("f0");
			}
			break;
		case "PurchaseGold2":

			
			if(PlayerPrefs.GetFloat("TotalJade") >= 3)
			{
				float newValue = PlayerPrefs.GetFloat("TotalGold");
				newValue += 1000;
				currentGold.text = newValue.ToString("f0");
				PlayerPrefs.SetFloat("TotalGold", newValue);
				
				float newVal = PlayerPrefs.GetFloat("TotalJade") - 3;
				PlayerPrefs.SetFloat("TotalJade", newVal);
				currentJade.text = newVal.ToString("f0");
			}
			break;
		case "PurchaseGold3":

			
			if(PlayerPrefs.GetFloat("TotalJade") >= 5)
			{
				float newValue = PlayerPrefs.GetFloat("TotalGold");
				newValue += 10000;
				currentGold.text = newValue.ToString("f0");
				PlayerPrefs.SetFloat("TotalGold", newValue);
				
				float newVal = PlayerPrefs.GetFloat("TotalJade") - 5;
				PlayerPrefs.SetFloat("TotalJade", newVal);
				currentJade.text = newVal.ToString("f0");
			}
			break;
		// Replaces the single free-gold button with its two options, the ad and the invite.
		case "FreeGoldButton":
			freeGoldButton.gameObject.SetActive(false);
			freeGoldAd.gameObject.SetActive(true);
			freeGoldInvite.gameObject.SetActive(true);
			break;
		// Both free-gold options close the store and start the free-gold cooldown by recording
		// timeStamp before the outside call.
		case "FreeGoldButtonInvite":
			ReturnToMenu("gold", lastMenu);
			lastFreeGoldTime = m_Clock.timeStamp;
			m_FBMain.InviteFriends();
			break;
		case "FreeGoldButtonAd":
			ReturnToMenu("gold", lastMenu);
			lastFreeGoldTime = m_Clock.timeStamp;
			
			m_UnityAdsHolder.ShowRewardVideo("gold");

			break;
		case "PaperTw":
			Debug.Log (buttonName);
			break;
		case "PaperIn":
			Debug.Log (buttonName);
			break;
		case "PaperFB":
			Debug.Log (buttonName);
			break;
		// Recording the close time keeps the level continue button unarmed for one more second;
		// see Update.
		case "MessageContinueButton":
			Debug.Log(buttonName);
			messageCloseTime = Time.time;
			messageMenu.gameObject.SetActive(false);
			break;
		// Closes the offline pop-up without buying anything and reopens the menu it came from 0.25
		// s later through Invoke; a null lastOnlineMessageMenu reopens nothing.
		case "OnlineBack":
			onlineMessageMenu.gameObject.SetActive(false);
			if(lastOnlineMessageMenu == "Armory")
			{
				Invoke("SetArmoryActive", 0.25f);
			}
			else if(lastOnlineMessageMenu == "Stable")
			{
				Invoke("SetStableActive", 0.25f);
			}
			break;
		// The instant purchase offered by the offline pop-up: the item costs its gold price plus
		// its jade skip price and is unlocked at once. Gold must be strictly above the price, so
		// 1000 gold does not buy a 1000-gold item, while jade only needs to be equal.
		// onlineMessageItemCount, set by DisplayOnlineMessage, names the item.
		case "OnlineGetButton":
			onlineMessageMenu.gameObject.SetActive(false);
			switch(onlineMessageItem)
			{
			case "Head":
				if(PlayerPrefs.GetFloat("TotalGold") > headPrices[onlineMessageItemCount] && PlayerPrefs.GetFloat("TotalJade") >= headSkipPrices[onlineMessageItemCount])
				{
					float newValueGold = PlayerPrefs.GetFloat("TotalGold");
					float newValueJade = PlayerPrefs.GetFloat("TotalJade");
					
					newValueGold -= headPrices[onlineMessageItemCount];
					newValueJade -= headSkipPrices[onlineMessageItemCount];
					
					PlayerPrefs.SetFloat("TotalGold", newValueGold);
					PlayerPrefs.SetFloat("TotalJade", newValueJade);
					
					PlayerPrefs.SetInt("Head" + onlineMessageItemCount + "Unlocked", 1);
					
					// The Count write after the refresh equips the bought index, whichever item
					// the refresh itself showed.
					SetArmory("Head", 0);
					PlayerPrefs.SetInt("HeadCount", onlineMessageItemCount);
					Invoke ("SetArmoryActive", 0.25f);
				}
				break;
			case "Mask":
				if(PlayerPrefs.GetFloat("TotalGold") > maskPrices[onlineMessageItemCount] && PlayerPrefs.GetFloat("TotalJade") >= maskSkipPrices[onlineMessageItemCount])
				{
					float newValueGold = PlayerPrefs.GetFloat("TotalGold");
					float newValueJade = PlayerPrefs.GetFloat("TotalJade");
					
					
					newValueGold -= maskPrices[onlineMessageItemCount];
					newValueJade -= maskSkipPrices[onlineMessageItemCount];
					
					PlayerPrefs.SetFloat("TotalGold", newValueGold);
					PlayerPrefs.SetFloat("TotalJade", newValueJade);
					
					PlayerPrefs.SetInt("Mask" + onlineMessageItemCount + "Unlocked", 1);
					
					SetArmory("Mask", 0);
					PlayerPrefs.SetInt("MaskCount", onlineMessageItemCount);
					
					Invoke ("SetArmoryActive", 0.25f);
				}
				break;
			case "Armor":
				if(PlayerPrefs.GetFloat("TotalGold") > armorPrices[onlineMessageItemCount] && PlayerPrefs.GetFloat("TotalJade") >= armorSkipPrices[onlineMessageItemCount])
				{
					float newValueGold = PlayerPrefs.GetFloat("TotalGold");
					float newValueJade = PlayerPrefs.GetFloat("TotalJade");
					
					
					newValueGold -= armorPrices[onlineMessageItemCount];
					newValueJade -= armorSkipPrices[onlineMessageItemCount];
					
					PlayerPrefs.SetFloat("TotalGold", newValueGold);
					PlayerPrefs.SetFloat("TotalJade", newValueJade);
					
					PlayerPrefs.SetInt("Armor" + onlineMessageItemCount + "Unlocked", 1);
					
					SetArmory("Armor", 0);
					PlayerPrefs.SetInt("ArmorCount", onlineMessageItemCount);
					
					Invoke ("SetArmoryActive", 0.25f);
				}
				break;
			case "Blade":
				if(PlayerPrefs.GetFloat("TotalGold") > bladePrices[onlineMessageItemCount] && PlayerPrefs.GetFloat("TotalJade") >= bladeSkipPrices[onlineMessageItemCount])
				{
					float newValueGold = PlayerPrefs.GetFloat("TotalGold");
					float newValueJade = PlayerPrefs.GetFloat("TotalJade");
					
					
					newValueGold -= bladePrices[onlineMessageItemCount];
					newValueJade -= bladeSkipPrices[onlineMessageItemCount];
					
					PlayerPrefs.SetFloat("TotalGold", newValueGold);
					PlayerPrefs.SetFloat("TotalJade", newValueJade);
					
					PlayerPrefs.SetInt("Blade" + onlineMessageItemCount + "Unlocked", 1);
					
					SetArmory("Blade", 0);
					PlayerPrefs.SetInt("BladeCount", onlineMessageItemCount);
					
					Invoke ("SetArmoryActive", 0.25f);
				}
				break;
				
			case "Hilt":
				if(PlayerPrefs.GetFloat("TotalGold") > hiltPrices[onlineMessageItemCount] && PlayerPrefs.GetFloat("TotalJade") >= hiltSkipPrices[onlineMessageItemCount])
				{
					float newValueGold = PlayerPrefs.GetFloat("TotalGold");
					float newValueJade = PlayerPrefs.GetFloat("TotalJade");
					
					
					newValueGold -= hiltPrices[onlineMessageItemCount];
					newValueJade -= hiltSkipPrices[onlineMessageItemCount];
					
					PlayerPrefs.SetFloat("TotalGold", newValueGold);
					PlayerPrefs.SetFloat("TotalJade", newValueJade);
					
					PlayerPrefs.SetInt("Hilt" + onlineMessageItemCount + "Unlocked", 1);
					
					SetArmory("Hilt", 0);
					PlayerPrefs.SetInt("HiltCount", onlineMessageItemCount);
					
					Invoke ("SetArmoryActive", 0.25f);
				}
				break;
				
			case "Bow":
				if(PlayerPrefs.GetFloat("TotalGold") > bowPrices[onlineMessageItemCount] && PlayerPrefs.GetFloat("TotalJade") >= bowSkipPrices[onlineMessageItemCount])
				{
					float newValueGold = PlayerPrefs.GetFloat("TotalGold");
					float newValueJade = PlayerPrefs.GetFloat("TotalJade");
					
					
					newValueGold -= bowPrices[onlineMessageItemCount];
					newValueJade -= bowSkipPrices[onlineMessageItemCount];
					
					PlayerPrefs.SetFloat("TotalGold", newValueGold);
					PlayerPrefs.SetFloat("TotalJade", newValueJade);
					
					PlayerPrefs.SetInt("Bow" + onlineMessageItemCount + "Unlocked", 1);
					
					SetArmory("Bow", 0);
					PlayerPrefs.SetInt("BowCount", onlineMessageItemCount);
					
					Invoke ("SetArmoryActive", 0.25f);
				}
				break;
				
			case "Horse":
				if(PlayerPrefs.GetFloat("TotalGold") > horsePrices[onlineMessageItemCount] && PlayerPrefs.GetFloat("TotalJade") >= horseSkipPrices[onlineMessageItemCount])
				{
					float newValueGold = PlayerPrefs.GetFloat("TotalGold");
					float newValueJade = PlayerPrefs.GetFloat("TotalJade");
					
					
					newValueGold -= horsePrices[onlineMessageItemCount];
					newValueJade -= horseSkipPrices[onlineMessageItemCount];
					
					PlayerPrefs.SetFloat("TotalGold", newValueGold);
					PlayerPrefs.SetFloat("TotalJade", newValueJade);
					
					PlayerPrefs.SetInt("Horse" + onlineMessageItemCount + "Unlocked", 1);
					
					SetArmory("Horse", 0);
					PlayerPrefs.SetInt("HorseCount", onlineMessageItemCount);
					
					// Horses go back to the stable rather than the armory.
					Invoke ("SetStableActive", 0.25f);
				}
				break;
			}
			// Short of gold or jade nothing is bought, and the popup's menu opens again as on
			// OnlineBack.
			if(!IsInvoking("SetArmoryActive") && !IsInvoking("SetStableActive"))
			{
				Invoke(lastOnlineMessageMenu == "Stable" ? "SetStableActive" : "SetArmoryActive", 0.25f);
			}
			break;
		}
		
	}
	
	/// <summary>
	/// Main-menu buttons. This runs only while lastMenu is Main, after DoAction has already run for
	/// the same name.
	/// </summary>
	void DoActionMain(string buttonName)
	{
		switch(buttonName)
		{
		case "Campaign":
			Debug.Log (buttonName);
			lastMenu = "Map";
			break;
		case "TutorialMain":
			Debug.Log (buttonName);
			lastMenu = "Level";
			break;
		case "Armory":
			Debug.Log (buttonName);
			DisableMenu();
			armoryMenu.gameObject.SetActive(true);
			lastMenu = "Armory";
			// The armory always opens on the Head tab.
			lastArmoryMenu = "Head";
			SetIconsWhite();
			headIcon.color = Color.grey;
			SetArmory("Head",0);
			break;
		case "Stable":
			Debug.Log (buttonName);
			DisableMenu();
			stableMenu.gameObject.SetActive(true);
			lastMenu = "Stable";
			// Dresses the model from the saved items first, then shows the equipped horse.
			SetArmory("All",0);
			SetArmory("Horse", 0);
			break;
		case "Progress":
			Debug.Log (buttonName);
			// The progress screen always reopens on page 0, with the marker on the first radio
			// button.
			progTarget = 0;
			radioButtonCurrentProgress.localPosition = radioButtonsProgress[0].localPosition + new Vector3(0f,0f,-1f);
			DisableMenu();
			progressMenu.gameObject.SetActive(true);
			progScreens[0].gameObject.SetActive(true);
			SetProgress(0);
			lastMenu = "Progress";
			m_GP.TryLogin(false);
			
			break;
			
		case "Settings":
			Debug.Log (buttonName);
			DisableMenu();
			// Re-arms the reset button that ResetStats disabled.
			resetStatsButton.color = Color.white;
			resetStatsButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			settingsMenu.gameObject.SetActive(true);
			lastMenu = "Settings";
			break;
		}
	}
	
	/// <summary>
	/// Armory tab, navigation and order buttons. Each tab button first runs SetArmory with All, so
	/// any preview from the previous tab is replaced by the equipped items, then shows its own
	/// category and sets the samurai's pose.
	/// </summary>
	void DoActionArmory(string buttonName)
	{
		switch(buttonName)
		{
		case "ArmoryHead":
			SetIconsWhite();
			headIcon.color = Color.grey;
			samuraiAnimator.SetTrigger("doSwitch");
			
			lastArmoryMenu = "Head";
			SetArmory("All",0);
			SetArmory("Head",0);
			
			samuraiAnimator.SetTrigger("doSwitch");
			samuraiAnimator.SetBool("toIdle", true);
			samuraiAnimator.SetBool("toSword", false);
			samuraiAnimator.SetBool("toBow", false);
			// The weapon mounts change 0.7 s after the tap; see weaponVisibilityTime.
			weaponVisibilitySet = false;
			weaponVisibilityTime = Time.time;
			weaponVisibilityDelay = 0.7f;
			
			arrowHand = false;
			bowBack = true;
			bowHand = false;
			swordScab = true;
			swordHand = false;
			
			break;
		case "ArmoryMask":
			SetIconsWhite();
			maskIcon.color = Color.grey;
			samuraiAnimator.SetTrigger("doSwitch");
			
			lastArmoryMenu = "Mask";
			SetArmory("All",0);
			SetArmory("Mask",0);
			
			samuraiAnimator.SetTrigger("doSwitch");
			samuraiAnimator.SetBool("toIdle", true);
			samuraiAnimator.SetBool("toSword", false);
			samuraiAnimator.SetBool("toBow", false);
			weaponVisibilitySet = false;
			weaponVisibilityTime = Time.time;
			weaponVisibilityDelay = 0.7f;
			
			arrowHand = false;
			bowBack = true;
			bowHand = false;
			swordScab = true;
			swordHand = false;
			
			break;
		case "ArmoryArmor":
			SetIconsWhite();
			armorIcon.color = Color.grey;
			samuraiAnimator.SetTrigger("doSwitch");
			
			lastArmoryMenu = "Armor";
			SetArmory("All",0);
			SetArmory("Armor",0);
			
			samuraiAnimator.SetTrigger("doSwitch");
			samuraiAnimator.SetBool("toIdle", true);
			samuraiAnimator.SetBool("toSword", false);
			samuraiAnimator.SetBool("toBow", false);
			weaponVisibilitySet = false;
			weaponVisibilityTime = Time.time;
			weaponVisibilityDelay = 0.7f;
			
			arrowHand = false;
			bowBack = true;
			bowHand = false;
			swordScab = true;
			swordHand = false;
			
			break;
		case "ArmoryBlade":
			SetIconsWhite();
			bladeIcon.color = Color.grey;
			
			lastArmoryMenu = "Blade";
			SetArmory("All",0);
			SetArmory("Blade",0);
			
			samuraiAnimator.SetTrigger("doSwitch");
			samuraiAnimator.SetBool("toIdle", false);
			samuraiAnimator.SetBool("toSword", true);
			samuraiAnimator.SetBool("toBow", false);
			weaponVisibilitySet = false;
			weaponVisibilityTime = Time.time;
			// The delay is chosen from bowHand before bowHand is overwritten below: coming from
			// the Bow tab, with the bow in hand, it is 1.2 s, otherwise 0.7 s. Swapping these two
			// steps would always give 0.7 s.
			if(bowHand) weaponVisibilityDelay = 1.2f;
			else weaponVisibilityDelay = 0.7f;
			
			arrowHand = false;
			bowBack = true;
			bowHand = false;
			swordScab = false;
			swordHand = true;
			
			
			
			break;
		case "ArmoryHilt":
			SetIconsWhite();
			hiltIcon.color = Color.grey;
			samuraiAnimator.SetTrigger("doSwitch");
			
			lastArmoryMenu = "Hilt";
			SetArmory("All",0);
			SetArmory("Hilt",0);
			
			samuraiAnimator.SetBool("toIdle", false);
			samuraiAnimator.SetBool("toSword", true);
			samuraiAnimator.SetBool("toBow", false);
			weaponVisibilitySet = false;
			weaponVisibilityTime = Time.time;
			// Same rule as the Blade tab: 1.2 s when the bow was in hand, 0.7 s otherwise, read
			// before the flags change.
			if(bowHand) weaponVisibilityDelay = 1.2f;
			else weaponVisibilityDelay = 0.7f;
			
			arrowHand = false;
			bowBack = true;
			bowHand = false;
			swordScab = false;
			swordHand = true;
			
			
			
			break;
		case "ArmoryBow":
			SetIconsWhite();
			bowIcon.color = Color.grey;
			samuraiAnimator.SetTrigger("doSwitch");
			
			lastArmoryMenu = "Bow";
			SetArmory("All",0);
			SetArmory("Bow",0);
			
			samuraiAnimator.SetBool("toIdle", false);
			samuraiAnimator.SetBool("toSword", false);
			samuraiAnimator.SetBool("toBow", true);
			weaponVisibilitySet = false;
			weaponVisibilityTime = Time.time;
			// The mirror of the sword rule: 1.2 s when the sword was in hand, 0.7 s otherwise.
			if(swordHand) weaponVisibilityDelay = 1.2f;
			else weaponVisibilityDelay = 0.7f;
			
			arrowHand = true;
			bowBack = false;
			bowHand = true;
			swordScab = true;
			swordHand = false;

			break;
		// Steps the preview one item left or right, with wrap-around.
		case "ArmoryButtonLeft":
			SetArmory(lastArmoryMenu,-1);
			break;
		case "ArmoryButtonRight":
			SetArmory(lastArmoryMenu,1);
			break;
			
		// Radio buttons pick an index directly in the current tab. A tab with no case for this
		// button keeps its target, and SetArmory then redraws it.
		case "RadioArmory01":
			switch(lastArmoryMenu)
			{
			case "Head":
				headTarget = 0;
				break;
			case "Mask":
				maskTarget = 0;
				break;
			case "Armor":
				armorTarget = 0;
				break;
			case "Blade":
				bladeTarget = 0;
				break;
			case "Hilt":
				hiltTarget = 0;
				break;
			case "Bow":
				bowTarget = 0;
				break;
			}
			
			SetArmory(lastArmoryMenu,0);
			break;
		case "RadioArmory02":
			switch(lastArmoryMenu)
			{
			case "Head":
				headTarget = 1;
				break;
			case "Mask":
				maskTarget = 1;
				break;
			case "Armor":
				armorTarget = 1;
				break;
			case "Blade":
				bladeTarget = 1;
				break;
			case "Hilt":
				hiltTarget = 1;
				break;
			case "Bow":
				bowTarget = 1;
				break;
			}
			
			SetArmory(lastArmoryMenu,0);
			break;
		case "RadioArmory03":
			switch(lastArmoryMenu)
			{
			case "Head":
				headTarget = 2;
				break;
			case "Armor":
				armorTarget = 2;
				break;
			case "Blade":
				bladeTarget = 2;
				break;
			case "Hilt":
				hiltTarget = 2;
				break;
			case "Bow":
				bowTarget = 2;
				break;
			}
			
			SetArmory(lastArmoryMenu,0);
			break;
			
		case "RadioArmory04":
			switch(lastArmoryMenu)
			{
			case "Head":
				headTarget = 3;
				break;
			case "Blade":
				bladeTarget = 3;
				break;
			case "Hilt":
				hiltTarget = 3;
				break;
			}
			
			SetArmory(lastArmoryMenu,0);
			break;
		case "RadioArmory05":
			switch(lastArmoryMenu)
			{
			case "Head":
				headTarget = 4;
				break;
			case "Blade":
				bladeTarget = 4;
				break;
			case "Hilt":
				hiltTarget = 4;
				break;
			}
			
			SetArmory(lastArmoryMenu,0);
			break;
		case "RadioArmory06":
			switch(lastArmoryMenu)
			{
			case "Head":
				headTarget = 5;
				break;
			case "Blade":
				bladeTarget = 5;
				break;
			case "Hilt":
				hiltTarget = 5;
				break;
			}
			
			SetArmory(lastArmoryMenu,0);
			break;
			
		// Orders the previewed item, skips its wait, or does nothing, depending on its Ordered and
		// Unlocked keys.
		case "ArmoryOrderButton":
			ArmoryOrder(lastArmoryMenu);
			break;
		// Back to the main menu: the model is dressed from the equipped items and returns to the
		// idle pose, with the sword and bow stowed.
		case "ArmoryBack":
			samuraiAnimator.SetTrigger("doSwitch");
			Debug.Log (buttonName);
			SetArmory("All",0);
			armoryMenu.gameObject.SetActive(false);
			lastMenu = "Main";
			mainMenu.gameObject.SetActive(true);
			
			samuraiAnimator.SetTrigger("doSwitch");
			samuraiAnimator.SetBool("toIdle", true);
			samuraiAnimator.SetBool("toSword", false);
			samuraiAnimator.SetBool("toBow", false);
			weaponVisibilitySet = false;
			weaponVisibilityTime = Time.time;
			weaponVisibilityDelay = 0.7f;
			
			arrowHand = false;
			bowBack = true;
			bowHand = false;
			swordScab = true;
			swordHand = false;
			
			break;
		}
	}
	/// <summary>
	/// Stable buttons, all of which act on horseTarget and the Horse category.
	/// </summary>
	void DoActionStable(string buttonName)
	{
		switch(buttonName)
		{
		case "StableBack":
			Debug.Log (buttonName);
			// Replaces any horse preview with the equipped horse before leaving.
			SetArmory("All", 0);
			stableMenu.gameObject.SetActive(false);
			lastMenu = "Main";
			mainMenu.gameObject.SetActive(true);			
			break;
			
		case "RadioStable01":
			horseTarget = 0;
			SetArmory("Horse", 0);
			break;
		case "RadioStable02":
			horseTarget = 1;
			SetArmory("Horse", 0);
			break;
		case "RadioStable03":
			horseTarget = 2;
			SetArmory("Horse", 0);
			break;
		case "RadioStable04":
			horseTarget = 3;
			SetArmory("Horse", 0);
			break;
		case "RadioStable05":
			horseTarget = 4;
			SetArmory("Horse", 0);
			break;
		case "RadioStable06":
			horseTarget = 5;
			SetArmory("Horse", 0);
			break;
			
		case "StableButtonLeft":
			SetArmory("Horse",-1);
			break;
		case "StableButtonRight":
			SetArmory("Horse",1);
			break;


		case "StableOrderButton":
			Debug.Log ("ORDER");
			StableOrder();
			break;
		}
	}
	
	/// <summary>
	/// Progress pages, the single-achievement view and social sharing.
	/// </summary>
	void DoActionProgress(string buttonName, Transform buttonTransform)
	{
		switch(buttonName)
		{
		case "ProgressButtonLeft":
			SetProgress(-1);
			break;
		case "ProgressButtonRight":
			SetProgress(1);
			break;
		case "ProgressRadio01":
			progTarget = 0;
			SetProgress(0);
			break;
		case "ProgressRadio02":
			progTarget = 1;
			SetProgress(0);
			break;
		case "ProgressRadio03":
			progTarget = 2;
			SetProgress(0);
			break;
		case "ProgressRadio04":
			progTarget = 3;
			SetProgress(0);
			break;
		case "ProgressRadio05":
			progTarget = 4;
			SetProgress(0);
			break;
		case "ProgressBack":
			Debug.Log (buttonName);
			progressMenu.gameObject.SetActive(false);
			lastMenu = "Main";
			mainMenu.gameObject.SetActive(true);
			break;
		case "AchievementBack":
			Debug.Log (buttonName);
			achievementSingleMenu.gameObject.SetActive(false);
			lastMenu = "Progress";
			progressMenu.gameObject.SetActive(true);
			// Going back from one achievement returns to page 2, the page on which SetProgress
			// refreshes the achievement list.
			progTarget = 2;
			SetProgress(0);
			break;
		case "ProgressTw":
			Debug.Log (buttonName);
			// The Unity object test skips the post when no m_SocialMain is assigned; ChangeColor
			// is applied to the tapped button.
			if(m_SocialMain)
			{
				m_SocialMain.TW_Post();
				buttonTransform.gameObject.GetComponent<ButtonBehavior>().ChangeColor();
			}
			break;
		case "ProgressIn":
			m_SocialMain.Instagram_Post();
			Debug.Log (buttonName);			
			break;
		case "ProgressFB":
			// Posts a screenshot when already authenticated; otherwise it starts the connection
			// and posts nothing on this tap.
			if(m_FBMain.IsAuthentificated) m_FBMain.PostFBScreenshot();
			else m_FBMain.Connect();
			
			break;
			
		case "ShowLeaderboard":
			m_GP.ShowLeaderboard();
			Debug.Log (buttonName);
			break;
		}
	}
	
	/// <summary>
	/// Settings buttons. The toggles flip a level between 0 and 5, and SetSound or SetMusic writes
	/// each change to PlayerPrefs at once.
	/// </summary>
	void DoActionSettings(string buttonName)
	{
		switch(buttonName)
		{
		case "SettingsSound":
			if(soundLevel == 0)
			{
				soundLevel = 5;
			}
			else soundLevel = 0;
			
			SetSound(soundLevel);
			break;
			
		case "SettingsMusic":
			if(musicLevel == 0)
			{
				musicLevel = 5;
			}
			else musicLevel = 0;
			
			SetMusic(musicLevel);
			break;
		case "SettingsResetButton":
			Debug.Log ("RESET STATS");
			ResetStats();
			break;
		case "SettingsBack":
			Debug.Log (buttonName);
			settingsMenu.gameObject.SetActive(false);
			lastMenu = "Main";
			mainMenu.gameObject.SetActive(true);
			// Re-applies the stored levels, which already match the fields because SetSound and
			// SetMusic save on every change.
			SetSound(PlayerPrefs.GetInt("SoundLevel"));
			SetMusic(PlayerPrefs.GetInt("MusicLevel"));
			break;
		}
		
		// After the switch, every name is also matched against the level-bar pattern. For sound,
		// the name starts with S, has B at position 5 and 0 or 1 at position 8; for music, it
		// starts with M, has B at position 9 and 0 or 1 at position 12. SettingsSound,
		// SettingsBack and the other switch names fail these checks.
		if(buttonName[0] + "" == "S")
		{
			if(buttonName[5] + "" == "B")
			{
				if(buttonName[8] + "" == "0" || buttonName[8] + "" == "1")
				{
					Debug.Log ("SoundLevel");
					// Parses the two digits at positions 8 and 9; "SoundBar03" gives level 3.
					soundLevel = int.Parse(buttonName[8] + "" + buttonName[9] + "");
					Debug.Log (soundLevel);
					SetSound(soundLevel);
				}
			}
		}
		if(buttonName[0] + "" == "M")
		{
			if(buttonName[9] + "" == "B")
			{
				if(buttonName[12] + "" == "0" || buttonName[12] + "" == "1")
				{
					Debug.Log ("MusicLevel");
					// Parses the two digits at positions 12 and 13; "Music_VolBar05" gives 5.
					musicLevel = int.Parse(buttonName[12] + "" + buttonName[13] + "");
					Debug.Log (musicLevel);
					SetMusic(musicLevel);
				}
			}
		}
	}
	
	/// <summary>
	/// The perks screen shown before a battle. Tapping a perk tile selects it and shows its
	/// details, PerksBuy then pays for the selection, and every perk costs 250 gold.
	/// </summary>
	void DoActionPerks(string buttonName)
	{
		switch(buttonName)
		{
		case "SupportGold":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "GOLD MULTIPLIER";
			perksDescription.text = "Earn 20% more gold";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			goldButton.color = Color.grey;
			break;
		case "SupportSafe":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "GOLD SAFEKEEPING";
			perksDescription.text = "Retrieve 50% of gold if you" +"\n" + "get killed in a battle";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			safeButton.color = Color.grey;
			break;
		case "SupportDistance":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "HEAD START";
			perksDescription.text = "Get 200m head start";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			distanceButton.color = Color.grey;
			break;
		case "SupportPickups":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "EXTRA PICKUPS";
			perksDescription.text = "Extra pickups will appear";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			pickupsButton.color = Color.grey;
			break;
		case "SupportArrows":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "ARCHERS SUPPORT";
			perksDescription.text = "Hire archers support";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			arrowsButton.color = Color.grey;
			break;
		case "SupportArmy":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "ARMY SUPPORT";
			perksDescription.text = "Hire army support";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			armyButton.color = Color.grey;
			break;
		case "SupportRonin":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "RONIN";
			perksDescription.text = "Hire Ronin to protect you";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			roninButton.color = Color.grey;
			break;
		case "SupportArmor":
			selectedPerk = buttonName;
			SetPerksButtonsToWhite();
			perksTitle.text = "STRONGER ARMOR";
			perksDescription.text = "Get stronger armor";
			perksPrice.text = "250 GOLD";
			buyPerkButton.gameObject.SetActive(true);
			armorButton.color = Color.grey;
			break;
		case "PerksBuy":
			// Gold must be above 250, so exactly 250 is not enough. With nothing selected, BuyPerk
			// matches no case and only resets the panel text.
			if(PlayerPrefs.GetFloat("TotalGold") > 250f)
			{ 
				BuyPerk(selectedPerk);
			}
			break;
		// Starts the battle unless the label shows the refill text, which is set when energy was
		// 0.
		case "PlayLevelButton":
			if(perksMenuButtonText.text != "Refill Energy")
			{
				// Records now as the energy refill start and saves it under LastEnergyFill,
				// disables clockDials 1 to 11 while leaving index 0 as it is, then spends one
				// energy and loads the level.
				m_Clock.lastEnergyFill = m_Clock.timeStamp;
				PlayerPrefs.SetInt("LastEnergyFill", m_Clock.lastEnergyFill);
				for(int i=1;i<12;i++)
				{
					m_Clock.clockDials[i].enabled = false;
				}
				m_Clock.energyCount -= 1;
				PlayerPrefs.SetInt("EnergyCount", m_Clock.energyCount);
				currentEnergy.text = m_Clock.energyCount.ToString();
				playLevelButton.gameObject.SetActive(false);
				Application.LoadLevel(selectedLevel);
			}
			else
			{
				Debug.Log (buttonName);
				DisableMenu();
				energyPurchaseMenu.gameObject.SetActive(true);
				goldPurchaseMenu.gameObject.SetActive(false);
				jadePurchaseMenu.gameObject.SetActive(false);
			}
			break;
		// Leaving the perks screen refunds every perk bought on it and resets their keys.
		case "PerksBack":
			DisableMenu();
			ReturnPerks();
			lastMenu = "Level";
			levelMenu.gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Hides the eight navigation panels. The store panels and pop-ups are left as they are, so
	/// callers switch those themselves.
	/// </summary>
	void DisableMenu()
	{
		mainMenu.gameObject.SetActive(false);
		armoryMenu.gameObject.SetActive(false);
		stableMenu.gameObject.SetActive(false);
		progressMenu.gameObject.SetActive(false);
		settingsMenu.gameObject.SetActive(false);
		mapMenu.gameObject.SetActive(false);
		levelMenu.gameObject.SetActive(false);
		perksMenu.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Closes the named store panel and reopens the panel the player came from. The lastMenu
	/// parameter hides the field of the same name, and callers pass that field in. The Level and
	/// Perks cases rebuild their energy-dependent button text, since energy may have changed in the
	/// store.
	/// </summary>
	void ReturnToMenu(string currentMenu, string lastMenu)
	{
		switch(currentMenu)
		{
		case "energy":
			energyPurchaseMenu.gameObject.SetActive(false);
			break;
		case "gold":
			goldPurchaseMenu.gameObject.SetActive(false);
			break;
		case "jade":
			jadePurchaseMenu.gameObject.SetActive(false);
			break;
		}
		
		
		switch(lastMenu)
		{
		case "Main":
			mainMenu.gameObject.SetActive(true);
			break;
		case "Armory":
			armoryMenu.gameObject.SetActive(true);
			break;
		case "Stable":
			stableMenu.gameObject.SetActive(true);
			break;
		case "Progress":
			progressMenu.gameObject.SetActive(true);
			break;
		case "Settings":
			settingsMenu.gameObject.SetActive(true);
			break;
		case "Map":
			mapMenu.gameObject.SetActive(true);
			break;
		case "Level":
			SetLevelScreen(selectedLevel);
			levelMenu.gameObject.SetActive(true);
			break;
		case "Perks":
			if(m_Clock.energyCount >= 1)
			{
				perksMenuButtonText.text = "To Battle! ( -1      )";
				battleEnergyIcon.gameObject.SetActive(true);
			}
			else 
			{
				perksMenuButtonText.text = "Refill Energy";
				battleEnergyIcon.gameObject.SetActive(false);
			}
			perksMenu.gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Pays for one perk and writes the PlayerPrefs key for its effect, re-reading and checking the
	/// money here as well. A bought tile is faded to 0.33 alpha and its collider disabled, which
	/// marks it as bought until ReturnPerks. Example: with 600 gold, buying Gold then Safe leaves
	/// 100 gold and perksGold at 500; a third purchase fails because 100 is not above 250.
	/// </summary>
	void BuyPerk(string perk)
	{
		float money = PlayerPrefs.GetFloat("TotalGold");
		// The panel goes back to its general text whether or not the purchase succeeds.
		buyPerkButton.gameObject.SetActive(false);
		perksTitle.text = "BATTLE SUPPORT";
		perksDescription.text = "Purchase perks to give you" + "\n" + "an edge in the battle";
		perksPrice.text = string.Empty;
		
		switch(perk)
		{
		case "SupportGold":
			if(money > 250f)
			{
				PlayerPrefs.SetFloat("GoldMultiplier", 0.2f);
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				goldButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				goldButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			break;
			
		case "SupportSafe":
			if(money > 250f)
			{
				PlayerPrefs.SetInt("GoldSafe", 1);
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				safeButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				safeButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			
			break;
			
		case "SupportDistance":
			if(money > 250f)
			{
				PlayerPrefs.SetFloat("StartDistance", 200f);
				Debug.Log (PlayerPrefs.GetFloat("StartDistance"));
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				distanceButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				distanceButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			
			break;
			
		case "SupportPickups":
			if(money > 250f)
			{
				PlayerPrefs.SetInt("HealthSpawnRate", 2);
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				pickupsButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				pickupsButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			break;
			
		case "SupportArrows":
			if(money > 250f)
			{
				PlayerPrefs.SetInt("HasArrows", 1);
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				arrowsButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			
			break;
			
		case "SupportArmy":
			if(money > 250f)
			{
				PlayerPrefs.SetInt("HasArmy", 1);
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				armyButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				armyButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			
			break;
			
			
		case "SupportRonin":
			if(money > 250f)
			{
				PlayerPrefs.SetInt("HasRonin", 1);
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				roninButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				roninButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			
			break;
			
		case "SupportArmor":
			if(money > 250f)
			{
				PlayerPrefs.SetFloat("ExtraArmor", 100f);
				money -= 250f;
				perksGold += 250f;
				PlayerPrefs.SetFloat("TotalGold", money);
				currentGold.text = money.ToString("f0");
				armorButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
				armorButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Clears the tab highlight from all six armory icons.
	/// </summary>
	void SetIconsWhite()
	{
		headIcon.color = Color.white;
		maskIcon.color = Color.white;
		armorIcon.color = Color.white;
		bladeIcon.color = Color.white;
		hiltIcon.color = Color.white;
		bowIcon.color = Color.white;
	}
	/// <summary>
	/// Resets tile colours after a selection: a tile whose collider is enabled turns white, and one
	/// whose collider is off, because it was bought this visit, keeps 0.33 alpha. The collider is
	/// therefore the only record of which perks were bought.
	/// </summary>
	void SetPerksButtonsToWhite()
	{
		if(roninButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			roninButton.color = Color.white;
		}
		else roninButton.color = new Color(1f,1f,1f,0.33f);
		if(safeButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			safeButton.color = Color.white;
		}
		else safeButton.color = new Color(1f,1f,1f,0.33f);
		if(armyButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			armyButton.color = Color.white;
		}
		else armyButton.color = new Color(1f,1f,1f,0.33f);
		if(armorButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			armorButton.color = Color.white;
		}
		else armorButton.color = new Color(1f,1f,1f,0.33f);
		if(goldButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			goldButton.color = Color.white;
		}
		else goldButton.color = new Color(1f,1f,1f,0.33f);
		if(arrowsButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			arrowsButton.color = Color.white;
		}
		else arrowsButton.color = new Color(1f,1f,1f,0.33f);
		if(distanceButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			distanceButton.color = Color.white;
		}
		else distanceButton.color = new Color(1f,1f,1f,0.33f);
		if(pickupsButton.gameObject.GetComponent<BoxCollider>().enabled == true)
		{
			pickupsButton.color = Color.white;
		}
		else pickupsButton.color = new Color(1f,1f,1f,0.33f);
	}
	
	/// <summary>
	/// Undoes the perks screen: gold spent since the last call is added back to TotalGold, every
	/// tile is re-enabled, and each perk key returns to its default, which is 1 for HealthSpawnRate
	/// and 0 for the others.
	/// </summary>
	void ReturnPerks()
	{
		Debug.Log ("Perks back");
		float newVal = PlayerPrefs.GetFloat("TotalGold");
		newVal += perksGold;
		perksGold = 0f;
		PlayerPrefs.SetFloat("TotalGold", newVal);
		currentGold.text = newVal.ToString("f0");
		
		SetPerksButtonsToWhite();
		
		roninButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		safeButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		armyButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		armorButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		goldButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		distanceButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		pickupsButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		
		// Runs again after the colliders are re-enabled, so all eight tiles end up white.
		SetPerksButtonsToWhite();
		
		PlayerPrefs.SetInt("HasRonin", 0);
		PlayerPrefs.SetFloat("StartDistance", 0);
		PlayerPrefs.SetInt("HealthSpawnRate", 1);
		PlayerPrefs.SetFloat("GoldMultiplier", 0);
		PlayerPrefs.SetInt("GoldSafe", 0);
		PlayerPrefs.SetFloat("ExtraArmor", 0);
		PlayerPrefs.SetInt("HasArmy", 0);
		PlayerPrefs.SetInt("HasArrows", 0);
	}
	
	/// <summary>
	/// Central refresh for the armory and stable. First seeds a new save, and All dresses the model
	/// from the Count keys and syncs every target to them. All seven Set methods are then called,
	/// and each acts only when currentName is its own category, so First and All update nothing
	/// else. direction is -1, 0 or 1 and moves only that category's target.
	/// </summary>
	void SetArmory(string currentName, int direction)
	{
		if(currentName == "First")
		{
			
			PlayerPrefs.SetInt("Head" + 0 + "Unlocked", 1);
			PlayerPrefs.SetInt("Mask" + 0 + "Unlocked", 1);
			PlayerPrefs.SetInt("Armor" + 0 + "Unlocked", 1);
			PlayerPrefs.SetInt("Blade" + 0 + "Unlocked", 1);
			PlayerPrefs.SetInt("Hilt" + 0 + "Unlocked", 1);
			PlayerPrefs.SetInt("Bow" + 0 + "Unlocked", 1);
			PlayerPrefs.SetInt("Horse" + 0 + "Unlocked", 1);
			
			PlayerPrefs.SetInt("HeadCount", 0);
			PlayerPrefs.SetInt("MaskCount", 0);
			PlayerPrefs.SetInt("ArmorCount", 0);
			PlayerPrefs.SetInt("BladeCount", 0);
			PlayerPrefs.SetInt("HiltCount", 0);
			PlayerPrefs.SetInt("BowCount", 0);
			PlayerPrefs.SetInt("HorseCount", 0);
			
			headTarget = PlayerPrefs.GetInt("HeadCount");
			maskTarget = PlayerPrefs.GetInt("MaskCount");
			armorTarget = PlayerPrefs.GetInt("ArmorCount");
			bladeTarget = PlayerPrefs.GetInt("BladeCount");
			hiltTarget = PlayerPrefs.GetInt("HiltCount");
			bowTarget = PlayerPrefs.GetInt("BowCount");
			horseTarget = PlayerPrefs.GetInt("HorseCount");

			// The seeded values are read straight back into the targets so that the two agree.
			PlayerPrefs.SetInt("FirstSet", 1);
		}
		
		if(currentName == "All")
		{
			for(int i=0;i<playerHeads.Length;i++)
			{
				playerHeads[i].gameObject.SetActive(false);
			}
			// The Count key is used as an index without a range check, so it must stay below the
			// length of the model array.
			playerHeads[PlayerPrefs.GetInt("HeadCount")].gameObject.SetActive(true);
			headTarget = PlayerPrefs.GetInt("HeadCount");
			
			for(int i=0;i<playerMasks.Length;i++)
			{
				playerMasks[i].gameObject.SetActive(false);
			}
			playerMasks[PlayerPrefs.GetInt("MaskCount")].gameObject.SetActive(true);
			maskTarget = PlayerPrefs.GetInt("MaskCount");
			
			for(int i=0;i<playerArmors.Length;i++)
			{
				playerArmors[i].gameObject.SetActive(false);
			}
			playerArmors[PlayerPrefs.GetInt("ArmorCount")].gameObject.SetActive(true);
			armorTarget = PlayerPrefs.GetInt("ArmorCount");
			
			for(int i=0;i<playerBlades.Length;i++)
			{
				playerBlades[i].gameObject.SetActive(false);
			}
			playerBlades[PlayerPrefs.GetInt("BladeCount")].gameObject.SetActive(true);
			bladeTarget = PlayerPrefs.GetInt("BladeCount");
			
			for(int i=0;i<playerHilts.Length;i++)
			{
				playerHilts[i].gameObject.SetActive(false);
				// Hilts and bows each have two models, one for each place they are carried, and
				// the two are switched together.
				playerHiltsScab[i].gameObject.SetActive(false);
			}
			playerHilts[PlayerPrefs.GetInt("HiltCount")].gameObject.SetActive(true);
			playerHiltsScab[PlayerPrefs.GetInt("HiltCount")].gameObject.SetActive(true);
			hiltTarget = PlayerPrefs.GetInt("HiltCount");
			
			for(int i=0;i<playerBows.Length;i++)
			{
				playerBows[i].gameObject.SetActive(false);
				playerBowsBack[i].gameObject.SetActive(false);
			}
			playerBows[PlayerPrefs.GetInt("BowCount")].gameObject.SetActive(true);
			playerBowsBack[PlayerPrefs.GetInt("BowCount")].gameObject.SetActive(true);
			bowTarget = PlayerPrefs.GetInt("BowCount");
			
			for(int i=0;i<playerHorses.Length;i++)
			{
				playerHorses[i].gameObject.SetActive(false);
			}
			playerHorses[PlayerPrefs.GetInt("HorseCount")].gameObject.SetActive(true);
			horseTarget = PlayerPrefs.GetInt("HorseCount");
		}
		
		SetHead(currentName, direction);
		SetMask(currentName, direction);
		SetArmor(currentName, direction);
		SetBlade(currentName, direction);
		SetHilt(currentName, direction);
		SetBow(currentName, direction);
		SetHorse(currentName, direction);
	}
	
	/// <summary>
	/// Previews the head at headTarget and fills the shared armory panel. A locked item that has
	/// been ordered shows SKIP and may grant an achievement; a locked item not yet ordered shows
	/// its price and wait. An unlocked item is equipped by saving its index to HeadCount, so
	/// previewing an owned helmet also puts it on.
	/// </summary>
	void SetHead(string currentName, int direction)
	{
		if(currentName == "Head")
		{
			if(direction == -1)
			{
				// Wraps at both ends: with 4 heads, -1 from 0 gives 3 and +1 from 3 gives 0.
				if(headTarget > 0)
				{
					headTarget --;
				}
				else headTarget = playerHeads.Length - 1;
			}
			else if(direction == 1)
			{
				if(headTarget < playerHeads.Length - 1)
				{
					headTarget ++;
				}
				else headTarget = 0;
			}
			
			for(int i=0;i<playerHeads.Length;i++)
			{
				playerHeads[i].gameObject.SetActive(false);
			}
			playerHeads[headTarget].gameObject.SetActive(true);
			
			armoryName.text = headTitles[headTarget];
			armoryDescription.text = headDescriptions[headTarget];
			armoryStatsText.text = "DEFENSE";
			
			for(int i=0;i<armoryStatsBars.Length;i++)
			{
				armoryStatsBars[i].gameObject.SetActive(false);
			}
			// headStats gives how many bars to light; a value of 3 lights bars 0, 1 and 2.
			for(int i=0;i<headStats[headTarget];i++)
			{
				armoryStatsBars[i].gameObject.SetActive(true);
			}
			
			
			if(PlayerPrefs.GetInt("Head" + headTarget + "Unlocked") == 0)
			{		
				// ArmoryOrder calls this refresh right after setting Ordered, so these achievement
				// grants happen when the item is ordered. Each achievement level has its own flag
				// and is queued once. The countdown and skip lines are left to CheckTimer.
				if(PlayerPrefs.GetInt("Head" + headTarget + "Ordered") == 1)
				{
					if(headTarget == 1 && PlayerPrefs.GetInt("Achievement8Level1") == 0)
					{
						PlayerPrefs.SetInt("Achievement8Level1", 1);
						m_AchievementDisplay.AddToQueue(8,0);
					}
					else if(headTarget == 2 && PlayerPrefs.GetInt("Achievement8Level2") == 0)
					{
						PlayerPrefs.SetInt("Achievement8Level2", 1);
						m_AchievementDisplay.AddToQueue(8,1);
					}
					else if(headTarget == 3 && PlayerPrefs.GetInt("Achievement8Level3") == 0)
					{
						PlayerPrefs.SetInt("Achievement8Level3", 1);
						m_AchievementDisplay.AddToQueue(8,2);
					}
					armoryButtonText.text = "SKIP";					
				}
				
				else
				{
					armoryPrice.text = "PRICE: " + headPrices[headTarget];
					
					// Integer division and remainder split the wait into minutes and seconds: 600
					// gives 10 and 0, shown as BUILT IN: 10:00.
					float minutesFloat = Mathf.Floor(headWaits[headTarget]/60); 
					float secondsFloat = Mathf.RoundToInt(headWaits[headTarget] % 60); 
					string minutes = minutesFloat.ToString("00");
					string seconds = secondsFloat.ToString("00");
					
					armoryWait.text = "BUILT IN: " + minutes + ":" + seconds;
					armoryButtonText.text = "ORDER";
					armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			else
			{
				// Runs the pending-order checks; an order that has finished is unlocked there and
				// the tab is redrawn again.
				CheckTimer();
				// Owned items show no price or wait, and the jade icon is hidden.
				armoryPrice.text = string.Empty;
				armoryWait.text = string.Empty;
				armoryButtonText.text = "UNLOCKED";
				armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				PlayerPrefs.SetInt("HeadCount", headTarget);
			}
			
			Vector3 temp = radioButtonsHolderArmory.localPosition;
			// Centres the visible radio buttons: with 6 buttons and 4 heads the holder moves to x
			// = 1.0, half the number of hidden buttons.
			radioButtonsHolderArmory.localPosition = new Vector3((radioButtonsArmory.Length-playerHeads.Length)*0.5f,temp.y,temp.z);
			radioButtonsCurrentArmory.position = new Vector3(0f,0f,-1f) + radioButtonsArmory[headTarget].position;
			
			// All radio buttons are hidden, then the first playerHeads.Length of them are shown
			// again.
			for(int i=0;i<radioButtonsArmory.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(false);
			}
			
			
			for(int i=0;i<playerHeads.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Mask version of SetHead, with the same panel rules except that no achievement is granted on
	/// ordering.
	/// </summary>
	void SetMask(string currentName, int direction)
	{
		if(currentName == "Mask")
		{
			if(direction == -1)
			{
				if(maskTarget > 0)
				{
					maskTarget --;
				}
				else maskTarget = playerMasks.Length - 1;
			}
			else if(direction == 1)
			{
				if(maskTarget < playerMasks.Length - 1)
				{
					maskTarget ++;
				}
				else maskTarget = 0;
			}
			for(int i=0;i<playerMasks.Length;i++)
			{
				playerMasks[i].gameObject.SetActive(false);
			}
			playerMasks[maskTarget].gameObject.SetActive(true);
			
			armoryName.text = maskTitles[maskTarget];
			armoryDescription.text = maskDescriptions[maskTarget];
			armoryStatsText.text = "DEFENSE";
			
			for(int i=0;i<armoryStatsBars.Length;i++)
			{
				armoryStatsBars[i].gameObject.SetActive(false);
			}
			for(int i=0;i<maskStats[maskTarget];i++)
			{
				armoryStatsBars[i].gameObject.SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("Mask" + maskTarget + "Unlocked") == 0)
			{		
				if(PlayerPrefs.GetInt("Mask" + maskTarget + "Ordered") == 1)
				{					
					armoryButtonText.text = "SKIP";					
				}
				
				else
				{
					armoryPrice.text = "PRICE: " + maskPrices[maskTarget];
					
					float minutesFloat = Mathf.Floor(maskWaits[maskTarget]/60); 
					float secondsFloat = Mathf.RoundToInt(maskWaits[maskTarget] % 60); 
					string minutes = minutesFloat.ToString("00");
					string seconds = secondsFloat.ToString("00");
					
					armoryWait.text = "BUILT IN: " + minutes + ":" + seconds;
					armoryButtonText.text = "ORDER";
					armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			else
			{
				CheckTimer();
				armoryPrice.text = string.Empty;
				armoryWait.text = string.Empty;
				armoryButtonText.text = "UNLOCKED";
				armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				PlayerPrefs.SetInt("MaskCount", maskTarget);
			}
			
			Vector3 temp = radioButtonsHolderArmory.localPosition;
			radioButtonsHolderArmory.localPosition = new Vector3((radioButtonsArmory.Length-playerMasks.Length)*0.5f,temp.y,temp.z);
			radioButtonsCurrentArmory.position = new Vector3(0f,0f,-1f) + radioButtonsArmory[maskTarget].position;
			
			for(int i=0;i<radioButtonsArmory.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(false);
			}
			
			
			for(int i=0;i<playerMasks.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Blade version of SetHead. Ordering blade 1, 3 or 5 queues the three levels of achievement
	/// 10, and the stat label reads DAMAGE.
	/// </summary>
	void SetBlade(string currentName, int direction)
	{
		if(currentName == "Blade")
		{
			if(direction == -1)
			{
				if(bladeTarget > 0)
				{
					bladeTarget --;
				}
				else bladeTarget = playerBlades.Length - 1;
			}
			else if(direction == 1)
			{
				if(bladeTarget < playerBlades.Length - 1)
				{
					bladeTarget ++;
				}
				else bladeTarget = 0;
			}
			
			for(int i=0;i<playerBlades.Length;i++)
			{
				playerBlades[i].gameObject.SetActive(false);
			}
			playerBlades[bladeTarget].gameObject.SetActive(true);
			
			armoryName.text = bladeTitles[bladeTarget];
			armoryDescription.text = bladeDescriptions[bladeTarget];
			armoryStatsText.text = "DAMAGE";
			for(int i=0;i<armoryStatsBars.Length;i++)
			{
				armoryStatsBars[i].gameObject.SetActive(false);
			}
			for(int i=0;i<bladeStats[bladeTarget];i++)
			{
				armoryStatsBars[i].gameObject.SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("Blade" + bladeTarget + "Unlocked") == 0)
			{
				if(PlayerPrefs.GetInt("Blade" + bladeTarget + "Ordered") == 1)
				{
					if(bladeTarget == 1 && PlayerPrefs.GetInt("Achievement10Level1") == 0)
					{
						PlayerPrefs.SetInt("Achievement10Level1", 1);
						m_AchievementDisplay.AddToQueue(10,0);
					}
					else if(bladeTarget == 3 && PlayerPrefs.GetInt("Achievement10Level2") == 0)
					{
						PlayerPrefs.SetInt("Achievement10Level2", 1);
						m_AchievementDisplay.AddToQueue(10,1);
					}
					else if(bladeTarget == 5 && PlayerPrefs.GetInt("Achievement10Level3") == 0)
					{
						PlayerPrefs.SetInt("Achievement10Level3", 1);
						m_AchievementDisplay.AddToQueue(10,2);
					}
					armoryButtonText.text = "SKIP";					
				}
				
				else
				{
					armoryPrice.text = "PRICE: " + bladePrices[bladeTarget];
					
					float minutesFloat = Mathf.Floor(bladeWaits[bladeTarget]/60); 
					float secondsFloat = Mathf.RoundToInt(bladeWaits[bladeTarget] % 60); 
					string minutes = minutesFloat.ToString("00");
					string seconds = secondsFloat.ToString("00");
					
					armoryWait.text = "BUILT IN: " + minutes + ":" + seconds;
					armoryButtonText.text = "ORDER";
					armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			else
			{
				CheckTimer();
				armoryPrice.text = string.Empty;
				armoryWait.text = string.Empty;
				armoryButtonText.text = "UNLOCKED";
				armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				PlayerPrefs.SetInt("BladeCount", bladeTarget);
			}
			
			Vector3 temp = radioButtonsHolderArmory.localPosition;
			radioButtonsHolderArmory.localPosition = new Vector3((radioButtonsArmory.Length-playerBlades.Length)*0.5f,temp.y,temp.z);
			radioButtonsCurrentArmory.position = new Vector3(0f,0f,-1f) + radioButtonsArmory[bladeTarget].position;
			
			for(int i=0;i<radioButtonsArmory.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(false);
			}
			
			
			for(int i=0;i<playerBlades.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Hilt version of SetHead. Ordering hilt 1, 3 or 5 queues achievement 11, and the stat label
	/// reads SPEED.
	/// </summary>
	void SetHilt(string currentName, int direction)
	{
		if(currentName == "Hilt")
		{
			if(direction == -1)
			{
				if(hiltTarget > 0)
				{
					hiltTarget --;
				}
				else hiltTarget = playerHilts.Length - 1;
			}
			else if(direction == 1)
			{
				if(hiltTarget < (playerHilts.Length - 1))
				{
					hiltTarget ++;
				}
				else hiltTarget = 0;
			}
			
			for(int i=0;i<playerHilts.Length;i++)
			{
				playerHilts[i].gameObject.SetActive(false);
				playerHiltsScab[i].gameObject.SetActive(false);
			}
			playerHilts[hiltTarget].gameObject.SetActive(true);
			// While a hilt is previewed, its scabbard copy stays hidden and only the drawn hilt
			// shows; SetArmory with All shows both again.
			playerHiltsScab[hiltTarget].gameObject.SetActive(false);
			
			armoryName.text = hiltTitles[hiltTarget];
			armoryDescription.text = hiltDescriptions[hiltTarget];
			armoryStatsText.text = "SPEED";
			for(int i=0;i<armoryStatsBars.Length;i++)
			{
				armoryStatsBars[i].gameObject.SetActive(false);
			}
			for(int i=0;i<hiltStats[hiltTarget];i++)
			{
				armoryStatsBars[i].gameObject.SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("Hilt" + hiltTarget + "Unlocked") == 0)
			{
				if(PlayerPrefs.GetInt("Hilt" + hiltTarget + "Ordered") == 1)
				{
					if(hiltTarget == 1 && PlayerPrefs.GetInt("Achievement11Level1") == 0)
					{
						PlayerPrefs.SetInt("Achievement11Level1", 1);
						m_AchievementDisplay.AddToQueue(11,0);
					}
					else if(hiltTarget == 3 && PlayerPrefs.GetInt("Achievement11Level2") == 0)
					{
						PlayerPrefs.SetInt("Achievement11Level2", 1);
						m_AchievementDisplay.AddToQueue(11,1);
					}
					else if(hiltTarget == 5 && PlayerPrefs.GetInt("Achievement11Level3") == 0)
					{
						PlayerPrefs.SetInt("Achievement11Level3", 1);
						m_AchievementDisplay.AddToQueue(11,2);
					}
					armoryButtonText.text = "SKIP";
				}
				
				else
				{
					armoryPrice.text = "PRICE: " + hiltPrices[hiltTarget];
					
					float minutesFloat = Mathf.Floor(hiltWaits[hiltTarget]/60); 
					float secondsFloat = Mathf.RoundToInt(hiltWaits[hiltTarget] % 60); 
					string minutes = minutesFloat.ToString("00");
					string seconds = secondsFloat.ToString("00");
					
					armoryWait.text = "BUILT IN: " + minutes + ":" + seconds;
					armoryButtonText.text = "ORDER";
					armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			else
			{
				CheckTimer();
				armoryPrice.text = string.Empty;
				armoryWait.text = string.Empty;
				armoryButtonText.text = "UNLOCKED";
				armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				PlayerPrefs.SetInt("HiltCount", hiltTarget);
			}
			
			Vector3 temp = radioButtonsHolderArmory.localPosition;
			radioButtonsHolderArmory.localPosition = new Vector3((radioButtonsArmory.Length-playerHilts.Length)*0.5f,temp.y,temp.z);
			radioButtonsCurrentArmory.position = new Vector3(0f,0f,-1f) + radioButtonsArmory[hiltTarget].position;
			
			for(int i=0;i<radioButtonsArmory.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(false);
			}
			
			
			for(int i=0;i<playerHilts.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Bow version of SetHead. Both the hand model and the back model of the previewed bow are
	/// shown, and no achievement is tied to bows.
	/// </summary>
	void SetBow (string currentName, int direction)
	{
		if(currentName == "Bow")
		{
			if(direction == -1)
			{
				if(bowTarget > 0)
				{
					bowTarget --;
				}
				else bowTarget = playerBows.Length - 1;
			}
			else if(direction == 1)
			{
				if(bowTarget < playerBows.Length - 1)
				{
					bowTarget ++;
				}
				else bowTarget = 0;
			}
			
			for(int i=0;i<playerBows.Length;i++)
			{
				playerBows[i].gameObject.SetActive(false);
				playerBowsBack[i].gameObject.SetActive(false);
			}
			playerBows[bowTarget].gameObject.SetActive(true);
			playerBowsBack[bowTarget].gameObject.SetActive(true);
			
			armoryName.text = bowTitles[bowTarget];
			armoryDescription.text = bowDescriptions[bowTarget];
			armoryStatsText.text = "STRENGTH";
			for(int i=0;i<armoryStatsBars.Length;i++)
			{
				armoryStatsBars[i].gameObject.SetActive(false);
			}
			for(int i=0;i<bowStats[bowTarget];i++)
			{
				armoryStatsBars[i].gameObject.SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("Bow" + bowTarget + "Unlocked") == 0)
			{		
				if(PlayerPrefs.GetInt("Bow" + bowTarget + "Ordered") == 1)
				{					
					armoryButtonText.text = "SKIP";					
				}
				
				else
				{
					armoryPrice.text = "PRICE: " + bowPrices[bowTarget];
					
					float minutesFloat = Mathf.Floor(bowWaits[bowTarget]/60); 
					float secondsFloat = Mathf.RoundToInt(bowWaits[bowTarget] % 60); 
					string minutes = minutesFloat.ToString("00");
					string seconds = secondsFloat.ToString("00");
					
					armoryWait.text = "BUILT IN: " + minutes + ":" + seconds;
					armoryButtonText.text = "ORDER";
					armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			else
			{
				CheckTimer();
				armoryPrice.text = string.Empty;
				armoryWait.text = string.Empty;
				armoryButtonText.text = "UNLOCKED";
				armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				PlayerPrefs.SetInt("BowCount", bowTarget);
			}
			
			Vector3 temp = radioButtonsHolderArmory.localPosition;
			radioButtonsHolderArmory.localPosition = new Vector3((radioButtonsArmory.Length-playerBows.Length)*0.5f,temp.y,temp.z);
			radioButtonsCurrentArmory.position = new Vector3(0f,0f,-1f) + radioButtonsArmory[bowTarget].position;
			
			for(int i=0;i<radioButtonsArmory.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(false);
			}
			
			
			for(int i=0;i<playerBows.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Armor version of SetHead. Ordering armor 1 or 2 queues levels 2 and 3 of achievement 9.
	/// </summary>
	void SetArmor(string currentName, int direction)
	{
		if(currentName == "Armor")
		{
			if(direction == -1)
			{
				if(armorTarget > 0)
				{
					armorTarget --;
				}
				else armorTarget = playerArmors.Length - 1;
			}
			else if(direction == 1)
			{
				if(armorTarget < playerArmors.Length - 1)
				{
					armorTarget ++;
				}
				else armorTarget = 0;
			}
			
			for(int i=0;i<playerArmors.Length;i++)
			{
				playerArmors[i].gameObject.SetActive(false);
			}
			playerArmors[armorTarget].gameObject.SetActive(true);
			
			armoryName.text = armorTitles[armorTarget];
			armoryDescription.text = armorDescriptions[armorTarget];
			armoryStatsText.text = "DEFENSE";
			for(int i=0;i<armoryStatsBars.Length;i++)
			{
				armoryStatsBars[i].gameObject.SetActive(false);
			}
			for(int i=0;i<armorStats[armorTarget];i++)
			{
				armoryStatsBars[i].gameObject.SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("Armor" + armorTarget + "Unlocked") == 0)
			{
				if(PlayerPrefs.GetInt("Armor" + armorTarget + "Ordered") == 1)
				{
					if(armorTarget == 1 && PlayerPrefs.GetInt("Achievement9Level2") == 0)
					{
						PlayerPrefs.SetInt("Achievement9Level2", 1);
						m_AchievementDisplay.AddToQueue(9,1);
					}
					else if(armorTarget == 2 && PlayerPrefs.GetInt("Achievement9Level3") == 0)
					{
						PlayerPrefs.SetInt("Achievement9Level3", 1);
						m_AchievementDisplay.AddToQueue(9,2);
					}
					armoryButtonText.text = "SKIP";
				}
				
				else
				{
					armoryPrice.text = "PRICE: " + armorPrices[armorTarget];
					
					float minutesFloat = Mathf.Floor(armorWaits[armorTarget]/60); 
					float secondsFloat = Mathf.RoundToInt(armorWaits[armorTarget] % 60); 
					string minutes = minutesFloat.ToString("00");
					string seconds = secondsFloat.ToString("00");
					
					armoryWait.text = "BUILT IN: " + minutes + ":" + seconds;
					armoryButtonText.text = "ORDER";
					armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			else
			{
				CheckTimer();
				armoryPrice.text = string.Empty;
				armoryWait.text = string.Empty;
				armoryButtonText.text = "UNLOCKED";
				armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				PlayerPrefs.SetInt("ArmorCount", armorTarget);
			}
			
			Vector3 temp = radioButtonsHolderArmory.localPosition;
			radioButtonsHolderArmory.localPosition = new Vector3((radioButtonsArmory.Length-playerArmors.Length)*0.5f,temp.y,temp.z);
			radioButtonsCurrentArmory.position = new Vector3(0f,0f,-1f) + radioButtonsArmory[armorTarget].position;
			
			for(int i=0;i<radioButtonsArmory.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(false);
			}
			
			
			for(int i=0;i<playerArmors.Length;i++)
			{
				radioButtonsArmory[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Horse version, which writes to the stable panel instead of the armory one. Ordering horse 1,
	/// 3 or 5 queues achievement 12, and the stat label reads ENERGY.
	/// </summary>
	void SetHorse(string currentName, int direction)
	{
		if(currentName == "Horse")
		{
			if(direction == -1)
			{
				if(horseTarget > 0)
				{
					horseTarget --;
				}
				else horseTarget = playerHorses.Length - 1;
			}
			else if(direction == 1)
			{
				if(horseTarget < playerHorses.Length - 1)
				{
					horseTarget ++;
				}
				else horseTarget = 0;
			}
			
			
			for(int i=0;i<playerHorses.Length;i++)
			{
				playerHorses[i].gameObject.SetActive(false);
			}
			playerHorses[horseTarget].gameObject.SetActive(true);
			
			stableName.text = horseTitles[horseTarget];
			stableDescription.text = horseDescriptions[horseTarget];
			stableStatsText.text = "ENERGY";
			for(int i=0;i<stableStatsBars.Length;i++)
			{
				stableStatsBars[i].gameObject.SetActive(false);
			}
			for(int i=0;i<horseStats[horseTarget];i++)
			{
				stableStatsBars[i].gameObject.SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("Horse" + horseTarget + "Unlocked") == 0)
			{
				if(PlayerPrefs.GetInt("Horse" + horseTarget + "Ordered") == 1)
				{
					if(horseTarget == 1 && PlayerPrefs.GetInt("Achievement12Level1") == 0)
					{
						PlayerPrefs.SetInt("Achievement12Level1", 1);
						m_AchievementDisplay.AddToQueue(12,0);
					}
					else if(horseTarget == 3 && PlayerPrefs.GetInt("Achievement12Level2") == 0)
					{
						PlayerPrefs.SetInt("Achievement12Level2", 1);
						m_AchievementDisplay.AddToQueue(12,1);
					}
					else if(horseTarget == 5 && PlayerPrefs.GetInt("Achievement12Level3") == 0)
					{
						PlayerPrefs.SetInt("Achievement12Level3", 1);
						m_AchievementDisplay.AddToQueue(12,2);
					}
					stableButtonText.text = "SKIP";
				}
				
				else
				{
					stablePrice.text = "PRICE:" + horsePrices[horseTarget];
					
					float minutesFloat = Mathf.Floor(horseWaits[horseTarget]/60); 
					float secondsFloat = Mathf.RoundToInt(horseWaits[horseTarget] % 60); 
					string minutes = minutesFloat.ToString("00");
					string seconds = secondsFloat.ToString("00");
					
					stableWait.text = "TRAINED IN: " + minutes + ":" + seconds;
					stableButtonText.text = "ORDER";
					stableJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			else
			{
				CheckTimer();
				stablePrice.text = string.Empty;
				stableWait.text = string.Empty;
				stableButtonText.text = "UNLOCKED";
				stableJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				PlayerPrefs.SetInt("HorseCount", horseTarget);
			}
			
			Vector3 temp = radioButtonsHolderStable.localPosition;
			// Same centring rule as the armory, using the stable's own radio buttons.
			radioButtonsHolderStable.localPosition = new Vector3((radioButtonsStable.Length-playerHorses.Length)*0.5f,temp.y,temp.z);
			radioButtonsCurrentStable.position = new Vector3(0f,0f,-1f) + radioButtonsStable[horseTarget].position;
			
			for(int i=0;i<radioButtonsStable.Length;i++)
			{
				radioButtonsStable[i].gameObject.SetActive(false);
			}
			
			
			for(int i=0;i<playerHorses.Length;i++)
			{
				radioButtonsStable[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Acts on the item previewed in the given tab in one of two ways. If the item is neither
	/// ordered nor unlocked, gold is strictly above the price and m_Clock reports online, the price
	/// is taken, the order time saved and Ordered set; when offline, the offline pop-up opens 0.25
	/// s later instead. If the item is ordered but still locked and jade is at least the skip
	/// price, the jade is taken and the item is unlocked and equipped. An item that is already
	/// unlocked does nothing.
	/// </summary>
	void ArmoryOrder(string item)
	{
			switch(item)
			{
			case "Head":
				if(PlayerPrefs.GetInt("Head" + headTarget + "Ordered") == 0 && PlayerPrefs.GetInt("Head" + headTarget + "Unlocked") == 0)
				{
					// Example: 1200 gold and a 1000-gold helmet leave 200 gold, while exactly 1000
					// gold is refused.
					if(PlayerPrefs.GetFloat("TotalGold") > headPrices[headTarget])
					{
						if(m_Clock.isOnline)
						{
							float newValue = PlayerPrefs.GetFloat("TotalGold");
							PlayerPrefs.SetFloat("TotalGold", newValue - headPrices[headTarget]);
							currentGold.text = PlayerPrefs.GetFloat("TotalGold").ToString();
							
							// The order time is the Clock's timeStamp at this moment, and
							// CheckTimer counts the wait from it.
							int orderTime = m_Clock.timeStamp;
							PlayerPrefs.SetInt("Head" + headTarget + "OrderTime", orderTime);
							headOrderTimes[headTarget] = PlayerPrefs.GetInt("Head" + headTarget + "OrderTime");
							PlayerPrefs.SetInt("Head" + headTarget + "Ordered", 1);
							
							// Redrawing after Ordered is set shows SKIP and queues any achievement
							// tied to ordering.
							SetArmory("Head",0);
						}
						else
						{
							onlineMessageItem = "Head";
							onlineMessageItemCount = headTarget;
							// Invoke takes the method name as a string, so renaming
							// DisplayOnlineMessage would silently stop the pop-up from appearing.
							Invoke ("DisplayOnlineMessage", 0.25f);
						}
					}
					// Runs even when nothing was bought, so the countdown for the item on screen
					// updates immediately.
					CheckTimer();
				}
				else if(PlayerPrefs.GetInt("Head" + headTarget + "Ordered") == 1 && PlayerPrefs.GetInt("Head" + headTarget + "Unlocked") == 0 && PlayerPrefs.GetFloat("TotalJade") >= headSkipPrices[headTarget])
				{
					float newValue = PlayerPrefs.GetFloat("TotalJade");
					PlayerPrefs.SetFloat("TotalJade", newValue - headSkipPrices[headTarget]);
					currentJade.text = PlayerPrefs.GetFloat("TotalJade").ToString();
					
					PlayerPrefs.SetInt("Head" + headTarget + "Unlocked", 1);
					SetArmory("Head",0);
					PlayerPrefs.SetInt("HeadCount", headTarget);
				}
				
				break;
			case "Mask":
				if(PlayerPrefs.GetInt("Mask" + maskTarget + "Ordered") == 0 && PlayerPrefs.GetInt("Mask" + maskTarget + "Unlocked") == 0)
				{
					if(PlayerPrefs.GetFloat("TotalGold") > maskPrices[maskTarget])
					{
						if(m_Clock.isOnline)
						{
							float newValue = PlayerPrefs.GetFloat("TotalGold");
							PlayerPrefs.SetFloat("TotalGold", newValue - maskPrices[maskTarget]);
							currentGold.text = PlayerPrefs.GetFloat("TotalGold").ToString();
							
							int orderTime = m_Clock.timeStamp;
							PlayerPrefs.SetInt("Mask" + maskTarget + "OrderTime", orderTime);
							maskOrderTimes[maskTarget] = PlayerPrefs.GetInt("Mask" + maskTarget + "OrderTime");
							PlayerPrefs.SetInt("Mask" + maskTarget + "Ordered", 1);
							
							SetArmory("Mask",0);
						}
						else
						{
							onlineMessageItem = "Mask";
							onlineMessageItemCount = maskTarget;
							Invoke ("DisplayOnlineMessage", 0.25f);
						}
					}
					CheckTimer();
				}
				else if(PlayerPrefs.GetInt("Mask" + maskTarget + "Ordered") == 1 && PlayerPrefs.GetInt("Mask" + maskTarget + "Unlocked") == 0 && PlayerPrefs.GetFloat("TotalJade") >= maskSkipPrices[maskTarget])
				{
					float newValue = PlayerPrefs.GetFloat("TotalJade");
					PlayerPrefs.SetFloat("TotalJade", newValue - maskSkipPrices[maskTarget]);
					currentJade.text = PlayerPrefs.GetFloat("TotalJade").ToString();
					
					PlayerPrefs.SetInt("Mask" + maskTarget + "Unlocked", 1);
					SetArmory("Mask",0);
					PlayerPrefs.SetInt("MaskCount", maskTarget);
				}
				break;
				
			case "Armor":
				if(PlayerPrefs.GetInt("Armor" + armorTarget + "Ordered") == 0 && PlayerPrefs.GetInt("Armor" + armorTarget + "Unlocked") == 0)
				{
					if(PlayerPrefs.GetFloat("TotalGold") > armorPrices[armorTarget])
					{
						if(m_Clock.isOnline)
						{
							float newValue = PlayerPrefs.GetFloat("TotalGold");
							PlayerPrefs.SetFloat("TotalGold", newValue - armorPrices[armorTarget]);
							currentGold.text = PlayerPrefs.GetFloat("TotalGold").ToString();
							
							int orderTime = m_Clock.timeStamp;
							PlayerPrefs.SetInt("Armor" + armorTarget + "OrderTime", orderTime);
							armorOrderTimes[armorTarget] = PlayerPrefs.GetInt("Armor" + armorTarget + "OrderTime");
							PlayerPrefs.SetInt("Armor" + armorTarget + "Ordered", 1);
							
							SetArmory("Armor",0);
						}
						else
						{
							onlineMessageItem = "Armor";
							onlineMessageItemCount = armorTarget;
							Invoke ("DisplayOnlineMessage", 0.25f);
						}
					}
					CheckTimer();
				}
				else if(PlayerPrefs.GetInt("Armor" + armorTarget + "Ordered") == 1 && PlayerPrefs.GetInt("Armor" + armorTarget + "Unlocked") == 0 && PlayerPrefs.GetFloat("TotalJade") >= armorSkipPrices[armorTarget])
				{
					float newValue = PlayerPrefs.GetFloat("TotalJade");
					PlayerPrefs.SetFloat("TotalJade", newValue - armorSkipPrices[armorTarget]);
					currentJade.text = PlayerPrefs.GetFloat("TotalJade").ToString();
					
					PlayerPrefs.SetInt("Armor" + armorTarget + "Unlocked", 1);
					SetArmory("Armor",0);
				}
				
				break;
				
			case "Blade":
				if(PlayerPrefs.GetInt("Blade" + bladeTarget + "Ordered") == 0 && PlayerPrefs.GetInt("Blade" + bladeTarget + "Unlocked") == 0)
				{
					if(PlayerPrefs.GetFloat("TotalGold") > bladePrices[bladeTarget])
					{
						if(m_Clock.isOnline)
						{
							float newValue = PlayerPrefs.GetFloat("TotalGold");
							PlayerPrefs.SetFloat("TotalGold", newValue - bladePrices[bladeTarget]);
							currentGold.text = PlayerPrefs.GetFloat("TotalGold").ToString();
							int orderTime = m_Clock.timeStamp;
							PlayerPrefs.SetInt("Blade" + bladeTarget + "OrderTime", orderTime);
							bladeOrderTimes[bladeTarget] = PlayerPrefs.GetInt("Blade" + bladeTarget + "OrderTime");
							PlayerPrefs.SetInt("Blade" + bladeTarget + "Ordered", 1);
							
							SetArmory("Blade",0);
						}
						else
						{
							onlineMessageItem = "Blade";
							onlineMessageItemCount = bladeTarget;
							Invoke ("DisplayOnlineMessage", 0.25f);
						}
					}
					CheckTimer();
				}
				else if(PlayerPrefs.GetInt("Blade" + bladeTarget + "Ordered") == 1 && PlayerPrefs.GetInt("Blade" + bladeTarget + "Unlocked") == 0 && PlayerPrefs.GetFloat("TotalJade") >= bladeSkipPrices[bladeTarget])
				{
					float newValue = PlayerPrefs.GetFloat("TotalJade");
					PlayerPrefs.SetFloat("TotalJade", newValue - bladeSkipPrices[bladeTarget]);
					currentJade.text = PlayerPrefs.GetFloat("TotalJade").ToString();
					
					PlayerPrefs.SetInt("Blade" + bladeTarget + "Unlocked", 1);
					SetArmory("Blade",0);
					PlayerPrefs.SetInt("BladeCount", bladeTarget);
				}
				
				break;
				
			case "Hilt":
				if(PlayerPrefs.GetInt("Hilt" + hiltTarget + "Ordered") == 0 && PlayerPrefs.GetInt("Hilt" + hiltTarget + "Unlocked") == 0)
				{
					if(PlayerPrefs.GetFloat("TotalGold") > hiltPrices[hiltTarget])
					{
						if(m_Clock.isOnline)
						{
							float newValue = PlayerPrefs.GetFloat("TotalGold");
							PlayerPrefs.SetFloat("TotalGold", newValue - hiltPrices[hiltTarget]);
							currentGold.text = PlayerPrefs.GetFloat("TotalGold").ToString();
							int orderTime = m_Clock.timeStamp;
							PlayerPrefs.SetInt("Hilt" + hiltTarget + "OrderTime", orderTime);
							hiltOrderTimes[hiltTarget] = PlayerPrefs.GetInt("Hilt" + hiltTarget + "OrderTime");
							PlayerPrefs.SetInt("Hilt" + hiltTarget + "Ordered", 1);
							
							SetArmory("Hilt",0);
						}
						else
						{
							onlineMessageItem = "Hilt";
							onlineMessageItemCount = hiltTarget;
							Invoke ("DisplayOnlineMessage", 0.25f);
						}
					}
					CheckTimer();
				}
				else if(PlayerPrefs.GetInt("Hilt" + hiltTarget + "Ordered") == 1 && PlayerPrefs.GetInt("Hilt" + hiltTarget + "Unlocked") == 0 && PlayerPrefs.GetFloat("TotalJade") >= hiltSkipPrices[hiltTarget])
				{
					float newValue = PlayerPrefs.GetFloat("TotalJade");
					PlayerPrefs.SetFloat("TotalJade", newValue - hiltSkipPrices[hiltTarget]);
					currentJade.text = PlayerPrefs.GetFloat("TotalJade").ToString();
					
					PlayerPrefs.SetInt("Hilt" + hiltTarget + "Unlocked", 1);
					SetArmory("Hilt",0);
					PlayerPrefs.SetInt("HiltCount", hiltTarget);
				}
				
				break;
				
			case "Bow":
				if(PlayerPrefs.GetInt("Bow" + bowTarget + "Ordered") == 0 && PlayerPrefs.GetInt("Bow" + bowTarget + "Unlocked") == 0)
				{
					if(PlayerPrefs.GetFloat("TotalGold") > bowPrices[bowTarget])
					{
						if(m_Clock.isOnline)
						{
							float newValue = PlayerPrefs.GetFloat("TotalGold");
							PlayerPrefs.SetFloat("TotalGold", newValue - bowPrices[bowTarget]);
							currentGold.text = PlayerPrefs.GetFloat("TotalGold").ToString();
							int orderTime = m_Clock.timeStamp;
							PlayerPrefs.SetInt("Bow" + bowTarget + "OrderTime", orderTime);
							bowOrderTimes[bowTarget] = PlayerPrefs.GetInt("Bow" + bowTarget + "OrderTime");
							PlayerPrefs.SetInt("Bow" + bowTarget + "Ordered", 1);
							
							SetArmory("Bow",0);
						}
						else
						{
							onlineMessageItem = "Bow";
							onlineMessageItemCount = bowTarget;
							Invoke ("DisplayOnlineMessage", 0.25f);
						}
					}
					CheckTimer();
				}
				else if(PlayerPrefs.GetInt("Bow" + bowTarget + "Ordered") == 1 && PlayerPrefs.GetInt("Bow" + bowTarget + "Unlocked") == 0 && PlayerPrefs.GetFloat("TotalJade") >= bowSkipPrices[bowTarget])
				{
					float newValue = PlayerPrefs.GetFloat("TotalJade");
					PlayerPrefs.SetFloat("TotalJade", newValue - bowSkipPrices[bowTarget]);
					currentJade.text = PlayerPrefs.GetFloat("TotalJade").ToString();
					
					PlayerPrefs.SetInt("Bow" + bowTarget + "Unlocked", 1);
					SetArmory("Bow",0);
					PlayerPrefs.SetInt("BowCount", bowTarget);
				}
				
				break;
				
			}
	}
	
	/// <summary>
	/// Stable counterpart of ArmoryOrder for horseTarget, with the same price, online and skip
	/// rules.
	/// </summary>
	void StableOrder()
	{
			if(PlayerPrefs.GetInt("Horse" + horseTarget + "Ordered") == 0 && PlayerPrefs.GetInt("Horse" + horseTarget + "Unlocked") == 0)
			{
				if(PlayerPrefs.GetFloat("TotalGold") > horsePrices[horseTarget])
				{
					if(m_Clock.isOnline)
					{
						
						float newValue = PlayerPrefs.GetFloat("TotalGold");
						PlayerPrefs.SetFloat("TotalGold", newValue - horsePrices[horseTarget]);
						currentGold.text = PlayerPrefs.GetFloat("TotalGold").ToString();
						int orderTime = m_Clock.timeStamp;
						PlayerPrefs.SetInt("Horse" + horseTarget + "OrderTime", orderTime);
						horseOrderTimes[horseTarget] = PlayerPrefs.GetInt("Horse" + horseTarget + "OrderTime");
						PlayerPrefs.SetInt("Horse" + horseTarget + "Ordered", 1);
						
						SetArmory("Horse",0);
					}
					else
					{
						onlineMessageItem = "Horse";
						onlineMessageItemCount = horseTarget;
						Invoke ("DisplayOnlineMessage", 0.25f);
					}
				}
				CheckTimer();
			}
			else if(PlayerPrefs.GetInt("Horse" + horseTarget + "Ordered") == 1 && PlayerPrefs.GetInt("Horse" + horseTarget + "Unlocked") == 0 && PlayerPrefs.GetFloat("TotalJade") >= horseSkipPrices[horseTarget])
			{
				float newValue = PlayerPrefs.GetFloat("TotalJade");
				PlayerPrefs.SetFloat("TotalJade", newValue - horseSkipPrices[horseTarget]);
				currentJade.text = PlayerPrefs.GetFloat("TotalJade").ToString();
				
				PlayerPrefs.SetInt("Horse" + horseTarget + "Unlocked", 1);
				SetArmory("Horse",0);
				PlayerPrefs.SetInt("HorseCount", horseTarget);
			}
	}
	
	/// <summary>
	/// Copies the five placement flags onto the weapon mounts and marks them applied, which stops
	/// Update calling this again until an armory button clears weaponVisibilitySet.
	/// </summary>
	void SetWeaponsVisibility()
	{
		arrowHandTrans.gameObject.SetActive(arrowHand);
		bowHandTrans.gameObject.SetActive(bowHand);
		bowBackTrans.gameObject.SetActive(bowBack);
		swordHandTrans.gameObject.SetActive(swordHand);
		swordScabTrans.gameObject.SetActive(swordScab);
		
		weaponVisibilitySet = true;
	}
	
	/// <summary>
	/// Moves between the four progress pages and refreshes their text. A direction of 1 or -1 steps
	/// with wrap-around, so +1 from 3 gives 0 and -1 from 0 gives 3; a direction of 0 keeps
	/// progTarget, which the radio buttons set beforehand.
	/// </summary>
	void SetProgress(int direction)
	{
		if(direction == 1)
		{
			if(progTarget < 3)
			{
				progTarget ++;
			}
			else progTarget = 0;
		}
		if(direction == -1)
		{
			if(progTarget > 0)
			{
				progTarget --;
			}
			else progTarget = 3;
		}
		
		for(int i=0;i<4;i++)
		{
			progScreens[i].gameObject.SetActive(false);
		}
		
		// Page 2 holds the achievements, which are refreshed each time it is shown.
		if(progTarget == 2)
		{
			gameObject.GetComponent<AchievementsMainTracker>().UpdateAchievements();
		}
		
		progScreens[progTarget].gameObject.SetActive(true);
		
		radioButtonCurrentProgress.localPosition = radioButtonsProgress[progTarget].localPosition + new Vector3(0f,0f,-1f);
		// Best results and kill counts are read from PlayerPrefs floats and shown rounded with f0.
		progProgressText.text = "TOP SCORE: " + PlayerPrefs.GetFloat("TopScore").ToString("f0")
			+ "\n" + "TOP DISTANCE: " + PlayerPrefs.GetFloat("TopDistance").ToString("f0")
				+ "\n" + "TOP KILLS: " + PlayerPrefs.GetFloat("TopKills").ToString("f0");
		
		progKillsText.text =  "ASHIGARU LOW: " + PlayerPrefs.GetFloat("TotalKillsAshigaruLow").ToString("f0")
			+ "\n" + "ASHIGARU HIGH: " + PlayerPrefs.GetFloat("TotalKillsAshigaruHigh").ToString("f0")
				+ "\n" + "ARCHER: " + PlayerPrefs.GetFloat("TotalKillsArcher").ToString("f0")
				+ "\n" + "SAMURAI: " + PlayerPrefs.GetFloat("TotalKillsSamurai").ToString("f0")
				+ "\n" + "GENERAL MAUL: " + PlayerPrefs.GetFloat("TotalKillsGeneralMaul").ToString("f0")
				+ "\n" + "GENERAL BAT: " + PlayerPrefs.GetFloat("TotalKillsGeneralBat").ToString("f0")
				+ "\n" + "SHOGUN: " + PlayerPrefs.GetFloat("TotalKillsShogun").ToString("f0");
		
	}
	
	/// <summary>
	/// Applies a sound level and saves it. Level 0 shows the X; otherwise the bar moves to x =
	/// 0.615 + level * 0.5025, so level 5 places it at 3.1275. Each listed audio source that has an
	/// AudioSourceCheck is then told to check itself again.
	/// </summary>
	void SetSound(int soundLvl){
		
		PlayerPrefs.SetInt("SoundLevel", soundLvl);
		if(soundLvl == 0)
		{
			soundX.gameObject.SetActive(true);
			soundLevelBar.gameObject.SetActive(false);
		}
		else 
		{
			soundX.gameObject.SetActive(false);
			soundLevelBar.gameObject.SetActive(true);
			soundLevelBar.localPosition = new Vector3(0.615f + soundLvl * 0.5025f, 0f, -1f);
		}
		foreach(AudioSource audioSource in audioSources)
		{
			if(audioSource.gameObject.GetComponent<AudioSource>() && audioSource.gameObject.GetComponent<AudioSourceCheck>())
			{
				audioSource.gameObject.GetComponent<AudioSourceCheck>().DoCheck();
			}
		}
	}

	/// <summary>
	/// Music counterpart of SetSound, with the same bar formula; level 2 gives x = 1.62.
	/// </summary>
	void SetMusic(int musicLvl){
		
		PlayerPrefs.SetInt("MusicLevel", musicLvl);
		if(musicLvl == 0)
		{
			musicX.gameObject.SetActive(true);
			musicLevelBar.gameObject.SetActive(false);
		}
		else 
		{
			musicX.gameObject.SetActive(false);
			musicLevelBar.gameObject.SetActive(true);
			musicLevelBar.localPosition = new Vector3(0.615f + musicLvl * 0.5025f, 0f, -1f);
		}
		foreach(AudioSource audioSource in audioSources)
		{
			if(audioSource.gameObject.GetComponent<AudioSource>() && audioSource.gameObject.GetComponent<AudioSourceCheck>())
			{
				audioSource.gameObject.GetComponent<AudioSourceCheck>().DoCheck();
			}
		}
	}
	
	/// <summary>
	/// Fills the level panel for one level name: title, description, stored top score, difficulty
	/// bars and the continue button text, whose first character DoAction reads later. An unknown
	/// name leaves the texts as they were and lights one difficulty bar.
	/// </summary>
	void SetLevelScreen(string levelName)
	{
		int diff = 1;
		switch(levelName)
		{
		case "Level1":
			levelTitle.text = "Summer Assault";
			levelDescription.text = "The evil Shogun has approached your" + "\n" +
				"village with the full force of their" + "\n" +
					"army. Lead your clan into battle" + "\n" +
					"and bring honor to your name!";
			diff = 1;
			levelTopScore.text = "Top Score: " + PlayerPrefs.GetFloat("Level1Score", 0f);
			continueButtonText.text = "Continue";
			duelEnergyIcon.gameObject.SetActive(false);
			break;
		case "Level2":
			levelTitle.text = "Winter Campaign";
			levelDescription.text = "Campaign to the enemy and battle" + "\n" +
				"through the snowy season. " + "\n" +
					"Make your enemy pay for their insults" + "\n" +
					"and destroy their army!";
			diff = 3;
			levelTopScore.text = "Top Score: " + PlayerPrefs.GetFloat("Level2Score", 0f);
			continueButtonText.text = "Continue";
			duelEnergyIcon.gameObject.SetActive(false);
			break;
		case "Level3":
			levelTitle.text = "Rainy Season Showdown";
			levelDescription.text = "The final assault." + "\n" +
				"Battle through the wet season" + "\n" +
					"and bring death to the evil Shogun's" + "\n" +
					"clan!";
			diff = 5;
			levelTopScore.text = "Top Score: " + PlayerPrefs.GetFloat("Level3Score", 0f);
			continueButtonText.text = "Continue";
			duelEnergyIcon.gameObject.SetActive(false);
			break;
		case "Duel1":
			levelTitle.text = "First Encounter!";
			// The duel descriptions depend on whether the duel's special blade, index 3, 4 or 5,
			// is already unlocked.
			if(PlayerPrefs.GetInt("Blade3Unlocked") == 0)
			{
				levelDescription.text = "Face multiple enemies in 1-on-1" + "\n" +
					"duels. Defeat Shogun to unlock" + "\n" +
						"special 'KEN' blade.";
			}
			else
			{
				levelDescription.text = "Face multiple enemies in 1-on-1" + "\n" +
					"duels. Defeat Shogun to receive" + "\n" +
						"10 jade crystals";
			}
			diff = 2;
			levelTopScore.text = "Top Score: " + PlayerPrefs.GetFloat("Duel1Score", 0f);
			// With no energy the label switches to the refill text, whose first character sends
			// the next press to the energy store.
			if(m_Clock.energyCount >= 1) 
			{
				continueButtonText.text = "Duel (-1       )";
				duelEnergyIcon.gameObject.SetActive(true);
			}
			else 
			{
				continueButtonText.text = "Refill     <color=#7e5636>.</color>";
				duelEnergyIcon.gameObject.SetActive(true);
			}
			break;
		case "Duel2":
			levelTitle.text = "Revenge Duel!";
			if(PlayerPrefs.GetInt("Blade4Unlocked") == 0)
			{
				levelDescription.text = "Face multiple enemies in 1-on-1" + "\n" +
					"duels. Defeat Shogun to unlock" + "\n" +
						"special 'KIRIHA' blade.";
			}
			else
			{
				levelDescription.text = "Face multiple enemies in 1-on-1" + "\n" +
					"duels. Defeat Shogun to receive" + "\n" +
						"10 jade crystals";
			}
			diff = 4;
			levelTopScore.text = "Top Score: " + PlayerPrefs.GetFloat("Duel2Score", 0f);
			if(m_Clock.energyCount >= 1) 
			{
				continueButtonText.text = "Duel (-1       )";
				duelEnergyIcon.gameObject.SetActive(true);
			}
			else 
			{
				continueButtonText.text = "Refill     <color=#7e5636>.</color>";
				duelEnergyIcon.gameObject.SetActive(true);
			}
			break;
		case "Duel3":
			levelTitle.text = "Final Showdown!";
			if(PlayerPrefs.GetInt("Blade5Unlocked") == 0)
			{
				levelDescription.text = "Face multiple enemies in 1-on-1" + "\n" +
					"duels. Defeat Shogun to unlock" + "\n" +
						"special 'KOGARASU' blade.";
			}
			else
			{
				levelDescription.text = "Face multiple enemies in 1-on-1" + "\n" +
					"duels. Defeat Shogun to receive" + "\n" +
						"10 jade crystals";
			}
			diff = 5;
			levelTopScore.text = "Top Score: " + PlayerPrefs.GetFloat("Duel3Score", 0f);
			if(m_Clock.energyCount >= 1) 
			{
				continueButtonText.text = "Duel (-1       )";
				duelEnergyIcon.gameObject.SetActive(true);
			}
			else 
			{
				continueButtonText.text = "Refill     <color=#7e5636>.</color>";
				duelEnergyIcon.gameObject.SetActive(true);
			}
			break;
		case "Tutorial":
			levelTitle.text = "Tutorial";
			levelDescription.text = "Tutorial will teach new" + "\n" +
				"warriors how to become a." + "\n" +
					"true Samurai.";
			diff = 1;
			levelTopScore.text = "Top Score: " + PlayerPrefs.GetFloat("TutorialScore", 0f);
			continueButtonText.text = "Start";
			duelEnergyIcon.gameObject.SetActive(false);
			break;
		}
		
		// Lights the first diff bars; Level2, for example, lights three of them.
		for(int i=0;i<levelDiffBars.Length;i++)
		{
			levelDiffBars[i].gameObject.SetActive(false);
		}
		for(int i=0;i<diff;i++)
		{
			levelDiffBars[i].gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Completes timed orders. For each category, every locked but ordered item has its order time
	/// reloaded, but only the item previewed in the open tab is checked. The time left is order
	/// time plus wait minus now, or the full wait while offline, so an order never completes
	/// offline. While time is left, a countdown and the skip price are shown; at zero or below the
	/// item is unlocked, the tab redrawn and the item equipped. A finished order for an item that
	/// is not on screen waits until it is previewed.
	/// </summary>
	void CheckTimer()
	{
		for(int i=0;i<playerHeads.Length;i++)
		{
			if(PlayerPrefs.GetInt("Head" + i + "Unlocked") == 0 && PlayerPrefs.GetInt("Head" + i + "Ordered") == 1)
			{
				headOrderTimes[i] = PlayerPrefs.GetInt("Head" + i + "OrderTime");
				if(i == headTarget && lastArmoryMenu == "Head")
				{
					// Example: an item ordered at 10000 with a 600 wait gives 350 at 10250, shown
					// as BUILT IN: 05:50 (350 / 60 = 5, 350 % 60 = 50).
					int temp = (headOrderTimes[i] + headWaits[i]) - m_Clock.timeStamp; 
					if(m_Clock.isOnline)
					{
						temp = (headOrderTimes[i] + headWaits[i]) - m_Clock.timeStamp; 
					}
					else
					{
						temp = headWaits[i];
					}
					if(temp > 0)
					{
						Debug.Log (temp);
						float minutesFloat = Mathf.Floor(temp/60); 
						float secondsFloat = Mathf.RoundToInt(temp % 60); 
						string minutes = minutesFloat.ToString("00");
						string seconds = secondsFloat.ToString("00");
						
						armoryPrice.text = "BUILT IN: " + minutes + ":" + seconds;
						
						
						armoryWait.text = "SKIP FOR: " + headSkipPrices[i].ToString() + "      .";
						
						armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = true;
					}
					else
					{
						PlayerPrefs.SetInt("Head" + i + "Unlocked", 1);
						// The redraw comes before the Count write. SetHead sees the item unlocked
						// and runs this method again, and that inner pass now skips the item.
						SetArmory("Head",0);
						PlayerPrefs.SetInt("HeadCount", i);
					}
				}
			}
		}
		
		for(int i=0;i<playerMasks.Length;i++)
		{
			if(PlayerPrefs.GetInt("Mask" + i + "Unlocked") == 0 && PlayerPrefs.GetInt("Mask" + i + "Ordered") == 1)
			{	
				maskOrderTimes[i] = PlayerPrefs.GetInt("Mask" + i + "OrderTime");
				if(i == maskTarget && lastArmoryMenu == "Mask")
				{
					int temp = (maskOrderTimes[i] + maskWaits[i]) - m_Clock.timeStamp; 
					if(m_Clock.isOnline)
					{
						temp = (maskOrderTimes[i] + maskWaits[i]) - m_Clock.timeStamp; 
					}
					else
					{
						temp = maskWaits[i];
					}
					if(temp > 0)
					{
						Debug.Log (temp);
						float minutesFloat = Mathf.Floor(temp/60); 
						float secondsFloat = Mathf.RoundToInt(temp % 60); 
						string minutes = minutesFloat.ToString("00");
						string seconds = secondsFloat.ToString("00");
						
						armoryPrice.text = "BUILT IN: " + minutes + ":" + seconds;
						
						
						armoryWait.text = "SKIP FOR: " + maskSkipPrices[i].ToString() + "      .";
						
						armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = true;
					}
					else
					{
						PlayerPrefs.SetInt("Mask" + i + "Unlocked", 1);
						SetArmory("Mask",0);
						PlayerPrefs.SetInt("MaskCount", i);
					}
				}
			}
		}
		
		for(int i=0;i<playerArmors.Length;i++)
		{
			if(PlayerPrefs.GetInt("Armor" + i + "Unlocked") == 0 && PlayerPrefs.GetInt("Armor" + i + "Ordered") == 1)
			{
				armorOrderTimes[i] = PlayerPrefs.GetInt("Armor" + i + "OrderTime");
				if(i == armorTarget && lastArmoryMenu == "Armor")
				{
					int temp = (armorOrderTimes[i] + armorWaits[i]) - m_Clock.timeStamp; 
					if(m_Clock.isOnline)
					{
						temp = (armorOrderTimes[i] + armorWaits[i]) - m_Clock.timeStamp; 
					}
					else
					{
						temp = armorWaits[i];
					}
					if(temp > 0)
					{
						Debug.Log (temp);
						float minutesFloat = Mathf.Floor(temp/60); 
						float secondsFloat = Mathf.RoundToInt(temp % 60); 
						string minutes = minutesFloat.ToString("00");
						string seconds = secondsFloat.ToString("00");
						
						armoryPrice.text = "BUILT IN: " + minutes + ":" + seconds;
						
						
						armoryWait.text = "SKIP FOR: " + armorSkipPrices[i].ToString() + "      .";
						
						armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = true;
					}
					else
					{
						PlayerPrefs.SetInt("Armor" + i + "Unlocked", 1);
						SetArmory("Armor",0);
						PlayerPrefs.SetInt("ArmorCount", i);
					}
				}
			}
		}
		
		for(int i=0;i<playerBlades.Length;i++)
		{
			if(PlayerPrefs.GetInt("Blade" + i + "Unlocked") == 0 && PlayerPrefs.GetInt("Blade" + i + "Ordered") == 1)
			{
				bladeOrderTimes[i] = PlayerPrefs.GetInt("Blade" + i + "OrderTime");
				if(i == bladeTarget && lastArmoryMenu == "Blade")
				{
					int temp = (bladeOrderTimes[i] + bladeWaits[i]) - m_Clock.timeStamp; 
					if(m_Clock.isOnline)
					{
						temp = (bladeOrderTimes[i] + bladeWaits[i]) - m_Clock.timeStamp; 
					}
					else
					{
						temp = bladeWaits[i];
					}
					if(temp > 0)
					{
						Debug.Log (temp);
						float minutesFloat = Mathf.Floor(temp/60); 
						float secondsFloat = Mathf.RoundToInt(temp % 60); 
						string minutes = minutesFloat.ToString("00");
						string seconds = secondsFloat.ToString("00");
						
						armoryPrice.text = "BUILT IN: " + minutes + ":" + seconds;
						
						
						armoryWait.text = "SKIP FOR: " + bladeSkipPrices[i].ToString() + "      .";
						
						armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = true;
					}
					else
					{
						PlayerPrefs.SetInt("Blade" + i + "Unlocked", 1);
						SetArmory("Blade",0);
						PlayerPrefs.SetInt("BladeCount", i);
					}
				}
			}
		}
		
		for(int i=0;i<playerHilts.Length;i++)
		{
			if(PlayerPrefs.GetInt("Hilt" + i + "Unlocked") == 0 && PlayerPrefs.GetInt("Hilt" + i + "Ordered") == 1)
			{	
				hiltOrderTimes[i] = PlayerPrefs.GetInt("Hilt" + i + "OrderTime");
				if(i == hiltTarget && lastArmoryMenu == "Hilt")
				{
					int temp = (hiltOrderTimes[i] + hiltWaits[i]) - m_Clock.timeStamp; 
					if(m_Clock.isOnline)
					{
						temp = (hiltOrderTimes[i] + hiltWaits[i]) - m_Clock.timeStamp; 
					}
					else
					{
						temp = hiltWaits[i];
					}
					if(temp > 0)
					{
						Debug.Log (temp);
						float minutesFloat = Mathf.Floor(temp/60); 
						float secondsFloat = Mathf.RoundToInt(temp % 60); 
						string minutes = minutesFloat.ToString("00");
						string seconds = secondsFloat.ToString("00");
						
						armoryPrice.text = "BUILT IN: " + minutes + ":" + seconds;
						
						
						armoryWait.text = "SKIP FOR: " + hiltSkipPrices[i].ToString() + "      .";
						
						armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = true;
					}
					else
					{
						PlayerPrefs.SetInt("Hilt" + i + "Unlocked", 1);
						SetArmory("Hilt",0);
						PlayerPrefs.SetInt("HiltCount", i);
					}
				}
			}
		}
		
		for(int i=0;i<playerBows.Length;i++)
		{
			if(PlayerPrefs.GetInt("Bow" + i + "Unlocked") == 0 && PlayerPrefs.GetInt("Bow" + i + "Ordered") == 1)
			{
				bowOrderTimes[i] = PlayerPrefs.GetInt("Bow" + i + "OrderTime");
				if(i == bowTarget && lastArmoryMenu == "Bow")
				{
					int temp = (bowOrderTimes[i] + bowWaits[i]) - m_Clock.timeStamp; 
					if(m_Clock.isOnline)
					{
						temp = (bowOrderTimes[i] + bowWaits[i]) - m_Clock.timeStamp; 
					}
					else
					{
						temp = bowWaits[i];
					}
					if(temp > 0)
					{
						Debug.Log (temp);
						float minutesFloat = Mathf.Floor(temp/60); 
						float secondsFloat = Mathf.RoundToInt(temp % 60); 
						string minutes = minutesFloat.ToString("00");
						string seconds = secondsFloat.ToString("00");
						
						armoryPrice.text = "BUILT IN: " + minutes + ":" + seconds;
						
						
						armoryWait.text = "SKIP FOR: " + bowSkipPrices[i].ToString() + "      .";
						
						armoryJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = true;
					}
					else
					{
						PlayerPrefs.SetInt("Bow" + i + "Unlocked", 1);
						SetArmory("Bow",0);
						PlayerPrefs.SetInt("BowCount", i);
					}
				}
			}
		}
		
		for(int i=0;i<playerHorses.Length;i++)
		{
			if(PlayerPrefs.GetInt("Horse" + i + "Unlocked") == 0 && PlayerPrefs.GetInt("Horse" + i + "Ordered") == 1)
			{
				horseOrderTimes[i] = PlayerPrefs.GetInt("Horse" + i + "OrderTime");
				// Horses are checked while the stable is the current menu, rather than through
				// lastArmoryMenu.
				if(i == horseTarget && lastMenu == "Stable")
				{
					int temp = (horseOrderTimes[i] + horseWaits[i]) - m_Clock.timeStamp; 
					
					if(m_Clock.isOnline)
					{
						temp = (horseOrderTimes[i] + horseWaits[i]) - m_Clock.timeStamp; 
					}
					else
					{
						temp = horseWaits[i];
					}
					if(temp > 0)
					{
						Debug.Log (temp);
						float minutesFloat = Mathf.Floor(temp/60); 
						float secondsFloat = Mathf.RoundToInt(temp % 60); 
						string minutes = minutesFloat.ToString("00");
						string seconds = secondsFloat.ToString("00");
						
						stablePrice.text = "TRAINING: " + minutes + ":" + seconds;
						
						
						stableWait.text = "SKIP: " + horseSkipPrices[i].ToString() + "      .";
						
						stableJadeIcon.gameObject.GetComponent<SpriteRenderer>().enabled = true;
					}
					else
					{
						PlayerPrefs.SetInt("Horse" + i + "Unlocked", 1);
						SetArmory("Horse",0);
						PlayerPrefs.SetInt("HorseCount", i);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Allocates each category's tables from the length of its model array and fills them with
	/// fixed titles, descriptions, stats, gold prices, jade skip prices and waits; order times come
	/// from the OrderTime keys. Slots beyond the filled indices stay null or 0.
	/// </summary>
	void SetDescriptions()
	{
		headTitles = new string[playerHeads.Length];
		headDescriptions = new string[playerHeads.Length];
		headStats = new int[playerHeads.Length];
		headPrices = new int[playerHeads.Length];
		headWaits = new int[playerHeads.Length];
		headSkipPrices = new int[playerHeads.Length];
		headOrderTimes = new int[playerHeads.Length];
		
		headTitles[0] = "NO HELMET";
		headTitles[1] = "JINGASA";
		headTitles[2] = "TATAMI KABUTO";
		headTitles[3] = "SUJI BACHI KABUTO";
		
		headDescriptions[0] = "No helmet";
		headDescriptions[1] = "Traditional war hat" + "\n" +
			"worn by Ashigaru and low" + "\n" +
				"rank Samurai alike";
		headDescriptions[2] = "Simple foldable Kabuto" + "\n" +
			"made of leather plates" + "\n" +
				"connected with rope";
		headDescriptions[3] = "Ultimate Kabuto made of" + "\n" +
			"lacquered iron, worn only" + "\n" +
				"by those who deserve it";
		
		// Stats are numbers of bars to light, from 0 to 5.
		headStats[0] = 0;
		headStats[1] = 1;
		headStats[2] = 3;
		headStats[3] = 5;
		
		headPrices[0] = 0;
		headPrices[1] = 500;
		headPrices[2] = 1000;
		headPrices[3] = 5000;
		
		headSkipPrices[0] = 0;
		headSkipPrices[1] = 1;
		headSkipPrices[2] = 2;
		headSkipPrices[3] = 5;
		
		// Waits are in seconds, the unit of m_Clock.timeStamp that CheckTimer subtracts them from.
		headWaits[0] = 0; 
		headWaits[1] = 300; //5 min	
		headWaits[2] = 600; //10 min		
		headWaits[3] = 900; //15 min		
		
		headOrderTimes[0] = PlayerPrefs.GetInt("Head0OrderTime");
		headOrderTimes[1] = PlayerPrefs.GetInt("Head1OrderTime");
		headOrderTimes[2] = PlayerPrefs.GetInt("Head2OrderTime");
		headOrderTimes[3] = PlayerPrefs.GetInt("Head3OrderTime");
		
		maskTitles = new string[playerArmors.Length];
		maskDescriptions = new string[playerArmors.Length];
		maskStats = new int[playerArmors.Length];
		maskPrices = new int[playerArmors.Length];
		maskWaits = new int[playerArmors.Length];
		maskSkipPrices = new int[playerArmors.Length];
		maskOrderTimes = new int[playerArmors.Length];
		
		maskTitles[0] = "NO MASK";
		maskTitles[1] = "MEMPO";
		
		maskDescriptions[0] = "No mask";
		maskDescriptions[1] = "Iron mask made to protect" + "\n" +
			"your face, but also to" + "\n" +
				"bring fear to your foes!";
		
		maskStats[0] = 0;
		maskStats[1] = 5;
		
		maskPrices[0] = 0;
		maskPrices[1] = 500;
		
		maskSkipPrices[0] = 0;
		maskSkipPrices[1] = 1;
		
		maskWaits[0] = 0; 
		maskWaits[1] = 300; //5 min	
		
		maskOrderTimes[0] = PlayerPrefs.GetInt("Mask0OrderTime");
		maskOrderTimes[1] = PlayerPrefs.GetInt("Mask1OrderTime");
		
		armorTitles = new string[playerArmors.Length];
		armorDescriptions = new string[playerArmors.Length];
		armorStats = new int[playerArmors.Length];
		armorPrices = new int[playerArmors.Length];
		armorWaits = new int[playerArmors.Length];
		armorSkipPrices = new int[playerArmors.Length];
		armorOrderTimes = new int[playerArmors.Length];
		
		armorTitles[0] = "NO ARMOR";
		armorTitles[1] = "LEATHER ARMOR";
		armorTitles[2] = "IRON ARMOR";
		
		armorDescriptions[0] = "No armor";
		armorDescriptions[1] = "Light armor made of" + "\n" +
			"leather plates, ensuring" + "\n" +
				"protection and mobility.";
		armorDescriptions[2] = "Plated iron armor" + "\n" +
			"providing ultimate battle" + "\n" +
				"protection.";
		
		armorStats[0] = 0;
		armorStats[1] = 3;
		armorStats[2] = 5;
		
		armorPrices[0] = 0;
		armorPrices[1] = 10000;
		armorPrices[2] = 50000;
		
		armorSkipPrices[0] = 0;
		armorSkipPrices[1] = 1;
		armorSkipPrices[2] = 2;
		
		armorWaits[0] = 0; 
		armorWaits[1] = 300; //5 min	
		armorWaits[2] = 600; //10 min		
		
		armorOrderTimes[0] = PlayerPrefs.GetInt("Armor0OrderTime");
		armorOrderTimes[1] = PlayerPrefs.GetInt("Armor1OrderTime");
		armorOrderTimes[2] = PlayerPrefs.GetInt("Armor2OrderTime");
		
		bladeTitles = new string[playerBlades.Length];
		bladeDescriptions = new string[playerBlades.Length];
		bladeStats = new int[playerBlades.Length];
		bladePrices = new int[playerBlades.Length];
		bladeWaits = new int[playerBlades.Length];
		bladeSkipPrices = new int[playerBlades.Length];
		bladeOrderTimes = new int[playerBlades.Length];
		
		bladeTitles[0] = "WAKIZASHI";
		bladeTitles[1] = "KATANA";
		bladeTitles[2] = "NODACHI";
		bladeTitles[3] = "KEN";
		bladeTitles[4] = "KIRIHA";
		bladeTitles[5] = "KOGARASU";
		
		bladeDescriptions[0] = "Short blade" + "\n" +
			"mostly used as a" + "\n" +
				"backup weapon.";
		bladeDescriptions[1] = "Traditional Japanese blade" + "\n" +
			"used exclusively by" + "\n" +
				"Samurai class";
		bladeDescriptions[2] = "Japanese long sword" + "\n" +
			"provides you with great" + "\n" +
				"impact power and reach";
		bladeDescriptions[3] = "Legendary Imperial" + "\n" +
			"double-edged straight" + "\n" +
				"blade.";
		bladeDescriptions[4] = "Legendary broad blade," + "\n" +
			"clay-tempered for great" + "\n" +
				"cutting performacnce";
		bladeDescriptions[5] = "Unique Tachi blade" + "\n" +
			"created by legendary" + "\n" +
				"bladesmith Amakuni";
		
		bladeStats[0] = 0;
		bladeStats[1] = 1;
		bladeStats[2] = 2;
		bladeStats[3] = 3;
		bladeStats[4] = 4;
		bladeStats[5] = 5;
		
		bladePrices[0] = 0;
		bladePrices[1] = 500;
		bladePrices[2] = 1000;
		bladePrices[3] = 5000;
		bladePrices[4] = 10000;
		bladePrices[5] = 15000;
		
		bladeSkipPrices[0] = 0;
		bladeSkipPrices[1] = 1;
		bladeSkipPrices[2] = 2;
		bladeSkipPrices[3] = 5;
		bladeSkipPrices[4] = 10;
		bladeSkipPrices[5] = 10;
		
		bladeWaits[0] = 0; 
		bladeWaits[1] = 300; //5 min	
		bladeWaits[2] = 600; //10 min		
		bladeWaits[3] = 900; //15 min
		bladeWaits[4] = 1800; //30 min
		bladeWaits[5] = 1800; //30 min
		
		bladeOrderTimes[0] = PlayerPrefs.GetInt("Blade0OrderTime");
		bladeOrderTimes[1] = PlayerPrefs.GetInt("Blade1OrderTime");
		bladeOrderTimes[2] = PlayerPrefs.GetInt("Blade2OrderTime");
		bladeOrderTimes[3] = PlayerPrefs.GetInt("Blade3OrderTime");
		bladeOrderTimes[4] = PlayerPrefs.GetInt("Blade4OrderTime");
		bladeOrderTimes[5] = PlayerPrefs.GetInt("Blade5OrderTime");
		
		
		hiltTitles = new string[playerHilts.Length];
		hiltDescriptions = new string[playerHilts.Length];
		hiltStats = new int[playerHilts.Length];
		hiltPrices = new int[playerHilts.Length];
		hiltWaits = new int[playerHilts.Length];
		hiltSkipPrices = new int[playerHilts.Length];
		hiltOrderTimes = new int[playerHilts.Length];
		
		hiltTitles[0] = "BROWN TSUKA";
		hiltTitles[1] = "FLORAL TSUKA";
		hiltTitles[2] = "BLUE TSUKA";
		hiltTitles[3] = "BLACK TSUKA";
		hiltTitles[4] = "CURVED TSUKA";
		hiltTitles[5] = "DRAGON TSUKA";
		
		hiltDescriptions[0] = "Simple traditional" + "\n" +
			"sword handle";
		hiltDescriptions[1] = "Lacquered wood sword" + "\n" +
			"handle with floral" + "\n" +
				"pattern";
		hiltDescriptions[2] = "Blue leather sword" + "\n" +
			"handle";
		hiltDescriptions[3] = "Specially crafted black" + "\n" +
			"leather handle with" + "\n" +
				"red lacquered wood";
		hiltDescriptions[4] = "Curved sword handle" + "\n" +
			"designed with great grip" + "\n" +
				"and performance in mind";
		hiltDescriptions[5] = "Dragon sword handle" + "\n" +
			"carved by legendary" + "\n" +
				"swordsmith";
		
		hiltStats[0] = 0;
		hiltStats[1] = 1;
		hiltStats[2] = 2;
		hiltStats[3] = 3;
		hiltStats[4] = 4;
		hiltStats[5] = 5;
		
		hiltPrices[0] = 0;
		hiltPrices[1] = 500;
		hiltPrices[2] = 1000;
		hiltPrices[3] = 5000;
		hiltPrices[4] = 10000;
		hiltPrices[5] = 15000;
		
		hiltSkipPrices[0] = 0;
		hiltSkipPrices[1] = 1;
		hiltSkipPrices[2] = 2;
		hiltSkipPrices[3] = 5;
		hiltSkipPrices[4] = 10;
		hiltSkipPrices[5] = 10;
		
		hiltWaits[0] = 0; 
		hiltWaits[1] = 300; //5 min	
		hiltWaits[2] = 600; //10 min		
		hiltWaits[3] = 900; //15 min
		hiltWaits[4] = 1800; //30 min
		hiltWaits[5] = 1800; //30 min
		
		hiltOrderTimes[0] = PlayerPrefs.GetInt("Hilt0OrderTime");
		hiltOrderTimes[1] = PlayerPrefs.GetInt("Hilt1OrderTime");
		hiltOrderTimes[2] = PlayerPrefs.GetInt("Hilt2OrderTime");
		hiltOrderTimes[3] = PlayerPrefs.GetInt("Hilt3OrderTime");
		hiltOrderTimes[4] = PlayerPrefs.GetInt("Hilt4OrderTime");
		hiltOrderTimes[5] = PlayerPrefs.GetInt("Hilt5OrderTime");
		
		
		bowTitles = new string[playerBows.Length];
		bowDescriptions = new string[playerBows.Length];
		bowStats = new int[playerBows.Length];
		bowPrices = new int[playerBows.Length];
		bowWaits = new int[playerBows.Length];
		bowSkipPrices = new int[playerBows.Length];
		bowOrderTimes = new int[playerBows.Length];
		
		bowTitles[0] = "WOODEN BOW";
		bowTitles[1] = "BAMBOO BOW";
		bowTitles[2] = "LAMINATED BOW";
		
		bowDescriptions[0] = "Simple wooden bow" + "\n" +
			"with moderate strength" + "\n" +
				"and reach.";
		bowDescriptions[1] = "Lacquered bamboo bow" + "\n" +
			"with great strength" + "\n" +
				"and precision";
		bowDescriptions[2] = "Bow made of laminated" + "\n" +
			"bamboo, bone and leather" + "\n" +
				"for ultimate performance";
		
		// The base bow starts with one bar, while item 0 in the other categories has none.
		bowStats[0] = 1;
		bowStats[1] = 3;
		bowStats[2] = 5;
		
		bowPrices[0] = 0;
		bowPrices[1] = 500;
		bowPrices[2] = 1000;
		
		bowSkipPrices[0] = 0;
		bowSkipPrices[1] = 1;
		bowSkipPrices[2] = 2;
		
		bowWaits[0] = 0; 
		bowWaits[1] = 300; //5 min	
		bowWaits[2] = 600; //10 min		
		
		bowOrderTimes[0] = PlayerPrefs.GetInt("Bow0OrderTime");
		bowOrderTimes[1] = PlayerPrefs.GetInt("Bow1OrderTime");
		bowOrderTimes[2] = PlayerPrefs.GetInt("Bow2OrderTime");
		
		horseTitles = new string[playerHorses.Length];
		horseDescriptions = new string[playerHorses.Length];
		horseStats = new int[playerHorses.Length];
		horsePrices = new int[playerHorses.Length];
		horseWaits = new int[playerHorses.Length];
		horseSkipPrices = new int[playerHorses.Length];
		horseOrderTimes = new int[playerHorses.Length];
		
		horseTitles[0] = "NO HORSE";
		horseTitles[1] = "PALOMINO";
		horseTitles[2] = "BLUE ROAN";
		horseTitles[3] = "SORREL";
		horseTitles[4] = "WHITE ARMORED";
		horseTitles[5] = "BLACK ARMORED";
		
		horseDescriptions[0] = "NO HORSE\nNO HORSE\nNO HORSE";
		horseDescriptions[1] = "Palomino horse";
		horseDescriptions[2] = "Blue roan horse";
		horseDescriptions[3] = "Sorrel horse";
		horseDescriptions[4] = "Armored white horse";
		horseDescriptions[5] = "Armored black horse";
		
		horseStats[0] = 0;
		horseStats[1] = 1;
		horseStats[2] = 2;
		horseStats[3] = 3;
		horseStats[4] = 4;
		horseStats[5] = 5;
		
		horsePrices[0] = 0;
		horsePrices[1] = 1000;
		horsePrices[2] = 5000;
		horsePrices[3] = 15000;
		horsePrices[4] = 30000;
		horsePrices[5] = 50000;
		
		horseSkipPrices[0] = 0;
		horseSkipPrices[1] = 1;
		horseSkipPrices[2] = 2;
		horseSkipPrices[3] = 5;
		horseSkipPrices[4] = 10;
		horseSkipPrices[5] = 10;
		
		horseWaits[0] = 0; 
		horseWaits[1] = 300; //5 min	
		horseWaits[2] = 600; //10 min		
		horseWaits[3] = 900; //15 min
		horseWaits[4] = 1800; //30 min
		horseWaits[5] = 1800; //30 min
		
		horseOrderTimes[0] = PlayerPrefs.GetInt("Horse0OrderTime");
		horseOrderTimes[1] = PlayerPrefs.GetInt("Horse1OrderTime");
		horseOrderTimes[2] = PlayerPrefs.GetInt("Horse2OrderTime");
		horseOrderTimes[3] = PlayerPrefs.GetInt("Horse3OrderTime");
		horseOrderTimes[4] = PlayerPrefs.GetInt("Horse4OrderTime");
		horseOrderTimes[5] = PlayerPrefs.GetInt("Horse5OrderTime");
		
	}
	
	/// <summary>
	/// Invoked 0.25 s after an offline order attempt. It records the item and the menu to return
	/// to, hides the armory or stable, and offers the instant purchase; for blade 3 the text offers
	/// 5000 coins and 5 jade crystals.
	/// </summary>
	void DisplayOnlineMessage()
	{
		int delta = 0;
		int deltaSkip = 0;
		
		switch(onlineMessageItem)
		{
		case "Head":
			lastOnlineMessageMenu = "Armory";
			onlineMessageItem = "Head";
			onlineMessageItemCount = headTarget; 
			deltaSkip = headSkipPrices[headTarget];
			delta = headPrices[headTarget];
			armoryMenu.gameObject.SetActive(false);
			break;
			
		case "Mask":
			lastOnlineMessageMenu = "Armory";
			onlineMessageItem = "Mask";
			onlineMessageItemCount = maskTarget;
			
			deltaSkip = maskSkipPrices[maskTarget];
			delta = maskPrices[maskTarget];
			armoryMenu.gameObject.SetActive(false);
			break;
			
		case "Armor":
			lastOnlineMessageMenu = "Armory";
			onlineMessageItem = "Armor";
			onlineMessageItemCount = armorTarget;
			deltaSkip = armorSkipPrices[armorTarget];
			delta = armorPrices[armorTarget];
			armoryMenu.gameObject.SetActive(false);
			break;
			
		case "Blade":
			lastOnlineMessageMenu = "Armory";
			onlineMessageItem = "Blade";
			onlineMessageItemCount = bladeTarget;
			deltaSkip = bladeSkipPrices[bladeTarget];
			delta = bladePrices[bladeTarget];
			armoryMenu.gameObject.SetActive(false);
			break;
			
		case "Hilt":
			lastOnlineMessageMenu = "Armory";
			onlineMessageItem = "Hilt";
			onlineMessageItemCount = hiltTarget;
			deltaSkip = hiltSkipPrices[hiltTarget];
			delta = hiltPrices[hiltTarget];
			armoryMenu.gameObject.SetActive(false);
			break;
			
		case "Bow":
			lastOnlineMessageMenu = "Armory";
			onlineMessageItem = "Bow";
			onlineMessageItemCount = bowTarget;
			deltaSkip = bowSkipPrices[bowTarget];
			delta = bowPrices[bowTarget];
			armoryMenu.gameObject.SetActive(false);
			break;
			
		case "Horse":
			lastOnlineMessageMenu = "Stable";
			onlineMessageItem = "Horse";
			onlineMessageItemCount = horseTarget;
			deltaSkip = horseSkipPrices[horseTarget];
			delta = horsePrices[horseTarget];
			stableMenu.gameObject.SetActive(false);
			break;
		}
		
		// The pop-up's Get and Back buttons are handled in DoAction as OnlineGetButton and
		// OnlineBack.
		onlineMessageMenu.gameObject.SetActive(true);
		onlineMessageText.text = "To order this item you need to " + "\n" +
			"be connected to internet, or " + "\n" +
				"you can get it instantly for " + "\n" + delta.ToString() + " coins and " + "\n" + deltaSkip.ToString() + " jade crystals.";
	}
	
	
	/// <summary>
	/// Invoke target called by name from DoAction; renaming it breaks those calls without a compile
	/// error.
	/// </summary>
	void SetArmoryActive()
	{
		armoryMenu.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Stable counterpart of SetArmoryActive, also invoked by name.
	/// </summary>
	void SetStableActive()
	{
		stableMenu.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Invoke target that shows the continue button again 0.5 s after the press that cached an ad.
	/// </summary>
	void ResetContinueButton(){
		continueButton.gameObject.SetActive(true);
	}
	
	
	/// <summary>
	/// Public entry point for other components to add gold. A negative amount subtracts, and there
	/// is no lower bound.
	/// </summary>
	public void AddGold(float amount)
	{
		float newVal = PlayerPrefs.GetFloat("TotalGold");
		newVal += amount;
		currentGold.text = newVal.ToString("f0");
		PlayerPrefs.SetFloat("TotalGold", newVal);
	}
	
	/// <summary>
	/// Adds jade, saves it, updates the label and appends a marker to m_IAP.socialStatus.
	/// </summary>
	public void AddJade(float amount)
	{
		float newVal = PlayerPrefs.GetFloat("TotalJade");
		newVal += amount;
		PlayerPrefs.SetFloat("TotalJade", newVal);
		currentJade.text = newVal.ToString("f0");
		m_IAP.socialStatus.text += "add5";
	}
	
	/// <summary>
	/// Passes straight to m_Clock.AddEnergy; the energy label catches up on the next frame through
	/// GetTouch2D.
	/// </summary>
	public void AddEnergy(int amount)
	{
		m_Clock.AddEnergy(amount);
	}
	
	/// <summary>
	/// Grants level 3 of achievement 13 once, guarded by its own PlayerPrefs flag, then refreshes
	/// the achievement tracker.
	/// </summary>
	public void UnlockSocialAchievement()
	{
		if(PlayerPrefs.GetInt("Achievement13Level3") == 0)
		{
			PlayerPrefs.SetInt("Achievement13Level3", 1);
			m_AchievementDisplay.AddToQueue(13,2);
			m_AchievementsMainTracker.UpdateAchievements();
		}
	}
}
