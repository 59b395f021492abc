/*
 * Recycles the trees parented under this transform in the same way as the grass, with placement
 * shaped by the game mode. FixedUpdate picks any tree more than 5 units behind the player, sets
 * its yaw and calls SetPosition with a base distance of 25. SetPosition reads m_GameStatus: in
 * normal play trees scatter over the full width, while duel and tutorial modes push them to either
 * side of the player.
 */
using UnityEngine;

public class TreesMaker : MonoBehaviour {

	public Transform playerObj;
	public GameStatus m_GameStatus;
	public Transform[] treesTrans;
	int i = 0;
	public float maxDistanceX = 15f;
	public float maxDistanceZ = 30;

	// Use this for initialization
	void Start () {
		treesTrans = new Transform[transform.childCount];

		foreach(Transform tree in transform)
		{
			treesTrans[i] = tree;
			i++;
		}

	}
	
	void FixedUpdate () {
	
		if(Time.timeSinceLevelLoad > .25f)
		{
		for (int i = 0; i < treesTrans.Length; i++)
			{

			// A tree only counts as passed once it is more than 5 units behind the player on z.
			if(treesTrans[i].position.z - playerObj.position.z <-5)
			{

				
					SetScaleAndRotation(treesTrans[i]);
					SetPosition(treesTrans[i], 25f);


			}

			}

		}

	}


	void SetScaleAndRotation(Transform tree)
	{
		// Only the yaw is set, to 45, 90 or 135 degrees, since integer Random.Range excludes 4.
		tree.eulerAngles = new Vector3(0,45 * Random.Range(1,4),0);
		
	}

	void SetPosition(Transform tree, float distance)
	{
		// The modes are tested in order, so if duelMode and tutorialMode are both set, the duel
		// branch runs.
		if(!m_GameStatus.duelMode && !m_GameStatus.tutorialMode)
		{
			tree.position = playerObj.position + new Vector3(Random.Range(-maxDistanceX, maxDistanceX),4,Random.Range(-1f, maxDistanceZ) + distance);
			
			// The ray starts 5 units above the tree and reaches 15 units down on layer 11; on a
			// miss the tree stays at the spawn height, 4 above the player.
			Ray ray = new Ray(tree.position + new Vector3(0,5f,0), - tree.up);
			RaycastHit hit;
			int layerMask = 1 << 11;
			
			
			if (Physics.Raycast(ray,out hit, 15f, layerMask))
			{
				
				tree.position = hit.point;
			}
		}
		

		else if(m_GameStatus.duelMode)
		{
			// A third of the default maxDistanceX of 15 is 5, so the first draw puts the tree
			// within 5 units either side of the player.
			tree.position = playerObj.position + new Vector3(Random.Range(-maxDistanceX/3f, maxDistanceX/3f),4,Random.Range(-1f, maxDistanceZ) + distance);

			// The clamp bounds below are world x values rather than offsets from the player;
			// Random.Range(4,7) on ints yields 4, 5 or 6.
			if(tree.position.x <= playerObj.position.x)
				tree.position = new Vector3(Mathf.Clamp(tree.position.x, -maxDistanceX/3f, - Random.Range(4,7)), tree.position.y, tree.position.z);

			if(tree.position.x > playerObj.position.x)
				tree.position = new Vector3(Mathf.Clamp(tree.position.x, Random.Range(4,7), maxDistanceX/3f), tree.position.y, tree.position.z);

			Ray ray = new Ray(tree.position + new Vector3(0,5f,0), - tree.up);
			RaycastHit hit;
			int layerMask = 1 << 11;
			
			
			if (Physics.Raycast(ray,out hit, 15f, layerMask))
			{
				
				tree.position = hit.point;
			}
		}
		else if(m_GameStatus.tutorialMode)
		{
			// Tutorial mode keeps an open lane of 8 to 9 units either side, scattering over the full
			// width beyond it.
			tree.position = playerObj.position + new Vector3(Random.Range(-maxDistanceX, maxDistanceX),4,Random.Range(-1f, maxDistanceZ) + distance);
			
			if(tree.position.x <= playerObj.position.x)
				tree.position = new Vector3(Mathf.Clamp(tree.position.x, -maxDistanceX, - Random.Range(8,10)), tree.position.y, tree.position.z);
			
			if(tree.position.x > playerObj.position.x)
				tree.position = new Vector3(Mathf.Clamp(tree.position.x, Random.Range(8,10), maxDistanceX), tree.position.y, tree.position.z);
			
			Ray ray = new Ray(tree.position + new Vector3(0,5f,0), - tree.up);
			RaycastHit hit;
			int layerMask = 1 << 11;
			
			
			if (Physics.Raycast(ray,out hit, 15f, layerMask))
			{
				
				tree.position = hit.point;
			}
		}
		}


}
