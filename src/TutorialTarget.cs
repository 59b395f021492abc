using UnityEngine;

/// <summary>
/// A tutorial target cut or shot on foot. A hit shows for a second (the target turns red), then
/// the target is ready again; the tutorial keeps the counts.
/// </summary>
public class TutorialTarget : MonoBehaviour {

	public bool hit;
	public string hitType;
	private float hitTime;
	private bool showingHit;

	void Update () {
		if(hit)
		{
			hit = false;
			showingHit = true;
			hitTime = Time.time;
			Debug.Log("Target hit: " + hitType);
			SetColor(Color.red);
		}
		else if(showingHit && Time.time > hitTime + 1f)
		{
			showingHit = false;
			SetColor(Color.white);
		}
	}

	void SetColor(Color color) {
		if(GetComponent<SpriteRenderer>())
		{
			GetComponent<SpriteRenderer>().color = color;
		}
	}
}
