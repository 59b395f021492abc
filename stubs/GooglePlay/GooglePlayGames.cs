// Stand-in for the Google Play games service that GP_Leaderboard wraps (a sign-in service): sign-in
// answers connected and the leaderboard shows nothing.
using System;
using UnityEngine;

public static class GooglePlayGames
{
	public static bool IsConnected { get; private set; }
	public static void Connect(bool silent, Action<bool> onResult) { IsConnected = true; onResult?.Invoke(true); }
	public static void ShowLeaderboard(string leaderboardId) { Debug.Log("Leaderboard shown: " + leaderboardId); }
}
