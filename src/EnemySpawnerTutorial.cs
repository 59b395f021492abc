/*
 * Keeps one tutorial enemy walking at the player. Each frame it spawns the enemy if none is out.
 * Once the enemy passes more than 2 units behind the player, it is hidden, so the next frame
 * respawns it in front with its health and animation state reset.
 */
using UnityEngine;

public class EnemySpawnerTutorial : MonoBehaviour {

	public Transform playerTrans;
	public Transform enemyTrans;
	
	public TutorialStatus m_TutorialStatus;
	public GameStatus m_GameStatus;
	
	public EnemyMovement m_EnemyMovement;
	
	public float spawnDistance = 30.0f;
	
	private bool spawned;
	
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		if(!spawned)
		{
			Spawn();	
		}
		if(spawned && enemyTrans)
		{
			if(enemyTrans.position.z < playerTrans.position.z - 2.0f) 
			{
				enemyTrans.gameObject.SetActive(false);
				spawned = false;
			}
		
		}
	}
	
	void Spawn()
	{
		Debug.Log("SPAWN");
		enemyTrans.gameObject.SetActive(true);
		if(!m_EnemyMovement.enemyAnimator) m_EnemyMovement.enemyAnimator = m_EnemyMovement.gameObject.GetComponent<Animator>();

		m_EnemyMovement.currentHealth = m_EnemyMovement.startHealth;
		m_EnemyMovement.isDead = false;
		// One random factor from 0.8 to 1.0 sets the animation speed and scales the attack
		// distance, so 0.9 gives 3.6.
		float randfloat = Random.Range(0.8f, 1.0f);
		m_EnemyMovement.enemyAnimator.speed = randfloat;
		m_EnemyMovement.startSpeed = -4.0f;
		m_EnemyMovement.attackDistance = 4.0f * randfloat;
		m_EnemyMovement.enemyAnimator = m_EnemyMovement.gameObject.GetComponent<Animator>();
		m_EnemyMovement.playDeadAnimation = false;
		enemyTrans.gameObject.collider.enabled = true;
		m_EnemyMovement.enemyAnimator.SetBool("is_walking", true);
		m_EnemyMovement.enemyAnimator.SetTrigger("walk");
		m_EnemyMovement.enemyAnimator.SetTrigger("quickSwitch");
		m_EnemyMovement.enemyAnimator.Play ("2H_Cautious_walk");
		m_EnemyMovement.didBlock = false;

		
		// The enemy is placed at the player's x, spawnDistance ahead on z (30 by default), and
		// keeps its own height.
		enemyTrans.position = new Vector3(playerTrans.position.x, enemyTrans.position.y, playerTrans.position.z + spawnDistance);
		
		spawned = true;
	}
}
