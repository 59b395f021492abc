/*
 * Drives one enemy each frame: it picks a target among roninObject, horse and playerObject, moves
 * along its own negative forward axis, and fires animator triggers to attack or block once the
 * target is within a range scaled by the player's speed. Update runs everything in a fixed order:
 * target choice, archer arrow handling, animation-window checks, movement, block and attack
 * decisions, facing, speed and steering, death, timers, sounds, then a nearby-enemy sphere cast
 * and an obstacle ray. attackTime is a cooldown that starts at attackTimeSet after each attack and
 * counts down to attackDelaySet, where attacks are allowed again. FixedUpdate then pins the height
 * to the ground below and clamps x.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public Transform playerObject;
    public Transform roninObject;
    public Transform horse;
    /// <summary>
    /// Recomputed at the start of every Update, so anything set here by other code lasts only until
    /// the next frame.
    /// </summary>
    private Transform currentTarget;
    public Transform swordObject;
    public float attackDistance;
    /// <summary>
    /// Derived each frame from attackDistance and the player's speed. For example, attackDistance 2
    /// and player runningSpeed 10 give 2*(10/5)=4 on foot and 2*(10/2.5)=8 when the horse is the
    /// target.
    /// </summary>
    float currentAttackDistance;
    public float currentClipTime;
    /// <summary>
    /// currentHealth is put back to startHealth once the enemy falls more than 4 units behind the
    /// player along z.
    /// </summary>
    public float startHealth = 100f, currentHealth = 100f;
    public float runningSpeed = 5.0f;
    [HideInInspector]
    public Animator enemyAnimator;
    public bool stunned;
    /// <summary>
    /// Time.time at which the stunned flag was last consumed. Update clears stunned right after
    /// stamping this, so setting stunned to true only records the moment.
    /// </summary>
    float stunnedTime;
    public bool hurt;
    float hurtTime;
    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public bool playDeadAnimation;
    [HideInInspector]
    public float attackTime;
    public float attackTimeSet = 1.0f;
    /// <summary>
    /// Floor that attackTime counts down to. Awake overwrites the inspector value according to
    /// duelMode.
    /// </summary>
    public float attackDelaySet = -1.0f;
    [HideInInspector]
    public float startSpeed;
    [HideInInspector]
    public float startX;
    public bool isBlocking;
    [HideInInspector]
    public bool didBlock;
    float blockTime;
    public bool steering;
    Transform thisTrans;
    bool hasAttacked;
    bool isDangerous;
    float levelTime;
    public GameStatus m_GameStatus;
    bool blockHurtDone;
    /// <summary>
    /// Starts at -3 so the archer's rule "Time.time &gt; chargeTime + 3" already holds on the first
    /// frame.
    /// </summary>
    float chargeTime;
    public Transform handArrow, flyingArrow;
    bool arrowRotationSet;
    bool archerReverse;
    [HideInInspector]
    public float arrowTime;
    PlayerMovement m_PlayerMovement;

    [Header ("GRUNTS")]
    public AudioClip[] enemySounds;
    public AudioClip enemyLaughter;
    public AudioSource enemyAudioSource;
    bool playerLaughter;
    float lastWhirr;

    void Awake ()
    {	
        thisTrans = transform;
        enemyAnimator = GetComponent<Animator>();
        startSpeed = runningSpeed;
        enemyAnimator.SetBool("is_walking", true);
        enemyAnimator.SetTrigger("walk");
        currentHealth = startHealth;
        // With attackTimeSet 1 and the 1.25-per-second countdown, the cooldown lasts
        // (1+0.125)/1.25 = 0.9 s in duel mode and (1+1)/1.25 = 1.6 s otherwise.
        if(m_GameStatus.duelMode)
        {
            attackDelaySet = -0.125f;
        }else
        {
            attackDelaySet = -1f;
        }
        chargeTime = -3f;
        m_PlayerMovement = playerObject.gameObject.GetComponent<PlayerMovement>();
        // Reuses an existing AudioSource or adds one, so enemyAudioSource is set before Update
        // plays any sounds.
        if(gameObject.GetComponent<AudioSource>())
        {
            enemyAudioSource = gameObject.GetComponent<AudioSource>();
        }else
        {
            gameObject.AddComponent<AudioSource>();
            enemyAudioSource = gameObject.GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Repeats only the movement, animator and health parts of Awake. attackDelaySet, chargeTime
    /// and the audio source keep their current values.
    /// </summary>
    public void Spawn ()
    {	
        thisTrans = transform;
        enemyAnimator = GetComponent<Animator>();
        startSpeed = runningSpeed;
        enemyAnimator.SetBool("is_walking", true);
        enemyAnimator.SetTrigger("walk");
        currentHealth = startHealth;
    }
	
    void Update ()
    {
        levelTime += Time.deltaTime;

        // The ronin becomes the target only when it is ahead of the player in z and this enemy is
        // ahead of the ronin. The ronin's attack range is then fixed at 2.5 and does not depend on
        // speed.
        if(roninObject)
        {
            if(roninObject.position.z > playerObject.position.z && thisTrans.position.z > roninObject.position.z)
            {
                currentTarget = roninObject;
                currentAttackDistance = 2.5f;
                currentAttackDistance = Mathf.Clamp(currentAttackDistance, 0, 3f);
            }else if(m_PlayerMovement.hasHorse && !m_GameStatus.tutorialMode)
            {
                currentTarget = horse;
                // Dividing by 2.5 instead of 5 doubles the range when the mounted player is
                // targeted.
                currentAttackDistance = attackDistance * (m_PlayerMovement.runningSpeed / 2.5f);
            }else 
            {
                currentTarget = playerObject;
                currentAttackDistance = attackDistance * (m_PlayerMovement.runningSpeed / 5.0f);
            }
        }else if(m_PlayerMovement.hasHorse && !m_GameStatus.tutorialMode)
        {
            currentTarget = horse;
            currentAttackDistance = attackDistance * (m_PlayerMovement.runningSpeed / 2.5f);
        }else 
        {
            currentTarget = playerObject;
            currentAttackDistance = attackDistance * (m_PlayerMovement.runningSpeed / 5.0f);
        }
        // For the archer, the Get_Arrow state puts the flying arrow back on the hand and hides it.
        // Archer_Shooting detaches it and aims it only once per shot, using arrowRotationSet as
        // the guard.
        if(thisTrans.name == "Archer")
        {
            AnimatorStateInfo stateInfo = enemyAnimator.GetCurrentAnimatorStateInfo(0);
            if(stateInfo.IsName("Get_Arrow"))
            {
                flyingArrow.parent = handArrow.transform;
                flyingArrow.position = handArrow.position;
                flyingArrow.rotation = handArrow.rotation;
                flyingArrow.gameObject.SetActive(false);
                flyingArrow.collider.enabled = true;
                handArrow.gameObject.SetActive(true);
                arrowRotationSet = false;
            }
            if(stateInfo.IsName("Archer_Shooting"))
            {
                handArrow.gameObject.SetActive(false);
                flyingArrow.gameObject.SetActive(true);
                flyingArrow.gameObject.GetComponent<ArrowScript>().arrowBlocked = false;
                flyingArrow.parent = null;
                arrowTime = Time.time;
                enemyAnimator.SetBool("chargeBow", false);
                enemyAnimator.SetBool("is_walking", true);
                if(!arrowRotationSet)
                {
                    if(currentTarget.name == "Horse")
                    {
                        // The horse is aimed at 0.25 above its pivot. Other targets get a 0.5
                        // sideways and 1 upward offset.
                        flyingArrow.LookAt(currentTarget.position + new Vector3(0, 0.25f,0));
                    }else 
                    {
                        flyingArrow.LookAt(currentTarget.position + new Vector3(0.5f, 1f, 0));
                    }
                    arrowRotationSet = true;
                }
            }
            // If the archer is less than 6 units ahead of its target in z, or behind it,
            // archerReverse makes it walk along +forward instead, the opposite way to everyone
            // else.
            if(thisTrans.position.z < currentTarget.position.z + 6f)
            {
                archerReverse = true;
            }else 
            {
                archerReverse = false;
            }
            enemyAnimator.SetBool("archerReverse", archerReverse);
        }
        // Updates isDangerous and the sword collider from the current animation before this
        // frame's movement and attack decisions.
        CheckAnimationTimes();
        if(thisTrans.name == "Archer" && archerReverse)
        {
            thisTrans.position += thisTrans.forward * runningSpeed * Time.deltaTime;
        }else 
        {
            thisTrans.position += -thisTrans.forward * runningSpeed * Time.deltaTime;
        }
        
        // A block counts as active for 0.75 s after DoBlock. During that time each frame rolls
        // Random.Range(0,6), which returns 0 to 5, and a result of 3 or less (4 in 6) sets
        // didBlock.
        if((m_GameStatus.duelMode || m_GameStatus.tutorialMode) && Time.time < blockTime + 0.75f && enemyAnimator.GetBool("blockBool"))
        {
            isBlocking = true; 
            if(Random.Range(0, 6) <= 3)
            {
                didBlock = true;
            }
        }else if((m_GameStatus.duelMode || m_GameStatus.tutorialMode))
        {
            isBlocking = false;
            enemyAnimator.SetBool("blockBool", false);
        }
	
        bool isPlayerDead = playerObject.GetComponent<PlayerMovement>().isDead;

        // Recovery gate: in duel mode the enemy can attack 2 s after being stunned and 0.75 s
        // after being hurt. Otherwise the waits are 3 s and 1 s.
        if(m_GameStatus.duelMode)
        {
            blockHurtDone = (Time.time > stunnedTime + 2f && Time.time > hurtTime + 0.75f);
        }else if(!m_GameStatus.duelMode)
        {
            blockHurtDone = (Time.time > stunnedTime + 3f && Time.time > hurtTime + 1f);
        }
        // An attack needs all four conditions: the target is within range, the player is alive,
        // the cooldown has reached its floor, and the recovery time has passed.
        if(Vector3.Distance(thisTrans.position, currentTarget.position) < (currentAttackDistance) && !isPlayerDead && attackTime <= attackDelaySet && blockHurtDone)
        {
            if(thisTrans.name != "Archer")
            {
                if(!m_GameStatus.duelMode && !m_GameStatus.tutorialMode)
                {
                    DoAttack();
                }else if(m_GameStatus.duelMode || m_GameStatus.tutorialMode)
                {
                    runningSpeed = 0f;
                    // Random.Range(0,12) returns 0 to 11, so 5 in 12 rolls go on to block. Once
                    // didBlock is set, those rolls attack instead.
                    if(Random.Range (0, 12) > 6)
                    {
                        if(!didBlock)
                        {
                            DoBlock();
                        }else 
                        {
                            DoAttack();
                        }
                    }else 
                    {
                        DoAttack();
                    }
                }
            }else 
            {
                // The archer attacks at most once every 3 s, counted from its last bow charge.
                if(Time.time > chargeTime + 3f)
                {
                    DoAttack();
                }
            }
        }
		
        bool lookingAtTarget = false;
        if(thisTrans.position.z - currentTarget.position.z < (currentAttackDistance))
        {
            // The enemy turns toward its target, on the horizontal plane only, when it is within
            // range in z and more than 0.5 ahead of the target.
            if(thisTrans.position.z > currentTarget.position.z + 0.5f && !isPlayerDead && !isDead)
            {
                Vector3 playerPos = currentTarget.position;
                Vector3 lookPos = new Vector3(playerPos.x, thisTrans.position.y, playerPos.z);
                thisTrans.LookAt(lookPos);
                lookingAtTarget = true;
            }
        }
		
        if(!lookingAtTarget && (thisTrans.position.z - currentTarget.position.z < (currentAttackDistance) || isPlayerDead || isDead))
        {
            // Otherwise it eases back toward a yaw of 180 degrees at a rate of deltaTime*2, then
            // zeroes pitch and roll so the lerp cannot tilt it.
            thisTrans.rotation = Quaternion.Lerp (thisTrans.rotation, Quaternion.Euler(new Vector3(0, 180, 0)), Time.deltaTime *2f);
            float yAxis = thisTrans.eulerAngles.y;
            thisTrans.eulerAngles = new Vector3(0, yAxis, 0);
        }

        // In duel mode the enemy faces the target whenever it is more than 0.5 ahead, with no
        // range check.
        if(thisTrans.position.z - currentTarget.position.z > 0.5f && m_GameStatus.duelMode)
        {
            Vector3 playerPos = currentTarget.position;
            Vector3 lookPos = new Vector3(playerPos.x, thisTrans.position.y, playerPos.z);
            thisTrans.LookAt(lookPos);
        }
		
        // When the target is more than currentAttackDistance + 2 behind, the walk animation
        // resumes. Speed only grows, by startSpeed per second, if it is already above startSpeed.
        if(thisTrans.position.z - currentTarget.position.z > (currentAttackDistance + 2f))
        {
            enemyAnimator.SetBool("is_walking", true);
            enemyAnimator.SetTrigger("walk");
            if(runningSpeed > startSpeed)
            {
                runningSpeed += startSpeed * Time.deltaTime;
            }
        }
		
        // Beyond 17.5 units ahead in z, x is snapped every frame to the target's x plus startX,
        // and steering reports that this is happening.
        if(thisTrans.position.z - currentTarget.position.z > 17.5f)
        {
            Vector3 adjustPos = thisTrans.position;
            thisTrans.position = new Vector3(currentTarget.position.x + startX, adjustPos.y, adjustPos.z);
            steering = true;
        }else 
        {
            steering = false;
        }
		
		
        if(isDead)
        {
            enemyAnimator.SetTrigger("isDead");
            enemyAnimator.SetBool("is_walking", false);
            // After death, speed decays to zero at 3 units per second each second, so the body
            // keeps sliding briefly.
            runningSpeed = Mathf.MoveTowards(runningSpeed, 0, Time.deltaTime * 3f);
        }

        if(isPlayerDead && !isDead)
        {
            enemyAnimator.SetBool("is_walking", true);
            enemyAnimator.SetTrigger("walk");
            runningSpeed = startSpeed;
        }
		
        // playDeadAnimation makes sure the collider is disabled only once per death.
        if(isDead && !playDeadAnimation)
        {
            playDeadAnimation = true;
            enemyAnimator.SetTrigger("isDead");
            collider.enabled = false;
        }
		
        // Counts down at 1.25 times real time and stops once the value is at or below
        // attackDelaySet.
        if(attackTime > attackDelaySet)
        {
            attackTime -= Time.deltaTime * 1.25f;
        }

        if(stunned)
        {
            stunnedTime = Time.time;
            stunned = false;
        }

        if(hurt)
        {
            hurtTime = Time.time;
            hurt = false;
        }

        // An enemy the player has passed by 4 units heals back to full.
        if(thisTrans.position.z < playerObject.position.z - 4f)
        {
            if(currentHealth != startHealth)
            {
                currentHealth = startHealth;
            }
        }
        if(!m_PlayerMovement.isDead)
        {
            // After each grunt the next one waits 5 s plus a random whole 0 to 3 s, so grunts come
            // 5 to 8 s apart.
            if(enemyAudioSource.enabled && !isDead && Time.time > lastWhirr + 5f)
            {
                lastWhirr = Time.time + Random.Range(0,4);
                int enemyVoiceNumb = Random.Range(0, enemySounds.Length);
                enemyVoiceNumb = Mathf.Clamp(enemyVoiceNumb, 0, enemySounds.Length - 1);
                enemyAudioSource.PlayOneShot(enemySounds[enemyVoiceNumb]);
            }
        }else if(!enemyAudioSource.isPlaying && !playerLaughter)
        {
            enemyAudioSource.priority = 100;
            enemyAudioSource.PlayOneShot(enemyLaughter, 0.5f);
            playerLaughter = true;
        }

        // Both checks run after this frame's movement and can start an attack or adjust position
        // and rotation again.
        FindCloserTarget();
        ObstacleCheck();
    }
	
    void FixedUpdate ()
    {
        // Keeps x within ±100. Height is taken from the ground, sunk 0.05 below it in Level2 and
        // raised 0.025 above it elsewhere.
        float clampX = Mathf.Clamp(thisTrans.position.x, -100f, 100f);
        if(Application.loadedLevelName == "Level2")
        {
            thisTrans.position = new Vector3(clampX, TerrainCheck() - 0.05f, thisTrans.position.z);
        }else 
        {
            thisTrans.position = new Vector3(clampX, TerrainCheck() + 0.025f, thisTrans.position.z);
        }
    }
	
    /// <summary>
    /// Casts 13 units down from 10 above the enemy, so it finds ground from 10 above to 3 below the
    /// current position, using only layer 11. A miss or any non-"Ground" hit returns 0, which drops
    /// the enemy to y about 0.
    /// </summary>
    float TerrainCheck()
    {
        Vector3 offset = thisTrans.position + new Vector3(0, 10f, 0);
        Ray rayCheck = new Ray(offset, -Vector3.up * 13f);
        RaycastHit hit;
        int mask = 1 << 11;
        if(Physics.Raycast (rayCheck, out hit, 13f, mask))
        {
            Debug.DrawRay(offset, -Vector3.up * 13f);
            if(hit.transform.tag == "Ground")
            {
                return hit.point.y;
            }else
            {
                return 0;
            }
        }
        return 0;
    }
	
    /// <summary>
    /// Sweeps a sphere of radius 1.5 from 1 above the enemy along world -z for up to 5 units, on
    /// layer 23 only. A "RoninArmy" hit starts an attack as soon as the cooldown allows, skipping
    /// the range and recovery checks.
    /// </summary>
    void FindCloserTarget ()
    {
        int mask = 1 << 23;
        Ray closeEnemy = new Ray (thisTrans.position + new Vector3(0, 1f, 0), -Vector3.forward);
        RaycastHit hitInfo;
        if(Physics.SphereCast (closeEnemy, 1.5f, out hitInfo, 5f, mask))
        {
            if(hitInfo.transform.tag == "RoninArmy")
            {
                if(attackTime <= attackDelaySet)
                {
                    DoAttack();
                }
            }
        }
    }
	
    /// <summary>
    /// The trigger depends on the GameObject's name, and unlisted names fall back to doAttack2.
    /// Every attack also restarts the cooldown and stops the enemy.
    /// </summary>
    void DoAttack ()
    {
        if(thisTrans.name == "Archer")
        {
            enemyAnimator.SetBool("chargeBow", true);
            chargeTime = Time.time;
        }
        enemyAnimator.SetBool("is_walking", false);
        switch(thisTrans.name)
        {
            case "Ashigaru1":
                enemyAnimator.SetTrigger("doAttack3");
                break;
            case "Ashigaru2":
                enemyAnimator.SetTrigger("doAttack1");
                break;
            case "Archer":
                enemyAnimator.SetTrigger("doAttack0");
                break;
            case "Samurai":
                enemyAnimator.SetTrigger("doAttack0");
                break;
            case "SamuraiHigh1":
                enemyAnimator.SetTrigger("doAttack2");
                break;
            case "SamuraiHigh2":
                enemyAnimator.SetTrigger("doAttack2");
                break;
            case "Shogun":
                enemyAnimator.SetTrigger("doAttack2");
                break;
            default:
                enemyAnimator.SetTrigger("doAttack2");
                break;
        }
        attackTime = attackTimeSet;
        runningSpeed = 0f;
    }
	
    /// <summary>
    /// blockTime opens the 0.75 s window that Update checks while blockBool is set.
    /// </summary>
    void DoBlock ()
    {
        enemyAnimator.SetTrigger("blockStart");
        enemyAnimator.SetBool("blockBool", true);
        blockTime = Time.time;
    }
	
    /// <summary>
    /// Casts 2 units along forward from 1 above the feet. A hit on anything not tagged "Player"
    /// nudges x by deltaTime times a random whole number from -3 to 2 and turns the enemy 20
    /// degrees per second. Any other case eases back to a yaw of 180.
    /// </summary>
    void ObstacleCheck()
    {
        Ray enemyCheck = new Ray (thisTrans.position + new Vector3 (0, 1f, 0), thisTrans.forward);
        Debug.DrawRay (thisTrans.position + new Vector3 (0, 1f, 0), thisTrans.forward, Color.green);
        RaycastHit HitInfo;
        if(Physics.Raycast(enemyCheck, out HitInfo, 2f))
        {
            if(HitInfo.transform.tag != "Player")
            {
                thisTrans.position += new Vector3(Time.deltaTime * Random.Range(-3,3),0 ,0);
                thisTrans.eulerAngles += new Vector3(0, Time.deltaTime * 20f, 0);
            }else 
            {
                thisTrans.rotation = Quaternion.Lerp (thisTrans.rotation, Quaternion.Euler(new Vector3(0, 180, 0)), Time.deltaTime *2f);
                float yAxis = thisTrans.eulerAngles.y;
                thisTrans.eulerAngles = new Vector3(0, yAxis, 0);
            }
        }else 
        {
            thisTrans.rotation = Quaternion.Lerp (thisTrans.rotation, Quaternion.Euler(new Vector3(0, 180, 0)), Time.deltaTime *2f);
            float yAxis = thisTrans.eulerAngles.y;
            thisTrans.eulerAngles = new Vector3(0, yAxis, 0);
        }
    }
	
    void CheckAnimationTimes()
    {
        AnimatorStateInfo animState = enemyAnimator.GetCurrentAnimatorStateInfo(0);
        // Keeps only the fraction of a looping clip. For example, normalizedTime 2.4 becomes 0.4.
        currentClipTime = animState.normalizedTime % 1;
        if(thisTrans.name != "Archer")
        {
            // The sword's collider and renderer are changed only when their state differs from
            // isDangerous. Archers skip this and never touch swordObject.
            if(isDangerous)
            {
                if(!swordObject.collider.enabled)
                {
                    swordObject.collider.enabled = true;
                    if(swordObject.renderer)
                    {
                        swordObject.renderer.enabled = true;
                    }
                }
            }else
            {
                if(swordObject.collider.enabled )
                {
                    swordObject.collider.enabled = false;
                    if(swordObject.renderer)
                    {
                        swordObject.renderer.enabled = false;
                    }
                }
            }
        }
        if(animState.IsName("2H_Cautious_walk"))
        {
            isDangerous = false;
        }
        float animTime = animState.normalizedTime % 1;
        // Each attack clip has a damaging window, such as 0.15 to 0.76 for the thrust. Exactly at
        // a boundary neither test matches, so isDangerous keeps its previous value. States not
        // listed leave it unchanged, except the cautious walk, which clears it.
        if(animState.IsName("2H_thrust_mid") && animTime > 0.15f && animTime < 0.76f)
        {
            isDangerous = true;
        }
        if(animState.IsName("2H_thrust_mid") && ((animTime < 0.15f)||(animTime > 0.76f)))
        {
            isDangerous = false;
        }
        if(animState.IsName("2H_swing_mid_left") && animTime > 0.3f && animTime < 0.43f)
        {
            isDangerous = true;
        }
        if(animState.IsName("2H_swing_mid_left") && ((animTime < 0.3f)||(animTime > 0.43f)))
        {
            isDangerous = false;
        }
        if(animState.IsName("2H_swing_mid_right") && animTime > 0.2f && animTime < 0.43f)
        {
            isDangerous = true;
        }
        if(animState.IsName("2H_swing_mid_right") && ((animTime < 0.2f)||(animTime > 0.43f)))
        {
            isDangerous = false;
        }
        if(animState.IsName("2H_swing_high_straight_down") && animTime > 0.25f && animTime < 0.45f)
        {
            isDangerous = true;
        }
        if(animState.IsName("2H_swing_high_straight_down") && ((animTime < 0.25f)||(animTime > 0.45f)))
        {
            isDangerous = false;
        }
    }
}
