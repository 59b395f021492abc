using UnityEngine;

/// <summary>
/// Google Play games sign-in and the leaderboard. TryLogin(true) also opens the leaderboard once
/// signed in.
/// </summary>
public class GP_Leaderboard : MonoBehaviour {

	public string leaderboardId = "YOUR_LEADERBOARD_ID";
	public bool isConnected;

	public void TryLogin (bool showLeaderboard) {
		if(isConnected)
		{
			if(showLeaderboard)
			{
				GooglePlayGames.ShowLeaderboard(leaderboardId);
			}
			return;
		}
		GooglePlayGames.Connect(!showLeaderboard, result => {
			isConnected = result;
			if(result && showLeaderboard)
			{
				GooglePlayGames.ShowLeaderboard(leaderboardId);
			}
		});
	}

	public void ShowLeaderboard () {
		TryLogin(true);
	}
}
