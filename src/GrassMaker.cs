/*
 * Recycles the grass objects parented under this transform so they keep appearing ahead of the
 * player. Start gathers the children into grassTrans, and after the first quarter second
 * FixedUpdate takes any blade that has fallen behind the player on z. It gives that blade a new
 * yaw, moves it forward and drops it onto the ground.
 */
using UnityEngine;

public class GrassMaker : MonoBehaviour {


	public Transform playerObj;
	public Transform[] grassTrans;
	int i = 0;
	public float maxDistanceX = 10f;
	public float maxDistanceZ = 25;


	
	void Start () {

		grassTrans = new Transform[transform.childCount];

		foreach(Transform grass in transform)
		{
			grassTrans[i] = grass;
			i++;
		}

	}
	
	void FixedUpdate () {
	
		if(Time.timeSinceLevelLoad > .25f)
		{
			for (int i = 0; i < grassTrans.Length; i++)
			{

				if(grassTrans[i].position.z - playerObj.position.z < 0)
				{
						SetRotation(grassTrans[i]);
						SetPosition(grassTrans[i], 15f);
				}

			}
		}
	
	}
	
	
	void SetRotation(Transform grass)
	{
		// Integer Random.Range excludes its upper bound, so the yaw is 45, 90 or 135 degrees.
		grass.eulerAngles = new Vector3(0,45 * Random.Range(1,4),0);

	}
	
	void SetPosition(Transform grass, float distance)
	{
		// With distance 15 and the default maxDistanceZ of 25, the blade lands 14 to 40 units
		// ahead, 4 units above the player.
		grass.position = playerObj.position + new Vector3(Random.Range(-maxDistanceX, maxDistanceX),4,Random.Range(-1f, maxDistanceZ) + distance);


		
		Ray ray = new Ray(grass.position + new Vector3(0,5f,0), - grass.up);
		RaycastHit hit;
		int layerMask = 1 << 11;

		
		// The ray starts 5 units above the blade and reaches 15 units down, hitting only layer 11;
		// on a miss the blade keeps its raised position.
		if (Physics.Raycast(ray,out hit, 15f, layerMask))
		{

			grass.position = hit.point;
		}
			
	}
	
	
}
