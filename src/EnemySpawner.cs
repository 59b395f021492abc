/*
 * Recycles a fixed set of enemies ahead of the player for one wave, whose number is read from the
 * object's name. Each frame it checks the shared GameStatus wave. Once the game has moved past
 * this wave, it advances the wave, sounds the horn and shows an announcement, each only once. It
 * relocates enemies that fall behind the player while this spawner's wave is current or next, and
 * hides them otherwise. Placement snaps enemies down onto ground found by a raycast.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public Transform playerObj;

	public GameStatus m_GameStatus;

	public Transform[] enemiesTrans;

	public int thisWave;
	
	public AudioSource hornSound;
	
	public float maxDistanceX = 15.0f;
	public float maxDistanceZ = 30.0f;
	
	private bool waveDone;
	public bool hornPlayed;
	
	public AnnouncementText m_AnnouncementText;

	// Use this for initialization
	void Start () {
		
		// The wave number is the single character at index 4 of the object name, so a name whose
		// fifth character is 3 gives wave 3; int.Parse throws if that character is not a digit.
		thisWave = int.Parse(transform.name[4].ToString());
		
		// Only spawners for waves 0 to 2 scatter their enemies at startup.
		if( thisWave == 0 || thisWave == 1 || thisWave == 2)
		{
			for(int i = 0; i < enemiesTrans.Length; i ++)
			{
				// The integer Random.Range excludes its maximum, so startX falls between -12 and
				// 11.
				enemiesTrans[i].gameObject.GetComponent<EnemyMovement>().startX = Random.Range(-12, 12);
				SetPositionStart(enemiesTrans[i], 20.0f);
			}		
		}
	}
	
	// Update is called once per frame
	void Update () {
		// When the shared wave is two past this one, the name gets a "-" prefix; waveDone stops it
		// from stacking every frame, and wave 0 never does this.
		if(m_GameStatus.currentWave >= thisWave + 2 && thisWave != 0 && !waveDone)
		{
			name = "-" + name;
			waveDone = true;
		}
		// hornPlayed limits this to a single run, and for thisWave 3 the announcement reads "Wave
		// 4".
		if(m_GameStatus.currentWave >= thisWave + 1 && thisWave != 0 && !hornPlayed) 
		{
			m_GameStatus.NextWave();
			hornSound.Play();
			hornPlayed = true;
			
			if(m_AnnouncementText)
			{
				m_AnnouncementText.waveText = "Wave " + (1 + thisWave);
				m_AnnouncementText.StartFade();
			}
			
		}

		
		for(int i = 0; i < enemiesTrans.Length; i ++)
		{		
			// Enemies more than 5 units behind the player on z get recycled or hidden.
			if( enemiesTrans[i].position.z - playerObj.position.z < -5.0f)
			{
				// Wave 0 enemies always recycle, while other waves recycle only while they are the
				// current or the next wave.
				if(thisWave == 0 || thisWave == m_GameStatus.currentWave || thisWave == m_GameStatus.currentWave + 1)
				{
					if(enemiesTrans[i].gameObject.GetComponent<EnemyMovement>())
					{
						enemiesTrans[i].gameObject.SetActive(true);
		
						EnemyMovement m_EnemyMovement = enemiesTrans[i].gameObject.GetComponent<EnemyMovement>();
						
						enemiesTrans[i].gameObject.GetComponent<EnemyMovement>().startX = Random.Range(-10,10);
						// Clearing the death flags and restoring startSpeed lets a killed enemy
						// come back alive and walking.
						m_EnemyMovement.isDead = false;
						m_EnemyMovement.playDeadAnimation = false;
						enemiesTrans[i].gameObject.collider.enabled = true;
						m_EnemyMovement.enemyAnimator.SetBool("is_walking", true);
						m_EnemyMovement.enemyAnimator.SetTrigger("walk");
						m_EnemyMovement.runningSpeed = m_EnemyMovement.startSpeed;

						SetPosition(enemiesTrans[i], 25.0f);
					}


					
				}
				
				// Spawners of any other nonzero wave hide passed enemies instead of recycling
				// them.
				if(thisWave != m_GameStatus.currentWave && thisWave != m_GameStatus.currentWave + 1 && thisWave != 0)
				{
					enemiesTrans[i].gameObject.SetActive(false);
				}
							
			}
		}
	}
	
	void SetPosition(Transform enemy, float distance)
	{
		// Archers stay on the player's x, and others get a random x within maxDistanceX either
		// side; with distance 25 and maxDistanceZ 30, z lands 24 to 55 ahead of the player.
		if(enemy.name != "Archer")
		{
			enemy.position = playerObj.position + new Vector3(Random.Range(-maxDistanceX, maxDistanceX), 4.0f, Random.Range(-1.0f, maxDistanceZ) + distance);
		}
		else
		{
			enemy.position = playerObj.position + new Vector3(0.0f, 4.0f, Random.Range(-1.0f, maxDistanceZ) + distance);
		}

		
		
		// The ray starts 5 units above the raised point and searches 15 units along the enemy's
		// down direction, hitting only layer 11; on a miss the enemy keeps the raised height.
		Ray ray = new Ray(enemy.position + new Vector3(0.0f, 5.0f, 0.0f), -enemy.up);
		RaycastHit hit;
		int layerMask = 1 << 11;

		if (Physics.Raycast (ray, out hit, 15.0f, layerMask)) 
			enemy.position = hit.point;
		
		EnemyMovement m_EnemyMovement = enemy.gameObject.GetComponent<EnemyMovement>();
		m_EnemyMovement.enemyAnimator.SetBool("is_walking", true);
		m_EnemyMovement.enemyAnimator.SetTrigger("walk");
		m_EnemyMovement.enemyAnimator.SetTrigger("quickSwitch");
	}
	
	void SetPositionStart(Transform enemy, float distance)
	{
		
		if(enemy.name != "Archer")
		{
			// Non-archers shift from where they already stand rather than from the player, and the
			// integer Random.Range gives a z offset of -1 to 9.
			enemy.position+= new Vector3(Random.Range(-maxDistanceX, maxDistanceX), 4.0f, Random.Range(-1, 10));
		}
		else
		{
			enemy.position = playerObj.position + new Vector3(0.0f, 4.0f, Random.Range(-1, 10));
		}
		
		Ray ray = new Ray(enemy.position + new Vector3(0.0f, 5.0f, 0.0f), -enemy.up);
		RaycastHit hit;
		int layerMask = 1 << 11;

		if (Physics.Raycast (ray, out hit, 15.0f, layerMask)) 
			enemy.position = hit.point;
	}
	
	
}
