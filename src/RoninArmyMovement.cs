/*
 * Runs one allied fighter of a group ahead of the player: it finds enemies on layer 22 with
 * forward sphere casts, swings at them, steers round blockers and follows the ground. Update
 * handles facing, attack timing, animation and catching up, calling CalculateMovementSpeed and
 * ObstacleCheck; FixedUpdate advances levelTime, searches for targets and snaps height.
 * attackTime, set by DoAttack, is the clock that opens the sword collider, halts running and
 * allows the next swing. After endTime, or once the player has a horse, the fighter ends and dies
 * when it falls behind; Revive resets it.
 */
using UnityEngine;

public class RoninArmyMovement : MonoBehaviour
{
	public float runningSpeed = 5;
	float targetSpeed = 5;
	public Transform playerObject;
	public Transform swordObject;
	public float attackDelaySet = -1;
	float topDistance;

	public float attackDistance;
	float currentAttackDistance;

	public bool debugAnimation;
	[HideInInspector]
	public Animator roninAnimator;

	[HideInInspector]
	public bool isDead;
	[HideInInspector]
	public bool playDeadAnimation;
	[HideInInspector]
	public float attackTime;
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
	public bool hasTarget;
	bool obstacleSet;
	float findNextDelay;
	[HideInInspector]
	public bool died;
	[HideInInspector]
	public bool ended;
	float levelTime;
	[HideInInspector]
	public float spawnTime;
	float endSpeed;
	float endTime;
	float playerDistance;

	// Use this for initialization
	void Start () {
		// Int overloads of Random.Range exclude the max, so endTime is 18 to 26 and topDistance 6
		// or 7; endSpeed is a float from 0.8 to 1.2.
		endSpeed = Random.Range(0.8f, 1.2f);
		endTime = Random.Range(18, 27);
		topDistance = Random.Range(6, 8);
		thisTrans = transform;
		roninAnimator = GetComponent<Animator> ();
		// Run speed is fixed once from the player's current speed plus 2.5 to 3.5, so later
		// changes to the player's speed are not followed.
		startSpeed = playerObject.GetComponent<PlayerMovement>().runningSpeed + Random.Range(2.5f,3.5f);
		playerDistance = Random.Range(6, 9);
		targetSpeed = startSpeed;
		attackTime = -2;
		roninAnimator.SetBool("is_walking", true);
		roninAnimator.SetTrigger("walk");
		startX = thisTrans.position.x;
		spawnTime = 0;
		// Starting with a horse ends the fighter at once, without the ended trigger, which Update
		// fires only when ended goes from false to true.
		if(playerObject.GetComponent<PlayerMovement>().hasHorse ){
			ended = true;
		}
	}
		
