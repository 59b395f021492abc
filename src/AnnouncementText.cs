/*
 * Fades the wave label on the attached TextMesh in and out in dark red: alpha climbs to full,
 * holds for one second, then drops to zero. StartFade restarts the cycle, both at Start and
 * whenever T is pressed.
 */
using UnityEngine;

public class AnnouncementText : MonoBehaviour {
	[HideInInspector]
	public bool fadeStart;
	float fadeTime;
	bool endFade;
	[HideInInspector]
	public string waveText;
	// Use this for initialization
	void Start () {
		waveText = "Wave 1";
		StartFade();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.T))
		{
			StartFade();
		}

		if(fadeStart)
		{
			if(GetComponent<TextMesh>().color.a < 1)
			{
				// At 0.5 alpha per second, a fade-in from zero takes about two seconds.
				float newAlpha = Mathf.MoveTowards(GetComponent<TextMesh>().color.a, 1f, Time.deltaTime * 0.5f);
				GetComponent<TextMesh>().color = new Color(0.5f,0f,0f,newAlpha);
			}else{
				fadeStart = false;
				fadeTime = Time.time;
				endFade = true;
			}
		}

		if(endFade)
		{
			if(Time.time > fadeTime + 1f)
			{
				float newAlpha = Mathf.MoveTowards(GetComponent<TextMesh>().color.a, 0f, Time.deltaTime);
				GetComponent<TextMesh>().color = new Color(0.5f,0f,0f,newAlpha);
			}
		}

		// Clearing endFade here stops the fade-out branch until StartFade runs again.
		if(GetComponent<TextMesh>().color.a <= 0f)
		{
			endFade = false;
		}
	}

	public void StartFade()
	{
		GetComponent<TextMesh>().color = new Color(0.5f,0f,0f,0f);
		GetComponent<TextMesh>().text = waveText;
		fadeStart = true;
		endFade = false;
	}
}
