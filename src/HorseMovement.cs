using UnityEngine;

/// <summary>
/// The player's horse. The rider is parented to it, so the horse carries the player forward at
/// runningSpeed, easing back to full speed after an enemy blow stops it. Enemy blades take 25
/// health a hit; at 0 the horse dies and the rider dismounts (PlayerMovement's dismount runs
/// once hasHorse is false). In the tutorial the horse counts the horse gates it rides through,
/// as PlayerMovement counts foot gates, and leaves the rider after the horse steps.
/// </summary>
public class HorseMovement : MonoBehaviour {

	public float runningSpeed = 12f;
	public float topSpeed = 12f;
	public float speedRecovery = 6f;
	public float strafeSpeed = 5f;
	public float horseHealth = 100f;
	public bool isDead;

	public PlayerMovement m_PlayerMovement;
	public GameStatus m_GameStatus;
	public TutorialStatus m_TutorialStatus;

	void Start () {
		// The rider sits on the horse only when it has one; otherwise the horse stays out of the run.
		if(m_PlayerMovement.hasHorse)
		{
			m_PlayerMovement.transform.parent = transform;
			transform.position = m_PlayerMovement.transform.position - new Vector3(0, 0.8f, 0);
			m_PlayerMovement.transform.localPosition = new Vector3(0, 1f, 0);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void Update () {
		if(isDead)
		{
			return;
		}
		// In the tutorial the rider goes on on foot once the two horse steps are done.
		if(horseHealth <= 0 || m_GameStatus.tutorialMode && m_TutorialStatus.tutorialStep > 2)
		{
			isDead = true;
			runningSpeed = 0;
			m_PlayerMovement.hasHorse = false;
			return;
		}
		runningSpeed = Mathf.MoveTowards(runningSpeed, topSpeed, speedRecovery * Time.deltaTime);
		// Tilt and the keyboard axis steer, as on foot.
		float _input = Input.acceleration.x + Input.GetAxis("Horizontal");
		transform.position += new Vector3(strafeSpeed * _input * Time.deltaTime, 0, runningSpeed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other) {
		if(m_GameStatus.tutorialMode && m_TutorialStatus && m_TutorialStatus.tutorialStep == 1 && other.transform.name == "HorseGate")
		{
			m_TutorialStatus.totalHorseGates++;
			m_TutorialStatus.GatesMaker_horse.placeGate = true;
			m_TutorialStatus.horseGateTime = Time.time;
		}
	}
}
