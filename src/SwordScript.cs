/*
 * Resolves what happens when a weapon collider touches something: player swords and spears, enemy
 * swords, and the ronin and ronin-army swords all carry this component. OnTriggerEnter compares
 * this object's tag and the other collider's tag (and tutorial mode) across separate if blocks.
 * Each matching block plays random clips, changes health, speed and stun on the movement
 * components, fires animator triggers and bumps GameStatus counters. Start must run first, since
 * it adds the AudioSource, equips the player's blade, hilt and bow, sets sword damage and caches
 * the blood particle system. Player kills and wounds go through KillEnemy and HurtEnemy, KillEnemy
 * places decals via SplatterBlood, and Update fades the blood bursts.
 */
using UnityEngine;

public class SwordScript : MonoBehaviour 
{
	public float swordLenght = 1.0f;

	/// <summary>
	/// Indexed in Start by the saved blade, hilt and bow counts, so each array must be longer than
	/// the largest saved index.
	/// </summary>
	public Transform[] weapons;
	public Transform[] hilts;
	public Transform[] bows;
	
	/// <summary>
	/// Ring of decal objects that KillEnemy cycles through with bloodCount; the inspector can
	/// change the length of 7.
	/// </summary>
	public Transform[] bloodSplatters = new Transform[7];
	/// <summary>
	/// bloodPart is fetched only when isPlayer or isRonin is set, so any weapon whose hits reach
	/// KillEnemy, HurtEnemy or the ronin and army branches needs one of these flags.
	/// </summary>
	public bool isPlayer;
	public bool isRonin;
	public bool isRoninArmy;
	
	/// <summary>
	/// Read by player weapons for the player's state and by enemy swords for block, rage and bow
	/// handling on the player.
	/// </summary>
	public PlayerMovement m_PlayerMovement;
	/// <summary>
	/// The enemy holding this sword: its EnemyMovement gates enemy hits through attackTime and
	/// isDead, and its name picks the damage dealt to the player.
	/// </summary>
	public Transform m_EnemyMovement;

	ParticleSystem bloodPart;
	/// <summary>
	/// Index of the last splatter used; KillEnemy advances it before each splatter.
	/// </summary>
	int bloodCount = 0;
	/// <summary>
	/// Replaced in Start for player swords by 100 plus 50 per hilt level.
	/// </summary>
	int playerSwordDamage = 100;
	
	public GameStatus m_GameStatus;
	public EnemySpawnerDuel m_EnemySpawnerDuel;
	/// <summary>
	/// Looked up lazily from the GameStatus object, in Start and again on each trigger.
	/// </summary>
	TutorialStatus m_TutorialStatus;
	
	/// <summary>
	/// Start overwrites any inspector value with a freshly added AudioSource on this object.
	/// </summary>
	public AudioSource audioSource;
	public AudioClip[] swordClangs;
	public AudioClip[] swordHits;
	public AudioClip[] grunts;
	
	void Awake () 
	{
		
	}

