// The in-level scenes: what battles, duels and the tutorial share (player, horse, GUI screens, game buttons,
// supports, scenery), the battle levels' waves and weather, and the animator tables read from the state and
// parameter names the scripts use.
using System.Linq;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Battle, Duel and Tutorial each begin with Common, which builds everything they share. Each then
/// adds its own enemies or targets and ends with Finish, so the by-name fixes and Wire run only
/// after every script in the scene exists.
/// </summary>
static class LevelScene
{
	// Animator tables: "from param to" (from * is any state, param !name is a bool that is false) and
	// "clip length next"; a + in a state name stands for a space.
	static void Table(Animator a, string first, string[] transitions, string[] clips)
	{
		// The first state is set before any transition or clip is added.
		a.SetState(first);
		// Each transition line splits on spaces into exactly three parts. For example,
		// "Horse_riding !hasHorse M_run" gives from "Horse_riding", parameter "hasHorse" with the
		// value false, and to "M_run". A leading "*" becomes a null from-state. The + in the
		// target state name is replaced by a space.
		foreach (string[] t in transitions.Select(t => t.Split(' ')))
			a.AddTransition(t[0] == "*" ? null : t[0], t[1].TrimStart('!'), t[2].Replace('+', ' '), !t[1].StartsWith("!"));
		// Clip lines are "name length" or "name length next". The length is parsed with the
		// invariant culture, so "0.8" reads the same under any locale. A two-part line such as
		// "Aiming 1" passes null as its next state.
		foreach (string[] c in clips.Select(c => c.Split(' ')))
			a.AddClip(c[0].Replace('+', ' '), float.Parse(c[1], System.Globalization.CultureInfo.InvariantCulture), c.Length > 2 ? c[2] : null);
	}

	/// <summary>
	/// Each entry is "parameter state". PlayerTable uses the whole entry as the tail of a
	/// transition out of 2H_combat_run, and splits off the state half to build clip lines.
	/// "2H_Heavy+Smash" therefore becomes "2H_Heavy Smash" in both places.
	/// </summary>
	static readonly string[] Attacks = { "swing_right 2H_swing_mid_right", "swing_left 2H_swing_mid_left", "thrust_mid 2H_Thurst",
		"swing_high 2H_Walk_swing_high_stright", "uppercut 2H_360_Uppercut_on_place", "special 2H_Specal_attack",
		"power_thrust 2H_Power_Trust", "heavy_smash 2H_Heavy+Smash", "block_start 2H_block_Start" };

	/// <summary>
	/// The table starts in M_run. The listed transitions cover mounting the horse, drawing and
	/// sheathing the sword, the bow and death. The nine attack entries are appended as transitions
	/// from 2H_combat_run.
	/// </summary>
	static void PlayerTable(Animator a)
	{
		// Clip rows: the seven attacks that contain neither "block" nor "special" get 0.8 s back
		// to 2H_combat_run. Blocking chains 2H_block_Start (0.25 s) into 2H_block (0.75 s) and
		// then combat run. The special attack has its own 1.5 s row.
		Table(a, "M_run", new[] {
			"M_run hasHorse Horse_riding", "Horse_riding !hasHorse M_run",
			"Horse_riding swing_left Spear_left", "Horse_riding swing_right Spear_right",
			"M_run unsheath_sword 2H_sword_out", "M_run hasBow Archer_takeBow_out",
			"2H_combat_run sheath_sword 2H_sword_back", "2H_combat_run !hasWeapon 2H_sword_back",
			"Archer_run unsheath_sword 2H_sword_out", "Archer_run !hasBow Archer_putBow_back",
			"Archer_run chargeBow Archer_charging", "Aiming !chargeBow Archer_walk_shooting",
			"* die_default Death" }.Concat(Attacks.Select(t => "2H_combat_run " + t)).ToArray(),
			new[] { "Spear_left 0.8 Horse_riding", "Spear_right 0.8 Horse_riding", "2H_sword_out 0.6 2H_combat_run", "2H_sword_back 0.5 M_run",
				"Archer_takeBow_out 0.5 Archer_run", "Archer_putBow_back 0.5 M_run", "Archer_charging 0.5 Aiming", "Aiming 1",
				"Archer_walk_shooting 0.5 Archer_run", "2H_block_Start 0.25 2H_block", "2H_block 0.75 2H_combat_run", "2H_Specal_attack 1.5 2H_combat_run" }
				.Concat(Attacks.Where(t => !t.Contains("block") && !t.Contains("special")).Select(t => t.Split(' ')[1] + " 0.8 2H_combat_run")).ToArray());
	}

