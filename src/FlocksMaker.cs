/*
 * Moves a fixed set of flocks ahead of the player. After the first quarter second, each physics
 * step takes any flock more than 10 units behind the player on z, gives it a new heading and drops
 * it onto ground ahead.
 */
using UnityEngine;

public class FlocksMaker : MonoBehaviour {

	public Transform playerObj;
	public Transform [] flocksTrans;
	public float maxDistanceX = 10f;
	public float maxDistanceZ = 25f;
	
	void Start () {
		
	}
	
	void FixedUpdate(){
		
		if(Time.timeSinceLevelLoad > 0.25f){
			
			for (int i = 0; i < flocksTrans.Length; i++){
				
				if(flocksTrans[i].position.z - playerObj.position.z < -10){
					SetRotation(flocksTrans[i]);
					SetPosition(flocksTrans[i], 15);
					
				}
				
			}
		}
		
		
	}
	
	void SetRotation(Transform flock){
		
		// Random.Range on ints excludes 4, so the heading is 45, 90 or 135 degrees.
		flock.eulerAngles = new Vector3(0,45 * Random.Range(1,4),0);
	}
	
	void SetPosition(Transform flock, float distance){
		// With the default fields the flock lands within ±10 on x and 40 to 65 ahead on z (25..50
		// plus 15). If the ray misses layer 11 it stays 4 above the player.
		flock.position = playerObj.position + new Vector3(Random.Range(-maxDistanceX,maxDistanceX), 4, Random.Range(maxDistanceZ, maxDistanceZ * 2) + distance );

		Ray FlockHeightRay = new Ray(flock.position + new Vector3(0,5,0), -flock.up);

		RaycastHit FlockHeightRayHit;
		int layerMask = 1 << 11;
		if (Physics.Raycast(FlockHeightRay, out FlockHeightRayHit, 15, layerMask))
		{				

			flock.position  = FlockHeightRayHit.point + new Vector3(0,1.1f,0);
		}
		
	}
}