	// Use this for initialization
	void Start () 
	{
		// Every hit sound below plays through this source with PlayOneShot, so overlapping clang,
		// hit and grunt clips don't cut each other off.
		audioSource = gameObject.AddComponent<AudioSource>();
		
		// Only the player's sword is customised; every other weapon keeps its inspector setup and
		// the default damage of 100.
		if( this.gameObject.tag == "PlayerSword" )
		{
			int bladeCount;
			int hiltCount;
			
			if( m_GameStatus.tutorialMode == false )
			{
				// PlayerPrefs.GetInt gives 0 for a missing key, so a fresh save equips the first
				// blade and hilt.
				bladeCount = PlayerPrefs.GetInt( "BladeCount" );
				hiltCount = PlayerPrefs.GetInt( "HiltCount" );
			}
			else
			{
				// The tutorial always uses blade and hilt index 2, whatever is saved.
				bladeCount = 2;
				hiltCount = 2;
			}
			
			// The collider grows with blade index: for bladeCount 2 the centre sits at y 0.6 and
			// the height is 1.2; for 0 they are 0.2 and 1.0.
			this.gameObject.GetComponent<CapsuleCollider>().center = new Vector3( -0.03f, 0.2f + (bladeCount * 0.2f), 0.0f );
			this.gameObject.GetComponent<CapsuleCollider>().height = 1.0f + (0.1f * bladeCount);
			weapons[bladeCount].gameObject.SetActive( true );
			// The blade object is made active while its renderer stays off.
			weapons[bladeCount].gameObject.renderer.enabled = false;
			hilts[hiltCount].gameObject.SetActive( true );
			
			// The bow comes from saved data even in tutorial mode.
			int bowCount = PlayerPrefs.GetInt( "BowCount" );
			bows[bowCount].gameObject.SetActive( true );
			
			// Example: hilt index 2 gives 100 + 50 × 2 = 200 damage per unblocked hit.
			playerSwordDamage = 100 + (50 * hiltCount );
		}
		
		if( isPlayer || isRonin )
		{
			bloodPart = this.GetComponent<ParticleSystem>();
			// Emission starts at zero; kills and wounds set bursts later and Update fades them
			// back down.
			bloodPart.emissionRate = 0;
		}
		
		// The status lookup happens only in tutorial mode and only once, while the field is still
		// empty.
		if( m_GameStatus && m_GameStatus.tutorialMode == true && m_TutorialStatus == null )
		{
			m_TutorialStatus = m_GameStatus.gameObject.GetComponent<TutorialStatus>();
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		if( this.gameObject.tag == "PlayerSword" && col.collider.gameObject.tag == "EnemySword" )
		{
		}
		
		if( col.collider.gameObject.tag == "PlayerSword" && this.gameObject.tag == "EnemySword" )
		{
		}
	}
	
	/// <summary>
	/// Every block below is its own if, checked in order, so one trigger can run more than one
	/// block when their conditions overlap; each is keyed on this weapon's tag, the other
	/// collider's tag and tutorial mode.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// Retried on every trigger, so the tutorial blocks below still get the component if Start
		// found none.
		if( m_GameStatus && m_GameStatus.tutorialMode == true && m_TutorialStatus == null )
		{
			m_TutorialStatus = m_GameStatus.gameObject.GetComponent<TutorialStatus>();
		}
		
		if( this.gameObject.tag == "PlayerSword" && other.gameObject.tag == "EnemySword" )
		{
		}
		
		if( other.gameObject.tag == "PlayerSword" && this.gameObject.tag == "EnemySword" )
		{
		}
		
		// Hit enemy who is blocking
		if( m_GameStatus.tutorialMode == false &&
			transform.tag == "PlayerSword" && 
			other.tag == "Enemy" && 
			other.gameObject.GetComponent<EnemyMovement>().isBlocking == true &&
			other.gameObject.GetComponent<EnemyMovement>().isDead == false )
		{
			// A blocked player strike knocks the player back at -1.5 and sends the enemy back at
			// 3.0 while stunned; the two timestamps mark when the recoil began.
			m_PlayerMovement.gameObject.GetComponent<PlayerMovement>().runningSpeed = -1.5f;
			m_PlayerMovement.gameObject.GetComponent<PlayerMovement>().upBlockTime = Time.time;
			other.gameObject.GetComponent<EnemyMovement>().runningSpeed = 3.0f;
			other.gameObject.GetComponent<EnemyMovement>().stunned = true;
			m_PlayerMovement.hurtTime = Time.time;
			m_PlayerMovement.sparksCount = 2500.0f;
			
			// Random.Range with int bounds excludes the upper bound, so the index is already
			// valid; the Length check is what keeps an empty array from being indexed. The same
			// pattern repeats for every clip below.
			int clangIndex = Random.Range( 0, swordClangs.Length );
			clangIndex = Mathf.Clamp( clangIndex, 0, swordClangs.Length - 1 );
			if( swordClangs.Length > 0 )
			{
				audioSource.PlayOneShot( swordClangs[clangIndex] );
			}
			
			// The player's Animator is looked up in children, the enemy's on the enemy object
			// itself.
			m_PlayerMovement.gameObject.GetComponentInChildren<Animator>().SetTrigger( "rightHit" );
			other.gameObject.GetComponent<Animator>().SetTrigger( "rightHit" );
		}
		
		// Hit enemy who is not blocking
		if( m_GameStatus.tutorialMode == false &&
			transform.tag == "PlayerSword" && 
			other.tag == "Enemy" && 
			m_PlayerMovement.isDead == false &&
			other.gameObject.GetComponent<EnemyMovement>().isBlocking == false )
		{
			// Play sword hit sound
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
					
			if( other.transform.gameObject.GetComponent<EnemyMovement>() )
			{
				// Rage kills any enemy outright except the one named Shogun, which still takes
				// normal sword damage.
				if( (m_PlayerMovement.rageTimer > 0.0f) && ( other.name != "Shogun" ) )
				{
					other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth = 0.0f;
				}
				else
				{
					other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth -= playerSwordDamage;
				}
				
				// Health is read again after the change; KillEnemy leaves health alone, so only
				// one of this test and the one below can pass.
				if( other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth <= 0.0f )
				{
					KillEnemy( other.transform );
					
					if( m_GameStatus.duelMode )
					{
						// Duel mode keeps its own kill count alongside the totals KillEnemy
						// records.
						m_EnemySpawnerDuel.kills++;
					}
				}
				
				if( other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth > 0.0f )
				{
					HurtEnemy( other.transform, this.transform.root );
				}
			}
			
			// Amount of RNG in slowmo
			if( m_PlayerMovement )
			{
				// The chance is 3 in 15 (20%); during rage a second roll of 2 in 4 is added,
				// giving 1 − 0.8 × 0.5 = 60% in all.
				if( (Random.Range( 0, 15 ) < 3) || ((m_PlayerMovement.rageTimer > 0.0f) && (Random.Range( 0, 4 ) < 2)) )
				{
					if( m_PlayerMovement.slowMoSwitched == false && m_PlayerMovement.enemyClose && m_GameStatus.tutorialMode == false )
					{
						// The timer starts only when slow motion isn't already switched and an
						// enemy is close.
						m_PlayerMovement.randomSlowMoTimer = 5.0f;
					}
				}
			}
		}
		
		// Hit enemy with spear
		if( m_GameStatus.tutorialMode == false &&
			transform.tag == "PlayerSpear" && 
			other.tag == "Enemy" && 
			m_PlayerMovement.isDead == false )
		{
			// Play sword hit sound
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
					
			if( other.transform.gameObject.GetComponent<EnemyMovement>() )
			{
				// A spear hit zeroes health outright, so the kill test below always passes and
				// there is no wound path.
				other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth = 0.0f;
				
				if( other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth <= 0.0f )
				{
					KillEnemy( other.transform );
					
					if( m_GameStatus.duelMode )
					{
						m_EnemySpawnerDuel.kills++;
					}
				}
			}
			
			// Amount of RNG in slowmo
			if( m_PlayerMovement )
			{
				if( (Random.Range( 0, 15 ) < 3) || ((m_PlayerMovement.rageTimer > 0.0f) && (Random.Range( 0, 4 ) < 2)) )
				{
					if( m_PlayerMovement.slowMoSwitched == false && m_PlayerMovement.enemyClose && m_GameStatus.tutorialMode == false )
					{
						m_PlayerMovement.randomSlowMoTimer = 5.0f;
					}
				}
			}
		}
		
		if( m_GameStatus.tutorialMode == true &&
			transform.tag == "PlayerSpear" && 
			other.tag == "Enemy" && 
			other.gameObject.GetComponent<HorseTarget>() )
		{
			// Any HorseTarget struck by the spear in the tutorial is marked hit, whatever the
			// tutorial step.
			other.gameObject.GetComponent<HorseTarget>().hit = true;
			
			// Only at tutorial step 2, and only for the object named HorseTarget, does the hit
			// count toward progress.
			if( m_TutorialStatus && m_TutorialStatus.tutorialStep == 2 )
			{
				if( other.gameObject.name == "HorseTarget" )
				{
					if( other.gameObject.GetComponent<HorseTarget>() )
					{
						other.gameObject.GetComponent<HorseTarget>().hit = true;
						// Turning the collider off stops the same target from counting twice.
						other.gameObject.GetComponent<BoxCollider>().enabled = false;
						Debug.Log( "B" );
					}
					
					m_TutorialStatus.totalHorseTargets++;
					m_TutorialStatus.TargetMaker_Horse.placeGate = true;
					m_TutorialStatus.horseTargetHitTime = Time.time;
				}
			}
		}
		
		// Hit tutorial target
		if( m_GameStatus.tutorialMode == true &&
			transform.tag == "PlayerSword" && 
			other.tag == "TutorialTarget" && 
			m_PlayerMovement.isDead == false )
		{
			Debug.Log( "A" );
			// Needs m_TutorialStatus to have been found, since it is used without a check here.
			if( other.gameObject.GetComponent<TutorialTarget>() )
			{
				other.gameObject.GetComponent<TutorialTarget>().hit = true;
				// The target records which attack cut it, taken from the player's last attack
				// name.
				other.gameObject.GetComponent<TutorialTarget>().hitType = m_PlayerMovement.lastAttack;
				m_TutorialStatus.cutTargetsTotal++;
				m_TutorialStatus.lastCutTime = Time.time;
			}
		}
		
		// Hit enemies in tutorial mode
		if( m_GameStatus.tutorialMode == true &&
			transform.tag == "PlayerSword" && 
			other.tag == "Enemy" && 
			m_PlayerMovement.isDead == false )
		{
			Debug.Log( "A" );
			// Play sword hit sound
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
					
			int gruntIndex = Random.Range( 0, grunts.Length );
			gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
			if( grunts.Length > 0 )
			{
				audioSource.PlayOneShot( grunts[gruntIndex] );
			}
			
			if( other.transform.gameObject.GetComponent<EnemyMovement>() )
			{
				// In tutorial mode a rage hit kills outright, and at step 17 it also counts toward
				// the rage-kill goal.
				if( m_PlayerMovement.rageTimer > 0.0f )
				{
					other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth = 0.0f;
					
					if( ( m_TutorialStatus.tutorialStep == 17 ) )
					{
						m_TutorialStatus.enemyTargetsRageTotal++;
						m_TutorialStatus.lastEnemyKillTimeRage = Time.time;
					}
				}
				else
				{
					// Tutorial enemies take a fixed 76 per hit instead of playerSwordDamage.
					other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth -= 76;
				}
				
				if( other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth <= 0.0f )
				{
					KillEnemy( other.transform );
					
					// Kills at step 16 count toward the normal kill goal; KillEnemy itself adds
					// nothing to the totals in tutorial mode.
					if( ( m_TutorialStatus.tutorialStep == 16 ) )
					{
						m_TutorialStatus.enemyTargetsTotal++;
						m_TutorialStatus.lastEnemyKillTime = Time.time;
					}
				}
				
				if( other.transform.gameObject.GetComponent<EnemyMovement>().currentHealth > 0.0f )
				{
					HurtEnemy( other.transform, this.transform.root );
				}
			}
		}
		
		// Army hits enemy
		if( transform.tag == "RoninArmySword" && 
			other.tag == "Enemy" && 
			( other.name != "Shogun" ) )
		{
			// Army and ronin kills set isDead directly rather than calling KillEnemy, so they add
			// no splatter decal, no no-damage streak and no rage-kill count.
			other.transform.gameObject.GetComponent<EnemyMovement>().isDead = true;
			
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
			
			int gruntIndex = Random.Range( 0, grunts.Length );
			gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
			if( grunts.Length > 0 )
			{
				audioSource.PlayOneShot( grunts[gruntIndex] );
			}
			
			if( m_PlayerMovement )
			{
				// Per-type kill counts are kept only when a player is linked; Shogun has no case
				// because the branch excludes it.
				switch( other.name )
				{
					case "Ashigaru1":	
						m_GameStatus.killedAshigaru++;
						break;
					case "Ashigaru2":	
						m_GameStatus.killedAshigaru2++;
						break;
					case "Archer":	
						m_GameStatus.killedArcher++;
						break;
					case "Samurai":	
						m_GameStatus.killedSamurai++;
						break;
					case "SamuraiHigh1":	
						m_GameStatus.killedGeneral1++;
						break;
					case "SamuraiHigh2":	
						m_GameStatus.killedGeneral2++;
						break;
				}
			}
			
			if( m_GameStatus.tutorialMode == false )
			{
				m_GameStatus.numOfKills++;
				m_GameStatus.CountKills();
			}
			
			// Needs bloodPart, which exists only when isPlayer or isRonin is set on this weapon.
			bloodPart.emissionRate = 300;
		}
		
		// Player hits enemy in ronin mode
		if( transform.tag == "RoninSword" && 
			other.tag == "Enemy" && 
			( other.name != "Shogun" ) )
		{
			other.transform.gameObject.GetComponent<EnemyMovement>().isDead = true;
			
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
			
			int gruntIndex = Random.Range( 0, grunts.Length );
			gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
			if( grunts.Length > 0 )
			{
				audioSource.PlayOneShot( grunts[gruntIndex] );
			}
			
			if( m_PlayerMovement )
			{
				switch( other.name )
				{
					case "Ashigaru1":	
						m_GameStatus.killedAshigaru++;
						break;
					case "Ashigaru2":	
						m_GameStatus.killedAshigaru2++;
						break;
					case "Archer":	
						m_GameStatus.killedArcher++;
						break;
					case "Samurai":	
						m_GameStatus.killedSamurai++;
						break;
					case "SamuraiHigh1":	
						m_GameStatus.killedGeneral1++;
						break;
					case "SamuraiHigh2":	
						m_GameStatus.killedGeneral2++;
						break;
				}
				
				// Attack-type stats mirror KillEnemy's list without the two spear attacks.
				switch( m_PlayerMovement.lastAttack )
				{
					case "thrust_mid":	m_GameStatus.thrustMid++;				break;
					case "power_thrust":	m_GameStatus.powerThrust++;				break;
					case "swing_high":	m_GameStatus.swingHigh++;				break;
					case "heavy_smash":	m_GameStatus.heavySmash++;				break;
					case "swing_right":	m_GameStatus.swingRight++;				break;
					case "swing_left":	m_GameStatus.swingLeft++;				break;
					case "uppercut":	m_GameStatus.uppercut++;				break;
					case "special":	m_GameStatus.special++;				break;
				}
			}
			
			if( m_GameStatus.tutorialMode == false )
			{
				m_GameStatus.numOfKills++;
				m_GameStatus.CountKills();
			}
			
			// Counted on the root's RoninMovement; the ronin-hit branch below reads it to decide
			// when hits start to add up.
			this.transform.root.GetComponent<RoninMovement>().roundKills++;
			
			bloodPart.emissionRate = 300;
		}
		
		// Hit ronin
		if( this.transform.tag == "EnemySword" && 
			other.tag == "Ronin" && 
		    m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().attackTime > 0.0f &&
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false )
		{
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
			
			// Enemy hits add to the ronin's hitCount only once it has at least 10 round kills;
			// before that they just pause and knock it back.
			if( other.transform.gameObject.GetComponent<RoninMovement>().roundKills >= 10 )
			{
				other.transform.gameObject.GetComponent<RoninMovement>().hitCount++;
			}
			
			// A one-second pause with the ronin stopped in place.
			other.transform.gameObject.GetComponent<RoninMovement>().hitPause = 1.0f;
			other.transform.gameObject.GetComponent<RoninMovement>().runningSpeed = 0.0f;
			
			// The hit animation plays only while hitCount is under 3; a sword to the right of the
			// ronin gives rightHit, otherwise leftHit.
			if( other.transform.gameObject.GetComponent<RoninMovement>().hitCount < 3 )
			{
				if( this.transform.position.x > other.transform.position.x )
				{
					other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "rightHit" );
				}
				else
				{
					other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "leftHit" );
				}
			}
			