	/// <summary>
	/// Archers start in Archer_walk_Combat and respond only to doAttack0, which fetches an arrow
	/// and shoots. Melee enemies start in 2H_Cautious_walk, where doAttack0 to doAttack3 each lead
	/// to a 1 s swing or thrust and back. For both kinds, isDead leads to Death from any state, and
	/// quickSwitch leaves Death again.
	/// </summary>
	static void EnemyTable(Animator a, bool archer)
	{
		if (archer)
			Table(a, "Archer_walk_Combat", new[] { "Archer_walk_Combat doAttack0 Get_Arrow", "* isDead Death", "Death quickSwitch Archer_walk_Combat" },
				new[] { "Get_Arrow 0.8 Archer_Shooting", "Archer_Shooting 0.4 Archer_walk_Combat" });
		else
			Table(a, "2H_Cautious_walk", new[] { "2H_Cautious_walk doAttack3 2H_thrust_mid", "2H_Cautious_walk doAttack1 2H_swing_mid_left",
				"2H_Cautious_walk doAttack0 2H_swing_mid_right", "2H_Cautious_walk doAttack2 2H_swing_high_straight_down", "* isDead Death",
				"Death quickSwitch 2H_Cautious_walk" },
				new[] { "2H_thrust_mid 1 2H_Cautious_walk", "2H_swing_mid_left 1 2H_Cautious_walk", "2H_swing_mid_right 1 2H_Cautious_walk",
					"2H_swing_high_straight_down 1 2H_Cautious_walk" });
	}

	// The ronin and the army fighters: only their run state is read.
	static void FighterTable(Animator a) { Table(a, "2H_combat_run", new[] { "* isDead Death", "Death walk 2H_combat_run" }, new string[0]); }

	/// <summary>
	/// The defaults give an untagged object on layer 0 with a solid collider. Callers that need the
	/// collider's centre moved do it on the returned object afterwards.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, string tag = "Untagged", int layer = 0, bool trigger = false)
	{
		// The object comes from Obj with the given parent; a null parent puts it at the scene
		// root.
		GameObject g = Obj(name, parent);
		g.transform.localPosition = at;
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = size; c.isTrigger = trigger;
		g.tag = tag; g.layer = layer;
		return g;
	}
	// A button whose label, the first text under it, the GUI reads and writes.
	static Transform Labelled(string name, Transform parent)
	{
		// A child Text named "Label" is added under the button, and the button's own transform is
		// returned.
		Transform b = Button(name, parent).transform;
		Text("Label", b);
		return b;
	}
	/// <summary>
	/// Screens are built hidden; only the HUD and displays start visible.
	/// </summary>
	static Transform Screen(string name, Transform parent) { return Obj(name, parent).Hidden().transform; }

	/// <summary>
	/// Holds the objects Common builds that the scene builders and Finish still need.
	/// </summary>
	class Level { public Transform player, horse, ronin, gui; public GameStatus status; }

