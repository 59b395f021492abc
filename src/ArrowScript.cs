/*
 * Moves arrows and settles what they hit, for both player and enemy arrows. The object's tag picks
 * the role. "PlayerSword" arrows fly along +z and kill enemies. "EnemySword" arrows fly along
 * their own forward axis at the player's height, and then hurt the player, get blocked or hit a
 * Ronin. Hits update counters on GameStatus and flags on PlayerMovement, and tutorial mode takes a
 * separate, health-based branch. Arrows are switched off with SetActive(false) so they can be
 * reused, and Start must run before Update because it caches thisTrans.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {
    public PlayerMovement m_PlayerMovement;
    public GameStatus m_GameStatus;
    int arrowHitCount;
    int maxArrowHits;
    Transform thisTrans;
    public EnemyMovement m_EnemyMovement;
    public bool arrowBlocked;
    // Use this for initialization
    void Start () {
	    arrowHitCount = 0;
        thisTrans = transform;
        // The stored bow level sets both the piercing limit and the flight speed;
        // PlayerPrefs.GetInt returns 0 when the key is missing.
        maxArrowHits = PlayerPrefs.GetInt("BowCount");
	}

    void OnTriggerEnter(Collider other){
        if (m_GameStatus.tutorialMode == false){
            if(transform.tag == "PlayerSword"){
                // The Shogun is excluded, so player arrows pass through it without effect.
                if(other.tag == "Enemy" && other.name != "Shogun"){
                    if(!m_PlayerMovement.isDead){
                            other.transform.gameObject.GetComponent<EnemyMovement>().isDead = true;
                            if (m_GameStatus.tutorialMode == false){
                                m_GameStatus.numOfKills += 1;
                                m_GameStatus.numOfKillsNoDamage += 1;
                                m_GameStatus.arrowKills += 1;
                            }

                            switch (other.name)
                            {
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

                            // Piercing: with maxArrowHits 2, the first two kills raise the count
                            // to 1 and 2, and the third sees 2 >= 2, resets to 0 and deactivates,
                            // so one arrow kills maxArrowHits + 1 enemies. The reset lets a reused
                            // arrow start fresh.
                            if (arrowHitCount < maxArrowHits){
                                arrowHitCount += 1;
                            }
                            else if(arrowHitCount >= maxArrowHits){
                                arrowHitCount = 0;
                                thisTrans.gameObject.SetActive(false);
                            }
                        // These run for every kill, including the one that deactivates the arrow.
                        m_GameStatus.currentArrowKills += 1;
                        m_GameStatus.CountKills();
                        m_GameStatus.CountMoves();
                    }
                }
            }

            if(transform.tag == "EnemySword"){
                if (other.tag == "Ronin"){
                    // The check is on the shooter's EnemyMovement, so an arrow from an archer who
                    // has died does no harm.
                    if(m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false){
                        // Hits only count against the Ronin once it has 10 or more round kills.
                        // The hit animation plays only while hitCount is below 3.
                        if(other.transform.gameObject.GetComponent<RoninMovement>().roundKills >= 10){
                            other.transform.gameObject.GetComponent<RoninMovement>().hitCount += 1;
                        }
                        // Every hit pauses the Ronin and stops its running.
                        other.transform.gameObject.GetComponent<RoninMovement>().hitPause = 1f;
                        other.transform.gameObject.GetComponent<RoninMovement>().runningSpeed = 0f;
                        if (other.transform.gameObject.GetComponent<RoninMovement>().hitCount < 3){
                            // An arrow to the right of the Ronin plays "rightHit", otherwise
                            // "leftHit".
                            if (transform.position.x > other.transform.position.x){
                                other.gameObject.GetComponentInChildren<Animator>().SetTrigger("rightHit");
                            }
                            else{
                                other.gameObject.GetComponentInChildren<Animator>().SetTrigger("leftHit");
                            }
                        }
                        // The collider is disabled before the object is deactivated, so the same
                        // arrow cannot trigger again.
                        thisTrans.gameObject.collider.enabled = false;
                        thisTrans.gameObject.SetActive(false);
                    }
                }
            }

            if(transform.tag == "EnemySword"){
                // Damage applies only when the player is not blocking and the rage timer has run
                // out. The blocking case is handled further down.
                if (other.tag == "Player" && !m_PlayerMovement.isBlocking && m_PlayerMovement.rageTimer <= 0){
                    if(m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false){
                        // Each unblocked arrow takes 50 health.
                        other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth -= 50f;
                        thisTrans.gameObject.collider.enabled = false;
                        // Taking damage breaks both no-damage kill streaks.
                        m_GameStatus.numOfKillsNoDamage = 0;
                        m_GameStatus.numOfKillsNoDamageArmy = 0;
                        // Being hit cancels any bow charge and shows the arrow object again.
                        m_PlayerMovement.bowCharged = false;
                        m_PlayerMovement.bowTimeSet = false;
                        m_PlayerMovement.arrowObject.gameObject.SetActive(true);
                        m_PlayerMovement.mainAnimator.SetBool("chargeBow", false);
                        other.gameObject.GetComponentInChildren<Animator>().SetTrigger("frontHit");
                        thisTrans.gameObject.SetActive(false);
                    }
                }
            }

            // A blocked arrow is not deactivated here. It gets a random rotation and arrowBlocked,
            // so Update makes it tumble away and fall.
            if(transform.tag == "EnemySword" && m_PlayerMovement.isBlocking && other.tag == "Player"){
                if(m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false){
                    thisTrans.gameObject.collider.enabled = false;
                    m_PlayerMovement.upBlockTime = Time.time;
                    m_PlayerMovement.sparksCount = 2500f;
                    m_PlayerMovement.swordSparksAudio.Play();
                    // The integer Random.Range excludes its maximum, so each angle is 0 to 89
                    // degrees, and the arrow's new forward axis sends it off sideways.
                    thisTrans.eulerAngles = new Vector3(Random.Range(0,90), Random.Range(0,90), Random.Range(0,90));
                    other.gameObject.GetComponentInChildren<Animator>().SetTrigger("frontHit");
                    arrowBlocked = true;

                    m_GameStatus.currentBlocks += 1;
                    m_GameStatus.CountKills();
                }
            }
        }
        else{//Tutorial mode
            // TutorialStatus is read from the same GameObject that holds GameStatus.
            TutorialStatus tutStatus = m_GameStatus.gameObject.GetComponent<TutorialStatus>();
            if(transform.tag == "PlayerSword"){
                if(other.tag == "TutorialTarget"){
                    // Targets count only during step 13; at any other step the arrow passes
                    // through them.
                    if(tutStatus.tutorialStep == 13){ //Archery step
                        other.transform.gameObject.GetComponent<TutorialTarget>().hit = true;
                        tutStatus.arrowTargetsTotal += 1;
                        tutStatus.lastArrowTargetTime = Time.time;
                        arrowHitCount = 0;
                        thisTrans.gameObject.SetActive(false);
                    }
                }
            }
            if(m_GameStatus.tutorialMode == true){
                if(transform.tag == "PlayerSword"){
                    if(other.tag == "Enemy"){
                        if(!m_PlayerMovement.isDead){
                            Debug.Log("A");
                            if (other.transform.gameObject.GetComponent<EnemyMovement>() != null){
                                // Outside rage an arrow deals 75 damage, and during rage it kills
                                // outright. For example, an enemy at 100 health would keep 25
                                // after one arrow and die from the second.
                                if(m_PlayerMovement.rageTimer <= 0){
                                    other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth -= 75f;
                                }
                                else{
                                    other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth = 0f;
                                }
                                if(other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth <= 0){
                                    other.gameObject.GetComponent<EnemyMovement>().isDead = true;
                                    // Kills feed the tutorial counters only at step 16 (normal)
                                    // and step 17 (rage).
                                    if(tutStatus.tutorialStep == 16){
                                        tutStatus.enemyTargetsTotal += 1;
                                        tutStatus.lastEnemyKillTime = Time.time;
                                    }
                                    if(tutStatus.tutorialStep == 17){
                                        tutStatus.enemyTargetsRageTotal += 1;
                                        tutStatus.lastEnemyKillTimeRage = Time.time;
                                    }
                                }
                                else{
                                    thisTrans.gameObject.SetActive(false);
                                    // A surviving enemy plays its hurt reaction.
                                    HurtEnemy(other.transform);
                                }
                                // In the tutorial an arrow stops at its first enemy with an
                                // EnemyMovement, with no piercing.
                                arrowHitCount = 0;
                                thisTrans.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the enemy hurt, sets its running speed to 4 and plays "rightHit" on the Animator of
    /// the enemy's root object, not on a child as elsewhere.
    /// </summary>
    void HurtEnemy(Transform other){
        other.gameObject.GetComponent<EnemyMovement>().runningSpeed = 4f;
        other.gameObject.GetComponent<EnemyMovement>().hurt = true;
        other.gameObject.GetComponent<Animator>().SetTrigger("rightHit");
    }
	
	// Update is called once per frame
	void Update () {
        if (m_GameStatus.tutorialMode == false){
            if (thisTrans.tag == "PlayerSword") {
                
                // Speed rises with bow level: 15 + 5 * (maxArrowHits + 1) gives 20 units per
                // second at level 0 and 30 at level 2.
                thisTrans.position += new Vector3(0, 0, Time.deltaTime * (15 + 5*(maxArrowHits+1)));
                // Player arrows are recycled once they are 30 units ahead of the player.
                if(thisTrans.position.z > m_PlayerMovement.gameObject.transform.position.z + 30f){
                    thisTrans.gameObject.SetActive(false);
                }
            }

            if (thisTrans.tag == "EnemySword") {
                // A blocked arrow moves forward at 7 and falls at 20 units per second.
                if (arrowBlocked == true){
                    thisTrans.position += thisTrans.forward * 7 * Time.deltaTime;
                    thisTrans.position -= Vector3.up * 20 * Time.deltaTime;
                }
                // Blocked flight ends once the arrow drops 3 units below the player, or once more
                // than a second has passed since the shooter's arrowTime. After that the arrow
                // flies straight again.
                if (thisTrans.position.y < m_PlayerMovement.transform.position.y - 3f || m_EnemyMovement.arrowTime < Time.time - 1f){
                    arrowBlocked = false;
                }
                if (arrowBlocked == false){
                    thisTrans.position += thisTrans.forward * 7 * Time.deltaTime;
                }

                // Height follows the player, 0.25 below when mounted and 0.5 above on foot, except
                // while a blocked arrow falls.
                Vector3 tempPos = thisTrans.position;
                if (m_PlayerMovement.hasHorse && !arrowBlocked){
                    thisTrans.position = new Vector3(tempPos.x, m_PlayerMovement.gameObject.transform.position.y - 0.25f, tempPos.z);
                }
                else if (!arrowBlocked){
                    thisTrans.position = new Vector3(tempPos.x, m_PlayerMovement.gameObject.transform.position.y + 0.5f, tempPos.z);
                }

                //Slow mo on player bullet time
                if (thisTrans.position.z > m_PlayerMovement.gameObject.transform.position.z){
                    // Bullet time starts only for an arrow already past the player in z, within 3
                    // units and under 1 unit sideways. The timer is set only when it is below 1,
                    // so it is not restarted while it runs.
                    if (m_PlayerMovement.randomSlowMoTimer < 1f){
                        if (Vector3.Distance(thisTrans.position, m_PlayerMovement.transform.position) < 3f){
                            if (Mathf.Abs(thisTrans.position.x - m_PlayerMovement.transform.position.x) < 1f){
                                m_PlayerMovement.randomSlowMoTimer = 1f;
                            }
                        }
                    }
                }
            }
        }
        else{
            if(thisTrans.tag == "PlayerSword"){
                // Tutorial arrows fly at a fixed 20 units per second, whatever the bow level.
                thisTrans.position += new Vector3(0, 0, Time.deltaTime * 20);
                if(thisTrans.position.z > m_PlayerMovement.gameObject.transform.position.z + 30f){
                    thisTrans.gameObject.SetActive(false);
                }
            }
        }
    }
}
