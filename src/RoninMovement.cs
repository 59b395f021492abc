/*
 * Drives a single companion fighter that starts just behind the player, hunts enemies in front of
 * the player, swings at them and steers round blockers. Update holds the per-frame state and calls
 * CalculateMovementSpeed and ObstacleCheck; FixedUpdate searches for targets and snaps height to
 * the ground. DoAttack's attackTime opens the sword collider and halts running for a second. Once
 * roundKills reaches 10 it stops retargeting speed, slows and is deactivated when 3 units behind
 * the player.
 */
using UnityEngine;

public class RoninMovement : MonoBehaviour
{
	public float runningSpeed = 5;
	float targetSpeed = 5;
	public Transform playerObject;
	public Transform swordObject;
	public float attackDelaySet = -1;

	public float attackDistance;
	float currentAttackDistance;
	[HideInInspector]
	public int roundKills;

	public bool debugAnimation;
	[HideInInspector]
	public Animator roninAnimator;

	[HideInInspector]
	public bool isDead;
	[HideInInspector]
	public bool playDeadAnimation;
	[HideInInspector]
	public float attackTime = 0;
	public bool attackedTarget;
	[HideInInspector]
	public float startSpeed;
	[HideInInspector]
	public float startX;
	[HideInInspector]
	public float hitPause;
	[HideInInspector]
	public int hitCount;

	public float currentClipTime;
	public bool stunned;
	float stunnedTime;
	public bool steering;
	Transform thisTrans;
	bool isDangerous;

	Transform currentTarget;
	bool hasTarget;
	bool obstacleSet;
	float findNextDelay;
	bool died;
	float levelTime;

	// Use this for initialization
	void Start () {
		thisTrans = transform;
		roninAnimator = GetComponent<Animator> ();
		startSpeed = runningSpeed;
		targetSpeed = startSpeed;
		attackTime = -2;
		roninAnimator.SetBool("is_walking", true);
		roninAnimator.SetTrigger("walk");
		// Placed 2 left of and 2 behind the player when it starts.
		thisTrans.position = playerObject.transform.position - new Vector3(2,0,2);
	}
		
	// Update is called once per frame
	void Update ()
	{
		// levelTime advances here, so the 12-second collider delay counts frame time.
		levelTime += Time.deltaTime;
		if(levelTime < 12){
			thisTrans.gameObject.collider.enabled = false;
		}
		else if(!thisTrans.gameObject.collider.enabled){
			thisTrans.gameObject.collider.enabled = true;
		}
		// Three hits kill.
		if(hitCount >= 3){
			isDead = true;
		}
		if(!isDead){
			CalculateMovementSpeed();
		}

		// Attack window, with attackTime 10: sword live from just after 10.2 through 11, running
		// halted until 11, next swing allowed after 12.
		if(Time.time > attackTime + 1){
			isDangerous = false;
		}
		if(Time.time > attackTime + 0.2f && Time.time <= attackTime + 1){
			isDangerous = true;	
		}
		if(Time.time > attackTime + 2){
			attackedTarget = false;
		}
		swordObject.collider.enabled = isDangerous;
		currentAttackDistance = attackDistance;

		if(hasTarget && currentTarget){
			float distance = Vector3.Distance (thisTrans.position, currentTarget.position);
			bool look = currentTarget.GetComponent<EnemyMovement>().isDead;
			if(!look && !isDead){ // Look at target			
				Vector3 tempTarget = currentTarget.position;
				Vector3 targetPos = new Vector3(tempTarget.x, thisTrans.position.y, tempTarget.z);
				if(!obstacleSet){
					thisTrans.LookAt(targetPos);
				}
			}
			else{ // look at destination
				if(!obstacleSet){

					obstacleSet = false;	
					Vector3 targetPos = thisTrans.position + new Vector3(0, 1, 1);
					Quaternion rotation = Quaternion.LookRotation (targetPos - thisTrans.position);	
					thisTrans.eulerAngles = Vector3.Lerp(thisTrans.eulerAngles , rotation.eulerAngles, Time.deltaTime * 10);
					float clampYAxis = thisTrans.eulerAngles.y;
					thisTrans.eulerAngles = new Vector3(0, clampYAxis, 0);	
				}
			}
			if(isDead){
				thisTrans.eulerAngles = Vector3.zero;
			}
			// Dropping a dead or passed target waits 1.5 seconds before FindNextEnemy runs again;
			// FindCloserTarget resumes 0.15 seconds in.
			if(look || currentTarget.position.z < thisTrans.position.z){
				findNextDelay = 1.5f;
				currentTarget = null;
				hasTarget = false;
			}
			// Reach jitters by 0 to 2.5 each frame: with attackDistance 3 the swing starts
			// somewhere under 0.5 to 3 units.
			if(distance < currentAttackDistance - Random.Range(0 , 2.5f)){ // Do attack
				DoAttack();
			}
		}
		else{ // look at destination
			if(!obstacleSet){		
				obstacleSet = false;
				thisTrans.rotation = Quaternion.Lerp(thisTrans.rotation , Quaternion.identity, Time.deltaTime * 2);
				float clampYAxis = thisTrans.eulerAngles.y;
				thisTrans.eulerAngles = new Vector3(0, clampYAxis, 0);		
			}
		}

		if(findNextDelay > 0){
			findNextDelay -= Time.deltaTime;
		}

		if(thisTrans.position.z - playerObject.position.z > currentAttackDistance + 2){
			roninAnimator.SetBool("is_walking", true);
			roninAnimator.SetTrigger("walk");
		}

		// died keeps the death trigger to one firing; speed is held at 0 while dead.
		if(isDead){
			if(!died){
				roninAnimator.SetBool("is_walking",false);
				roninAnimator.SetTrigger("isDead");
				died = true;
			}
			roninAnimator.SetBool("is_walking", false);
			runningSpeed = 0;
		}

		if(!hasTarget && !isDead){
			roninAnimator.SetBool("is_walking", true);
			roninAnimator.SetTrigger("walk");
		}
		ObstacleCheck();
	}

