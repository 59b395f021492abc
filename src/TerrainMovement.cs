/*
 * Leapfrogs this terrain piece 600 units forward once the player is over 150 units past it.
 */
using UnityEngine;

public class TerrainMovement : MonoBehaviour {

	public Transform playerTrans;
	Transform thisTrans;
	float startZ;

	void Start () {
	
		thisTrans = transform;
		startZ = thisTrans.position.z;

	}
	
	void FixedUpdate () {
	
		if(thisTrans.position.z < playerTrans.position.z -150)
		{
			// X and y are reset to zero, and startZ is updated so the next jump adds another 600.
			thisTrans.position = new Vector3(0,0,startZ + 600);
			startZ = thisTrans.position.z;
		}
	}
}
