using UnityEngine;

/// <summary>
/// A tutorial target cut from horseback. Once hit it falls over; GatesMaker clears hit when it
/// places the target again, which stands it up and lets its collider count it again.
/// </summary>
public class HorseTarget : MonoBehaviour {

	public bool hit;
	private bool fallen;

	void Update () {
		if(hit && !fallen)
		{
			fallen = true;
			transform.eulerAngles = new Vector3(90, transform.eulerAngles.y, 0);
		}
		else if(!hit && fallen)
		{
			fallen = false;
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
			GetComponent<BoxCollider>().enabled = true;
		}
	}
}