	void FixedUpdate(){
		if(findNextDelay <= 0 && !hasTarget && !currentTarget){
			FindNextEnemy();
		}
		if(findNextDelay <= 1.35f ){
			FindCloserTarget();
		}
		float clampXAxis = Mathf.Clamp(thisTrans.position.x, -100, 100);
		// Height follows the ground every step, 0.05 under on Level2 and 0.025 over elsewhere;
		// TerrainCheck gives 0 when no ground is hit.
		if(Application.loadedLevelName == "Level2"){
			thisTrans.position = new Vector3(clampXAxis, TerrainCheck() - 0.05f, thisTrans.position.z);
		}
		else{
			thisTrans.position = new Vector3(clampXAxis, TerrainCheck() + 0.025f, thisTrans.position.z);
		}

	}

	void DoAttack(){
		// The int overload gives 0 to 5, split evenly: 0 or 1 picks doAttack0, 2 or 3 doAttack2, 4
		// or 5 doAttack3.
		float random = Random.Range(0,6);
		if(!attackedTarget){	
			if(random < 2.0f){ // Attack1
				roninAnimator.SetTrigger("doAttack0");
			}	
			else if(random >= 2.0f && random < 4.0f){ // Attack 2
				roninAnimator.SetTrigger("doAttack2");
			}
			else{ // Attack3
				roninAnimator.SetTrigger("doAttack3");
			}
			attackTime = Time.time;
			attackedTarget = true;
		}
	}

