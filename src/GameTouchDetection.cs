/*
 * Turns raw mouse or touch input into one-shot gesture flags on the samurai's PlayerMovement and
 * runs the on-screen ability buttons. Each frame, Update takes the mouse path (MouseDetection,
 * ButtonDetectionMouse, MouseActions) when useMouse is set and the touch path otherwise. The touch
 * path runs TouchDetection, then ButtonDetection and CheckDefense, then CircleDetection. Gesture
 * checkers only set private swiped* flags. The action methods forward those flags to
 * PlayerMovement when a finger lifts, or once per press for the mouse, and then clear them. Start
 * must run first, because it caches the PlayerMovement that every other method dereferences.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;

public class GameTouchDetection : MonoBehaviour {
	
	/// <summary>
	/// Chooses the input path in Update: mouse buttons when true, touches when false. The two paths
	/// never run in the same frame.
	/// </summary>
	public bool useMouse;
	
	public Camera touchCamera;
	
	/// <summary>
	/// Cached from samuraiObj in Start. It receives every gesture flag and is read for
	/// swordSheathed, bowSheathed, bowCharged and hasHorse.
	/// </summary>
	PlayerMovement m_PlayerMovement;
	/// <summary>
	/// Assigned only in tutorial mode and stays null otherwise. The tutorial branches of the
	/// gesture checks test it before using it.
	/// </summary>
	TutorialStatus m_TutorialStatus;
	
	public Transform samuraiObj;
	public Transform roninObj;
	public Transform arrowsHolder;
	public Transform armyHolder;
	
	public Transform roninButton;
	public Transform arrowsButton;
	public Transform armyButton;
	
	/// <summary>
	/// True when an army charge is stored and the samurai is not mounted, and cleared once the army
	/// button fires. Update restyles the army button from this flag every frame.
	/// </summary>
	public bool enableArmy;
	
	/// <summary>
	/// Time since the main touch began, reset on TouchPhase.Began and on each follow-up swipe.
	/// Update adds half of Time.deltaTime while it is under 2, so a value of 0.15 equals 0.3 real
	/// seconds.
	/// </summary>
	public float swipeTime;
	/// <summary>
	/// The same kind of timer for the second finger, reset when that finger begins.
	/// </summary>
	public float swipeTimeSecond;
	
	/// <summary>
	/// Main-finger gesture state. CheckGesture or CheckGestureMouse sets it, and SingleSwipeActions
	/// or MouseActions forwards and clears it.
	/// </summary>
	bool swipeDetected;
	bool swipedDown;
	bool swipedUp;
	bool swipedLeft;
	bool swipedRight;
	
	/// <summary>
	/// Second-finger defense gesture state. It is set by CheckGestureDefense or
	/// CheckGestureMouseDefense and flushed by DefenseSwipeActions or MouseActions.
	/// </summary>
	bool swipeDetectedDefense;
	bool swipedDownDefense;
	bool swipedUpDefense;
	bool swipedLeftDefense;
	bool swipedRightDefense;
	
	/// <summary>
	/// Follow-up results from CheckGestureSecondary: either a continuation in the same direction
	/// or, for vertical swipes, a reversal (DownUp, UpDown).
	/// </summary>
	bool secondSwipeDown;
	bool secondSwipeUp;
	bool secondSwipeDownUp;
	bool secondSwipeUpDown;
	bool secondSwipeLeft;
	bool secondSwipeRight;
	
	bool swipedDownShort;
	bool swipedUpShort;
	bool swipedLeftShort;
	bool swipedRightShort;
	
	/// <summary>
	/// Once set, blocks further follow-up checks until the touch ends, even when the follow-up
	/// matched no action.
	/// </summary>
	bool secondSwipeDetected;
	
	/// <summary>
	/// True once the first finger begins or rests on DefenseButton, and it stays true until that
	/// touch ends. It enables second-finger tracking in TouchDetection on the next frame.
	/// </summary>
	[HideInInspector] public bool defenseActive;
	/// <summary>
	/// Held-button state for sheath and bow, set when the button is pressed and cleared on release.
	/// While one is set, a vertical drag draws or puts away a weapon instead of sending a plain
	/// swipe.
	/// </summary>
	[HideInInspector] public bool sheathActive;
	[HideInInspector] public bool bowActive;
	
	/// <summary>
	/// True on the frame the only touch ends or is canceled; that frame is when SingleSwipeActions
	/// sends and resets.
	/// </summary>
	[HideInInspector] public bool touchEndedMain;
	/// <summary>
	/// Latched when the second finger ends, or on any single-touch frame while defense is held.
	/// DefenseSwipeActions consumes and clears it.
	/// </summary>
	[HideInInspector] public bool touchEndedDefense;
	
	public GameStatus m_GameStatus;
	
	int lastEnergyFill;
	
	/// <summary>
	/// Mouse positions stored as fractions of the screen size. The delta is scaled by 5.5, as on
	/// the touch path, so both paths share minSwipeDistance and maxSwipeTolerance.
	/// </summary>
	Vector2 startPosMouse;
	Vector2 currentPosMouse;
	Vector2 deltaPosMouse;
	
	/// <summary>
	/// MouseActions forwards a gesture only when both of these and readMouseInput are true.
	/// mouseMoveDetected also stops gesture checks for the rest of the press.
	/// </summary>
	bool doAction;
	bool mouseMoveDetected;
	float mouseMoveTime;
	
	/// <summary>
	/// Allows one mouse action per press. MouseActions clears it after forwarding, and Update sets
	/// it again once both buttons are up.
	/// </summary>
	bool readMouseInput;
	
	/// <summary>
	/// Thresholds in scaled units, where 5.5 is the full screen width or height. Horizontal swipes
	/// need more than minSwipeDistance, primary vertical swipes need a quarter of it, and drift on
	/// the other axis must stay under maxSwipeTolerance. With the declared defaults, an up swipe
	/// needs deltaY above 2.5, a rise of about 0.45 of the screen height (2.5 / 5.5), with sideways
	/// drift under about 0.36 of the width (2 / 5.5).
	/// </summary>
	public float minSwipeDistance = 10f;
	public float maxSwipeTolerance = 2f;
	
	private Vector3 startPos = new Vector3(0f, 0f, 0f);
	private Vector3 currentPos = new Vector3(0f, 0f, 0f);
	private Vector3 deltaPos = new Vector3(0f, 0f, 0f);
	
	private Vector3 startPosSecond = new Vector3(0f, 0f, 0f);
	private Vector3 currentPosSecond = new Vector3(0f, 0f, 0f);
	private Vector3 deltaPosSecond = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// Cleared once a circle drag hits its second marker, so the same drag is not also read as a
	/// straight swipe. It is restored when a touch ends, in SingleSwipeActions or
	/// DefenseSwipeActions.
	/// </summary>
	private bool canSwipe = true;

	/// <summary>
	/// CircleDetection treats element i as the marker whose hit collider is named C(i+1), and
	/// indexes elements 0 to 7.
	/// </summary>
	public Transform[] circleCheck = new Transform[8];
	
	/// <summary>
	/// Number of the next marker to hit, from 1 to 8. A value of 1 means no circle is in progress.
	/// </summary>
	public int circleCount = 1;

	/// <summary>
	/// Seconds since the last marker was hit. Reaching 0.4 fails the circle.
	/// </summary>
	public float circleTime;
	private bool startedCircle;
	private bool circlePass;
	private bool countCircleTime;
	private bool scoreSet = false;
	
	/// <summary>
	/// Sets up the support buttons from saved purchases before any input is read. Ronin and arrows
	/// are usable only when their PlayerPrefs key is 1 and the samurai is not on a horse. Otherwise
	/// the button is drawn at 20% alpha with its collider off, so raycasts miss it. Duel mode also
	/// hides the support buttons and the bow GUI.
	/// </summary>
	void Start () {
		
		readMouseInput = true;

		if (m_GameStatus.duelMode) {
			roninButton.gameObject.SetActive(false);
			armyButton.gameObject.SetActive(false);
			arrowsButton.gameObject.SetActive(false);
			
			m_GameStatus.guiBowButton.gameObject.SetActive(false);
			m_GameStatus.guiUpArrowBow.gameObject.GetComponent<SpriteRenderer>().enabled = false;
			m_GameStatus.guiDownArrowBow.gameObject.GetComponent<SpriteRenderer>().enabled = false;
			
			m_GameStatus.guiUpArrowBowShadow.gameObject.GetComponent<SpriteRenderer>().enabled = false;
			m_GameStatus.guiDownArrowBowShadow.gameObject.GetComponent<SpriteRenderer>().enabled = false;
			
			m_GameStatus.guiArrowsHolder.gameObject.SetActive(false);
		}
		
		// Must come before the hasHorse checks below, which read it.
		m_PlayerMovement = samuraiObj.transform.GetComponent<PlayerMovement>();
	
		if (PlayerPrefs.GetInt("HasRonin") == 1 && !m_PlayerMovement.hasHorse) {
			roninButton.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
			roninButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		else {
			roninButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
			roninButton.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
		if (PlayerPrefs.GetInt("HasArrows") == 1 && !m_PlayerMovement.hasHorse) {
			arrowsButton.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
			arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		else {
			arrowsButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
			arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
		if (m_GameStatus.tutorialMode) {
			m_TutorialStatus = m_GameStatus.gameObject.GetComponent<TutorialStatus>();
		}
		
		// Only the flag is set here. Update applies the army button's look every frame, because
		// that look also depends on whether an army is already active.
		if (PlayerPrefs.GetInt("HasArmy") == 1 && !m_PlayerMovement.hasHorse) {
			enableArmy = true;
		}
		else {
			enableArmy = false;
		}
	}
	
	void Update () {
		
		if (useMouse) {
			if (Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
				MouseDetection();
				ButtonDetectionMouse();
			}
			else if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1)) {
				// Releasing both buttons ends the press: gesture checks may run again, and the
				// held sheath and bow buttons count as released.
				mouseMoveDetected = false;
				sheathActive = false;
				bowActive = false;
				readMouseInput = true;
				// A gesture read after this press's action was sent goes with the press.
				swipedDown = swipedUp = swipedLeft = swipedRight = false;
				swipedDownDefense = swipedUpDefense = swipedLeftDefense = swipedRightDefense = false;
				doAction = false;
			}
			else if (!Input.GetMouseButton(0)) {
				if (m_PlayerMovement.bowCharged) {
					m_PlayerMovement.shootBow = true;
				}
				readMouseInput = true;
			}
			else if (Input.GetMouseButtonUp(1)) {
				readMouseInput = true;
			}
			
			// The army button is usable only while a charge is stored and no army is active. Both
			// input paths recheck this every frame.
			if (enableArmy && !armyHolder.gameObject.GetComponent<ArmyMovement>().armyActive) {
				armyButton.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				armyButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			else {
				armyButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
				armyButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}	
			

			// On the mouse path a charged bow fires once the left button is up. The shot is
			// requested on each such frame while bowCharged stays true.
			if (!Input.GetMouseButton(0)) {
				if (m_PlayerMovement.bowCharged) {
					m_PlayerMovement.shootBow = true;
					readMouseInput = true;
				}
			}
		}
		else {
			
			if (enableArmy && !armyHolder.gameObject.GetComponent<ArmyMovement>().armyActive) {
				armyButton.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
				armyButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			else {
				armyButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
				armyButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
	
			// Touch gestures are read before the button checks, so a button pressed this frame
			// affects gesture checks only from the next frame.
			if (Input.touchCount >= 1) {
				TouchDetection();
			}
			
			
			// The timers grow only while under 2. The last step can take them slightly past 2,
			// after which they stop until reset.
			if (swipeTime < 2f) {
				swipeTime += Time.deltaTime * .5f;
			}
			
			
			if (swipeTimeSecond < 2f) {
				swipeTimeSecond += Time.deltaTime * .5f;
			}
			
			ButtonDetection();
			CheckDefense();
			
			// The circle gesture is read only with the sword drawn or while mounted.
			if (!m_PlayerMovement.swordSheathed || m_PlayerMovement.hasHorse) {
				CircleDetection();
			}
		}
	}
	
	/// <summary>
	/// Tracks one mouse press from its start point and classifies it once. The left button alone
	/// feeds the main check. The right button alone runs the defense check, and only with the sword
	/// drawn and no horse. Holding both runs no check. After mouseMoveDetected is set, this press
	/// gets no further checks, and MouseActions forwards the result.
	/// </summary>
	void MouseDetection () {
		
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
			startPosMouse = Input.mousePosition;
			startPosMouse = new Vector2(startPosMouse.x / Screen.width, startPosMouse.y / Screen.height);
			currentPosMouse = Input.mousePosition;
			currentPosMouse = new Vector2(currentPosMouse.x / Screen.width, currentPosMouse.y / Screen.height);
		}
		
		if (Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
			
			currentPosMouse = Input.mousePosition;
			currentPosMouse = new Vector2(currentPosMouse.x / Screen.width, currentPosMouse.y / Screen.height);
			deltaPosMouse = (currentPosMouse - startPosMouse) * 5.5f;
			
			mouseMoveTime += Time.deltaTime * .5f;
			
			if (!mouseMoveDetected) {
				if (Input.GetMouseButton(0) && !Input.GetMouseButton(1)) { 
					CheckGestureMouse(deltaPosMouse.x, deltaPosMouse.y);
				}
				else if (!Input.GetMouseButton(0) && Input.GetMouseButton(1) && !m_PlayerMovement.swordSheathed && !m_PlayerMovement.hasHorse) {
					CheckGestureMouseDefense(deltaPosMouse.x, deltaPosMouse.y);
				}
			}
		}

		MouseActions();
	}
	
	/// <summary>
	/// Handles the first finger when it is the only touch, and a second finger while defense is
	/// held. The first finger's primary direction must be reached while swipeTime is under 0.15,
	/// which is 0.3 s of real time. After that window a follow-up is sought, measured from the same
	/// start point, so deltaPos is cumulative over the whole drag.
	/// </summary>
	void TouchDetection () {
		// detect single swipes
		
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				startPos = Input.GetTouch(0).position;
				startPos = new Vector2(startPos.x / Screen.width, startPos.y / Screen.height);
				currentPos = Input.GetTouch(0).position;
				currentPos = new Vector2(currentPos.x / Screen.width, currentPos.y / Screen.height);
				swipeTime = 0f;
			}
			
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				currentPos = Input.GetTouch(0).position;
				currentPos = new Vector2(currentPos.x / Screen.width, currentPos.y / Screen.height);
				deltaPos = (currentPos - startPos) * 5.5f;
				
				// canSwipe is false while a circle is being drawn, so a circular drag is not
				// classified here.
				if (!swipeDetected && swipeTime < .15f && canSwipe) {
					CheckGesture(deltaPos.x, deltaPos.y);
				}
				
				// Only the first matching follow-up counts: secondSwipeDetected blocks further
				// calls once CheckGestureSecondary matches.
				if (swipeTime > .15f && swipeDetected && !secondSwipeDetected) {
					if (swipedUp || swipedDown || swipedLeft || swipedRight) {
						if (swipedUp) { CheckGestureSecondary(deltaPos.x, deltaPos.y, "up"); }
						if (swipedDown) { CheckGestureSecondary(deltaPos.x, deltaPos.y, "down"); }
						if (swipedLeft) { CheckGestureSecondary(deltaPos.x, deltaPos.y, "left"); }
						if (swipedRight) { CheckGestureSecondary(deltaPos.x, deltaPos.y, "right"); }
					}
				}
			}
			
			touchEndedMain = (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled);
			
			// Both flush methods run on every single-touch frame but act only when their end flag
			// is set, so gestures are sent when a finger lifts.
			SingleSwipeActions();
			DefenseSwipeActions();
		}

		// detect double swipes
		
		if (Input.touchCount == 2 && defenseActive) {	
			if (Input.GetTouch(1).phase == TouchPhase.Began) {
				startPosSecond = Input.GetTouch(1).position;
				startPosSecond = new Vector2(startPosSecond.x / Screen.width, startPosSecond.y / Screen.height);
				currentPosSecond = Input.GetTouch(1).position;
				currentPosSecond = new Vector2(currentPosSecond.x / Screen.width, currentPosSecond.y / Screen.height);
				swipeTimeSecond = 0f;
			}
				
			if (Input.GetTouch(1).phase == TouchPhase.Moved) {
				currentPosSecond = Input.GetTouch(1).position;
				currentPosSecond = new Vector2(currentPosSecond.x / Screen.width, currentPosSecond.y / Screen.height);
				deltaPosSecond = (currentPosSecond - startPosSecond) * 5.5f;
				
				if (!swipeDetectedDefense) {
					CheckGestureDefense(deltaPosSecond.x, deltaPosSecond.y);
				}
			}
		}
		
		// The second finger lifting while defense is held ends the defense gesture. The flags are
		// flushed on a later frame with exactly one touch, because DefenseSwipeActions is called
		// only from the single-touch branch.
		if (Input.touchCount > 1) {
			touchEndedDefense = ((Input.GetTouch(1).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Canceled) && defenseActive);
		}
		
		// Update calls this only when there is a touch, so here touchCount is 1. With defense
		// held, the end flag is raised on every such frame and flushed on the next one.
		if (Input.touchCount <= 1 && defenseActive) {
			touchEndedDefense = true;
		}
	}

	/// <summary>
	/// Sends the main finger's gesture when it lifts, then resets all main gesture state. A
	/// same-direction follow-up sends the same flag as the primary swipe. A vertical reversal
	/// replaces it: down, then back up past the start, sends swipeDownUp and not swipeDown. An
	/// opposite horizontal follow-up sets no flag, so the primary swipe is still sent.
	/// </summary>
	void SingleSwipeActions () {
		
		if (touchEndedMain) {
			canSwipe = true;
			sheathActive = false;
			bowActive = false;
			
			if (swipedDown || secondSwipeDown) {
				if (!secondSwipeDownUp) {
					m_PlayerMovement.swipeDown = true;
				}
			}
			if (swipedUp || secondSwipeUp) {
				if (!secondSwipeUpDown) {
					m_PlayerMovement.swipeUp = true;
				}
			}
			if (secondSwipeUpDown) {
				m_PlayerMovement.swipeUpDown = true;
			}
			if (secondSwipeDownUp) {
				m_PlayerMovement.swipeDownUp = true;
			}
			if (swipedLeft || secondSwipeLeft) {
				m_PlayerMovement.swipeLeft = true;
			}
			if (swipedRight || secondSwipeRight) {
				m_PlayerMovement.swipeRight = true;
			}
			// Lifting the finger fires a charged bow whether or not a swipe was recognised.
			if (m_PlayerMovement.bowCharged) {
				m_PlayerMovement.shootBow = true;
			}
			swipeDetected = false;
			secondSwipeDetected = false;
			
			swipedDown = false;
			swipedUp = false;
			swipedLeft = false;
			swipedRight = false;
			
			secondSwipeDown = false;
			secondSwipeDownUp = false;
			secondSwipeUp = false;
			secondSwipeUpDown = false;
			secondSwipeLeft = false;
			secondSwipeRight = false;
		}
	}
	
	/// <summary>
	/// Sends the second finger's defense swipe once touchEndedDefense is set. It then clears the
	/// flags and the end latch, so each swipe is sent once.
	/// </summary>
	void DefenseSwipeActions () {
		
		if (touchEndedDefense) {
			canSwipe = true;
			
			if (swipedDownDefense) {
				m_PlayerMovement.swipeDownDefense = true;
			}
			if (swipedUpDefense) {
				m_PlayerMovement.swipeUpDefense = true;
			}
			if (swipedLeftDefense) {
				m_PlayerMovement.swipeLeftDefense = true;
			}
			if (swipedRightDefense) {
				m_PlayerMovement.swipeRightDefense = true;
			}
			
			swipeDetectedDefense = false;
			swipedDownDefense = false;
			swipedUpDefense = false;
			swipedLeftDefense = false;
			swipedRightDefense = false;
			touchEndedDefense = false;
		}
	}

	/// <summary>
	/// Classifies the main finger's cumulative drag. Horizontal swipes need the sword drawn or a
	/// horse. Vertical drags use a quarter of minSwipeDistance. With no button held they set a
	/// plain up or down swipe. With the sheath or bow button held they change weapon state on
	/// PlayerMovement directly and leave swipeDetected unset, so checks keep running through the
	/// window.
	/// </summary>
	void CheckGesture (float deltaX, float deltaY) {
		
		if (deltaX > minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			if (!m_PlayerMovement.swordSheathed || m_PlayerMovement.hasHorse) {
				swipedRight = true;
				swipeDetected = true;
			}
		}
		
		if (deltaX < -minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			if (!m_PlayerMovement.swordSheathed || m_PlayerMovement.hasHorse) {
				swipedLeft = true;
				swipeDetected = true;
			}
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY > minSwipeDistance/4) {
			
			if (!sheathActive && !bowActive && !m_PlayerMovement.swordSheathed ) {
				swipedUp = true;
				swipeDetected = true;
			}
			
			// Sheath button plus up draws the sword and puts the bow away. In tutorial mode this
			// works only from step 4 on, and at step 4 the draw is reported to TutorialStatus. In
			// tutorial mode with no TutorialStatus, nothing happens.
			if (sheathActive && m_PlayerMovement.swordSheathed) {
				if (m_GameStatus.tutorialMode && m_TutorialStatus && m_TutorialStatus.tutorialStep >= 4) {
					if (m_TutorialStatus.tutorialStep == 4) {
						m_TutorialStatus.drawnSword = true;
						m_TutorialStatus.drawSwordTime = Time.time;
					}
					m_PlayerMovement.swordSheathed = false;
					m_PlayerMovement.bowSheathed = true;
				}
				else if (!m_GameStatus.tutorialMode) {
					m_PlayerMovement.swordSheathed = false;
					m_PlayerMovement.bowSheathed = true;
				}
			}
			
			// Bow button plus up sheathes the sword, stamps sheathedTime and draws the bow. In
			// tutorial mode this works only from step 12, and the draw is reported at that step.
			if (bowActive && m_PlayerMovement.bowSheathed) {
				if (m_GameStatus.tutorialMode && m_TutorialStatus && m_TutorialStatus.tutorialStep >= 12) {
					if (m_TutorialStatus.tutorialStep == 12) {
						m_TutorialStatus.drawnBow = true;
						m_TutorialStatus.drawBowTime = Time.time;
					}
					m_PlayerMovement.swordSheathed = true;
					m_PlayerMovement.sheathedTime = Time.time;
					m_PlayerMovement.bowSheathed = false;
				}
				
				else if (!m_GameStatus.tutorialMode) {
					m_PlayerMovement.swordSheathed = true;
					m_PlayerMovement.sheathedTime = Time.time;
					m_PlayerMovement.bowSheathed = false;
				}
			}
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY < -minSwipeDistance/4) {
			
			// A plain down swipe needs the sword drawn and the bow put away.
			if (!sheathActive && !bowActive && !m_PlayerMovement.swordSheathed && m_PlayerMovement.bowSheathed) {
				swipedDown = true;
				swipeDetected = true;
			}
			
			if (sheathActive && !m_PlayerMovement.swordSheathed) {
				m_PlayerMovement.swordSheathed = true;
				m_PlayerMovement.sheathedTime = Time.time;
			}
			
			if (bowActive && !m_PlayerMovement.bowSheathed) {
				m_PlayerMovement.bowSheathed = true;
				m_PlayerMovement.bowSheathedTime = Time.time;
			}
			
			// A down drag with the bow drawn charges it. Order matters: if the bow button is held,
			// the step above puts the bow away first, so this check fails and no charge starts.
			if (!m_PlayerMovement.bowSheathed && !m_PlayerMovement.bowCharged) {
				m_PlayerMovement.bowCharged = true;
			}
		}
	}

	/// <summary>
	/// Looks for a follow-up after the primary window, using the delta from the original start
	/// point. A horizontal drag that continues past minSwipeDistance the same way marks a repeat;
	/// one that goes the opposite way only marks the follow-up as used. A vertical continuation
	/// needs twice minSwipeDistance, and a reversal needs the finger back past the start by 0.75 of
	/// it. Example with minSwipeDistance 10: after a down swipe, deltaY below -20 gives
	/// secondSwipeDown, and deltaY above 7.5 gives secondSwipeDownUp.
	/// </summary>
	void CheckGestureSecondary (float deltaX, float deltaY, string priSwipe) {
		
		if (priSwipe == "left" && deltaX < -minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			secondSwipeDetected = true;
			secondSwipeLeft = true;
			swipeTime = 0f;
		}
		
		if (priSwipe == "left" && deltaX > minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			secondSwipeDetected = true;
			swipeTime = 0f;
		}
		
		if (priSwipe == "right" && deltaX > minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			secondSwipeDetected = true;
			secondSwipeRight = true;
			swipeTime = 0f;
		}
		
		if (priSwipe == "right" && deltaX < -minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			secondSwipeDetected = true;
			swipeTime = 0f;
		}
		
		if (priSwipe == "down" && Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY < -minSwipeDistance * 2) {
			secondSwipeDetected = true;
			secondSwipeDown = true;
			swipeTime = 0f;
		}
		
		if (priSwipe == "down" && Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY > minSwipeDistance * .75f) {
			secondSwipeDetected = true;
			secondSwipeDownUp = true;
			swipeTime = 0f;
		}
		
		if (priSwipe == "up" && Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY > minSwipeDistance * 2) {
			secondSwipeDetected = true;
			secondSwipeUp = true;
			swipeTime = 0f;
		}
		
		if (priSwipe == "up" && Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY < -minSwipeDistance * .75f) {
			secondSwipeDetected = true;
			secondSwipeUpDown = true;
			swipeTime = 0f;
		}
	}

	/// <summary>
	/// Classifies the second finger's drag. Unlike CheckGesture, vertical swipes need the full
	/// minSwipeDistance, up swipes need the sword drawn, and no weapon state is changed.
	/// </summary>
	void CheckGestureDefense (float deltaX, float deltaY) {
		if (deltaX > minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			swipedRightDefense = true;
			swipeDetectedDefense = true;
		}
		
		if (deltaX < -minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			swipedLeftDefense = true;
			swipeDetectedDefense = true;
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY > minSwipeDistance && !m_PlayerMovement.swordSheathed) {
			swipedUpDefense = true;
			swipeDetectedDefense = true;
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY < -minSwipeDistance) {
			swipedDownDefense = true;
			swipeDetectedDefense = true;
		}
	}

	/// <summary>
	/// Tracks a drag through eight markers in order. A touch must begin on C1 (layer 9, within 100
	/// units). Each later Moved frame must hit the marker named for circleCount while circleTime is
	/// under 0.4. Each hit disables its collider, shows its marker, hides the previous one and
	/// enables the next marker's collider. Lifting the finger partway, or letting 0.4 s pass, calls
	/// CircleFailed; hitting C8 calls CircleComplete.
	/// </summary>
	void CircleDetection () {
		if (Input.touchCount > 0 && !swipeDetected) {
			if (Input.GetTouch(0).phase == TouchPhase.Began && circleCount == 1) {
				RaycastHit hit;
				// The touch point becomes a world point on touchCamera, and the ray is cast along
				// +Z from it.
				Vector3 rayOrigin = touchCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
				Ray rayTouch = new Ray(rayOrigin, Vector3.forward * 10);
				int layerMask =  1 << 9;
				if (Physics.Raycast(rayTouch, out hit, 100, layerMask)) {
					if (hit.transform.tag == "CirclePart" && hit.transform.name == "C1") {
						hit.collider.enabled = false;
						circleCheck[circleCount - 1].gameObject.renderer.enabled = true;
						// Starting a new circle hides the last marker left from an earlier
						// attempt.
						circleCheck[7].gameObject.renderer.enabled = false;
						circleCheck[0].gameObject.collider.enabled = false;
						circleCheck[1].gameObject.collider.enabled = true;
						circleTime = 0f;
						
						if (circleCount < 8) {
							circleCount ++;
						}
						else {
							circleCount = 1;
						}
					}
				}
			}
			if (Input.GetTouch(0).phase == TouchPhase.Moved && circleCount > 1 && circleTime < .4) {
				RaycastHit hit;
				Vector3 rayOrigin = touchCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
				Ray rayTouch = new Ray(rayOrigin, Vector3.forward * 10);
				if (Physics.Raycast(rayTouch, out hit)) {
					if (hit.transform.tag == "CirclePart" && hit.transform.name == "C" + circleCount.ToString()) {
						// The timeout only starts counting from the second marker, so the drag
						// from C1 to C2 has no time limit.
						countCircleTime = true;
						canSwipe = false;
						hit.collider.enabled = false;
						circleCheck[circleCount - 1].gameObject.collider.enabled = false;
						circleCheck[circleCount - 2].gameObject.renderer.enabled = false;
						circleCheck[circleCount - 1].gameObject.renderer.enabled = true;
						if (circleCount < 8) {
							circleCheck[circleCount].gameObject.collider.enabled = true;
						}
						
						if (circleCount == 8) {
							CircleComplete();
						}
						
						circleTime = 0f;
						if (circleCount < 8) {
							circleCount ++;
						}
						else {
							circleCount = 1;
						}
					}
				}
			}
			
			// Lifting before the circle is finished counts as a failure. C1 is hidden and re-armed
			// either way.
			bool touchEnded = Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled;
			if (touchEnded) {
				if (circleCount != 8 && circleCount != 1) {
					CircleFailed();
				}
				circleCount = 1;
				
				if (circleCount == 1) {
					circleCheck[0].gameObject.renderer.enabled = false;
					circleCheck[0].gameObject.collider.enabled = true;
				}
			}
		}
		
		if (countCircleTime) {
			circleTime += Time.deltaTime;
		}
		
		// The timeout is checked every frame, even when there is no touch.
		if (circleTime >= .4f) {
			CircleFailed();
		}
	}
	
	/// <summary>
	/// Sends swipeCircle and returns the markers to idle: all hidden, C1's collider enabled, timer
	/// stopped.
	/// </summary>
	void CircleComplete () {
		m_PlayerMovement.swipeCircle = true;
		circleCount = 1;
		circleCheck[0].gameObject.collider.enabled = true;
		countCircleTime = false;
		circleTime = 0f;
		
		for (int t = 0; t < 8; t++) {
			circleCheck[t].gameObject.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Performs the same reset as CircleComplete but sends no gesture.
	/// </summary>
	void CircleFailed () {
		circleCount = 1;
		circleCheck[0].gameObject.collider.enabled = true;
		countCircleTime = false;
		circleTime = 0f;
		
		for (int t = 0; t < 8; t++) {
			circleCheck[t].gameObject.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Handles taps on the layer-9 buttons, only in the frame a touch begins and within 10 units
	/// along the ray. Bow and sheath are held buttons: they set bowActive or sheathActive and tint
	/// the button grey. Ronin, arrows and army are one-shot: each activates its helper and writes 0
	/// to its PlayerPrefs key. That spends the charge, and Start shows the button disabled next
	/// time.
	/// </summary>
	void ButtonDetection () {
		
		if (Input.touchCount != 0) {
			RaycastHit hit;
			int layerMask =  1 << 9;
			
			Vector3 rayOrigin = touchCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			Ray rayTouch = new Ray(rayOrigin, Vector3.forward * 10);
			
			if (Input.GetTouch(0).phase == TouchPhase.Began && Physics.Raycast(rayTouch, out hit, 10, layerMask)) {
			
				if (hit.transform.name == "BowButton") {
					bowActive = true;
					hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
				}
				
				if (hit.transform.name == "SheathButton") {
					sheathActive = true;
					hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
				}
				
				if (hit.transform.name == "RoninButton") {
					roninObj.gameObject.SetActive(true);
					PlayerPrefs.SetInt("HasRonin", 0);
					roninButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
					roninButton.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				
				if (hit.transform.name == "ArrowsButton") {
					arrowsHolder.gameObject.GetComponent<SupportArrowsHolder>().ActivateArrows();
					PlayerPrefs.SetInt("HasArrows", 0);
					arrowsButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
					arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				
				// The army button is not restyled here. Clearing enableArmy makes Update dim and
				// disable it from the next frame.
				if (hit.transform.name == "ArmyButton") {
					Debug.Log("---------------------ARMY ACTIVATED-----------------");
					armyHolder.gameObject.GetComponent<ArmyMovement>().ActivateArmy();
					PlayerPrefs.SetInt("HasArmy", 0);
					enableArmy = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Defense turns on while the first touch begins or rests on DefenseButton. It stays on even if
	/// that finger moves off the button, until the touch ends or no touches remain.
	/// </summary>
	void CheckDefense () {
		
		if (Input.touchCount != 0) {
			RaycastHit hit;
			int layerMask =  1 << 9;
			
			Vector3 rayOrigin = touchCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			Ray rayTouch = new Ray(rayOrigin, Vector3.forward * 10);
			
			if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary) {
			
				if (Physics.Raycast(rayTouch, out hit, 10, layerMask)) {
					if (hit.transform.name == "DefenseButton") {
						defenseActive = true;
					}
				}
			}
			
			bool touchEnded = Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled;
			if (touchEnded) {
				defenseActive = false;
			}
		}
		else {
			if (defenseActive) {
				defenseActive = false;
			}
		}
	}
	
	/// <summary>
	/// Mouse version of CheckGesture, with the same thresholds and weapon changes. Unlike the touch
	/// check, horizontal swipes are not limited to a drawn sword. Every direction match sets
	/// doAction, but only a plain swipe sets mouseMoveDetected. A weapon toggle made with a held
	/// button therefore sends no swipe, and the press keeps being checked.
	/// </summary>
	void CheckGestureMouse (float deltaX, float deltaY) {
		if (deltaX > minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			mouseMoveDetected = true;
			swipedRight = true;
			doAction = true;
		}
		
		if (deltaX < -minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			mouseMoveDetected = true;
			swipedLeft = true;
			doAction = true;
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY > minSwipeDistance/4) {
			
			if (!sheathActive && !bowActive && !m_PlayerMovement.swordSheathed ) {
				mouseMoveDetected = true;
				swipedUp = true;
			}
			
			if (sheathActive && m_PlayerMovement.swordSheathed) {
				if (m_GameStatus.tutorialMode && m_TutorialStatus && m_TutorialStatus.tutorialStep >= 4) {
					if (m_TutorialStatus.tutorialStep == 4) {
						m_TutorialStatus.drawnSword = true;
						m_TutorialStatus.drawSwordTime = Time.time;
					}
					m_PlayerMovement.swordSheathed = false;
					m_PlayerMovement.bowSheathed = true;
				}
				else if (!m_GameStatus.tutorialMode) {
					m_PlayerMovement.swordSheathed = false;
					m_PlayerMovement.bowSheathed = true;
				}
			}
			
			if (bowActive && m_PlayerMovement.bowSheathed) {
				if (m_GameStatus.tutorialMode && m_TutorialStatus && m_TutorialStatus.tutorialStep >= 12) {
					if (m_TutorialStatus.tutorialStep == 12) {
						m_TutorialStatus.drawnBow = true;
						m_TutorialStatus.drawBowTime = Time.time;
					}
					m_PlayerMovement.swordSheathed = true;
					m_PlayerMovement.sheathedTime = Time.time;
					m_PlayerMovement.bowSheathed = false;
				}
				
				else if (!m_GameStatus.tutorialMode) {
					m_PlayerMovement.swordSheathed = true;
					m_PlayerMovement.sheathedTime = Time.time;
					m_PlayerMovement.bowSheathed = false;
				}
			}
			
			doAction = true;
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY < -minSwipeDistance/4) {
			
			if (!sheathActive && !bowActive && !m_PlayerMovement.swordSheathed && m_PlayerMovement.bowSheathed) {
				mouseMoveDetected = true;
				swipedDown = true;
			}
			
			if (sheathActive && !m_PlayerMovement.swordSheathed) {
				m_PlayerMovement.swordSheathed = true;
				m_PlayerMovement.sheathedTime = Time.time;
			}
			
			if (bowActive && !m_PlayerMovement.bowSheathed) {
				m_PlayerMovement.bowSheathed = true;
				m_PlayerMovement.bowSheathedTime = Time.time;
			}
			
			if (!m_PlayerMovement.bowSheathed && !m_PlayerMovement.bowCharged) {
				m_PlayerMovement.bowCharged = true;
			}

			doAction = true;
		}
	}
	
	/// <summary>
	/// Right-button defense check. Vertical swipes use a quarter of minSwipeDistance, as the main
	/// mouse check does. Every match is forwarded, since the caller already requires a drawn sword
	/// and no horse.
	/// </summary>
	void CheckGestureMouseDefense (float deltaX, float deltaY) {
		if (deltaX > minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			mouseMoveDetected = true;
			swipedRightDefense = true;
			doAction = true;
		}
		
		if (deltaX < -minSwipeDistance && Mathf.Abs(deltaY) < maxSwipeTolerance) {
			mouseMoveDetected = true;
			swipedLeftDefense = true;
			doAction = true;
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY > minSwipeDistance/4) {
			mouseMoveDetected = true;
			swipedUpDefense = true;
			doAction = true;
		}
		
		if (Mathf.Abs(deltaX) < maxSwipeTolerance && deltaY < -minSwipeDistance/4) {
			mouseMoveDetected = true;
			swipedDownDefense = true;
			doAction = true;
		}
	}
	
	/// <summary>
	/// Same button handling as ButtonDetection, applied to the left mouse button in the frame it
	/// goes down.
	/// </summary>
	void ButtonDetectionMouse () {
		
		if (Input.GetMouseButton(0)) {
			RaycastHit hit;
			int layerMask =  1 << 9;
		
			Vector3 rayOrigin = touchCamera.ScreenToWorldPoint(Input.mousePosition);
			Ray rayTouch = new Ray(rayOrigin, Vector3.forward * 10);
			
			if (Input.GetMouseButtonDown(0) && Physics.Raycast(rayTouch, out hit, 10, layerMask)) {
			
				if (hit.transform.name == "BowButton") {
					bowActive = true;
					hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
				}
				
				if (hit.transform.name == "SheathButton") {
					sheathActive = true;
					hit.transform.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
				}
				
				if (hit.transform.name == "RoninButton") {
					roninObj.gameObject.SetActive(true);
					PlayerPrefs.SetInt("HasRonin", 0);
					roninButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
					roninButton.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				
				if (hit.transform.name == "ArrowsButton") {
					arrowsHolder.gameObject.GetComponent<SupportArrowsHolder>().ActivateArrows();
					PlayerPrefs.SetInt("HasArrows", 0);
					arrowsButton.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .2f);
					arrowsButton.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				
				if (hit.transform.name == "ArmyButton") {
					Debug.Log("---------------------ARMY ACTIVATED-----------------");
					armyHolder.gameObject.GetComponent<ArmyMovement>().ActivateArmy();
					PlayerPrefs.SetInt("HasArmy", 0);
					enableArmy = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Forwards the current mouse gesture once per press and clears every flag, including the held
	/// bow and sheath buttons. The press's anchor then moves to the current point, so any later
	/// delta in this press starts from there.
	/// </summary>
	void MouseActions () {
		
		if (readMouseInput && doAction && mouseMoveDetected) {
			if (swipedDown)  {
				m_PlayerMovement.swipeDown = true;
			}
			
			if (swipedUp) {
				m_PlayerMovement.swipeUp = true;
			}
			
			if (swipedLeft) {
				m_PlayerMovement.swipeLeft = true;
			}
			
			if (swipedRight) {
				m_PlayerMovement.swipeRight = true;
			}

			if (swipedDownDefense) {
				m_PlayerMovement.swipeDownDefense = true;
			}
			
			if (swipedUpDefense) {
				m_PlayerMovement.swipeUpDefense = true;
			}
			
			if (swipedLeftDefense) {
				m_PlayerMovement.swipeLeftDefense = true;
			}
			
			if (swipedRightDefense) {
				m_PlayerMovement.swipeRightDefense = true;
			}
			
			readMouseInput = false;
			
			swipedDown = false;
			swipedUp = false;
			swipedLeft = false;
			swipedRight = false;
			
			swipedDownDefense = false;
			swipedUpDefense = false;
			swipedLeftDefense = false;
			swipedRightDefense = false;
			
			mouseMoveDetected = false;
			doAction = false;
			
			sheathActive = false;
			bowActive = false;
			
			startPosMouse = currentPosMouse;
		}
	}
}
