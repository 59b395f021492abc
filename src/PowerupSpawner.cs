/*
 * Recycles a fixed pool of powerups: each one the player has passed moves to the next z slot
 * ahead, at a random x, and is dropped onto ground found by a downward ray.
 */
using UnityEngine;

public class PowerupSpawner : MonoBehaviour 
{
	public Transform playerObj;
	public Transform[] powerupTrans;
	float currentIndex = 0;
	float maxDistanceX = 3;
	float maxDistanceZ = 40;

	// Use this for initialization
	void Start () 
	{
		// A rate of 0 or less becomes 1, so the division below never divides by zero.
		if(PlayerPrefs.GetInt("HealthSpawnRate") <= 1){
			PlayerPrefs.SetInt("HealthSpawnRate", 1);
		}
		maxDistanceX = 8;
		// Integer division: a rate of 3 gives slots 33 units apart.
		maxDistanceZ = (100 / PlayerPrefs.GetInt("HealthSpawnRate"));
		PlayerPrefs.SetInt("HealthSpawnRate", 1);
		currentIndex = 0;		
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < powerupTrans.Length; i++) 
		{
			if(powerupTrans[i].position.z - playerObj.position.z < 0){
				SetPosition(powerupTrans[i], currentIndex);
				currentIndex++;
			}
		}
	}

	void SetPosition(Transform powerup, float index){
		powerup.position = new Vector3(Random.Range(-maxDistanceX, maxDistanceX), 0, index * maxDistanceZ);
		Ray ray = new Ray(powerup.position + new Vector3(0,5,0), -powerup.up);
		RaycastHit hit;
		int layerMask = (1<<11);
		if (Physics.Raycast (ray, out hit, 15, layerMask)) {
			powerup.position = hit.point + new Vector3(0,0.25f,0);
		}
	}
}