	/// <summary>What every in-level scene holds: the player first (its Start sets the horse the others read).</summary>
	static Level Common(bool duel, bool tutorial)
	{
		// The player, its weapons and armour.
		GameObject playerObj = Box("Player", null, new Vector3(0, 0.8f, 0), new Vector3(1, 2, 1), "Player", 0, true);
		// The object sits at y 0.8, and the centre is raised 0.2, so the 2-high trigger box spans
		// world y 0 to 2.
		playerObj.GetComponent<BoxCollider>().center = new Vector3(0, 0.2f, 0);
		PlayerMovement pm = playerObj.AddComponent<PlayerMovement>();
		Transform player = playerObj.transform;
		pm.rageTimer = 0;
		// The animator sits on a child named Samurai. PlayerTable fills its states, and
		// samuraiMesh later points at the same transform.
		pm.mainAnimator = Add<Animator>("Samurai", player);
		PlayerTable(pm.mainAnimator);
		pm.bowAnimator = Add<Animator>("BowAnimator", player);
		pm.m_PlayerAudio = Obj("PlayerSteps", player, typeof(AudioSource), typeof(PlayerAudio)).GetComponent<PlayerAudio>();
		// The blade's collider is a capsule, which its script sizes to the chosen blade; it is live only
		// while an attack swings.
		GameObject sword = Obj("Sword", player, typeof(CapsuleCollider), typeof(Renderer), typeof(ParticleSystem));
		// The sword is placed one unit in front of the player's origin.
		sword.transform.localPosition = new Vector3(0, 0, 1);
		sword.tag = "PlayerSword";
		sword.GetComponent<CapsuleCollider>().isTrigger = true;
		sword.GetComponent<CapsuleCollider>().enabled = false;
		Obj("Sparks", sword.transform, typeof(ParticleSystem), typeof(AudioSource));
		SwordScript blade = sword.AddComponent<SwordScript>();
		blade.isPlayer = true;
		// Row is given a count of six for the blades and six for the hilts, under the sword, each
		// with a Renderer and hidden. The three bows go under the player rather than the sword.
		blade.weapons = Row("Blade", sword.transform, 6, (n, p) => Obj(n, p, typeof(Renderer)).Hidden().transform);
		blade.hilts = Row("Hilt", sword.transform, 6, (n, p) => Obj(n, p, typeof(Renderer)).Hidden().transform);
		blade.bows = Row("Bow", player, 3, (n, p) => Obj(n, p).Hidden().transform);
		// swordHolder and swordObject are both set to the same sword transform.
		pm.swordHolder = pm.swordObject = sword.transform;
		pm.bowObject = Obj("BowInHand", player).Hidden().transform;
		pm.arrowObject = Obj("HandArrow", player, typeof(Renderer)).transform;
		pm.arrowObject.localPosition = new Vector3(0.3f, 0.6f, 0.5f);
		// The flying arrow is a root object, so moving the player does not carry it. It is hidden
		// at build time and shares the PlayerSword tag with the blade.
		GameObject arrow = Box("FlyingArrow", null, Vector3.zero, new Vector3(0.2f, 0.2f, 1), "PlayerSword", 0, true).Hidden();
		arrow.AddComponent<ArrowScript>();
		pm.flyingArrow = arrow.transform;
		// Three pieces of each armour kind are built per side, each made by Item.
		pm.shoulderArmorsL = Row("ShoulderL", player, 3, Item); pm.shoulderArmorsR = Row("ShoulderR", player, 3, Item);
		pm.handArmorsL = Row("HandL", player, 3, Item); pm.handArmorsR = Row("HandR", player, 3, Item);
		pm.samuraiMesh = pm.mainAnimator.transform;

		// The horse is a separate root object, a 1 × 2 × 2.5 trigger box at the origin. The player
		// reaches it through horseTrans.
		GameObject horseObj = Box("Horse", null, Vector3.zero, new Vector3(1, 2, 2.5f), "Horse", 0, true);
		HorseMovement horse = horseObj.AddComponent<HorseMovement>();
		// Top speed and running speed are both set to 8.
		horse.topSpeed = horse.runningSpeed = 8;
		pm.horseTrans = horseObj.transform;
		// The rider's spear rides with the horse: out of the run when there is no horse.
		GameObject spear = Box("Spear", horseObj.transform, new Vector3(0.5f, 1.8f, 1.5f), new Vector3(0.3f, 0.3f, 2), "PlayerSpear", 0, true);
		spear.AddComponent<ParticleSystem>();
		SwordScript spearScript = spear.AddComponent<SwordScript>();
		spearScript.isPlayer = true;
		pm.spearObject = spear.transform;

		// The camera on the player's head, with the blood that splatters on it.
		Camera main = Add<Camera>("MainCamera");
		main.tag = "MainCamera";
		HeadCamera head = main.gameObject.AddComponent<HeadCamera>();
		// The camera's target is a "Head" child 0.8 above the player's origin. The player itself
		// is the secondary target.
		head.camTarget = Item("Head", player); head.camTarget.localPosition = new Vector3(0, 0.8f, 0);
		head.camTargetSec = player;
		head.playerAnimator = pm.mainAnimator;
		// A single array of seven splatter objects under the main camera is assigned to both the
		// blade and the spear.
		blade.bloodSplatters = spearScript.bloodSplatters = Row("BloodSplatter", main.transform, 7, (n, p) => Obj(n, p, typeof(Renderer), typeof(BloodSplatter)).Hidden().transform);
		// The GUI camera is the touch camera for both GameTouchDetection and GameGUI.
		Camera guiCam = Add<Camera>("GUICamera");

		// One root object carries both GameStatus and GameTouchDetection; the GUI and support
		// wiring below hang off it.
		GameObject controller = Obj("gameController", null, typeof(GameStatus), typeof(GameTouchDetection));
		GameStatus status = controller.GetComponent<GameStatus>();
		status.duelMode = duel; status.tutorialMode = tutorial;
		status.backgroundBuzz = Add<AudioSource>("BuzzSound");
		// The buzz is flagged as a sound and the background music as music, one AudioSourceCheck
		// each.
		status.backgroundBuzz.gameObject.AddComponent<AudioSourceCheck>().isSound = true;
		status.backgroundMusic = Add<AudioSource>("BackgroundMusic");
		status.backgroundMusic.gameObject.AddComponent<AudioSourceCheck>().isMusic = true;
		GameTouchDetection touch = controller.GetComponent<GameTouchDetection>();
		touch.touchCamera = guiCam;
		touch.samuraiObj = player;
		touch.minSwipeDistance = 1.2f;

		// The GUI: the HUD with the game buttons, the counters, and the screens GameGUI switches.
		GameObject guiObj = Obj("GUI", null, typeof(GameGUI), typeof(TimeKeeper), typeof(AchievementDisplay));
		Transform gui = guiObj.transform;
		GameGUI g = guiObj.GetComponent<GameGUI>();
		g.touchCamera = guiCam; g.gameController = controller.transform; g.playerTrans = player;
		g.gameGUI = Item("HUD", gui);
		status.guiPauseButton = Button("PauseButton", g.gameGUI).transform;
		g.scoreDisplay = Text("ScoreDisplay", g.gameGUI);
		g.tasksDisplay = Text("TasksDisplay", g.gameGUI);
		// Each name is used both as the object's name under the HUD and as the name passed to Set
		// together with GameGUI.
		foreach (string icon in new[] { "swordIcon", "bowIcon", "powerUpsIcon", "defenseIcon", "glow" }) Set(g, icon, Item(icon, g.gameGUI));
		// Game buttons are untagged, sit on layer 9 and go under the HUD.
		Transform GameButton(string name) { return Button(name, g.gameGUI, "Untagged", 9).transform; }
		status.guiSheathButton = GameButton("SheathButton");
		status.guiBowButton = GameButton("BowButton");
		status.guiDefenseButton = GameButton("DefenseButton");
		touch.roninButton = GameButton("RoninButton");
		touch.arrowsButton = GameButton("ArrowsButton");
		touch.armyButton = GameButton("ArmyButton");
		// reactButtons holds the SpriteRenderers of the sheath, bow and defense buttons, in that
		// order.
		g.reactButtons = new[] { status.guiSheathButton, status.guiBowButton, status.guiDefenseButton }.Select(b => b.GetComponent<SpriteRenderer>()).ToArray();
		foreach (string arrows in new[] { "guiSheathArrows", "guiPowerups", "guiArrowsHolder", "guiTexts" }) Set(status, arrows, Item(arrows, g.gameGUI));
		foreach (string a in new[] { "guiUpArrowSword", "guiDownArrowSword", "guiUpArrowBow", "guiDownArrowBow", "guiUpArrowBowShadow", "guiDownArrowBowShadow" })
			Set(status, a, Obj(a, g.gameGUI, typeof(SpriteRenderer)).transform);
		status.guiArrowCount = Row("ArrowIcon", status.guiArrowsHolder, 5, Item);
		// Eight circle parts, C1 to C8, are tagged CirclePart on layer 9, with their sprites
		// turned off. Only C1's collider starts enabled. GameHost.Circle presses on C1 and then
		// passes over C2 to C8 one frame each.
		touch.circleCheck = Enumerable.Range(1, 8).Select(i =>
		{
			GameObject c = Button("C" + i, g.gameGUI, "CirclePart", 9);
			c.GetComponent<SpriteRenderer>().enabled = false;
			c.GetComponent<BoxCollider>().enabled = i == 1;
			return c.transform;
		}).ToArray();

		g.displaysGUI = Item("Displays", gui);
		Button("DisplayJade", g.displaysGUI); Button("DisplayGold", g.displaysGUI);
		g.jadeDisplay = Text("JadeDisplay", g.displaysGUI);
		g.goldDisplay = Text("GoldDisplay", g.displaysGUI);

		// The wave screen holds the leave and perks buttons and the wave text, all hidden until
		// shown.
		g.waveButtons = Screen("WaveButtons", gui);
		g.waveLeave = Button("WaveLeave", g.waveButtons).GetComponent<SpriteRenderer>();
		g.wavePerks = Button("WavePerks", g.waveButtons).GetComponent<SpriteRenderer>();
		g.waveText = Text("WaveText", g.waveButtons);

		g.pauseEndScreen = Screen("PauseEndScreen", gui);
		g.pauseEndTitle = Text("PauseEndTitle", g.pauseEndScreen);
		g.pauseEndSubTitle = Text("PauseEndSubTitle", g.pauseEndScreen);
		// Each pause/end button gets a Label child, through Labelled.
		g.pauseButtonOne = Labelled("GUINewPauseEnd_One", g.pauseEndScreen);
		g.pauseButtonTwo = Labelled("GUINewPauseEnd_Two", g.pauseEndScreen);
		g.pauseButtonThree = Labelled("GUINewPauseEnd_Three", g.pauseEndScreen);

		g.scoresScreen = Screen("ScoresScreen", gui);
		foreach (string t in new[] { "scoresTitle", "scoresSubTitle", "scoresTexts", "scoresNumbers" }) Set(g, t, Text(t, g.scoresScreen));
		g.scoresNo = Labelled("GUINewScores_Red", g.scoresScreen);
		g.scoresYes = Labelled("GUINewScores_Green", g.scoresScreen);

		g.purchaseScreen = Screen("PurchaseScreen", gui);
		foreach (string t in new[] { "purchaseTitle", "purchaseDescription", "purchasePrice" }) Set(g, t, Text(t, g.purchaseScreen));
		g.purchaseIcons = Item("PurchaseIcons", g.purchaseScreen);
		g.purchaseIconHealth = Button("GUINewPurchase_Health", g.purchaseIcons).transform;
		g.purchaseIconArrows = Button("GUINewPurchase_Arrows", g.purchaseIcons).transform;
		g.purchaseIconRage = Button("GUINewPurchase_Rage", g.purchaseIcons).transform;
		g.purchaseHealth = g.purchaseIconHealth.GetComponent<SpriteRenderer>();
		g.purchaseArrows = g.purchaseIconArrows.GetComponent<SpriteRenderer>();
		g.purchaseRage = g.purchaseIconRage.GetComponent<SpriteRenderer>();
		g.purchaseNo = Labelled("GUINewPurchase_No", g.purchaseScreen);
		g.purchaseYes = Labelled("GUINewPurchase_Yes", g.purchaseScreen);
		// The restore-jade icon sits under the purchase Yes button.
		g.restoreJadeIcon = Item("RestoreJadeIcon", g.purchaseYes);

		g.jadePurchaseScreen = Screen("JadePurchaseScreen", gui);
		g.jade5Sprite = Button("PurchaseJade1", g.jadePurchaseScreen).GetComponent<SpriteRenderer>();
		g.jade15Sprite = Button("PurchaseJade2", g.jadePurchaseScreen).GetComponent<SpriteRenderer>();
		g.jade50Sprite = Button("PurchaseJade3", g.jadePurchaseScreen).GetComponent<SpriteRenderer>();
		Button("PurchaseBackJade", g.jadePurchaseScreen);
		g.goldPurchaseScreen = Screen("GoldPurchaseScreen", gui);
		foreach (string b in new[] { "PurchaseGold1", "PurchaseGold2", "PurchaseGold3", "PurchaseBackGold" }) Button(b, g.goldPurchaseScreen);
		g.freeGoldButton = Button("FreeGoldButton", g.goldPurchaseScreen).transform;
		// The ad and invite variants of the free-gold button start hidden, next to the visible
		// plain one.
		g.freeGoldButtonAd = Button("FreeGoldButtonAd", g.goldPurchaseScreen).Hidden().transform;
		g.freeGoldButtonInvite = Button("FreeGoldButtonInvite", g.goldPurchaseScreen).Hidden().transform;

		g.deathWarningScreen = Screen("DeathWarningScreen", gui);
		g.deathWarningText = Text("DeathWarningText", g.deathWarningScreen);
		g.deathCheckBox = Button("GUINewDeath_Checkbox", g.deathWarningScreen).GetComponent<SpriteRenderer>();
		Button("GUINewDeath_Continue", g.deathWarningScreen);
		g.gold50Screen = Screen("Gold50Screen", gui);
		g.gold50Text = Text("Gold50Text", g.gold50Screen);
		Button("GUINew50Gold_Continue", g.gold50Screen);
		g.firstDeathGoldScreen = Screen("FirstDeathGoldScreen", gui);
		g.firstDeathGoldText = Text("FirstDeathGoldText", g.firstDeathGoldScreen);
		Button("GUINewFirstGold_Continue", g.firstDeathGoldScreen);
		// This collects every SpriteRenderer under the GUI that is on layer 10, except PauseButton
		// and anything whose name starts with "Wave". It runs after all screens are built, so
		// buttons added after this line are not included.
		g.simpleReactButtons = guiObj.GetComponentsInChildren<SpriteRenderer>().Where(s => s.gameObject.layer == 10 && s.name != "PauseButton" && !s.name.StartsWith("Wave")).ToArray();

		var display = guiObj.GetComponent<AchievementDisplay>();
		display.achievementDisplay = Obj("AchievementBanner", gui, typeof(GUIPositioner)).transform;
		display.achievementName = Text("AchievementName", display.achievementDisplay);
		// Each overlay is a root object named after its type, with a GUITexture and the overlay
		// script. The script's playerObject is set to the player by Set.
		foreach (var t in new[] { typeof(ScreenOverlay), typeof(ScreenOverlayDeath), typeof(ScreenOverlayRage), typeof(ScreenOverlaySlowTime) })
			Set(Obj(t.Name, null, typeof(GUITexture), t).GetComponent(t.Name), "playerObject", player);
		// Each of these root objects is named after the single script it carries.
		foreach (var t in new[] { typeof(FBGame), typeof(UnityAdsHolderGame), typeof(ChartboostHolderGame) }) Obj(t.Name, null, t);

		// The supports: the ronin (called in later), the arrow volley and the army, dead until called.
		GameObject ronin = Box("Ronin", null, new Vector3(-2, 0, -2), new Vector3(1, 2, 1), "Ronin");
		ronin.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		FighterTable(ronin.AddComponent<Animator>());
		RoninMovement rm = ronin.AddComponent<RoninMovement>();
		rm.playerObject = player;
		// The tag must already be "Ronin" before Fighter reads it, so the blade gets RoninSword.
		rm.swordObject = Fighter("RoninSword", ronin.transform);
		rm.attackDistance = 3;
		// The ronin starts inactive; touch detection holds it through roninObj.
		ronin.SetActive(false);
		touch.roninObj = ronin.transform;
		Transform volley = Obj("SupportArrows", null, typeof(SupportArrowsHolder)).transform;
		// Thirteen trigger arrows sit at x = -6 to 6, 8 units up at z -2, each with a
		// SupportArrowScript.
		for (int x = -6; x <= 6; x++) Box("SupportArrow", volley, new Vector3(x, 8, -2), new Vector3(0.2f, 0.2f, 1), "PlayerSword", 0, true).AddComponent<SupportArrowScript>();
		touch.arrowsHolder = volley;
		GameObject army = Obj("Army", null, typeof(ArmyMovement));
		// Six members stand at x = -5, -3, -1, 1, 3, 5 and z -10, on layer 23, tagged RoninArmy.
		// Each starts with isDead set.
		army.GetComponent<ArmyMovement>().armyMembers = Enumerable.Range(0, 6).Select(i =>
		{
			GameObject m = Box("ArmyMember", null, new Vector3(-5 + 2 * i, 0, -10), new Vector3(1, 2, 1), "RoninArmy", 23);
			m.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
			FighterTable(m.AddComponent<Animator>());
			RoninArmyMovement r = m.AddComponent<RoninArmyMovement>();
			r.playerObject = player; r.isDead = true; r.attackDistance = 3;
			// Box has already tagged the member RoninArmy, so Fighter gives this blade the
			// RoninArmySword tag and sets isRoninArmy.
			r.swordObject = Fighter("ArmySword", m.transform);
			return m.transform;
		}).ToArray();
		touch.armyHolder = army.transform;

		// The ground: tiles that leapfrog ahead, on the layer and tag the height checks ask for.
		for (int t = 0; t < 4; t++)
		{
			// Four tiles 150 deep are placed at z -150, 0, 150 and 300. The collider centre of
			// -0.5 puts the top of each 1-thick box at y 0. The tiles use layer 11 and the Ground
			// tag.
			GameObject tile = Box("Terrain", null, new Vector3(0, 0, -150 + 150 * t), new Vector3(400, 1, 150), "Ground", 11);
			tile.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
			tile.AddComponent<TerrainMovement>();
		}
		Transform trees = Obj("Trees", null, typeof(TreesMaker)).transform;
		// Six trees alternate sides. t = 0 gives x -4 and z 0, t = 1 gives x 6 and z 8, and so on
		// up to x 14 and z 40. Each collider's centre of 2 stands its 4-high box on the ground.
		// Trees use layer 16, the same layer as enemies.
		for (int t = 0; t < 6; t++) Box("Tree", trees, new Vector3((t % 2 == 0 ? -1 : 1) * (4 + 2 * t), 0, 8 * t), new Vector3(0.5f, 4, 0.5f), "Tree", 16).GetComponent<BoxCollider>().center = new Vector3(0, 2, 0);
		Transform grass = Obj("Grass", null, typeof(GrassMaker)).transform;
		// Twenty clumps cycle x through -2 to 2, while z steps 0, 2 and so on up to 38.
		for (int t = 0; t < 20; t++) Item("GrassClump", grass).localPosition = new Vector3(t % 5 - 2, 0, 2 * t);
		Obj("Flocks", null, typeof(FlocksMaker)).GetComponent<FlocksMaker>().flocksTrans = Row("Flock", null, 3, Item);
		Obj("Banner", null, typeof(BannerWind)); Obj("Boat", null, typeof(BoatRotation));
		// Only the parts later builders and Finish use are returned; everything else stays
		// reachable through its scripts.
		return new Level { player = player, horse = horseObj.transform, ronin = ronin.transform, status = status, gui = gui };
	}

