using UnityEngine;

public class BannerWind : MonoBehaviour {
	
	Transform thisTrans;

	// Use this for initialization
	void Start () {
		thisTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Yaw swings from 45 to 65 degrees and back every two thirds of a second.
		thisTrans.eulerAngles = new Vector3(270,45 +  Mathf.PingPong(Time.time * 60, 20) , 0);
	}
}
