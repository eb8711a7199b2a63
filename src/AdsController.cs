using System;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos through Unity Ads: the reward is given only for a video watched to the end.
/// </summary>
public class AdsController : BaseController
{
    private const string GameId = "1234567";
    private const string RewardedPlacement = "rewardedVideo";

    void Awake()
    {
        Advertisement.Initialize(GameId, false);
    }

    public bool IsReady()
    {
        return Advertisement.IsReady(RewardedPlacement);
    }

    /// <summary>
    /// Shows a rewarded video if one is ready; onRewarded runs only when it was watched to the
    /// end, so a skipped or failed video gives nothing.
    /// </summary>
    public void ShowReward(Action onRewarded)
    {
        if (!IsReady()) return;
        Advertisement.Show(RewardedPlacement, new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished && onRewarded != null)
                {
                    onRewarded();
                }
            }
        });
    }
}