	/// <summary>
	/// The references a scene sets by hand: the player, horse and ronin fields point at them. Then Wire fills
	/// the rest, except the fields the scripts fill themselves or leave optional.
	/// </summary>
	static void Finish(Level level, params string[] leaveEmpty)
	{
		// This maps field names to level objects, so several names point at the player.
		var named = new System.Collections.Generic.Dictionary<string, Transform> {
			{ "playerObj", level.player }, { "playerObject", level.player }, { "playerTrans", level.player }, { "horse", level.horse }, { "roninObject", level.ronin } };
		// For each script, this looks at the fields GetFields returns (public instance fields)
		// that are Transforms and whose names are in the table. A field is filled only if it does
		// not already hold a Transform that tests true. Values set by hand, such as
		// rm.playerObject or EnemyMovement.playerObject, are kept.
		foreach (MonoBehaviour s in Scripts())
			foreach (var f in s.GetType().GetFields().Where(f => f.FieldType == typeof(Transform) && named.ContainsKey(f.Name) && !(f.GetValue(s) is Transform t && t)))
				f.SetValue(s, named[f.Name]);
		// The names passed to Wire here are left unfilled: the fixed list plus whatever the scene
		// adds.
		Wire(new[] { "audioSource", "enemyAudioSource", "roninAnimator", "overlayTexture", "killCounter", "movesCounter", "handArrow", "flyingArrow", "swordObject" }.Concat(leaveEmpty).ToArray());
	}