			int gruntIndex = Random.Range( 0, grunts.Length );
			gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
			if( grunts.Length > 0 )
			{
				audioSource.PlayOneShot( grunts[gruntIndex] );
			}
		}
		
		// Hit ronin army
		if( this.transform.tag == "EnemySword" && 
			other.tag == "RoninArmy" && 
		    m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().attackTime > 0.0f &&
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false )
		{
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
			
			// GetHit runs before hitCount is read, and the animation plays only while the count is
			// under 2.
			other.transform.gameObject.GetComponent<RoninArmyMovement>().GetHit();
			other.transform.gameObject.GetComponent<RoninArmyMovement>().hitPause = 1.0f;
			other.transform.gameObject.GetComponent<RoninArmyMovement>().runningSpeed = 0.0f;
			
			if( other.transform.gameObject.GetComponent<RoninArmyMovement>().hitCount < 2 )
			{
				if( this.transform.position.x > other.transform.position.x )
				{
					other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "rightHit" );
				}
				else
				{
					other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "leftHit" );
				}
			}
			
			int gruntIndex = Random.Range( 0, grunts.Length );
			gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
			if( grunts.Length > 0 )
			{
				audioSource.PlayOneShot( grunts[gruntIndex] );
			}
		}
		
		// Hit horse
		if( this.transform.tag == "EnemySword" && 
			other.tag == "Horse" && 
			( other.gameObject.GetComponent<HorseMovement>().isDead == false ) && 
		    m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().attackTime > 0.0f &&
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false )
		{
			other.transform.gameObject.GetComponent<HorseMovement>().runningSpeed = 0.0f;
			// Each hit removes 25, so a horse with 100 health lasts four hits.
			other.transform.gameObject.GetComponent<HorseMovement>().horseHealth -= 25.0f;
			
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
		}
		
		// Hit player who is not blocking
		if( m_GameStatus.tutorialMode == false &&
			this.transform.tag == "EnemySword" && 
			m_PlayerMovement.isBlocking == false && 
			other.transform.tag == "Player" && 
			(m_PlayerMovement.rageTimer <= 0.0f) && 
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().attackTime > 0.0f &&
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false )
		{
			Debug.Log( "Hit" );
			
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
			
			// Damage depends on the wielder's name: an Ashigaru hit takes 33.334, so three take
			// 100.002; unlisted names such as Archer deal nothing.
			switch( m_EnemyMovement.name )
			{
				case "Ashigaru1":
					other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth -= 33.334f;
					break;
				case "Ashigaru2":
					other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth -= 33.334f;
					break;
				case "Samurai":
					other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth -= 50.0f;
					break;
				case "SamuraiHigh1":
					other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth -= 100.0f;
					break;
				case "SamuraiHigh2":
					other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth -= 100.0f;
					break;
				case "Shogun":
					other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth -= 200.0f;
					break;
				default:
					break;
			}
			
			// Any hit that lands resets both no-damage kill streaks.
			m_GameStatus.numOfKillsNoDamage = 0;
			m_GameStatus.numOfKillsNoDamageArmy = 0;
			
			// Being hit drops a charging bow: the charge and its timing flag are cleared, the
			// arrow is shown again and the charge animation stops.
			m_PlayerMovement.bowCharged = false;
			m_PlayerMovement.bowTimeSet = false;
			m_PlayerMovement.arrowObject.gameObject.SetActive( true );
			m_PlayerMovement.mainAnimator.SetBool( "chargeBow", false );
			
			// A 0.1 dead zone picks the reaction: with the sword at x 1.05 and the player at 1.0,
			// neither side test passes and frontHit plays.
			if( this.transform.position.x > (other.transform.position.x + 0.1f) )
			{
				other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "rightHit" );
			}
			else if( transform.position.x < (other.transform.position.x - 0.1f) )
			{
				other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "leftHit" );
			}
			else
			{
				other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "frontHit" );
			}
			
			int gruntIndex = Random.Range( 0, grunts.Length );
			gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
			if( grunts.Length > 0 )
			{
				audioSource.PlayOneShot( grunts[gruntIndex] );
			}
		}
		
		// Hit player who is not blocking
		if( m_GameStatus.tutorialMode == true &&
			this.transform.tag == "EnemySword" && 
			m_PlayerMovement.isBlocking == false && 
			other.transform.tag == "Player" && 
			(m_PlayerMovement.rageTimer <= 0.0f) && 
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().attackTime > 0.0f &&
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false )
		{
			Debug.Log( "Hit" );
			
			float tempHealth = other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth;
			
			tempHealth -= 50;
			
			// Tutorial hits take a fixed 50 but never leave less than 10: 40 becomes −10 and is
			// clamped to 10.
			tempHealth = Mathf.Clamp( tempHealth, 10.0f, Mathf.Infinity );
			other.transform.gameObject.GetComponent<PlayerMovement>().playersHealth = tempHealth;
			
			int hitIndex = Random.Range( 0, swordHits.Length );
			hitIndex = Mathf.Clamp( hitIndex, 0, swordHits.Length - 1 );
			if( swordHits.Length > 0 )
			{
				audioSource.PlayOneShot( swordHits[hitIndex] );
			}
			
			m_GameStatus.numOfKillsNoDamage = 0;
			m_GameStatus.numOfKillsNoDamageArmy = 0;
			
			m_PlayerMovement.bowCharged = false;
			m_PlayerMovement.bowTimeSet = false;
			m_PlayerMovement.arrowObject.gameObject.SetActive( true );
			m_PlayerMovement.mainAnimator.SetBool( "chargeBow", false );
			
			// Hit player
			if( this.transform.position.x > (other.transform.position.x + 0.1f) )
			{
				// Hit player from right
				other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "rightHit" );
			}
			else if( transform.position.x < (other.transform.position.x - 0.1f) )
			{
				// Hit player from left
				other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "leftHit" );
			}
			else
			{
				// Hit player from front
				other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "frontHit" );
			}
			
			int gruntIndex = Random.Range( 0, grunts.Length );
			gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
			if( grunts.Length > 0 )
			{
				audioSource.PlayOneShot( grunts[gruntIndex] );
			}
		}
		
		// Blocked enemy strikes are handled in both modes and even during rage, with the same
		// recoil and stun as the player's blocked strike.
		if( transform.tag == "EnemySword" && 
			m_PlayerMovement.isBlocking == true && 
			other.transform.tag == "Player" && 
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().attackTime > 0.0f &&
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().isDead == false )
		{
			other.transform.gameObject.GetComponent<PlayerMovement>().runningSpeed = -1.5f;
			
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().runningSpeed = 3.0f;
			m_EnemyMovement.gameObject.GetComponent<EnemyMovement>().stunned = true;
			
			m_PlayerMovement.upBlockTime = Time.time;
			m_PlayerMovement.hurtTime = Time.time;
			
			m_PlayerMovement.sparksCount = 2500.0f;
			
			int clangIndex = Random.Range( 0, swordClangs.Length );
			clangIndex = Mathf.Clamp( clangIndex, 0, swordClangs.Length - 1 );
			if( swordClangs.Length > 0 )
			{
				audioSource.PlayOneShot( swordClangs[clangIndex] );
			}
			
			// The player always gets leftHit on a block, whatever side the sword came from.
			other.gameObject.GetComponentInChildren<Animator>().SetTrigger( "leftHit" );
			m_EnemyMovement.gameObject.GetComponent<Animator>().SetTrigger( "rightHit" );
			
			// Each block counts before CountKills re-reads the totals.
			m_GameStatus.currentBlocks++;
			m_GameStatus.CountKills();
		}
	}
	
	void Update () 
	{
		if( isPlayer || isRonin )
		{
			if( bloodPart.emissionRate > 0.0f )
			{
				// Fades at 1000 per second, so a 300 kill burst lasts about 0.3 s and a 100 wound
				// burst about 0.1 s.
				bloodPart.emissionRate -= Time.deltaTime * 1000.0f;
			}
		}
	}
	
	/// <summary>
	/// Called with the sword's root transform as player, which must hold PlayerMovement; both
	/// fighters recoil as on a block, and the enemy is also marked hurt.
	/// </summary>
	void HurtEnemy( Transform other, Transform player )
	{
		player.gameObject.GetComponent<PlayerMovement>().runningSpeed = -1.5f;
		other.gameObject.GetComponent<EnemyMovement>().runningSpeed = 3.0f;
		other.gameObject.GetComponent<EnemyMovement>().hurt = true;
		other.gameObject.GetComponent<EnemyMovement>().stunned = true;
		m_PlayerMovement.upBlockTime = Time.time;
		m_PlayerMovement.hurtTime = Time.time;
		
		// A wound gives a smaller burst than the 300 of a kill.
		bloodPart.emissionRate = 100;
		
		m_PlayerMovement.gameObject.GetComponentInChildren<Animator>().SetTrigger( "leftHit" );
		other.gameObject.GetComponent<Animator>().SetTrigger( "rightHit" );
		
		int gruntIndex = Random.Range( 0, grunts.Length );
		gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
		if( grunts.Length > 0 )
		{
			audioSource.PlayOneShot( grunts[gruntIndex] );
		}
	}
	
	void KillEnemy( Transform other )
	{
		other.gameObject.GetComponent<EnemyMovement>().isDead = true;
		// The dead enemy gets the same 3.0 push-back speed as a stunned one.
		other.gameObject.GetComponent<EnemyMovement>().runningSpeed = 3.0f;
		
		int gruntIndex = Random.Range( 0, grunts.Length );
		gruntIndex = Mathf.Clamp( gruntIndex, 0, grunts.Length - 1 );
		if( grunts.Length > 0 )
		{
			audioSource.PlayOneShot( grunts[gruntIndex] );
		}
		
		// Tutorial kills add nothing to the total or to the no-damage streaks. The kill is counted
		// before the end screen and CountKills read the totals.
		if( m_GameStatus.tutorialMode == false )
		{
			m_GameStatus.numOfKills++;
			m_GameStatus.numOfKillsNoDamage++;
			m_GameStatus.numOfKillsNoDamageArmy++;
		}
		
		// Kill-type, attack-type and rage stats are kept only when a player is linked.
		if( m_PlayerMovement )
		{
			switch( other.name )
			{
				case "Ashigaru1":	
					m_GameStatus.killedAshigaru++;
					break;
				case "Ashigaru2":	
					m_GameStatus.killedAshigaru2++;
					break;
				case "Archer":	
					m_GameStatus.killedArcher++;
					break;
				case "Samurai":	
					m_GameStatus.killedSamurai++;
					break;
				case "SamuraiHigh1":	
					m_GameStatus.killedGeneral1++;
					break;
				case "SamuraiHigh2":	
					m_GameStatus.killedGeneral2++;
					break;
				case "Shogun":	
					m_GameStatus.killedShogun++;
					// A duel's multiplier counts this kill before the end screen reads it.
					m_GameStatus.UpdateGoldMultiplier();
					// A Shogun kill ends the battle by showing the end screen.
					m_GameStatus.m_GameGUI.SetBattleEndScreen( true );
					break;
			}
			
			switch( m_PlayerMovement.lastAttack )
			{
				case "thrust_mid":	m_GameStatus.thrustMid++;				break;
				case "power_thrust":	m_GameStatus.powerThrust++;				break;
				case "swing_high":	m_GameStatus.swingHigh++;				break;
				case "heavy_smash":	m_GameStatus.heavySmash++;				break;
				case "swing_right":	m_GameStatus.swingRight++;				break;
				case "swing_left":	m_GameStatus.swingLeft++;				break;
				case "uppercut":	m_GameStatus.uppercut++;				break;
				case "spear_left":	m_GameStatus.spearLeft++;				break;
				case "spear_right":	m_GameStatus.spearRight++;				break;
				case "special":	m_GameStatus.special++;				break;
			}
			
			// Kills during rage count separately.
			if( m_PlayerMovement.rageTimer > 0.0f )
			{
				m_GameStatus.currentRageKills++;
			}
			
			// Both tallies are recomputed after all the counters above have changed.
			m_GameStatus.CountKills();
			m_GameStatus.CountMoves();
		}
		
		bloodPart.emissionRate = 300;
		
		// With 7 splatters the count goes 1, 2, … 6, then 7 wraps to 0, so the decals are used in
		// the order 1–6 and then 0.
		if( bloodCount < bloodSplatters.Length )
		{
			bloodCount++;
		}
		
		if( bloodCount >= bloodSplatters.Length )
		{
			bloodCount = 0;
		}
		
		SplatterBlood( bloodCount );
	}
	
	/// <summary>
	/// Reuses a decal by turning it on, tinting it black and giving it a random scale of 0.8–1.5,
	/// an x offset within ±0.25, a y offset within ±0.5, a fixed z of 1 and a whole-degree roll
	/// from 0 to 299.
	/// </summary>
	void SplatterBlood( int bloodIndex )
	{
		bloodSplatters[bloodIndex].gameObject.SetActive( true );
		bloodSplatters[bloodIndex].gameObject.renderer.material.SetColor( "_MultColor", Color.black );
		bloodSplatters[bloodIndex].localScale = new Vector3( 1.0f, 1.0f, 1.0f ) * Random.Range( 0.8f, 1.5f );
		bloodSplatters[bloodIndex].localPosition = new Vector3( Random.Range( -0.25f, 0.25f ), 
																Random.Range( -0.5f, 0.5f ), 
																1.0f ); 
		bloodSplatters[bloodIndex].localEulerAngles = new Vector3( 0.0f, 0.0f, Random.Range( 0, 300 ) );
	}
}
