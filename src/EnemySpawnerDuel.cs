/*
 * Runs a duel of one enemy at a time from a fixed pool of objects. Once five seconds have passed
 * since level load, nothing is spawned, and the current enemy is absent, dead or behind the
 * player, it pauses the duel through GameStatus if at least one kill has been made and the player
 * lives, then picks the next enemy by kill count and spawns it. Spawn reuses the object, resetting
 * its EnemyMovement state and setting speed and reach by its name. The spawned flag clears only
 * when the current enemy walks two units past the player, which deactivates it.
 */
using UnityEngine;

public class EnemySpawnerDuel : MonoBehaviour {
	public Transform[] enemies;
	public Transform archer;
	public Transform playerTrans;
	public int kills;
	public Transform currentEnemy;
	public PlayerMovement m_PlayerMovement;
	public GameStatus m_GameStatus;
	bool spawned;
	bool duelPaused;
	// Use this for initialization
	void Start () {
		for(int i = 0;i < enemies.Length;i++)
		{
			enemies[i].gameObject.SetActive(false);
		}
		archer.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.P))
		{
			PauseDuel();
		}

		if(Time.timeSinceLevelLoad > 5)
		{
			if(!spawned)
			{
				if(currentEnemy == null || currentEnemy.gameObject.GetComponent<EnemyMovement>().isDead || currentEnemy.position.z < playerTrans.position.z - 2)
				{
					if(m_GameStatus.isDead == false && kills > 0)
					{
						PauseDuel();
					}
					// Integer Range gives 0 to 11, so the archer is chosen 3 times in 12 once
					// kills reach six.
					if(Random.Range(0,12) < 3 && kills >= 6)
					{
						currentEnemy = archer;
						Spawn(currentEnemy);
					}else{
						if(kills < 3)
						{
							currentEnemy = enemies[0];
							Spawn(currentEnemy);
						}
						if(kills >= 3 && kills < 6)
						{
							// Integer Range returns 0 or 1, giving an even split between the first
							// two enemies.
							float rand = Random.Range(0,2);
							if(rand <1)
							{
								currentEnemy = enemies[0];
							}else{
								currentEnemy = enemies[1];
							}
							Spawn(currentEnemy);
						}
						if(kills >= 6 && kills < 10)
						{
							// Values 0 to 3: 0 picks the first listed enemy, 1 the second, 2 or 3
							// the third, so the last is twice as likely.
							float rand = Random.Range(0,4);
							if(rand < 1)
							{
								currentEnemy =  enemies[0];
							}else if(rand >= 1 && rand < 2){
								currentEnemy =  enemies[1];
							}else{
								currentEnemy =  enemies[2];
							}
							Spawn(currentEnemy);
						}
						if(kills >= 10 && kills < 15)
						{
							float rand = Random.Range(0,4);
							if(rand < 1)
							{
								currentEnemy =  enemies[1];
							}else if(rand >= 1 && rand < 2){
								currentEnemy =  enemies[2];
							}else{
								currentEnemy =  enemies[3];
							}
							Spawn(currentEnemy);
						}
						if(kills >= 15 && kills < 20)
						{
							float rand = Random.Range(0,4);
							if(rand < 1)
							{
								currentEnemy =  enemies[2];
							}else if(rand >= 1 && rand < 2){
								currentEnemy =  enemies[3];
							}else{
								currentEnemy =  enemies[4];
							}
							Spawn(currentEnemy);
						}
						if(kills >= 20 && kills < 25)
						{
							float rand = Random.Range(0,4);
							if(rand < 1)
							{
								currentEnemy =  enemies[3];
							}else if(rand >= 1 && rand < 3){
								currentEnemy =  enemies[4];
							}else{
								currentEnemy =  enemies[5];
							}
							Spawn(currentEnemy);
						}
						if(kills >= 25)
						{
							currentEnemy = enemies[5];
							Spawn(currentEnemy);
						}
					}

				}
			}
		}

		if(spawned)
		{
			if(currentEnemy)
			{
				if(currentEnemy.position.z < playerTrans.position.z - 2)
				{
					currentEnemy.gameObject.SetActive(false);
					currentEnemy = null;
					spawned = false;
				}
			}
		}
	}

	void PauseDuel()
	{
		m_GameStatus.PauseDuel();
	}
	
	void Spawn(Transform enemy)
	{
		enemy.gameObject.SetActive(true);
		EnemyMovement thisMov = enemy.gameObject.GetComponent<EnemyMovement>();
		thisMov.enemyAnimator = thisMov.gameObject.GetComponent<Animator>();
		thisMov.isDead = false;
		thisMov.playDeadAnimation = false;
		// The collider is switched back on for every reuse of the object.
		enemy.gameObject.collider.enabled = true;
		switch(enemy.name)
		{
		case "Ashigaru1":
			// The same random factor scales animation speed and attack distance; a factor of 0.8
			// gives speed 0.8 and reach 3.2.
			float rand = Random.Range(0.7f,1f);
			thisMov.enemyAnimator.speed = rand;
			thisMov.startSpeed = -4;
			thisMov.attackDistance = 4 * rand;
			break;
		case "Ashigaru2":
			float rand2 = Random.Range(0.7f,1f);
			thisMov.enemyAnimator.speed = rand2;
			thisMov.startSpeed = -4;
			thisMov.attackDistance = 4 * rand2;
			break;
		case "Archer":
			float rand3 = 1;
			thisMov.enemyAnimator.speed = rand3;
			thisMov.startSpeed = -5;
			thisMov.attackDistance = 20 * rand3;
			break;
		case "Samurai":
			float rand4 = Random.Range(0.8f,1f);
			thisMov.enemyAnimator.speed = rand4;
			thisMov.startSpeed = -4;
			thisMov.attackDistance = 4 * rand4;
			break;
		case "SamuraiHigh1":
			float rand5 = Random.Range(0.85f,1f);
			thisMov.enemyAnimator.speed = rand5;
			thisMov.startSpeed = -4.25f;
			thisMov.attackDistance = 4.25f * rand5;
			break;
		case "SamuraiHigh2":
			float rand6 = Random.Range(0.85f,1f);
			// Squaring widens the spread: 0.9 gives speed 0.81 and reach about 3.44.
			thisMov.enemyAnimator.speed = rand6 * rand6;
			thisMov.startSpeed = -4.25f;
			thisMov.attackDistance = 4.25f * rand6 * rand6;
			break;
		case "Shogun":
			float rand7 = Random.Range(1f,1.1f);
			thisMov.enemyAnimator.speed = rand7 * rand7;
			thisMov.startSpeed = -4.5f;
			thisMov.attackDistance = 4.25f * rand7 * rand7;
			break;
		default:
			// Reach comes from the object's existing startSpeed; -4 gives between 6 and 7.
			thisMov.attackDistance = Mathf.Abs(thisMov.startSpeed * Random.Range(1.5f,1.75f));
			break;
		}
		thisMov.enemyAnimator.SetBool("is_walking", true);
		thisMov.enemyAnimator.SetTrigger("walk");
		thisMov.enemyAnimator.SetTrigger("quickSwitch");
		if(enemy.name != "Archer")
		{
			thisMov.enemyAnimator.Play("2H_Cautious_walk");
		}else{
			thisMov.enemyAnimator.Play("Archer_walk_Combat");
		}
		thisMov.currentHealth = thisMov.startHealth;
		thisMov.didBlock = false;
		// Placed thirty units ahead of the player on z at the player's x, keeping its own height.
		enemy.position = new Vector3(playerTrans.position.x, enemy.position.y, playerTrans.position.z + 30);
		spawned = true;
	}
}
