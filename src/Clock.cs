/*
 * Polls a time server every half second, parses the reply as an integer timestamp, and turns the
 * time since the stored last refill into energy, saving the count and refill time to PlayerPrefs.
 * Refill progress is shown by lighting a share of twelve dial sprites, and isOnline records
 * whether the last reply came back without error. AddEnergy lets other code add energy directly.
 */
using UnityEngine;
using System.Collections;

public class Clock : MonoBehaviour {
	float lastCheck;
	public int timeStamp;

	public int lastEnergyFill;
	public int energyCount;
	public bool resetLastRefill;
	public int waitTime;
	public float timeLeft;
	public SpriteRenderer[] clockDials;

	public MainMenu m_MainMenu;

	public bool isOnline;

	public string timeServerURL = "http://timeserver.example/time.php";

	// Use this for initialization
	void Start () {
		lastEnergyFill = PlayerPrefs.GetInt("LastEnergyFill");
		energyCount = PlayerPrefs.GetInt("EnergyCount");
		CheckGlobalTime();
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time >= lastCheck + 0.5f)
		{
			CheckGlobalTime();
		}
	}

	void CheckGlobalTime()
	{
		WWW getRequest = new WWW (timeServerURL);
		StartCoroutine (WaitForRequest (getRequest));
		lastCheck = Time.time;
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		if (www.error == null) 
		{
			timeStamp = int.Parse(www.text);

			if(resetLastRefill)
			{
				lastEnergyFill = timeStamp;
				resetLastRefill = false;
			}

			if(timeStamp >= lastEnergyFill + 1)
			{
				if(lastEnergyFill > 0)
				{
					// Progress within the current wait period; for example, waitTime 300 and 750
					// elapsed give 150.
					timeLeft = (timeStamp - lastEnergyFill) % waitTime;
				}
			}
		
			if(timeStamp > 0 && timeStamp > lastEnergyFill + waitTime)
			{
				if(energyCount < 10)
				{
					if((timeStamp - lastEnergyFill) / waitTime >= 0.1f)
					{
						// Whole periods elapsed, clamped so the count stays at most ten: elapsed
						// 950 with waitTime 300 gives 3, but only 2 are added when energyCount is
						// 8.
						int energyAdd = (timeStamp - lastEnergyFill) / waitTime;
						energyAdd = Mathf.Clamp(energyAdd, 0 , 10 - energyCount);
						Debug.Log(energyAdd);

						energyCount += energyAdd;

						if(energyCount > 0)
						{
							m_MainMenu.SetPlayTexts = true;
						}

						timeLeft = 0;
						PlayerPrefs.SetInt("EnergyCount", energyCount);
						lastEnergyFill = timeStamp;
						PlayerPrefs.SetInt("LastEnergyFill", lastEnergyFill);
					}
				}
			}
			if(energyCount < 10)
			{
				for(int i = 1; i < 12;i++)
				{
					clockDials[i].enabled = false;
				}
				// timeLeft 150 of waitTime 300 gives 6, lighting dials 0 to 5; clockDials needs at
				// least twelve entries.
				for(int i = 0; i < timeLeft / waitTime * 12;i++)
				{
					clockDials[i].enabled = true;
				}
			}else{
				for(int i = 0; i < 12;i++)
				{
					clockDials[i].enabled = true;
				}
			}
			isOnline = true;
		} else {
			timeStamp = 0;
			for(int i = 1; i < 12;i++)
			{
				clockDials[i].enabled = false;
			}
			isOnline = false;
		}
	}

	/// <summary>
	/// Adds the amount unclamped and restarts the refill timer from the last fetched timestamp.
	/// </summary>
	public void AddEnergy(int energyAmount)
	{
			energyCount += energyAmount;
		if(energyCount > 0)
		{
			m_MainMenu.SetPlayTexts = true;
		}
			timeLeft = 0;
			PlayerPrefs.SetInt("EnergyCount", energyCount);
			lastEnergyFill = timeStamp;
			PlayerPrefs.SetInt("LastEnergyFill", lastEnergyFill);
	}
}