	// A blade on an ally's right hand, live only while its attack swings.
	static Transform Fighter(string name, Transform fighter)
	{
		// The tag follows the owner's tag: "Ronin" gives RoninSword and anything else gives
		// RoninArmySword. The owner must be tagged before this call.
		GameObject s = Box(name, fighter, new Vector3(0.3f, 1, 1), new Vector3(0.3f, 0.3f, 1.5f), fighter.tag == "Ronin" ? "RoninSword" : "RoninArmySword", 0, true);
		s.AddComponent<ParticleSystem>();
		SwordScript script = s.AddComponent<SwordScript>();
		script.isRonin = true;
		// This is true only for army members; the ronin's blade keeps just isRonin.
		script.isRoninArmy = fighter.tag == "RoninArmy";
		return s.transform;
	}

	// An enemy of the type its name says, walking toward the player (negative speed) with its blade or bow.
	static EnemyMovement Enemy(string type, Transform parent, Vector3 at, Transform player)
	{
		// Enemies are tagged Enemy on layer 16. The collider centre of 1 stands their 2-high box
		// on the ground.
		GameObject e = Box(type, parent, at, new Vector3(1, 2, 1), "Enemy", 16);
		e.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		// The enemy is turned 180° about y, facing the opposite way from an unrotated object.
		e.transform.eulerAngles = new Vector3(0, 180, 0);
		bool archer = type == "Archer";
		EnemyTable(e.AddComponent<Animator>(), archer);
		// Two extra boxes with the same shape, Body on layer 12 and Target on layer 22, give other
		// layers something to hit.
		Box("Body", e.transform, new Vector3(0, 1, 0), new Vector3(1, 2, 1), "Untagged", 12);
		Box("Target", e.transform, new Vector3(0, 1, 0), new Vector3(1, 2, 1), "Untagged", 22);
		EnemyMovement m = e.AddComponent<EnemyMovement>();
		m.playerObject = player;
		// The enemy gets exactly one sound clip.
		m.enemySounds = new[] { new AudioClip() };
		// The dictionary indexer throws for a type not in EnemyStats. For example, "Shogun" gives
		// speed -3.5, attack distance 3.5, and 400 for both start and current health.
		float[] stats = EnemyStats[type];
		m.runningSpeed = stats[0]; m.attackDistance = stats[1]; m.startHealth = m.currentHealth = stats[2];
		if (archer)
		{
			m.handArrow = Item("HandArrow", e.transform);
			m.handArrow.localPosition = new Vector3(0.3f, 1.5f, 0.5f);
			// The enemy's arrow is a hidden trigger tagged EnemySword, placed at the hand-arrow
			// spot. Its ArrowScript points back to this enemy.
			GameObject a = Box("EnemyArrow", e.transform, new Vector3(0.3f, 1.5f, 0.5f), new Vector3(0.2f, 0.2f, 1), "EnemySword", 0, true).Hidden();
			a.AddComponent<ArrowScript>().m_EnemyMovement = m;
			m.flyingArrow = a.transform;
		}
		else
		{
			// Melee enemies get a trigger blade tagged EnemySword, and its SwordScript holds the
			// enemy's transform.
			GameObject blade = Box("Blade", e.transform, new Vector3(0.3f, 1, 1), new Vector3(0.3f, 0.3f, 1.5f), "EnemySword", 0, true);
			blade.AddComponent<Renderer>();
			blade.AddComponent<SwordScript>().m_EnemyMovement = e.transform;
			m.swordObject = blade.transform;
		}
		return m;
	}

