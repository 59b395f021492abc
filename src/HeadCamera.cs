/*
 * Positions the camera each frame at a target plus an offset, adding a vertical sine bob that
 * grows as the player's health falls. Rotation has two modes, chosen by the animator's layer-0
 * state and transition. In the run mode, pitch eases toward a fixed angle. Otherwise pitch follows
 * the target's roll plus an offset, yaw comes from the externally set specialRotation, and roll
 * comes from device tilt. The bob uses the previous frame's limpingFactor, because the factor is
 * updated at the end of Update.
 */
using UnityEngine;

public class HeadCamera : MonoBehaviour {

	// =========================== VARIABLES =========================== //

	///////////////////// PUBLIC

	public Transform camTarget;
	public Transform camTargetSec;
	public Vector3 camOffsetPos;
	public Vector3 camOffsetRot;

	public PlayerMovement m_PlayerMovement;
	public Animator playerAnimator;

	private float targetRotation;
	private float targetOffsetRotation;

	[HideInInspector]
	public float specialRotation;


	///////////////////// PRIVATE

	private Transform thisTrans;
	public bool fixedRotation;
	private float limpingFactor;
	private int fromBlock;
	private int fromSwordOut;
	private int fromRun;
	private int fromAny;


	// =========================== FUNCTIONS =========================== //

	void Start () 
	{
		thisTrans = transform;
		// This value replaces camOffsetRot.x every frame that playerAnimator is assigned, so any
		// inspector value of that field is overwritten.
		targetOffsetRotation = -100f;
		// These hashes are compared against the layer-0 transition nameHash to detect entry into
		// the run state.
		fromAny = Animator.StringToHash("AnyState -> Base Layer.2H_Sword_Run_2");
		fromRun = Animator.StringToHash("Base Layer.2H_combat_run -> Base Layer.2H_Sword_Run_2");
		fromSwordOut = Animator.StringToHash("Base Layer.2H_sword_out -> Base Layer.2H_Sword_Run_2");
		fromBlock = Animator.StringToHash("Base Layer.2H_block -> Base Layer.2H_Sword_Run_2");
	}

	/// <summary>
	/// The bob is Sin(time*5)*0.075*limpingFactor, so at factor 2 it swings ±0.15 units about every
	/// 1.26 seconds. Cubing the x acceleration keeps its sign and damps small values: 0.5 becomes
	/// 0.125, which gives 0.75 degrees of roll.
	/// </summary>
	void Update () 
	{
		// THE POSITION OF THE CAMERA // 
		thisTrans.position = camTarget.position + camOffsetPos + new Vector3(0, Mathf.Sin(Time.time * 5), 0) * 0.075f * limpingFactor;
		
		// A TRICK FOR ACCELERATION BASED CAMERA TILT // 
		var tilt = Mathf.Pow(Input.acceleration.x, 3);

		if (playerAnimator) 
		{
			int p_trans = playerAnimator.GetAnimatorTransitionInfo(0).nameHash;
			var isFromRun = (p_trans == fromAny || p_trans == fromRun || p_trans == fromSwordOut || p_trans == fromBlock);
			if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("2H_Sword_Run_2") || isFromRun) 
			{
				// In this mode pitch is eased toward 365 (5 degrees) by the transition's
				// normalizedTime, and yaw and roll are zeroed.
				fixedRotation = true;
			}else{
				fixedRotation = false;	
			}

			camOffsetRot.x = targetOffsetRotation;
		}

		// IS THE PLAYER CURRENTLY ATTACKING? // 
		if(specialRotation != 0)
		{
			targetRotation = camTargetSec.eulerAngles.y + 90;
			// This removes a deltaTime*2.25 share each frame, about 3.75% at 60 fps.
			specialRotation = Mathf.Lerp(specialRotation, 0f, Time.deltaTime * 2.25f);
		}

		if(specialRotation < 0.05f)
		{
			// Any value below 0.05, including negative values, resets yaw in the same frame.
			targetRotation = 0;
		}

		// FIXED ROTATION DURING THE RUN-ATTACK //
		if(fixedRotation)
			thisTrans.eulerAngles = new Vector3(Mathf.LerpAngle(thisTrans.eulerAngles.x, 365, (playerAnimator.GetAnimatorTransitionInfo(0).normalizedTime)), 0, 0);
		// FOLLOW THE ROTATION OF THE TARGET OBJECT //
		else
			thisTrans.eulerAngles = new Vector3(-camTarget.eulerAngles.z + camOffsetRot.x, targetRotation, tilt * 6);
		
		// LIMPING FACTOR //
		if(!m_PlayerMovement.isDead)
		{
			// For example, health 50 gives 1.5. When the player is dead, the last factor is kept.
			if(m_PlayerMovement.playersHealth > 80){
				limpingFactor = 0;
			}
			if(m_PlayerMovement.playersHealth <= 80 && m_PlayerMovement.playersHealth > 70){
				limpingFactor = 1;
			}
			if(m_PlayerMovement.playersHealth <= 70 && m_PlayerMovement.playersHealth > 40){
				limpingFactor = 1.5f;
			}
			if(m_PlayerMovement.playersHealth <= 40 && m_PlayerMovement.playersHealth > 0){
				limpingFactor = 2.0f;
			}
			if(m_PlayerMovement.playersHealth <= 0){
				limpingFactor = 0;
			}
		}
	}
}
