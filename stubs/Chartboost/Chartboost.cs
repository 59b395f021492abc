// Stand-in for the Chartboost interstitial ad service that ChartboostHolder wraps: caching succeeds and
// showing draws nothing.
using System.Collections.Generic;
using UnityEngine;

public static class Chartboost
{
	static readonly HashSet<string> cached = new HashSet<string>();
	public static void CacheInterstitial(string location) { cached.Add(location); }
	public static bool HasInterstitial(string location) { return cached.Contains(location); }
	public static void ShowInterstitial(string location) { cached.Remove(location); Debug.Log("Interstitial shown: " + location); }
}
