using UnityEngine;

/// <summary>
/// Places a GUI object from its offset, in screen heights above where the scene put it: 0 is the
/// scene's place, 1.5 is off the top of the screen.
/// </summary>
public class GUIPositioner : MonoBehaviour {

	public float offset;
	// World units that one screen height spans for the GUI camera.
	public float screenHeight = 10f;
	private Vector3 startPosition;

	void Awake () {
		startPosition = transform.localPosition;
	}

	void LateUpdate () {
		transform.localPosition = startPosition + Vector3.up * offset * screenHeight;
	}
}
