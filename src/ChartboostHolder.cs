using UnityEngine;

/// <summary>
/// Main menu Chartboost glue: caches an interstitial ad when the player comes back from a level.
/// </summary>
public class ChartboostHolder : MonoBehaviour {

	public string location = "Default";

	public void CacheAd () {
		Chartboost.CacheInterstitial(location);
	}
}
