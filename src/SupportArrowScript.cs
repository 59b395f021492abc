/*
 * Moves one arrow once it is released: after its delay it jumps above the player at its original x
 * offset, then falls forward until it hits ground. If tagged PlayerSword, touching an enemy also
 * kills it and updates the GameStatus tallies.
 */
using UnityEngine;

public class SupportArrowScript : MonoBehaviour {

	public Transform 	playerTrans;
	public PlayerMovement m_PlayerMovement;
	public GameStatus	m_GameStatus;

	private Transform	thisTrans;
	[HideInInspector]
	public bool 		canMove;
	[HideInInspector]
	public float 		shootTime;
	[HideInInspector]
	public bool			positionSet;
	private float		playerX;
	public float		goDelay;

	// Use this for initialization
	void Start () {
		goDelay = goDelay + Random.Range (0f,.3f);
		thisTrans = transform;
		// The x offset from the player is captured once, so each repositioning keeps the arrow's
		// spacing within the volley.
		playerX = thisTrans.position.x - playerTrans.position.x;
	}
	
	void OnCollisionEnter (Collision col) {

	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Ground") {
			canMove = false;
		}

		// Shogun is excluded and kills count only while the player is alive; names outside the
		// switch add only to numOfKills.
		if (transform.tag == "PlayerSword" && other.tag == "Enemy" && other.name != "Shogun" && !m_PlayerMovement.isDead) {
			other.transform.gameObject.GetComponent<EnemyMovement>().isDead = true;
			m_GameStatus.numOfKills += 1;
			switch (other.name) {
				case "Ashigaru1":
					m_GameStatus.killedAshigaru += 1;
					break;
				case "Ashigaru2":
					m_GameStatus.killedAshigaru2 += 1;
					break;
				case "Samurai":
					m_GameStatus.killedSamurai += 1;
					break;
				case "SamuraiHigh1":
					m_GameStatus.killedGeneral1 += 1;
					break;
				case "SamuraiHigh2":
					m_GameStatus.killedGeneral2 += 1;
					break;
			}
			m_GameStatus.CountKills();
			m_GameStatus.CountMoves();
		}
	}

	// Update is called once per frame
	void Update () {
		if (canMove) {
			if (Time.time > shootTime + goDelay) {
				if (!positionSet) {
					Vector3 playerPos = playerTrans.position;
					// The arrow is placed 3–5 units above the player and 0, 1 or 2 units behind,
					// since the int overload of Random.Range excludes 3.
					transform.position = new Vector3(playerTrans.position.x + playerX, playerPos.y + Random.Range(3f, 5f), playerPos.z - Random.Range(0, 3));
					positionSet = true;
				}
				transform.position += new Vector3(0, -Time.deltaTime * Random.Range(4f, 6f), Time.deltaTime * 20);
			}
		}
	}
}
