using UnityEngine;

/// <summary>
/// Frame time that keeps running while Time.timeScale is 0, so the GUI can fade and slide on the
/// pause and shop screens.
/// </summary>
public class TimeKeeper : MonoBehaviour {

	public float deltaTime;
	private float lastTime;

	void Start () {
		lastTime = Time.realtimeSinceStartup;
	}

	void Update () {
		deltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
	}
}