	// Per type: speed (negative walks toward the player), attack distance, health.
	static readonly System.Collections.Generic.Dictionary<string, float[]> EnemyStats = new System.Collections.Generic.Dictionary<string, float[]> {
		{ "Ashigaru1", new[] { -4f, 2, 100 } }, { "Ashigaru2", new[] { -4f, 2, 100 } }, { "Archer", new[] { -3f, 8, 100 } },
		{ "Samurai", new[] { -4.5f, 2, 100 } }, { "SamuraiHigh1", new[] { -5f, 2, 200 } }, { "SamuraiHigh2", new[] { -5f, 2, 200 } },
		{ "Shogun", new[] { -3.5f, 3.5f, 400 } } };

	// Each wave's enemies; the first three stand in the field at the start, the later ones wait inactive.
	static readonly string[][] Waves = {
		new[] { "Ashigaru1", "Ashigaru1", "Ashigaru2" },
		new[] { "Ashigaru1", "Ashigaru2", "Ashigaru2" },
		new[] { "Ashigaru1", "Ashigaru2", "Samurai" },
		new[] { "Ashigaru2", "Samurai", "Samurai", "Archer" },
		new[] { "Ashigaru2", "Samurai", "SamuraiHigh1", "Archer" },
		new[] { "Samurai", "SamuraiHigh1", "SamuraiHigh2", "Archer" },
		new[] { "Samurai", "SamuraiHigh1", "SamuraiHigh2", "Archer", "Archer" },
		new[] { "SamuraiHigh1", "SamuraiHigh2", "SamuraiHigh2", "Archer", "Samurai" },
		new[] { "SamuraiHigh1", "SamuraiHigh2", "Archer", "Samurai", "Shogun" } };

