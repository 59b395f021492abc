// The MainMenu scene: its objects, the buttons the tap handlers switch on under the menu each belongs to,
// array lengths and the inspector numbers the menu needs.
using System.Linq;
using UnityEngine;
using static SceneKit;

static class MainMenuScene
{
	/// <summary>
	/// Builds the whole menu hierarchy in a fixed order and ends with Wire, which fills only
	/// references that are still empty, so every field set here keeps its value and anything left
	/// unset gets a placeholder child or the first scene script of its type.
	/// </summary>
	public static void Build()
	{
		// Clock first: the menu's Start reads its energy.
		Transform services = Obj("Services").transform;
		Clock clock = Add<Clock>("Clock", services);
		clock.waitTime = 600;
		clock.timeServerURL = TimeServer.Start();
		// Twelve dials named Dial00 to Dial11, each a SpriteRenderer on its own child of the
		// clock.
		clock.clockDials = Row("Dial", clock.transform, 12, (n, p) => Add<SpriteRenderer>(n, p));
		// Each service type gets a child of Services named after the type, carrying one component
		// of that type; Wire later hands these to any script field of the same type.
		foreach (var t in new[] { typeof(FBMain), typeof(SocialMain), typeof(UnityAdsHolder), typeof(ChartboostHolder), typeof(AdMobMain), typeof(GP_Leaderboard) })
			Obj(t.Name, services, t);
		// m_MainMenu is not set here: Wire fills it with the MainMenu component on the root built
		// below.
		InAppPurchases iap = Add<InAppPurchases>("InAppPurchases", services);
		iap.socialStatus = Text("SocialStatus", iap.transform);

		// One root carries all five menu scripts, so Wire's search for any of these types finds
		// them here.
		GameObject root = Obj("MainMenu", null, typeof(MainMenu), typeof(MenuCamera), typeof(AchievementDisplay), typeof(AchievementsMainTracker), typeof(TimeKeeper));
		var mm = root.GetComponent<MainMenu>();
		var cam = root.GetComponent<MenuCamera>();

		Camera main = Add<Camera>("MainCamera");
		// Tagged so that Camera.main, which looks a camera up by this tag, returns it.
		main.tag = "MainCamera";
		Camera guiCam = Add<Camera>("GUICamera");
		// touchCamera and guiCamera are the same Camera object, so whatever is set on one is seen
		// through the other.
		mm.mainCamera = main; mm.touchCamera = guiCam; mm.guiCamera = guiCam;

		// Inspector camera poses; the camera starts on the title view.
		cam.mainCamera = main.transform;
		cam.mainTarget.camPos = new Vector3(0, 5, -10); cam.mainTarget.camEul = new Vector3(10, 0, 0);
		// Only mainTarget gets an angle here; the other poses set camPos alone and keep whatever
		// camEul they already hold.
		cam.helmetTarget.camPos = new Vector3(0.5f, 6, -3); cam.armorTarget.camPos = new Vector3(0.5f, 4, -4);
		cam.bladeTarget.camPos = new Vector3(1, 4, -3); cam.hiltTarget.camPos = new Vector3(1, 3.5f, -2.5f);
		cam.bowTarget.camPos = new Vector3(-1, 4, -3); cam.stableTarget.camPos = new Vector3(20, 5, -10);
		cam.progressTarget.camPos = new Vector3(-20, 5, -10); cam.settingsTarget.camPos = new Vector3(-10, 8, -10);
		// The start position (0, 20, -40) matches none of the poses above.
		main.transform.position = new Vector3(0, 20, -40);
		cam.mainLight = Add<Light>("MainLight");
		cam.thunderLight = Add<Light>("ThunderLight");
		// Intensity 0 keeps the thunder light dark until something raises it.
		cam.thunderLight.intensity = 0;
		cam.titleText = Obj("Title").Hidden().transform;

		AudioSource sound = Add<AudioSource>("SoundFX"), music = Add<AudioSource>("Music");
		sound.gameObject.AddComponent<AudioSourceCheck>().isSound = true;
		music.gameObject.AddComponent<AudioSourceCheck>().isMusic = true;
		// Sound is element 0 and music element 1, and cam.mainAudio is that same sound source.
		mm.audioSources = new[] { sound, music };
		cam.mainAudio = sound;

		// The samurai and the items the armory and stable show.
		Transform samurai = Obj("Samurai").transform;
		mm.samuraiAnimator = samurai.gameObject.AddComponent<Animator>();
		mm.samuraiAnimator.SetState("Idle");
		mm.bowAnimatorHolder = Obj("BowAnimator", samurai, typeof(Animator)).transform;
		// Row names from 00, so heads are Head00 to Head03 and the array length (4 here) bounds
		// every index the menu uses.
		mm.playerHeads = Row("Head", samurai, 4, Item);
		mm.playerMasks = Row("Mask", samurai, 2, Item);
		mm.playerArmors = Row("Armor", samurai, 3, Item);
		mm.playerBlades = Row("Blade", samurai, 6, Item);
		mm.playerHilts = Row("Hilt", samurai, 6, Item);
		// Blades, hilts and scabbard hilts all have 6 entries, as bows and back bows both have 3.
		mm.playerHiltsScab = Row("HiltScab", samurai, 6, Item);
		mm.playerBows = Row("Bow", samurai, 3, Item);
		mm.playerBowsBack = Row("BowBack", samurai, 3, Item);
		// The horses hang under their own root, StableYard, rather than under the samurai.
		mm.playerHorses = Row("Horse", Obj("StableYard").transform, 6, Item);

		// Level markers on the map.
		Transform map = Obj("Map").transform;
		foreach (string level in new[] { "Level1", "Level2", "Level3", "Duel1", "Duel2", "Duel3", "Tutorial" })
			Button(level, map, "3DButton", 8);

		Transform guiRoot = Obj("GUI").transform;
		mm.titleFormation = Item("TitleFormation", guiRoot);
		mm.levelRainFormation = Item("LevelRainFormation", guiRoot);
		mm.mainGUI = Item("MainGUI", guiRoot);
		mm.displaysGUI = Item("Displays", guiRoot);
		foreach (string b in new[] { "DisplayEnergy", "DisplayJade", "DisplayGold" }) Button(b, mm.displaysGUI);
		mm.currentGold = Text("CurrentGold", mm.displaysGUI);
		mm.currentJade = Text("CurrentJade", mm.displaysGUI);
		mm.currentEnergy = Text("CurrentEnergy", mm.displaysGUI);

		// Makes a panel with its named buttons and leaves it inactive; the caller switches on only
		// the panel that should show first.
		Transform Menu(string name, Transform parent, params string[] buttons)
		{
			Transform m = Item(name, parent);
			foreach (string b in buttons) Button(b, m);
			m.gameObject.SetActive(false);
			return m;
		}
		Transform gui = mm.mainGUI;
		mm.mainMenu = Menu("MainMenuPanel", gui, "Campaign", "TutorialMain", "Armory", "Stable", "Progress", "Settings", "PaperTw", "PaperIn", "PaperFB");
		// The main menu panel is the only panel made active at build time.
		mm.mainMenu.gameObject.SetActive(true);
		mm.mapMenu = Menu("MapMenu", gui, "MapBack");

		mm.levelMenu = Menu("LevelMenu", gui, "LevelBack");
		// Its collider is switched off at the end of Build, after Wire has run.
		mm.continueButton = Button("LevelContinueButton", mm.levelMenu).transform;
		mm.continueButtonText = Text("ContinueButtonText", mm.continueButton);
		mm.levelTitle = Text("LevelTitle", mm.levelMenu);
		mm.levelDescription = Text("LevelDescription", mm.levelMenu);
		mm.levelTopScore = Text("LevelTopScore", mm.levelMenu);
		// Five difficulty bars, DiffBar00 to DiffBar04.
		mm.levelDiffBars = Row("DiffBar", mm.levelMenu, 5, Item);
		mm.duelEnergyIcon = Item("DuelEnergyIcon", mm.levelMenu);

		mm.perksMenu = Menu("PerksMenu", gui, "PerksBack");
		// The eight perk buttons are kept as SpriteRenderers rather than transforms.
		mm.goldButton = Button("SupportGold", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.safeButton = Button("SupportSafe", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.distanceButton = Button("SupportDistance", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.pickupsButton = Button("SupportPickups", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.arrowsButton = Button("SupportArrows", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.armyButton = Button("SupportArmy", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.roninButton = Button("SupportRonin", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.armorButton = Button("SupportArmor", mm.perksMenu).GetComponent<SpriteRenderer>();
		mm.buyPerkButton = Button("PerksBuy", mm.perksMenu).transform;
		mm.playLevelButton = Button("PlayLevelButton", mm.perksMenu).transform;
		// The play button's label is a child of the button itself.
		mm.perksMenuButtonText = Text("PerksMenuButtonText", mm.playLevelButton);
		mm.battleEnergyIcon = Item("BattleEnergyIcon", mm.perksMenu);
		mm.perksTitle = Text("PerksTitle", mm.perksMenu);
		mm.perksDescription = Text("PerksDescription", mm.perksMenu);
		mm.perksPrice = Text("PerksPrice", mm.perksMenu);

		mm.armoryMenu = Menu("ArmoryMenu", gui, "ArmoryButtonLeft", "ArmoryButtonRight", "ArmoryOrderButton", "ArmoryBack");
		mm.headIcon = Button("ArmoryHead", mm.armoryMenu).GetComponent<SpriteRenderer>();
		mm.maskIcon = Button("ArmoryMask", mm.armoryMenu).GetComponent<SpriteRenderer>();
		mm.armorIcon = Button("ArmoryArmor", mm.armoryMenu).GetComponent<SpriteRenderer>();
		mm.bladeIcon = Button("ArmoryBlade", mm.armoryMenu).GetComponent<SpriteRenderer>();
		mm.hiltIcon = Button("ArmoryHilt", mm.armoryMenu).GetComponent<SpriteRenderer>();
		mm.bowIcon = Button("ArmoryBow", mm.armoryMenu).GetComponent<SpriteRenderer>();
		mm.radioButtonsHolderArmory = Item("RadioButtonsArmory", mm.armoryMenu);
		// from = 1 names these RadioArmory01 to RadioArmory06 while the array index still runs 0
		// to 5, so element i is named i+1.
		mm.radioButtonsArmory = Row("RadioArmory", mm.radioButtonsHolderArmory, 6, (n, p) => Button(n, p).transform, 1);
		mm.radioButtonsCurrentArmory = Item("RadioCurrentArmory", mm.armoryMenu);
		mm.armoryStatsBars = Row("ArmoryStatsBar", mm.armoryMenu, 5, Item);
		mm.armoryJadeIcon = Obj("ArmoryJadeIcon", mm.armoryMenu, typeof(SpriteRenderer)).transform;
		// Each field name doubles as the object name with its first letter raised, e.g.
		// armoryPrice fills ArmoryPrice; Set finds the field by reflection, public or private, and
		// a name with no matching field leaves GetField null, so SetValue throws.
		foreach (string t in new[] { "armoryName", "armoryDescription", "armoryStatsText", "armoryPrice", "armoryWait", "armoryButtonText" })
			Set(mm, t, Text(char.ToUpper(t[0]) + t.Substring(1), mm.armoryMenu));

		mm.stableMenu = Menu("StableMenu", gui, "StableButtonLeft", "StableButtonRight", "StableOrderButton", "StableBack");
		mm.radioButtonsHolderStable = Item("RadioButtonsStable", mm.stableMenu);
		mm.radioButtonsStable = Row("RadioStable", mm.radioButtonsHolderStable, 6, (n, p) => Button(n, p).transform, 1);
		mm.radioButtonsCurrentStable = Item("RadioCurrentStable", mm.stableMenu);
		mm.stableStatsBars = Row("StableStatsBar", mm.stableMenu, 5, Item);
		mm.stableJadeIcon = Obj("StableJadeIcon", mm.stableMenu, typeof(SpriteRenderer)).transform;
		foreach (string t in new[] { "stableName", "stableDescription", "stableStatsText", "stablePrice", "stableWait", "stableButtonText" })
			Set(mm, t, Text(char.ToUpper(t[0]) + t.Substring(1), mm.stableMenu));

		mm.progressMenu = Menu("ProgressMenu", gui, "ProgressButtonLeft", "ProgressButtonRight", "ProgressBack", "ProgressIn", "ProgressFB", "ShowLeaderboard");
		// ProgressTw is made apart from the Menu list and gets a ButtonBehavior added.
		Button("ProgressTw", mm.progressMenu).AddComponent<ButtonBehavior>();
		// ProgressRadio01 to ProgressRadio05, while the screens below run ProgressScreen00 to
		// ProgressScreen04.
		mm.radioButtonsProgress = Row("ProgressRadio", mm.progressMenu, 5, (n, p) => Button(n, p).transform, 1);
		mm.radioButtonCurrentProgress = Item("ProgressRadioCurrent", mm.progressMenu);
		mm.progScreens = Row("ProgressScreen", mm.progressMenu, 5, Item);
		// Screen 0 holds the progress text, screen 1 the kills text and screen 2 the achievement
		// list.
		mm.progProgressText = Text("ProgProgressText", mm.progScreens[0]);
		mm.progKillsText = Text("ProgKillsText", mm.progScreens[1]);
		mm.achievementSingleMenu = Menu("AchievementSingleMenu", gui, "AchievementBack");
		// The single-achievement view is the same transform as its menu, not a separate object.
		mm.progSingleAchievement = mm.achievementSingleMenu;
		// The four texts keep this order, and the trackers below read them by index 0 to 3.
		TextMesh[] achTexts = new[] { "AchievementTitle", "AchievementText", "AchievementNext", "AchievementLocked" }.Select(n => Text(n, mm.achievementSingleMenu)).ToArray();
		var tracker = root.GetComponent<AchievementsMainTracker>();
		tracker.achievementsHolder = Item("Achievements", mm.progScreens[2]);
		// Fifteen achievement buttons, Ach00 to Ach14, each with its own tracker that shares the
		// one set of four texts.
		foreach (Transform a in Row("Ach", tracker.achievementsHolder, 15, (n, p) => Button(n, p).transform))
		{
			var t = a.gameObject.AddComponent<AchievementTracker>();
			t.achievementTitle = achTexts[0]; t.achievementText = achTexts[1]; t.achievementNext = achTexts[2]; t.achievementLocked = achTexts[3];
			// Each achievement gets four icons, Icon00 to Icon03, stored through reflection into
			// its achievementIcons field.
			Set(t, "achievementIcons", Row("Icon", a, 4, Item));
		}

		mm.settingsMenu = Menu("SettingsMenu", gui, "SettingsSound", "SettingsMusic", "SettingsBack");
		mm.resetStatsButton = Button("SettingsResetButton", mm.settingsMenu).GetComponent<SpriteRenderer>();
		// Named so that the settings handler's character checks read their digits.
		Row("SoundBar", mm.settingsMenu, 10, (n, p) => Button(n, p), 1);
		// Like SoundBar, these are Music_VolBar01 to Music_VolBar10; the result is not stored
		// anywhere.
		Row("Music_VolBar", mm.settingsMenu, 10, (n, p) => Button(n, p), 1);

		// The purchase, message and online panels hang from the GUI root, not from MainGUI.
		mm.energyPurchaseMenu = Menu("EnergyPurchaseMenu", guiRoot, "PurchaseEnergy1", "PurchaseEnergy2", "PurchaseEnergy3", "PurchaseBackEnergy");
		mm.freeEnergyButton = Button("FreeEnergyButton", mm.energyPurchaseMenu).transform;
		mm.jadePurchaseMenu = Menu("JadePurchaseMenu", guiRoot, "PurchaseBackJade");
		// InAppPurchases.RestoreButton maps the SKUs jade5, jade15 and jade50 to jade5Sprite,
		// jade15Sprite and jade50Sprite, which are these three buttons in this order.
		mm.jade5Sprite = Button("PurchaseJade1", mm.jadePurchaseMenu).GetComponent<SpriteRenderer>();
		mm.jade15Sprite = Button("PurchaseJade2", mm.jadePurchaseMenu).GetComponent<SpriteRenderer>();
		mm.jade50Sprite = Button("PurchaseJade3", mm.jadePurchaseMenu).GetComponent<SpriteRenderer>();
		mm.goldPurchaseMenu = Menu("GoldPurchaseMenu", guiRoot, "PurchaseGold1", "PurchaseGold2", "PurchaseGold3", "PurchaseBackGold");
		mm.freeGoldButton = Button("FreeGoldButton", mm.goldPurchaseMenu).transform;
		// The ad and invite buttons for free gold start inactive.
		mm.freeGoldAd = Button("FreeGoldButtonAd", mm.goldPurchaseMenu).Hidden().transform;
		mm.freeGoldInvite = Button("FreeGoldButtonInvite", mm.goldPurchaseMenu).Hidden().transform;
		mm.messageMenu = Menu("MessageMenu", guiRoot);
		mm.messageContinueButton = Button("MessageContinueButton", mm.messageMenu).transform;
		mm.messageTitle = Text("MessageTitle", mm.messageMenu);
		mm.messageText = Text("MessageText", mm.messageMenu);
		mm.onlineMessageMenu = Menu("OnlineMessageMenu", guiRoot, "OnlineBack", "OnlineGetButton");
		mm.onlineMessageTitle = Text("OnlineMessageTitle", mm.onlineMessageMenu);
		mm.onlineMessageText = Text("OnlineMessageText", mm.onlineMessageMenu);

		var display = root.GetComponent<AchievementDisplay>();
		display.achievementDisplay = Obj("AchievementBanner", guiRoot, typeof(GUIPositioner)).transform;
		display.achievementName = Text("AchievementName", display.achievementDisplay);

		// Called with no field names, so every empty inspector reference gets filled.
		Wire();
		// Runs after Wire and turns off colliders Button already added, so a raycast misses both
		// continue buttons at start.
		mm.continueButton.GetComponent<BoxCollider>().enabled = false;
		mm.messageContinueButton.GetComponent<BoxCollider>().enabled = false;
	}
}
