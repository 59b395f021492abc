/*
 * Collects its child arrows on start and scatters them high above the player. On K or an
 * ActivateArrows call, it releases every arrow by resetting its move flag, shot time and
 * placement.
 */
using UnityEngine;

public class SupportArrowsHolder : MonoBehaviour {

	public Transform 	playerTrans;
	public Transform[] arrows;
	private int i = 0;

	// Use this for initialization
	void Start () {
		arrows = new Transform[transform.childCount];
		foreach (Transform child in transform) {
			arrows[i] = child;
			i++;
		}
		for (int x = 0; x < arrows.Length; x++) {
			Vector3 playerPos = playerTrans.position;
			arrows[x].position= new Vector3(arrows[x].position.x + Random.Range(.1f, .2f), playerPos.y + Random.Range(5f, 10f), playerPos.z - Random.Range(0, 3));
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.K)) {
			ActivateArrows();
		}
	}

	public void ActivateArrows() {
		for (int x = 0; x < arrows.Length; x++) {
			arrows[x].gameObject.GetComponent<SupportArrowScript>().canMove = true;
			arrows[x].gameObject.GetComponent<SupportArrowScript>().shootTime = Time.time;
			// Clearing positionSet makes each arrow re-anchor to the player's current position, so
			// a volley can be fired again.
			arrows[x].gameObject.GetComponent<SupportArrowScript>().positionSet = false;		
		}
	}
}