	void CalculateMovementSpeed ()
	{
		if(hitPause > 0){
			hitPause -= Time.deltaTime;
		}
		// At 10 or more kills speed is no longer retargeted here: it winds down below, so the
		// fighter falls behind and leaves.
		if(hitPause <= 0 && roundKills < 10){
			// Zones relative to the player: more than 7 ahead targets 1, 0 to 7 ahead targets 7,
			// behind targets 10; exactly 7 ahead matches none and keeps the last value.
			if(!hasTarget){ // Set speed based on position
				if(thisTrans.position.z > playerObject.position.z + 7){
					targetSpeed = 1;
				}
				else if(thisTrans.position.z < playerObject.position.z + 7 && thisTrans.position.z >= playerObject.position.z){
					targetSpeed = 7;
				}
				else if(thisTrans.position.z < playerObject.position.z){
					targetSpeed = 10;
				}
			}
			if(hasTarget){
				targetSpeed = 7;
			}
			// Beyond 6 ahead the target is capped at the player's speed plus 1: a player at speed
			// 6 caps it at 7.
			if(thisTrans.position.z > playerObject.position.z + 6){
				targetSpeed = Mathf.Clamp(targetSpeed , 0, playerObject.GetComponent<PlayerMovement>().runningSpeed + 1);
			}

			// For 1 second after a swing it stands still, then eases toward the target at rate 8.
			if(Time.time > attackTime + 1){	
				runningSpeed = Mathf.Lerp(runningSpeed , targetSpeed, Time.deltaTime * 8);
			}	
			else{ // stop
				runningSpeed = 0;
			}
			roninAnimator.SetFloat("runSpeed", runningSpeed );
		}


		AnimatorStateInfo stateInfo = roninAnimator.GetCurrentAnimatorStateInfo(0);
		// In the run state above speed 4, playback is speed over 9: speed 7 plays at about 0.78.
		if(stateInfo.IsName("2H_combat_run")){
			if(runningSpeed > 4){
				roninAnimator.speed = runningSpeed/9;
			}
			else{
				roninAnimator.speed = 1;
			}
		}
		else{
			roninAnimator.speed = 1;
		}
		// targetSpeed keeps falling by 1 a second, past zero, so running speed turns negative and
		// the fighter moves backward along its facing until it is 3 behind the player.
		if(roundKills >= 10){
			targetSpeed -= Time.deltaTime;
			runningSpeed = Mathf.Lerp(runningSpeed , targetSpeed, Time.deltaTime * 8);
		}
		thisTrans.position += base.transform.forward * runningSpeed * Time.deltaTime;
		Vector3 currentPos = thisTrans.position;
		Vector3 playerObjPost = playerObject.position;
		if(roundKills < 10){
			thisTrans.position = new Vector3(Mathf.Clamp(currentPos.x, playerObjPost.x - 6 , playerObjPost.x + 6), currentPos.y, currentPos.z);
		}
		else if(roundKills >= 10){ // Leaving scene
			thisTrans.position = new Vector3(Mathf.Clamp(currentPos.x, playerObjPost.x - 6 , playerObjPost.x + 6), currentPos.y, currentPos.z);
		}
		// Deactivated once 3 units behind the player after 10 kills.
		if(thisTrans.position.z < playerObject.position.z - 3 && roundKills >= 10){
			thisTrans.gameObject.SetActive(false);
		}
	}
	void FindCloserTarget(){
		int layerMask = (1<<22); // Enemy only
		Ray ray = new Ray (thisTrans.position+new Vector3(0,2,0), Vector3.forward);
		RaycastHit hit;
		// Sphere radius 0.5, reach 2 along world +z from 2 up; any enemy hit draws a swing, target
		// held or not.
		if (Physics.SphereCast (ray, 0.5f, out hit, 2, layerMask)) {
			DoAttack();
		}
	}
	void FindNextEnemy(){
		int layerMask = (1<<22); // Enemy only
		// Searches from 4 ahead of and 1 above the player with radius 3 and reach 4, so targets
		// are picked near the player rather than near this fighter; the hit collider's parent
		// becomes the target.
		Ray ray = new Ray (playerObject.position+new Vector3(0,1,4), Vector3.forward);
		Debug.DrawRay (playerObject.position+new Vector3(0,1,4), Vector3.forward * 7,Color.red);
		RaycastHit hit;
		if (Physics.SphereCast (ray, 3, out hit, 4, layerMask)) {
			currentTarget = hit.transform.parent;
			attackedTarget = false;
			hasTarget = true;
		}
	}
	float TerrainCheck(){
		// From 10 above with reach 13, ground up to 3 below the feet is found; a non-Ground tag
		// also gives 0.
		Vector3 startPos = thisTrans.position + new Vector3(0,10,0);
		Ray ray = new Ray(startPos, -Vector3.up * 13);	
		RaycastHit hit;
		int layerMask = (1 << 11); // Ground
		if (Physics.Raycast (ray, out hit, 13, layerMask)) {
			Debug.DrawRay(startPos, -Vector3.up * 13);
			if(hit.transform.tag == "Ground"){
				return hit.point.y;
			}
			else{
				return 0;				
			}
		}
		else{
			return 0;
		}
	}


	void ObstacleCheck(){
		Ray ray = new Ray (thisTrans.position+new Vector3(0,1,0), thisTrans.forward);
		Debug.DrawRay(thisTrans.position+new Vector3(0,1,0),thisTrans.forward , Color.green);
		RaycastHit hit;
		int layerMask = (1<<16);
		if (Physics.Raycast (ray, out hit, 5, layerMask)) {		
			// Other fighters are not among the blocker tags here.
			if(hit.transform.tag  == "Tree" || hit.transform.tag  == "Player" || hit.transform.tag == "Enemy"){
				// Tagged blocker: turn right 50 degrees a second and step right 2 units a second;
				// with a target, only if the hit is not that target.
				if(!hasTarget){
					if(!obstacleSet){
						obstacleSet = true;
					}
					thisTrans.eulerAngles += new Vector3(0, Time.deltaTime * 50,0 );	
					float clampYAxis = thisTrans.eulerAngles.y;
					thisTrans.eulerAngles = new Vector3(0, clampYAxis, 0);
					thisTrans.position += new Vector3(Time.deltaTime * 2,0,0);
				}
				if(hasTarget && hit.transform != currentTarget){
					if(!obstacleSet){
						obstacleSet = true;
					}
					thisTrans.eulerAngles += new Vector3(0, Time.deltaTime * 50,0 );	
					float clampYAxis = thisTrans.eulerAngles.y;
					thisTrans.eulerAngles = new Vector3(0, clampYAxis, 0);
					thisTrans.position += new Vector3(Time.deltaTime * 2,0,0);
				}					
			}
			else{
				obstacleSet = false;			
				// Take care of angleisue where its idle but angle off
				thisTrans.rotation = Quaternion.Lerp(thisTrans.rotation , Quaternion.identity, Time.deltaTime * 2);
				float clampYAxis = thisTrans.eulerAngles.y;
				thisTrans.eulerAngles = new Vector3(0, clampYAxis, 0);		
			}
		}
		else{
			// No hit: clear obstacleSet and ease back toward facing world +z at rate 2.
			obstacleSet = false;
			thisTrans.rotation = Quaternion.Lerp(thisTrans.rotation , Quaternion.identity, Time.deltaTime * 2);
			float clampYAxis = thisTrans.eulerAngles.y;
			thisTrans.eulerAngles = new Vector3(0, clampYAxis, 0);			
		}

	}
}