	/// <summary>Duel1-3: one opponent at a time from the six the duel spawner reads, and its archer.</summary>
	public static void Duel()
	{
		// Duel mode is on and tutorial mode is off.
		Level lv = Common(true, false);
		EnemySpawnerDuel spawner = Add<EnemySpawnerDuel>("EnemySpawnerDuel");
		// Six opponents and one archer are all built at the spawner's origin, as its children. The
		// order of this array is the order the spawner receives them in.
		spawner.enemies = new[] { "Ashigaru1", "Ashigaru2", "Samurai", "SamuraiHigh1", "SamuraiHigh2", "Shogun" }
			.Select(type => Enemy(type, spawner.transform, Vector3.zero, lv.player).transform).ToArray();
		spawner.archer = Enemy("Archer", spawner.transform, Vector3.zero, lv.player).transform;
		// Besides the common list, randomThunder and currentEnemy are kept away from Wire.
		Finish(lv, "randomThunder", "currentEnemy");
	}

	/// <summary>The tutorial: the gate and target makers of its horse and foot steps, the targets that run
	/// ahead of the player, and the spawners of its samurai steps.</summary>
	public static void Tutorial()
	{
		Level lv = Common(false, true);
		TutorialStatus tutorial = lv.status.gameObject.AddComponent<TutorialStatus>();
		GatesMaker Maker(string name, string gate, Vector3 size, string tag = "Untagged")
		{
			// A GatesMaker on its own root object, with one gate as its only child.
			GatesMaker m = Add<GatesMaker>(name);
			// The gate sits 100 units behind the maker's origin. Its collider centre is raised by
			// half its height so the box stands on its base.
			Box(gate, m.transform, new Vector3(0, 0, -100), size, tag).GetComponent<BoxCollider>().center = new Vector3(0, size.y / 2, 0);
			return m;
		}
		tutorial.GatesMaker_horse = Maker("GatesMakerHorse", "HorseGate", new Vector3(3, 4, 1));
		tutorial.TargetMaker_Horse = Maker("EnemyMakerHorse", "HorseTarget", new Vector3(1, 2, 1), "Enemy");
		// GetChild(0) is the HorseTarget box, the only child Maker created.
		tutorial.TargetMaker_Horse.transform.GetChild(0).gameObject.AddComponent<HorseTarget>();
		tutorial.GatesMaker_foot = Maker("GatesMakerFoot", "FootGate", new Vector3(3, 4, 1));
		Transform Target(string name, float ahead, Vector3 size)
		{
			// The targets are children of the player at 1.6 and 15 units ahead, so they move with
			// it.
			GameObject t = Box(name, lv.player, new Vector3(0, 0, ahead), size, "TutorialTarget");
			t.AddComponent<SpriteRenderer>(); t.AddComponent<TutorialTarget>();
			return t.transform;
		}
		tutorial.cuttingTarget = Target("CuttingTarget", 1.6f, new Vector3(1, 2, 0.6f));
		tutorial.arrowTarget = Target("ArrowTarget", 15, new Vector3(1.5f, 2, 0.5f));
		Transform Spawner(string name)
		{
			EnemySpawnerTutorial s = Add<EnemySpawnerTutorial>(name);
			// Each spawner gets one Samurai built under it, and enemyTrans points at that same
			// enemy.
			s.m_EnemyMovement = Enemy("Samurai", s.transform, Vector3.zero, lv.player);
			s.enemyTrans = s.m_EnemyMovement.transform;
			return s.transform;
		}
		tutorial.enemyTarget = Spawner("EnemyTarget");
		tutorial.enemyTargetRage = Spawner("EnemyTargetRage");
		Finish(lv, "randomThunder");
	}

