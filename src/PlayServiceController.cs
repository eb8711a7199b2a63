using UnityEngine;
using UnityEngine.SocialPlatforms;
public class PlayServiceController:MonoBehaviour
{
	private string _lBLevel = "LEADERBOARD_LEVEL_ID";
	private string _LBScore = "LEADERBOARD_SCORE_ID";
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
		Social.ReportScore (score, _lBLevel, (bool success) => {
			
		});
	}

	public void PostScore (int score)
	{
		Social.ReportScore (score, _LBScore, (bool success) => {
		});
	}

	public void OpenLeaderBoard ()
	{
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
