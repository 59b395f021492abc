/*
 * Plays Unity Ads videos for the main menu. Awake starts the ad service in non-test mode, and only
 * where the platform supports ads. ShowRewardVideo credits the menu from the result callback, and
 * only when the video plays to the end and a menu is assigned. A skipped or failed video grants
 * nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHolder : MonoBehaviour
{
	public MainMenu m_MainMenu;
	private bool firstAdShown = false;
	// Use this for initialization
	void Awake ()
	{
		if (Advertisement.isSupported) {
			InitializeUnityAds(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void ShowRewardVideo(string reward)
	{
		var options = new ShowOptions {resultCallback = result => {
				switch(result)
				{
				case ShowResult.Finished:
					if(m_MainMenu)
					{
						Debug.Log("--------------------------PLAYER AWARDED-------------------");

						// Only these three strings pay out; any other string, null included,
						// matches no case and grants nothing.
						switch(reward)
						{
						case "jade":
							m_MainMenu.AddJade(1);
							break;
						case "gold":
							m_MainMenu.AddGold(100);
							break;
						case "energy":
							m_MainMenu.AddEnergy(1);
							break;
						}
					}
					break;
				case ShowResult.Skipped:
					// Do not reward the player
					break;
				case ShowResult.Failed:				
					// Do not reward the player				
					break;
				}
				} };
		
		const string zone = "rewardedVideoZone";
		Advertisement.Show(zone, options); 
	}

	public void ShowAdVideo()
	{
		const string zone = "defaultZone";
		// Only logs the result; this video never grants a reward.
		Advertisement.Show(zone, new ShowOptions {resultCallback = result => {Debug.Log(result.ToString());} });
	}
	
	public void InitializeUnityAds(bool testMode)
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", testMode);
	}
}