	// Update is called once per frame
	void Update ()
	{
		// The body collider stays off for the first 12 seconds of levelTime, which FixedUpdate
		// advances and Revive resets.
		if(levelTime < 12){
			thisTrans.gameObject.collider.enabled = false;
		}
		else if(!thisTrans.gameObject.collider.enabled){
			thisTrans.gameObject.collider.enabled = true;
		}
		if(hitCount >= 2){
			isDead = true;
		}
		// Ending is latched: ended stays true and the trigger fires once, until Revive clears it.
		if(playerObject.GetComponent<PlayerMovement>().hasHorse || levelTime > spawnTime + endTime){
			if(!ended){
				ended = true;
				roninAnimator.SetTrigger("ended");
			}

		}
		if(!isDead){
			CalculateMovementSpeed();
		}

		// Attack window, traced with attackTime 10: sword collider live from just after 10.2
		// through 11, running halted until 11, and attackedTarget cleared after 12 so DoAttack may
		// swing again.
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
			// A dead target or one that has fallen behind is dropped; findNextDelay 1.5 holds off
			// FindNextEnemy until it counts to zero, and FindCloserTarget resumes at 1.35.
			if(look || currentTarget.position.z < thisTrans.position.z){
				findNextDelay = 1.5f;
				currentTarget = null;
				hasTarget = false;
			}
			// Reach shrinks by a fresh random 0 to 1 each frame: with attackDistance 3 the swing
			// starts somewhere under 2 to 3 units.
			if(distance < currentAttackDistance - Random.Range(0f , 1f)){ // Do attack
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

		if(thisTrans.position.z - playerObject.position.z > currentAttackDistance + 2 && !ended){
			roninAnimator.SetBool("is_walking", true);
			roninAnimator.SetTrigger("walk");
		}

		// died makes the death trigger and the RIP name prefix happen once; speed is held at 0 on
		// every dead frame.
		if(isDead){
			if(!died){
				if(ended){
					roninAnimator.SetTrigger("ended");
				}
				roninAnimator.SetBool("is_walking",false);
				roninAnimator.SetTrigger("isDead");
				thisTrans.name = "RIP " + thisTrans.name;
				died = true;
			}
			roninAnimator.SetBool("is_walking", false);
			runningSpeed = 0;
		}

		if(!hasTarget && !isDead && !ended){
			roninAnimator.SetBool("is_walking", true);
			roninAnimator.SetTrigger("walk");
		}
		ObstacleCheck();

		if(!hasTarget){
			// Without a target the fighter slides back to its lane startX at 10 units a second,
			// unless the player rides a horse.
			if(thisTrans.position.x != startX && !playerObject.gameObject.GetComponent<PlayerMovement>().hasHorse){
				thisTrans.position = Vector3.MoveTowards(thisTrans.position, new Vector3(startX, thisTrans.position.y, thisTrans.position.z), Time.deltaTime * 10);
			}	

		}
		// A live fighter more than 2 behind the player is pulled up: player at z 50 and fighter at
		// 47.9 puts it at 48.5, dropping its target.
		if(thisTrans.position.z < playerObject.position.z - 2 && !isDead && !ended && !playerObject.gameObject.GetComponent<PlayerMovement>().hasHorse){
			hasTarget = false;
			currentTarget = null;
			thisTrans.position = new Vector3(thisTrans.position.x, thisTrans.position.y, playerObject.position.z - 1.5f );

		}
		if(thisTrans.position.z < playerObject.position.z - 2 && ended){
			hasTarget = false;
			currentTarget = null;
			isDead = true;
		}
	}


	void FixedUpdate(){
		levelTime += Time.deltaTime;
		if(findNextDelay <= 0 && !ended && !hasTarget && !currentTarget ){
			FindNextEnemy();
		}
		if(findNextDelay <= 1.35f ){
			FindCloserTarget();
		}
		float clampXAxis = Mathf.Clamp(thisTrans.position.x, -100, 100);
		// Height is reset every step to the ground under the fighter, 0.05 below it on Level2 and
		// 0.025 above it elsewhere; with no ground hit TerrainCheck gives 0.
		if(Application.loadedLevelName == "Level2"){
			thisTrans.position = new Vector3(clampXAxis, TerrainCheck() - 0.05f, thisTrans.position.z);
		}
		else{
			thisTrans.position = new Vector3(clampXAxis, TerrainCheck() + 0.025f, thisTrans.position.z);
		}

	}

	public void Revive(){
		startX = startX + playerObject.position.x;
		thisTrans.name = "RoninArmy";
		levelTime = 0;
		spawnTime = 0;
		hasTarget = false;
		currentTarget = null;
		isDead = false;
		died = false;
		ended = false;
		roninAnimator.SetBool("is_walking", true);
		if(thisTrans.position.z < playerObject.position.z){
			thisTrans.position = new Vector3(startX, playerObject.position.y, playerObject.position.z - 2);
		}
	}

	void DoAttack(){
		// The int overload gives 0 to 5: 0 to 2 picks doAttack0, 3 to 5 doAttack1, an even split.
		float random = Random.Range(0,6);
		if(!attackedTarget){	
			if(random < 3.0f){ // Attack1
				roninAnimator.SetTrigger("doAttack0");
			}	
			else if(random >= 3.0f){ // Attack 2
				roninAnimator.SetTrigger("doAttack1");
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
		if(hitPause <= 0){
			// Later checks override earlier ones. With topDistance 7 and the player at z 0: z 6.8
			// passes the first two and ends at startSpeed, z 7.2 gets endSpeed, and z below 0 gets
			// 10.
			if(!hasTarget && !ended){ // Set speed based on position
				if(thisTrans.position.z > playerObject.position.z + topDistance - 0.5f){
					targetSpeed = endSpeed;
				}
				if(thisTrans.position.z <= playerObject.position.z + topDistance){
					targetSpeed = startSpeed;
				}
				if(thisTrans.position.z < playerObject.position.z){
					targetSpeed = 10;
				}
			}
			if(hasTarget && !ended){
				targetSpeed = startSpeed * 1.2f;
			}
			if(ended){
				targetSpeed = endSpeed;
			}
			// For 1 second after a swing the fighter stands still; afterwards speed eases toward
			// the target at rate 8.
			if(Time.time > attackTime + 1){	
				runningSpeed = Mathf.Lerp(runningSpeed , targetSpeed, Time.deltaTime * 8);
			}	
			else{ // stop
				runningSpeed = 0;
			}
			roninAnimator.SetFloat("runSpeed", runningSpeed );
		}


		AnimatorStateInfo stateInfo = roninAnimator.GetCurrentAnimatorStateInfo(0);
		// In the run state, playback scales with speed above 4: speed 9 plays at 1.0, speed 6 at
		// about 0.67.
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
		thisTrans.position += base.transform.forward * runningSpeed * Time.deltaTime;
		Vector3 currentPos = thisTrans.position;
		Vector3 playerObjPost = playerObject.position;
		if(thisTrans.position.z > playerObject.position.z + playerDistance && !hasTarget){
			thisTrans.position = Vector3.Lerp(thisTrans.position, new Vector3(currentPos.x, currentPos.y, playerObjPost.z + playerDistance) , Time.deltaTime * 2);
		}

	}
	public void GetHit(){
		
		hitCount++;
		// Once levelTime passes half of endTime after spawnTime, one hit is fatal: with endTime 20
		// and spawnTime 0 that is after 10 seconds.
		if(levelTime > spawnTime + endTime/2){
			isDead = true;
		}
	}
	void FindCloserTarget(){
		int layerMask = (1<<22); // Enemy only
		// Casts 0.5 wide and 1.5 long along world +z from 2 up; any enemy hit there draws a swing
		// whether or not it is the current target.
		Ray ray = new Ray (thisTrans.position+new Vector3(0,2,0), Vector3.forward);
		RaycastHit hit;
		if (Physics.SphereCast (ray, 0.5f, out hit, 1.5f, layerMask)) {
			DoAttack();
		}
	}
	void FindNextEnemy(){
		int layerMask = (1<<22); // Enemy only
		Ray ray = new Ray (new Vector3(startX,thisTrans.position.y,thisTrans.position.z)+new Vector3(0,1,0), Vector3.forward);
		Debug.DrawRay (new Vector3(startX,thisTrans.position.y,thisTrans.position.z)+new Vector3(0,1,0), Vector3.forward * 7,Color.red);
		RaycastHit hit;
		if (Physics.SphereCast (ray, 1, out hit, 5, layerMask)) {
			// The hit collider's parent becomes the target, so Update reads EnemyMovement and
			// position from that parent.
			currentTarget = hit.transform.parent;
			attackedTarget = false;
			hasTarget = true;
		}
	}
	float TerrainCheck(){
		// Starts 10 above and reaches 13, so ground up to 3 below the feet is found; a hit not
		// tagged Ground also gives 0.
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
	void OnTriggerEnter(Collider other)
	{		
		if(other.tag == "Ronin" || other.tag == "RoninArmy"){
			thisTrans.position = thisTrans.position + new Vector3(1,0,0);
			other.transform.position = other.transform.position + new Vector3(-1,0,0);
		}
	}
	void ObstacleCheck(){
		Ray ray = new Ray (thisTrans.position+new Vector3(0,1,0), thisTrans.forward);
		Debug.DrawRay(thisTrans.position+new Vector3(0,1,0),thisTrans.forward , Color.green);
		RaycastHit hit;
		int layerMask = (1<<16);
		if (Physics.Raycast (ray, out hit, 5, layerMask)) {		
			// For a tagged blocker the fighter turns right 50 degrees a second and steps right 2
			// units a second; with a target it does so only when the hit is not that target, and
			// obstacleSet stops Update's facing code from overriding the turn.
			if(hit.transform.tag  == "Tree" || hit.transform.tag  == "Player" || hit.transform.tag == "Enemy" || hit.transform.tag == "Ronin" || hit.transform.tag == "RoninArmy"){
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
				thisTrans.eulerAngles = new Vector3(0, 0, 0);
			}
		}
		else{
			obstacleSet = false;	
			thisTrans.eulerAngles = new Vector3(0, 0, 0);
		}

	}
}
