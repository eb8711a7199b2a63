/*
 * Signs the local user into the platform social service and reports scores to two leaderboards. A
 * successful sign-in sets IsLoginGG in the saved data, which makes Start sign in again
 * automatically on later launches.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class PlayServiceController:MonoBehaviour
{
	private string _levelLeaderboardId = "LEADERBOARD_LEVEL_ID";
	private string _scoreLeaderboardId = "LEADERBOARD_SCORE_ID";
	void Start ()
	{
		if (Preference.Instance.DataGame.IsLoginGG) {
			Signin ();
		}
	}
	void Update ()
	{
		
	}

	public void Signin ()
	{
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Preference.Instance.DataGame.IsLoginGG = true;
			}
		});
	}

	public void PostLevel (int score)
	{
		Social.ReportScore (score, _levelLeaderboardId, (bool success) => {
			
		});
	}

	public void PostScore (int score)
	{
		Social.ReportScore (score, _scoreLeaderboardId, (bool success) => {
		});
	}

	public void OpenLeaderBoard ()
	{
		// When the user is not signed in, the leaderboard opens only after authentication
		// succeeds; a failed sign-in shows nothing.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					Preference.Instance.DataGame.IsLoginGG = true;
					Social.ShowLeaderboardUI ();
				}
			});
		} else {
			Social.ShowLeaderboardUI ();
		}
	}
}
