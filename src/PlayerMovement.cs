/*
 * Runs the player character of a forward-running game: each frame it moves the body forward and
 * sideways, turns public swipe flags into animator triggers, and keeps the health, rage and
 * slow-motion meters. Nothing in this class sets those swipe flags to true; it reads them and
 * clears them. Start reads saved choices from PlayerPrefs to pick the blade, hilt and armor
 * meshes, work out maximum health and decide whether the run starts mounted. Update goes down a
 * mounted path or an on-foot path, and both end in CheckWeaponVisibility and CalculateStats.
 * FixedUpdate pins height to the ground and clamps sideways position, and OnTriggerEnter applies
 * damage and pick-ups.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour 
{
	/// <summary>
	/// Current forward speed in units per second. Hits and the back dodge set it negative, and it
	/// eases back toward targetSpeed only after their lockouts expire.
	/// </summary>
	public float runningSpeed = 10f;
	public float strafeSpeed = 5f;
	/// <summary>
	/// Sideways impulse from dodges and knock-offs, added to tilt steering and decayed toward zero
	/// at 10 units/s: a dodge of -8 fades out in 0.8 s.
	/// </summary>
	private float extraStrafe;
	public float playersHealth = 100f;
	/// <summary>
	/// Rage time left on a 0–100 scale. Above zero it selects the power attacks, heals the player
	/// and blocks hit damage.
	/// </summary>
	public float rageTimer = 100f;
	/// <summary>
	/// Speed that runningSpeed eases toward. Attacks lower it to a fraction of startSpeed, and each
	/// frame it eases back up to startSpeed.
	/// </summary>
	private float targetSpeed;
	public Animator mainAnimator;
	public Animator bowAnimator;
	[HideInInspector]public bool swordSheathed = true;
	[HideInInspector]public bool bowSheathed = true;
	/// <summary>
	/// Base speed. OnFoot overwrites it every frame from the current health band, so the Start
	/// value copied from runningSpeed only lasts until the first on-foot frame.
	/// </summary>
	private float startSpeed;
	[HideInInspector]public float topHealth;
	/// <summary>
	/// Player-triggered slow-motion reserve, clamped to 0–100. It fills slowly while idle and
	/// drains fast while slowMoSwitched is on.
	/// </summary>
	[HideInInspector]public float slowMoMeter;
	[HideInInspector]public float slowMoEmptyTimer;
	[HideInInspector]public bool enemyClose;
	/// <summary>
	/// Short slow-motion window that bow charging refills. It decays at 5 units/s, so 0.5 lasts 0.1
	/// s after charging stops.
	/// </summary>
	[HideInInspector]public float randomSlowMoTimer;
	[HideInInspector]public bool slowMoSwitched;
	[HideInInspector]public bool swipeUp,swipeDown,swipeLeft,swipeRight;
	[HideInInspector]public bool swipeUpDefense,swipeDownDefense,swipeLeftDefense,swipeRightDefense;
	[HideInInspector]public bool swipeUpDown,swipeDownUp,swipeLeftRight,swipeRightLeft,swipeCircle;
	[HideInInspector]public bool isDead;
	/// <summary>
	/// Set by HasSword and cleared by HasNoSword once their delayed calls run. It is compared with
	/// swordSheathed to decide which draw/sheath trigger still needs firing.
	/// </summary>
	private bool unsheathingDone;
	public bool bowCharged,shootBow;
	[HideInInspector]public bool bowTimeSet;
	[HideInInspector]public bool killScore;
	[HideInInspector]public Transform swordMesh;
	[HideInInspector]public Transform hiltMesh;
	/// <summary>
	/// Spark emission rate for one frame. OnFoot applies it to swordSparks and zeroes it.
	/// </summary>
	[HideInInspector]public float sparksCount;
	[HideInInspector]public float sheathedTime;
	[HideInInspector]public float bowSheathedTime;
	private Transform thisTrans;
	[HideInInspector]public float attackTime;
	public Transform samuraiMesh;
	public Transform spearObject;
	public Transform swordObject;
	public Transform bowObject;
	public Transform arrowObject;
	public Transform flyingArrow;
	[HideInInspector]public int numberOfArrows;
	public Transform[] shoulderArmorsL;
	public Transform[] shoulderArmorsR;
	public Transform[] handArmorsL;
	public Transform[] handArmorsR;
	private float currentClipTime;
	public bool debugAnimation;
	private float shootBowTime;
	private float bowChargedTime;
	private bool bowChargedTimeSet;
	private bool shootArrow;
	private Vector3 arrowPos;
	private Quaternion arrowRot;
	/// <summary>
	/// Seconds left in the block/dodge window. While positive, every swipe flag is cleared.
	/// </summary>
	private float blockTime;
	[HideInInspector]public float jumpBackTime;
	[HideInInspector]public float upBlockTime;
	[HideInInspector]public float hurtTime;
	[HideInInspector]public bool isBlocking;
	public PlayerAudio m_PlayerAudio;
	[HideInInspector]public float externalTime;
	[HideInInspector]public string lastAttack;
	public GameStatus m_GameStatus;
	public GameTouchDetection m_GameTouchDetection;
	private SwordScript m_SwordScript;
	private TutorialStatus m_TutorialStatus;
	[HideInInspector]public ParticleSystem swordSparks;
	[HideInInspector]public AudioSource swordSparksAudio;
	[Space(20)]
	public Transform swordHolder;
	[HideInInspector]public bool scoresSet = false;
	public Transform horseTrans;
	public bool hasHorse;
	private float horseHealth;
	private float horseFallTime;
	private bool enteredRageMode;
	[HideInInspector]public bool playRage;
	public AudioSource rageScream;
	public bool enemyNear;
	/// <summary>
	/// Animator state and transition name hashes, computed once in Start. The gesture checks
	/// compare them with the current layer-0 state to decide whether a swipe may act.
	/// </summary>
	private int horseRun_Hash;
	private int run_Hash;
	private int arrowRun_Hash;
	private int swordRun_Hash;
	private int swordRun2_Hash;
	private int anyToHorseRun_Hash;
	private int anyToRun_Hash;
	private int anyToArrow_Hash;
	private int anyToSwordRun_Hash;
	private int anyToSwordRun2_Hash;
	public AudioSource katanaSwingSource;
	public AudioClip katanaSwingSound;
	public AudioClip katanaDrawSound;
	public AudioClip katanaReturnSound;
	public AudioSource noScream;
	private bool playedNoScream;

	void Start()
	{
		scoresSet = false;
		thisTrans = transform;
		startSpeed = runningSpeed;
		// The blade and hilt arrays live on the SwordScript of swordHolder, and their first child
		// carries the spark particles and audio.
		m_SwordScript = swordHolder.gameObject.GetComponent<SwordScript>();
		if(!m_GameStatus.tutorialMode)
		{
			// Indices come straight from saved shop counts, so the arrays must hold an entry for
			// every saved value. The hilt stays hidden until HasSword shows it.
			swordMesh = m_SwordScript.weapons[PlayerPrefs.GetInt("BladeCount")];
			hiltMesh = m_SwordScript.hilts[PlayerPrefs.GetInt("HiltCount")];
			hiltMesh.gameObject.SetActive(false);
		}
		else
		{
			// Tutorial runs always use entry 2 of the blade and hilt arrays and ignore saved
			// choices.
			swordMesh = m_SwordScript.weapons[2];
			hiltMesh = m_SwordScript.hilts[2];
			hiltMesh.gameObject.SetActive(false);
		}
		numberOfArrows = 5;
		m_GameStatus.UpdateArrows(numberOfArrows);
		swordSparks = swordHolder.GetChild(0).GetComponent<ParticleSystem>();
		swordSparksAudio = swordHolder.GetChild(0).GetComponent<AudioSource>();
		// All four armor arrays are walked with the left-shoulder length, so they must all be at
		// least that long. Every piece is hidden first, then only the chosen index is shown.
		for(int a = 0;a<shoulderArmorsL.Length;a++)
		{
			shoulderArmorsL[a].gameObject.SetActive(false);
			shoulderArmorsR[a].gameObject.SetActive(false);
			handArmorsL[a].gameObject.SetActive(false);
			handArmorsR[a].gameObject.SetActive(false);
		}
		int _armorNum = PlayerPrefs.GetInt("ArmorCount");
		int _helmNum = PlayerPrefs.GetInt("HeadCount");
		if(m_GameStatus.tutorialMode)
		{
			_armorNum = 2;
			_helmNum = 4;
		}
		shoulderArmorsL[_armorNum].gameObject.SetActive(true);
		shoulderArmorsR[_armorNum].gameObject.SetActive(true);
		handArmorsL[_armorNum].gameObject.SetActive(true);
		handArmorsR[_armorNum].gameObject.SetActive(true);
		// Maximum health grows with equipment. With the default base of 100, armor 2, helmet 4 and
		// no extra armor: 100 + 200 + 120 = 420. The saved extra armor is used once and then
		// zeroed.
		topHealth = playersHealth+(_armorNum*100)+(_helmNum*30)+PlayerPrefs.GetFloat("ExtraArmor");
		playersHealth = topHealth;
		PlayerPrefs.SetFloat("ExtraArmor",0f);
		if(!m_GameStatus.duelMode)
		{
			// In duel mode hasHorse keeps its Inspector value. Otherwise the player rides when a
			// horse has been bought, and always rides in the tutorial.
			hasHorse = PlayerPrefs.GetInt("HorseCount")>0 || m_GameStatus.tutorialMode;
		}
		if(m_GameStatus.tutorialMode)
		{
			m_TutorialStatus = m_GameStatus.gameObject.GetComponent<TutorialStatus> ();
		}
		// A mounted player has its own collider off; the dismount block in Update turns it back
		// on.
		GetComponent<Collider>().enabled = !hasHorse;
		mainAnimator.SetBool("hasHorse",hasHorse);
		if(!hasHorse)
		{
			// A run on foot starts at the saved z distance, and that saved value is then reset so
			// it applies once.
			thisTrans.position = new Vector3(thisTrans.position.x,thisTrans.position.y,PlayerPrefs.GetFloat("StartDistance"));
			PlayerPrefs.SetFloat ("StartDistance", 0f);
		}
		if(m_GameStatus.tutorialMode)
		{
			enemyNear = true;
			mainAnimator.SetBool("nearEnemy",true);
		}

		if(!m_GameStatus.tutorialMode)
		{
			// Saved totals seed the running distance counters that OnHorse and OnFoot add to.
			m_GameStatus.footDistance = PlayerPrefs.GetFloat("FootDistance",0f);
			m_GameStatus.horseDistance = PlayerPrefs.GetFloat("HorseDistance",0f);
		}
		horseRun_Hash = Animator.StringToHash("Base Layer.Horse_riding");
		run_Hash = Animator.StringToHash("Base Layer.M_run");
		arrowRun_Hash = Animator.StringToHash("Base Layer.Archer_run");
		swordRun_Hash = Animator.StringToHash("Base Layer.2H_combat_run");
		swordRun2_Hash = Animator.StringToHash("Base Layer.2H_Sword_Run_2");
		anyToRun_Hash = Animator.StringToHash("AnyState -> Base Layer.M_run");
		anyToArrow_Hash = Animator.StringToHash("AnyState -> Base Layer.Archer_run");
		anyToHorseRun_Hash = Animator.StringToHash("AnyState -> Base Layer.Horse_riding");
		anyToSwordRun_Hash = Animator.StringToHash("AnyState -> Base Layer.2H_combat_run");
		anyToSwordRun2_Hash = Animator.StringToHash("AnyState -> Base Layer.2H_Sword_Run_2");
	}

	void Update()
	{
		// A mounted frame and an on-foot frame are exclusive. The switch to foot happens when
		// hasHorse is false while the transform still has a parent.
		if(hasHorse)
		{
			OnHorse();
		}
		else
		{
			// The dismount setup runs only once, because the parent is cleared below.
			if(thisTrans.parent!=null)
			{
				thisTrans.eulerAngles = Vector3.zero;
				// During the first 3 s after level load the dismount is quiet. Later it plays a
				// hit, shoves the player left and backward, and blocks speed recovery for 1 s
				// (upBlockTime +1 and hurtTime +0.5 both land 1 s out).
				if(Time.timeSinceLevelLoad>3f)
				{
					mainAnimator.SetTrigger("leftHit");
					extraStrafe = -6f;
					runningSpeed = -2f;
					upBlockTime = Time.time;
					hurtTime = Time.time+0.5f;
				}
				mainAnimator.SetBool("hasHorse",false);
				thisTrans.parent = null;
				horseTrans.gameObject.SetActive(false);
				GetComponent<Collider>().enabled = true;
				bowObject.gameObject.SetActive(false);
				swordObject.gameObject.GetComponent<Renderer>().enabled = true;
				arrowObject.gameObject.GetComponent<Renderer>().enabled = false;
				spearObject.gameObject.SetActive(false);
				m_GameStatus.guiDefenseButton.gameObject.SetActive(true);
				m_GameStatus.guiSheathButton.gameObject.SetActive(true);
				m_GameStatus.guiBowButton.gameObject.SetActive(true);
				m_GameStatus.guiSheathArrows.gameObject.SetActive(true);
				m_GameStatus.guiArrowsHolder.gameObject.SetActive(true);
				m_GameStatus.guiUpArrowBow.gameObject.SetActive(true);
				m_GameStatus.guiDownArrowBow.gameObject.SetActive(false);
				// A late dismount outside the tutorial leaves the sword drawn and shows the sheath
				// arrow. Otherwise the sword starts sheathed.
				if(Time.timeSinceLevelLoad>3f && !m_GameStatus.tutorialMode)
				{
					swordSheathed = false;
					m_GameStatus.guiUpArrowSword.gameObject.SetActive(false);
					m_GameStatus.guiDownArrowSword.gameObject.SetActive(true);
				}
				else
				{
					swordSheathed = true;
					m_GameStatus.guiUpArrowSword.gameObject.SetActive(true);
					m_GameStatus.guiDownArrowSword.gameObject.SetActive(false);
				}
				m_GameTouchDetection.enableArmy = PlayerPrefs.GetInt("HasArmy")==1;
				// Bought extras get full-color, clickable buttons. Missing ones are drawn at 20%
				// alpha with their collider off, so they cannot be pressed.
				if(PlayerPrefs.GetInt("HasRonin")==1)
				{
					m_GameTouchDetection.roninButton.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
					m_GameTouchDetection.roninButton.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					m_GameTouchDetection.roninButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0.2f);
					m_GameTouchDetection.roninButton.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				if(PlayerPrefs.GetInt("HasArrows")==1)
				{
					m_GameTouchDetection.arrowsButton.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
					m_GameTouchDetection.arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					m_GameTouchDetection.arrowsButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0.2f);
					m_GameTouchDetection.arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				if(!m_GameStatus.tutorialMode)
				{
					m_GameTouchDetection.armyHolder.gameObject.GetComponent<ArmyMovement>().ActivateArmy();
				}
			}
			OnFoot();
		}
	}

	private void OnHorse()
	{
		CheckGestureInputHorse();
		CalculateStats();
		CheckWeaponVisibility();
		// Horse distance only grows when z passes the furthest point reached before. Going
		// backward never subtracts, and ground covered again is not counted twice.
		if(thisTrans.position.z>m_GameStatus.lastHorsePosition)
		{
			m_GameStatus.horseDistance+=(thisTrans.position.z-m_GameStatus.lastHorsePosition);
			m_GameStatus.lastHorsePosition = thisTrans.position.z;
		}
	}

	private void CheckGestureInputHorse()
	{
		// Spear swings are allowed only while riding or blending into the riding state. A swipe at
		// any other time is still consumed.
		int _transitionHash = mainAnimator.GetAnimatorTransitionInfo(0).nameHash;
		int _currentHash = mainAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
		Debug.Log (_currentHash);

		#region Left_Swipe(Spear_Left)
		if(swipeLeft)
		{
			if(_transitionHash == anyToHorseRun_Hash || _currentHash == horseRun_Hash)
			{
				mainAnimator.SetTrigger("swing_left");
				lastAttack = "spear_left";
				targetSpeed = startSpeed*0.7f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
			}
			swipeLeft = false;
		}
		#endregion

		#region Right_Swipe(Spear_Right)
		if(swipeRight)
		{
			if(_transitionHash == anyToHorseRun_Hash || _currentHash == horseRun_Hash)
			{
				mainAnimator.SetTrigger("swing_right");
				lastAttack = "spear_right";
				targetSpeed = startSpeed*0.5f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
			}
			swipeRight = false;
		}
		#endregion
	}

	private void OnFoot()
	{
		// A positive sparksCount becomes the emission rate for this frame and is zeroed. The next
		// frame sees zero and sets emission to 0, so 30 sparks burn for one frame.
		if(sparksCount>0)
		{
			swordSparks.emissionRate = sparksCount;
			sparksCount = 0f;
		}
		else if(sparksCount==0f)
		{
			swordSparks.emissionRate = sparksCount;
		}

		#region PosMovement
		// Steering adds device tilt and the keyboard/gamepad horizontal axis. Forward motion uses
		// runningSpeed directly, so a negative value moves the player backward.
		float _input = Input.acceleration.x+Input.GetAxis("Horizontal");
		thisTrans.position+=new Vector3((strafeSpeed*_input+extraStrafe)*Time.deltaTime,0,runningSpeed*Time.deltaTime);
		if (extraStrafe != 0) 
		{
			extraStrafe = Mathf.MoveTowards(extraStrafe,0,Time.deltaTime*10);
		}
		// Unarmed running is faster: with startSpeed 4 the target is 4 with a weapon and 6
		// without. Death sets it to 0.
		if(mainAnimator.GetBool("hasWeapon") && !isDead)
		{
			targetSpeed = startSpeed;
		}
		else if(!mainAnimator.GetBool("hasWeapon") && !isDead)
		{
			targetSpeed = startSpeed*1.5f;
		}
		else if(isDead)
		{
			targetSpeed = 0f;
			// The death shout plays on about 7 of 12 rolls (values 5–11 of 0–11), once at most,
			// because playedNoScream is set either way.
			if(!playedNoScream && Random.Range(0,12)>4)
			{
				noScream.Play();
			}
			playedNoScream = true;
			GetComponent<Collider>().enabled = false;
		}
		#endregion

		CheckForCloseEnemy();
		CheckGestureInput();

		// The death animation waits for rage to run out, so a player who dies while raging keeps
		// moving until rageTimer reaches 0.
		if(isDead && rageTimer<=0f && !mainAnimator.GetBool("is_dead"))
		{
			mainAnimator.SetTrigger("die_default");
			mainAnimator.SetBool("is_dead",true);
			targetSpeed = 0f;
			strafeSpeed = 0f;
		}

		#region Health_Stats
		// Bands use absolute health points, not fractions of topHealth: 80 and up gives speed 4,
		// 51–79 gives 3.5, and 50 or less gives 3.
		if(playersHealth>=80)
		{
			startSpeed = 4f;
			strafeSpeed = 5f;
		}
		if(playersHealth<80 && playersHealth>50)
		{
			startSpeed = 3.5f;
			strafeSpeed = 4.5f;
		}
		if(playersHealth<=50)
		{
			startSpeed = 3f;
			strafeSpeed = 4f;
		}
		#endregion

		#region Weapon_Draw_Sheath
		// targetSpeed closes about 5×deltaTime of its gap to startSpeed each frame, unless the
		// death animation has started.
		if(targetSpeed!=startSpeed && !mainAnimator.GetBool("is_dead"))
		{
			targetSpeed = Mathf.Lerp(targetSpeed,startSpeed,Time.deltaTime*5f);
		}
		// unsheathingDone only changes when the invoked method runs 0.5 s later, so until then
		// this condition stays true; a call still pending is not queued again.
		if(swordSheathed && unsheathingDone)
		{
			mainAnimator.SetTrigger("sheath_sword");
			if(!IsInvoking("HasNoSword"))
				Invoke ("HasNoSword",0.5f);
		}
		else if(!swordSheathed && !unsheathingDone)
		{
			mainAnimator.SetTrigger("unsheath_sword");
			if(!IsInvoking("HasSword"))
				Invoke ("HasSword",0.5f);
		}
		// In the sheathed run state the blade and hilt meshes are forced hidden, even if HasSword
		// showed them.
		if(mainAnimator.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.M_run"))
		{
			swordMesh.gameObject.GetComponent<Renderer>().enabled = false;
			hiltMesh.gameObject.SetActive(false);
		}
		#endregion

		#region Bow_Logic
		// The bow draw or sheath trigger is set on every frame, not only when the flag changes.
		// bowSheathedTime holds the latest frame time while sheathed and 0 while drawn.
		if(bowSheathed)
		{
			mainAnimator.SetTrigger("sheath_bow");
			mainAnimator.SetBool("hasBow",false);
			bowSheathedTime = Time.time;
		}
		else if(!bowSheathed)
		{
			mainAnimator.SetTrigger("unsheath_bow");
			mainAnimator.SetBool("hasBow",true);
			bowSheathedTime = 0f;
		}

		// Charging keeps refilling the slow-motion window, so time stays slowed for the whole
		// charge. The charge start time is taken only on the first frame.
		if(bowCharged && !shootBow && numberOfArrows>0)
		{
			mainAnimator.SetBool("chargeBow",true);
			randomSlowMoTimer = 0.5f;
			if(!bowChargedTimeSet)
			{
				bowChargedTime = Time.time;
				bowChargedTimeSet = true;
			}
		}

		AnimatorStateInfo _animState = mainAnimator.GetCurrentAnimatorStateInfo(0);
		// The bow's own animator only aims while the body is charging or aiming, and otherwise
		// returns to idle.
		if(bowAnimator.gameObject.activeInHierarchy)
		{
			AnimatorStateInfo _animState2 = bowAnimator.GetCurrentAnimatorStateInfo(0);
			if(_animState.IsName ("Archer_charging") || _animState.IsName ("Aiming"))
			{
				bowAnimator.SetBool("bowAim",true);
				bowAnimator.SetBool("bowToIdle",false);
			}
			else
			{
				bowAnimator.SetBool("bowAim",false);
				bowAnimator.SetBool("bowToIdle",true);
			}
		}
		if(numberOfArrows>0)
		{
			if(bowCharged)
			{
				// The shot fires on release or by itself after BowCount + 1 seconds of charging:
				// BowCount 2 fires 3 s after the charge began.
				if(shootBow || Time.time > bowChargedTime+PlayerPrefs.GetInt("BowCount")+1)
				{
					mainAnimator.SetTrigger("shoot_bow");
					shootArrow = true;
					arrowRot = arrowObject.rotation;
					shootBowTime = Time.time;
					shootBow = false;
					bowCharged = false;
					mainAnimator.SetBool("chargeBow",false);
					bowChargedTimeSet = false;
					numberOfArrows--;
					// The tutorial never runs out of arrows; an empty quiver is refilled to 5.
					if(numberOfArrows==0 && m_GameStatus.tutorialMode)
					{
						numberOfArrows = 5;
					}
					m_GameStatus.UpdateArrows(numberOfArrows);
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.O))
		{
			numberOfArrows--;
			m_GameStatus.UpdateArrows(numberOfArrows);
		}
		// bowTimeSet goes true the first time the Aiming state has a clip longer than 0.5 s. The
		// visible arrow is spawned only after that.
		if(_animState.IsName ("Aiming") && _animState.length>0.5f && !bowTimeSet)
		{
			bowTimeSet = true;
		}
		// The flying arrow appears 0.25 s after the shot trigger, 0.3 below and 1 ahead of the
		// nocked arrow, pitched 90 degrees. Both flags reset so it spawns once per shot.
		if(Time.time>shootBowTime+0.25f && shootArrow && bowTimeSet)
		{
			flyingArrow.gameObject.SetActive(true);
			flyingArrow.position = arrowObject.position+new Vector3(0,-0.3f,1f);
			flyingArrow.eulerAngles = new Vector3(90,0,0);
			shootArrow = false;
			bowTimeSet = false;
		}
		#endregion

		#region Hits
		if(runningSpeed!=targetSpeed)
		{
			// Speed recovery waits for all three lockouts: 1 s after a jump back, 1 s after
			// upBlockTime, and 0.5 s past hurtTime. A hit at t=10 sets hurtTime 10.25, so
			// runningSpeed stays -1.5 until t>10.75.
			bool _didUnblock = Time.time > upBlockTime+1 && Time.time > hurtTime+0.5f;
			if(Time.time > jumpBackTime+1 && _didUnblock)
			{
				runningSpeed = Mathf.Lerp(runningSpeed,targetSpeed,Time.deltaTime*5f);
			}
		}
		#endregion
		// isBlocking follows the animator: it is true only while the block start or block state is
		// playing.
		if(_animState.IsName("2H_block_Start") || _animState.IsName("2H_block"))
		{
			isBlocking = true;
		}

		if(!_animState.IsName("2H_block_Start") && !_animState.IsName("2H_block"))
		{
			isBlocking = false;
		}
		// A positive blockTime holds blockBool on. When the countdown reaches zero it is cleared
		// and blockTime is snapped to exactly 0.
		if(blockTime>0 && !mainAnimator.GetBool("blockBool"))
		{
			mainAnimator.SetBool("blockBool",true);
		}
		if(blockTime>0)
		{
			CancelSwipes();
			blockTime-=Time.deltaTime;
		}
		if(blockTime<=0 && mainAnimator.GetBool("blockBool"))
		{
			mainAnimator.SetBool("blockBool",false);
			blockTime = 0;
		}
		if(!m_GameStatus.tutorialMode)
		{
			// Foot distance counts only new furthest progress, in the same way as horse distance,
			// and is skipped in the tutorial.
			if(thisTrans.position.z>m_GameStatus.lastFootPosition)
			{
				m_GameStatus.footDistance+=(thisTrans.position.z-m_GameStatus.lastFootPosition);
				m_GameStatus.lastFootPosition = thisTrans.position.z;
			}
		}
		CheckWeaponVisibility();
		CalculateStats();
		CheckAnimationTimes();
	}

	void FixedUpdate()
	{
		// The mounted branch moves the horse transform, not this one, and samples ground height
		// under the player's position. A dead horse is set 0.85 below the ground and a live one
		// 0.2 above it.
		if(hasHorse && !m_GameStatus.duelMode)
		{
			float _posX = horseTrans.position.x;
			if(!m_GameStatus.duelMode)
				_posX = Mathf.Clamp(_posX,-100f,100f);
			else 
				_posX = Mathf.Clamp(_posX,-2f,2f);
			if(horseTrans.gameObject.GetComponent<HorseMovement>().isDead)
			{
				horseTrans.position = new Vector3(_posX,TerrainCheck()-0.85f,horseTrans.position.z);
			}
			else
			{
				horseTrans.position = new Vector3(_posX,TerrainCheck()+0.2f,horseTrans.position.z);
			}
		}
		else if(!hasHorse)
		{
			// On foot, x is limited to ±100 normally, ±2 in duels and ±5 in the tutorial. The body
			// sits 0.8 above the ground hit.
			float _posX = thisTrans.position.x;
			if(!m_GameStatus.duelMode && !m_GameStatus.tutorialMode)
				_posX = Mathf.Clamp(_posX,-100f,100f);
			else if(m_GameStatus.duelMode)
				_posX = Mathf.Clamp(_posX,-2f,2f);
			else if(m_GameStatus.tutorialMode)
				_posX = Mathf.Clamp(_posX,-5f,5f);
			thisTrans.position = new Vector3(_posX,TerrainCheck()+0.8f,thisTrans.position.z);
		}
		#region Close_Enemy_Anims
		if(!m_GameStatus.tutorialMode)
		{
			// The sphere is centred 4 units ahead with radius 6, so it reaches from 2 behind to 10
			// ahead. On the first enemy or enemy-sword collider it returns, so later colliders
			// cannot reset nearEnemy in this step.
			Collider[] _enemies = Physics.OverlapSphere(thisTrans.position + thisTrans.forward * 4, 6f);
			if(_enemies.Length>0)
			{
				for(int a = 0;a<_enemies.Length;a++)
				{
					if(_enemies[a].tag=="Enemy" || _enemies[a].tag=="EnemySword")
					{
						enemyNear = true;
						mainAnimator.SetBool("nearEnemy",true);
						return;
					}
					else
					{
						enemyNear = false;
						mainAnimator.SetBool("nearEnemy",false);
					}
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Clears every directional and defense swipe, so gestures made during a block or dodge are
	/// dropped rather than queued. The composite and circle flags are left alone.
	/// </summary>
	private void CancelSwipes()
	{
		swipeLeft = false;
		swipeRight = false;
		swipeUp = false;
		swipeDown = false;
		swipeLeftRight = false;
		swipeRightLeft = false;
		swipeUpDown = false;
		swipeDownUp = false;
		swipeLeftDefense = false;
		swipeRightDefense = false;
		swipeUpDefense = false;
		swipeDownDefense = false;
	}

	private void CheckGestureInput()
	{
		int _transitionHash = mainAnimator.GetAnimatorTransitionInfo(0).nameHash;
		int _currentHash = mainAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
		// Attacks and the block need the drawn-sword run state or a transition into it. Dodges
		// also work in the plain and archer run states.
		bool _canAttack = _transitionHash == anyToSwordRun_Hash || _transitionHash == anyToSwordRun2_Hash || _currentHash == swordRun_Hash || _currentHash == swordRun2_Hash;
		bool _canBlock = _canAttack || _transitionHash == anyToRun_Hash || _transitionHash == anyToArrow_Hash || _currentHash == run_Hash || _currentHash == arrowRun_Hash;
		#region Swung_Up(Thrust)
		// Each swipe flag is cleared whether or not the move was allowed. rageTimer picks between
		// the normal and the power version of the up and down attacks.
		if(swipeUp && rageTimer<=0)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("thrust_mid");
				lastAttack = "thrust_mid";
				targetSpeed = startSpeed*0.5f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
				// In tutorial step 8 each basic attack direction is marked done only once, along
				// with the time of the latest one.
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==8 && !m_TutorialStatus.doneUpAttackBasic)
				{
					m_TutorialStatus.doneUpAttackBasic = true;
					m_TutorialStatus.lastAttackBasicTime = Time.time;
				}
			}
			swipeUp = false;
		}
		#endregion

		#region Swung_Up(Power_Thrust)
		if(swipeUp && rageTimer>0)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("power_thrust");
				lastAttack = "power_thrust";
				targetSpeed = startSpeed*0.5f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
			}
			swipeUp = false;
		}
		#endregion
		#region Swung_Down(Swing_high)
		if(swipeDown && rageTimer<=0)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("swing_high");
				lastAttack = "swing_high";
				targetSpeed = startSpeed*0.75f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==8 && !m_TutorialStatus.doneDownAttackBasic)
				{
					m_TutorialStatus.doneDownAttackBasic = true;
					m_TutorialStatus.lastAttackBasicTime = Time.time;
				}
			}
			swipeDown = false;
		}
		#endregion
		#region Swung_Down(Heavy_smash)
		if(swipeDown && rageTimer>0)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("heavy_smash");
				lastAttack = "heavy_smash";
				targetSpeed = startSpeed*0.75f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
			}
			swipeDown = false;
		}
		#endregion
		#region Swung_left(Swing_Left)
		// A left swipe fires the swing_right trigger and records swing_right, and a right swipe
		// does the reverse.
		if(swipeLeft)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("swing_right");
				lastAttack = "swing_right";
				targetSpeed = startSpeed*0.7f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==8 && !m_TutorialStatus.doneLeftAttackBasic)
				{
					m_TutorialStatus.doneLeftAttackBasic = true;
					m_TutorialStatus.lastAttackBasicTime = Time.time;
				}
			}
			swipeLeft = false;
		}
		#endregion
		#region Swung_Right(Swing_Right)
		if(swipeRight)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("swing_left");
				lastAttack = "swing_left";
				targetSpeed = startSpeed*0.5f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==8 && !m_TutorialStatus.doneRightAttackBasic)
				{
					m_TutorialStatus.doneRightAttackBasic = true;
					m_TutorialStatus.lastAttackBasicTime = Time.time;
				}
			}
			swipeRight = false;
		}
		#endregion

		#region Swung_up_down(Swing_low)
		if(swipeUpDown && rageTimer<=0)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("swing_high");
				lastAttack = "swing_high";
				targetSpeed = startSpeed*0.5f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
			}
			swipeUpDown = false;
		}
		#endregion
		#region Swung_down_up(UpperCut)
		if(swipeDownUp && rageTimer<=0)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("uppercut");
				lastAttack = "uppercut";
				targetSpeed = startSpeed*0.5f;
				katanaSwingSource.PlayOneShot(katanaSwingSound,0.8f);
			}
			swipeDownUp = false;
		}
		#endregion
		#region Swung_circle(Special)
		if(swipeCircle)
		{
			if(_canAttack)
			{
				mainAnimator.SetTrigger("special");
				lastAttack = "special";
				targetSpeed = startSpeed*0.25f;
				// The special attack also sets the main camera's specialRotation to 1.
				Camera.main.gameObject.GetComponent<HeadCamera>().specialRotation = 1f;
			}
			swipeCircle = false;
		}
		#endregion
		#region Swipe_Down_Defense(Back_Dodge)
		if(swipeDownDefense)
		{
			if(_canBlock)
			{
				// A back jump is allowed only when the player is at or past the furthest z
				// reached. Behind that point the swipe is consumed but no jump happens.
				if(thisTrans.position.z>=m_GameStatus.distanceTraveled)
				{
					mainAnimator.SetTrigger("jump_back");
					runningSpeed = -1.5f;
					jumpBackTime = Time.time;
					m_PlayerAudio.PlayClip(m_PlayerAudio.jumpSound,0.5f);
				}
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==11 && !m_TutorialStatus.doneDownDodgeBasic)
				{
					m_TutorialStatus.doneDownDodgeBasic = true;
					m_TutorialStatus.lastDodgeTime = Time.time;
				}
			}
			swipeDownDefense = false;
		}
		#endregion
		#region Swipe_Up_Defense(Block)
		if(swipeUpDefense)
		{
			// The block needs the sword drawn (_canAttack) and opens the 1 s blockTime window.
			if(_canAttack)
			{
				mainAnimator.SetTrigger("block_start");
				blockTime = 1f;
				lastAttack = "block";
				targetSpeed = startSpeed*0.5f;
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==10 && m_TutorialStatus.blocksCount<3)
				{
					m_TutorialStatus.blocksCount++;
					m_TutorialStatus.lastBlockBasicTime = Time.time;
				}
			}
			swipeUpDefense = false;
		}
		#endregion
		#region Swipe_Left_Defense(Left_Dodge)
		if(swipeLeftDefense)
		{
			if(_canBlock)
			{
				mainAnimator.SetTrigger("jump_left");
				m_PlayerAudio.PlayClip(m_PlayerAudio.jumpSound,0.5f);
				// Side dodges also set blockTime, so they lock out other swipes for 1 s while
				// extraStrafe carries the player 8 units/s sideways.
				extraStrafe = -8f;
				blockTime = 1f;
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==11 && !m_TutorialStatus.doneLeftDodgeBasic)
				{
					m_TutorialStatus.doneLeftDodgeBasic = true;
					m_TutorialStatus.lastDodgeTime = Time.time;
				}
			}
			swipeLeftDefense = false;
		}
		#endregion
		#region Swipe_Right_Defense(Right_Dodge)
		if(swipeRightDefense)
		{
			if(_canBlock)
			{
				mainAnimator.SetTrigger("jump_right");
				m_PlayerAudio.PlayClip(m_PlayerAudio.jumpSound,0.5f);
				extraStrafe = 8f;
				blockTime = 1f;
				if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==11 && !m_TutorialStatus.doneRightDodgeBasic)
				{
					m_TutorialStatus.doneRightDodgeBasic = true;
					m_TutorialStatus.lastDodgeTime = Time.time;
				}
			}
			swipeRightDefense = false;
		}
		#endregion
	}

	private void CheckWeaponVisibility()
	{	
		if(!hasHorse)
		{
			AnimatorStateInfo _animState = mainAnimator.GetCurrentAnimatorStateInfo(0);
			#region Bow_in_body_Logic
			// normalizedTime % 1 is the progress within the current loop. Meshes swap partway
			// through the draw and put-away clips so they match the hands.
			if(_animState.IsName ("Archer_putBow_back") && _animState.normalizedTime%1>=0.6f)
			{
				bowObject.gameObject.SetActive(false);
				arrowObject.gameObject.GetComponent<Renderer>().enabled = false;
			}
			if(_animState.IsName ("Archer_takeBow_out") && _animState.normalizedTime%1>0.3f)
			{
				bowObject.gameObject.SetActive(true);
				arrowObject.gameObject.GetComponent<Renderer>().enabled = true;
				swordObject.gameObject.GetComponent<Renderer>().enabled = false;
			}
			if(_animState.IsName ("Archer_charging"))
			{
				arrowObject.gameObject.GetComponent<Renderer>().enabled = true;
			}
			if(_animState.IsName ("Archer_walk_shooting") && _animState.normalizedTime%1 > 0.05f)
			{
				arrowObject.gameObject.GetComponent<Renderer>().enabled = false;
			}
			#endregion
			#region Sword_In_Body_Anims
			if(_animState.IsName("2H_sword_back") && _animState.normalizedTime%1>0.95f)
			{
				swordObject.gameObject.GetComponent<Renderer>().enabled = false;
			}
			if(_animState.IsName ("2H_sword_out") && _animState.normalizedTime%1>0.1f)
			{
				swordObject.gameObject.GetComponent<Renderer>().enabled = true;
				bowObject.gameObject.SetActive(false);
				arrowObject.gameObject.GetComponent<Renderer>().enabled = false;
			}
			#endregion
			#region Weapon_On_Off_Buttons
			// The up/down arrow buttons show which weapon can be drawn or put away, based on the
			// current run state.
			if(_animState.IsName("M_run"))
			{
				m_GameStatus.guiUpArrowBow.gameObject.SetActive(true);
				m_GameStatus.guiUpArrowSword.gameObject.SetActive(true);
				m_GameStatus.guiDownArrowBow.gameObject.SetActive(false);
				m_GameStatus.guiDownArrowSword.gameObject.SetActive(false);
			}
			if(_animState.IsName("2H_combat_run") || _animState.IsName("2H_Sword_Run_2"))
			{
				bowObject.gameObject.SetActive(false);
				swordObject.gameObject.GetComponent<Renderer>().enabled = true;
				m_GameStatus.guiUpArrowBow.gameObject.SetActive(true);
				m_GameStatus.guiUpArrowSword.gameObject.SetActive(false);
				m_GameStatus.guiDownArrowBow.gameObject.SetActive(false);
				m_GameStatus.guiDownArrowSword.gameObject.SetActive(true);
			}
			if(_animState.IsName("Archer_run"))
			{
				swordObject.gameObject.GetComponent<Renderer>().enabled = false;
				bowObject.gameObject.SetActive(true);
				m_GameStatus.guiUpArrowBow.gameObject.SetActive(false);
				m_GameStatus.guiUpArrowSword.gameObject.SetActive(true);
				m_GameStatus.guiDownArrowBow.gameObject.SetActive(true);
				m_GameStatus.guiDownArrowSword.gameObject.SetActive(false);
			}
			#endregion
		}
		// While mounted, every weapon mesh and combat button is hidden on each call.
		if(hasHorse)
		{
			bowObject.gameObject.SetActive(false);
			swordObject.gameObject.GetComponent<Renderer>().enabled = false;
			arrowObject.gameObject.GetComponent<Renderer>().enabled = false;
			m_GameStatus.guiDefenseButton.gameObject.SetActive(false);
			m_GameStatus.guiSheathButton.gameObject.SetActive(false);
			m_GameStatus.guiBowButton.gameObject.SetActive(false);
			m_GameStatus.guiSheathArrows.gameObject.SetActive(false);
			m_GameStatus.guiArrowsHolder.gameObject.SetActive(false);
			m_GameStatus.guiUpArrowBow.gameObject.SetActive(false);
			m_GameStatus.guiUpArrowSword.gameObject.SetActive(false);
			m_GameStatus.guiDownArrowBow.gameObject.SetActive(false);
			m_GameStatus.guiDownArrowSword.gameObject.SetActive(false);
		}
	}

	private void CalculateStats()
	{
		#region Players_Damage_Cap_And_Reset_Rage
		// Tutorial health never goes below 10, so the death check below can't fire there.
		if(m_GameStatus.tutorialMode)
		{
			playersHealth = Mathf.Clamp(playersHealth,10,topHealth);
		}
		else
		{
			playersHealth = Mathf.Clamp(playersHealth,0,topHealth);
		}
		rageTimer = Mathf.Clamp(rageTimer,0,100);
		// Rage under 0.5 is snapped to 0, and the scream is re-armed for the next rage.
		if(rageTimer<=0.5f)
		{
			rageTimer = 0f;
			enteredRageMode = false;
		}
		slowMoMeter = Mathf.Clamp(slowMoMeter,0,100);
		#endregion
		#region Resetting
		// distanceTraveled records the furthest z reached while alive. The back-jump check relies
		// on it.
		if(m_GameStatus.distanceTraveled<thisTrans.position.z && !isDead)
		{
			m_GameStatus.distanceTraveled = thisTrans.position.z;
		}
		#endregion
		#region IsDead_Checker
		if(playersHealth<=0 && !m_GameStatus.tutorialMode)
		{
			isDead = true;
			m_GameStatus.isDead = true;
			m_GameStatus.PlayerDead();
		}
		#endregion
		#region Regenerating_Rage_And_Health
		// Five kills in a row without being hit fill rage to 100. OnTriggerEnter resets the count
		// on any hit.
		if(m_GameStatus.numOfKillsNoDamage==5)
		{
			rageTimer = 100f;
			m_GameStatus.numOfKillsNoDamage = 0;
			if(!enteredRageMode)
			{
				enteredRageMode = true;
				rageScream.Play();
			}
		}
		// Rage drains 10 per second, so a full bar lasts about 10 s. During that time health
		// regenerates 5 per second up to topHealth.
		if(rageTimer>0)
		{
			rageTimer-=Time.deltaTime*10;
			if(playersHealth<topHealth)
			{
				playersHealth+=Time.deltaTime*5;
			}
		}
		#endregion
		#region Tutorial_Rage_And_Health
		// In the tutorial health always regenerates. Rage is held full only at step 17 and forced
		// to 0 at every other step.
		if(m_GameStatus.tutorialMode)
		{
			if(playersHealth<topHealth)
			{
				playersHealth+=Time.deltaTime*5;
			}
			if(m_TutorialStatus.tutorialStep==17)
			{
				rageTimer = 100f;
				if(!enteredRageMode && playRage)
				{
					enteredRageMode = true;
					playRage = false;
					rageScream.Play();
				}
			}
			else
			{
				rageTimer = 0f;
				playRage = false;
				enteredRageMode = false;
			}
		}
		#endregion
		#region Random_SlowMo
		// The meter refills at 2 per second once 3 s have passed since it emptied, so 0 to 100
		// takes 50 s. While switched on it drains 20 per second, so a full meter lasts 5 s.
		if(slowMoMeter<100 && !slowMoSwitched)
		{
			if(Time.time > slowMoEmptyTimer+3f)
			{
				slowMoMeter +=Time.deltaTime*2;
			}
		}
		if(slowMoMeter>0 && slowMoSwitched)
		{
			slowMoMeter-=Time.deltaTime*20;
		}
		if(slowMoMeter<=0 && slowMoSwitched)
		{
			slowMoSwitched = false;
			slowMoEmptyTimer = Time.time;
		}
		if(randomSlowMoTimer>0)
		{
			// The bow window eases the shared time factor toward 0.25 and turns off manual slow
			// motion, so the two don't stack.
			m_GameStatus.externalTimeFactor = Mathf.Lerp(m_GameStatus.externalTimeFactor,0.25f,Time.deltaTime*5);
			slowMoSwitched = false;
			randomSlowMoTimer-= Time.deltaTime*5;
		}
		#endregion
		#region SlowMo
		if(Input.GetKeyDown(KeyCode.S) && slowMoMeter>0)
		{
			slowMoSwitched = true;
		}
		if(slowMoSwitched)
		{
			m_GameStatus.externalTimeFactor = Mathf.Lerp(m_GameStatus.externalTimeFactor,0.25f,Time.deltaTime*5);
		}
		// With neither kind of slow motion active, the time factor eases back toward normal speed,
		// 1.
		if(!slowMoSwitched && randomSlowMoTimer <= 0)
		{
			m_GameStatus.externalTimeFactor = Mathf.Lerp(m_GameStatus.externalTimeFactor,1f,Time.deltaTime*5);
		}
		#endregion
	}

	void OnTriggerEnter(Collider other)
	{
		// During tutorial step 3, each foot gate touched is counted and the next gate is
		// requested.
		if(m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep==3 && other.transform.name== "FootGate")
		{
			m_TutorialStatus.totalFootGates++;
			m_TutorialStatus.GatesMaker_foot.placeGate = true;
			m_TutorialStatus.footGateTime = Time.time;
		}
		#region Hit_Reaction
		// A Ronin object only counts as a hit when it is more than 0.5 units ahead of the player.
		if(other.transform.tag=="Enemy" ||other.transform.tag=="Tree" || other.transform.tag=="Obstacle" ||
			(other.transform.tag=="Ronin" && other.transform.position.z > thisTrans.position.z+0.5f))
		{
			Debug.Log ("HIT");
			if(other.transform.tag=="Tree" || other.transform.tag=="Obstacle" && other.transform.position.z > thisTrans.position.z+0.5f)
			{
				mainAnimator.SetTrigger("leftHit");
			}
			// Every hit knocks the player backward and blocks speed recovery until 0.75 s later.
			// It takes 5 health only when no rage is active, breaks both kill streaks and cancels
			// any bow charge.
			runningSpeed = -1.5f;
			hurtTime = Time.time+0.25f;
			if(rageTimer<=0f)
			{
				playersHealth-=5;
			}
			m_GameStatus.numOfKillsNoDamage = 0;
			m_GameStatus.numOfKillsNoDamageArmy = 0;
			bowCharged = false;
			bowTimeSet = false;
			shootBow = false;
			if(other.transform.tag=="Enemy")
			{
				// An enemy that collided is slowed to speed 2 and flagged hurt on its own
				// EnemyMovement.
				other.gameObject.GetComponent<EnemyMovement>().runningSpeed = 2f;
				other.gameObject.GetComponent<EnemyMovement>().hurt = true;
			}
		}
		if(other.transform.tag=="TutorialTarget")
		{
			if(other.transform.position.z > thisTrans.position.z+0.5f)
			{
				Debug.Log ("HIT");
				mainAnimator.SetTrigger("leftHit");
				runningSpeed = -1.5f;
				hurtTime = Time.time+0.25f;
			}
		}
		#endregion

		#region Pick_Health_Or_Rage
		// Pick-ups are matched by object name, and each is used only when its meter is below the
		// maximum.
		if(other.transform.name=="HealthPack" && playersHealth<topHealth)
		{
			playersHealth = topHealth;
		}
		if(other.transform.name=="RagePack" && rageTimer<100)
		{
			rageTimer = 100;
			if(!enteredRageMode)
			{
				enteredRageMode = true;
				rageScream.Play();
			}
		}
		#endregion
	}

	private float TerrainCheck()
	{
		// The ray starts 10 units above the player and is limited to 15 units on layer 11, so it
		// finds ground down to 5 units below. Any miss, or a hit not tagged Ground, returns height
		// 0.
		Ray _ray = new Ray(thisTrans.position+new Vector3(0,10,0), -Vector3.up*25f);
		RaycastHit _hit;
		int _layerMask = 1 << 11;
		Debug.DrawRay(thisTrans.position+new Vector3(0,10,0), -Vector3.up*25f);
		if (Physics.Raycast(_ray, out _hit,15,_layerMask))
		{
			if(_hit.transform.tag == "Ground")
			{
				return _hit.point.y;
			}
			else
			{
				return 0f;
			}
		}
		else
		{
			return 0f;
		}
	}

	void CheckForCloseEnemy()
	{
		// Only colliders on layer 12 within 3.5 units of the player count toward enemyClose.
		int _playerLayer = (1 << 12);
		Collider[] _enemyColliders = Physics.OverlapSphere(this.transform.position, 3.5f, _playerLayer);
		if(_enemyColliders.Length!=0)
		{
			enemyClose = true;
		}
		else if(_enemyColliders.Length==0)
		{
			enemyClose = false;
		}
	}

	private void CheckAnimationTimes()
	{
		AnimatorStateInfo _animState = mainAnimator.GetCurrentAnimatorStateInfo(0);

		currentClipTime = _animState.normalizedTime%1;
		// The sword collider is on only in the middle of each attack clip: 0.3–0.8 for the
		// mid-left swing, 0.15–0.8 for the thrust, 0.2–0.8 for the mid-right swing, and 0.1 or
		// 0.25 up to 0.8 for the rest.
		if(_animState.IsName("2H_swing_mid_left") && currentClipTime>0.3f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		if(_animState.IsName("2H_swing_mid_left") && currentClipTime<0.3f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
		if(_animState.IsName("2H_Thurst") && currentClipTime>0.15f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		else if(_animState.IsName("2H_Thurst") && currentClipTime<0.15f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
		if(_animState.IsName("2H_swing_mid_right") && currentClipTime>0.2f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		else if(_animState.IsName("2H_swing_mid_right") && currentClipTime<0.2f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
		if(_animState.IsName("2H_Walk_swing_high_stright") && currentClipTime>0.25f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		else if(_animState.IsName("2H_Walk_swing_high_stright") && currentClipTime<0.25f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
		if(_animState.IsName("2H_360_Uppercut_on_place") && currentClipTime>0.25f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		else if(_animState.IsName("2H_360_Uppercut_on_place") && currentClipTime<0.25f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
		if(_animState.IsName("2H_Specal_attack") && currentClipTime>0.1f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		else if(_animState.IsName("2H_Specal_attack") && currentClipTime<0.1f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
		if(_animState.IsName("2H_Power_Trust") && currentClipTime>0.25f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		else if(_animState.IsName("2H_Power_Trust") && currentClipTime<0.25f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
		if(_animState.IsName("2H_Heavy Smash") && currentClipTime>0.25f && currentClipTime<0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = true;
		}
		else if(_animState.IsName("2H_Heavy Smash") && currentClipTime<0.25f || currentClipTime>0.8f)
		{
			swordObject.gameObject.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// Runs 0.5 s after the sheath trigger. Clearing hasWeapon switches OnFoot to the faster
	/// unarmed target speed, and clearing unsheathingDone ends the repeated sheath trigger.
	/// </summary>
	private void HasNoSword()
	{
		mainAnimator.SetBool("hasWeapon",false);
		katanaSwingSource.PlayOneShot(katanaReturnSound,0.1f);
		unsheathingDone = false;
	}

	/// <summary>
	/// Runs 0.5 s after the draw trigger. It shows the chosen blade and hilt and sets hasWeapon,
	/// which the attack states depend on; unsheathingDone stops further draw triggers.
	/// </summary>
	private void HasSword()
	{
		swordMesh.gameObject.GetComponent<Renderer>().enabled = true;
		hiltMesh.gameObject.SetActive(true);
		mainAnimator.SetBool("hasWeapon",true);
		katanaSwingSource.PlayOneShot(katanaDrawSound,0.1f);
		unsheathingDone = true;
	}
}
