using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHolderGame : MonoBehaviour
{
	public GameGUI m_GameGUI;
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

	/// <summary>
	/// Only "jade" and "gold" are handled here, so "energy" or any other string grants nothing
	/// during play.
	/// </summary>
	public void ShowRewardVideo(string reward)
	{
		var options = new ShowOptions {resultCallback = result => {
				switch(result)
				{
				case ShowResult.Finished:
					if(m_GameGUI)
					{
						Debug.Log("--------------------------PLAYER AWARDED-------------------");
						switch(reward)
						{
						case "jade":
							m_GameGUI.AddRewardJade(1);
							break;
						case "gold":
							m_GameGUI.AddRewardGold(100);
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

	/// <summary>
	/// On a finished video the same goldAmount is credited and then passed to the after-restore
	/// screen. A skipped or failed video grants nothing and returns to the Game Over screen.
	/// </summary>
	public void ShowRestoreVideo(int goldAmount)
	{
		var options = new ShowOptions {resultCallback = result => {
				switch(result)
				{
				case ShowResult.Finished:
					if(m_GameGUI)
					{
						Debug.Log("--------------------------PLAYER AWARDED-------------------");
							m_GameGUI.AddRewardGold(goldAmount);
							m_GameGUI.SetAfterRestoreScreen(goldAmount);
					}
					break;
				case ShowResult.Skipped:
					// Do not reward the player
					m_GameGUI.SetAfterRestoreFailed();
					break;
				case ShowResult.Failed:				
					// Do not reward the player				
					m_GameGUI.SetAfterRestoreFailed();
					break;
				}
			} };
		
		const string zone = "rewardedVideoZone";
		Advertisement.Show(zone, options); 
	}

	/// <summary>
	/// The result is only logged, so no outcome of this video grants anything.
	/// </summary>
	public void ShowAdVideo()
	{
		const string zone = "defaultZone";
		Advertisement.Show(zone, new ShowOptions {resultCallback = result => {Debug.Log(result.ToString());} });
	}
	
	public void InitializeUnityAds(bool testMode)
	{
		// This scene initializes with its own game ID string, separate from the menu holder's.
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID_GAME", testMode);
	}
}