	/// <summary>Level1 "Summer Assault" (wind and petals), Level2 "Winter Campaign" (snow), Level3 "Rainy Season Showdown" (thunder and rain).</summary>
	public static void Battle(string level)
	{
		Level lv = Common(false, false);
		Transform player = lv.player;
		// The announcement text sits under the GUI. Its colour has alpha 0, so it starts
		// invisible.
		AnnouncementText announcement = Obj("Announcement", lv.gui, typeof(TextMesh), typeof(AnnouncementText)).GetComponent<AnnouncementText>();
		announcement.GetComponent<TextMesh>().color = new Color(0.5f, 0, 0, 0);
		for (int w = 0; w < Waves.Length; w++)
		{
			// Nine spawners, Wave0 to Wave8, are built, one per row of Waves.
			EnemySpawner spawner = Add<EnemySpawner>("Wave" + w);
			spawner.playerObj = player;
			spawner.m_AnnouncementText = announcement;
			// ToArray runs the Select inside this loop pass, so the lambda reads this pass's w
			// rather than the value after the loop.
			spawner.enemiesTrans = Waves[w].Select((type, i) =>
			{
				// The z position is 25 + 25w + 6i. Wave 0 stands at 25, 31 and 37, and wave 3's
				// third enemy (i = 2) at 25 + 75 + 12 = 112.
				EnemyMovement e = Enemy(type, spawner.transform, new Vector3(0, 0, 25 + 25 * w + 6 * i), player);
				// Waves 0 to 2 start active and every later wave starts inactive.
				if (w > 2) e.gameObject.SetActive(false);
				return e.transform;
			}).ToArray();
		}
		Transform pickups = Obj("Powerups", null, typeof(PowerupSpawner)).transform;
		// The health and rage packs are trigger boxes at z -1 under the PowerupSpawner.
		pickups.GetComponent<PowerupSpawner>().powerupTrans = new[] { "HealthPack", "RagePack" }.Select(n => Box(n, pickups, new Vector3(0, 0, -1), new Vector3(1.5f, 2, 1.5f), "Untagged", 0, true).transform).ToArray();

		GameObject weather = Obj("Weather");
		ParticleSystem Particles(string name) { return Add<ParticleSystem>(name, weather.transform); }
		// Level1 gets wind and petals and Level2 gets snow and blizzard. Any other name, such as
		// Level3 from GameHost.Build, gets rain with thunder.
		if (level == "Level1")
		{
			WindController wind = weather.AddComponent<WindController>();
			wind.windSystem = Particles("Wind"); wind.petalSystem = Particles("Petals");
		}
		else if (level == "Level2")
		{
			SnowController snow = weather.AddComponent<SnowController>();
			snow.snowSystem = Particles("Snow"); snow.blizzardSystem = Particles("Blizzard");
		}
		else
		{
			// The thunder light starts at intensity 0.
			weather.AddComponent<Light>().intensity = 0;
			RandomThunder thunder = weather.AddComponent<RandomThunder>();
			thunder.rainParticles = Particles("Rain");
			// Only this branch assigns status.randomThunder; Finish keeps Wire off that field in
			// every scene.
			lv.status.randomThunder = weather.transform;
		}
		Finish(lv, "randomThunder");
	}
}
