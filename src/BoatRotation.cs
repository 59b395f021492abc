using UnityEngine;

public class BoatRotation : MonoBehaviour {

	Transform thisTrans;

	// Use this for initialization
	void Start () {
		thisTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 vec3 = thisTrans.eulerAngles;
		// Roll rocks between 0 and 10 degrees, two seconds per one-way swing.
		thisTrans.eulerAngles = new Vector3(vec3.x, vec3.y, Mathf.PingPong(Time.time * 5, 10));
	}
}
