using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in for the leaderboard: the player's own row, built from the signed-in user and
/// the save, and the global and home-country rank tables fetched through APIHelper.
/// </summary>
public class FacebookHelper : BaseController
{
    /// <summary>
    /// Format string that receives a Facebook user id.
    /// </summary>
    public static string AvatarAPI = APIHelper.GameServer + "/avatars/{0}.png";

    private const int RankTableLimit = 50;

    public UserInfoEntity.Param MyInfo = new UserInfoEntity.Param();
    public UserInfoEntity GlobalRankInfo = new UserInfoEntity();
    public UserInfoEntity CurrentRankInfo = new UserInfoEntity();

    private string _userName = string.Empty;

    void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete);
        }
    }

    /// <summary>
    /// A login kept from an earlier session only needs the player's name again.
    /// </summary>
    private void OnInitComplete()
    {
        if (FB.IsLoggedIn)
        {
            RequestName(null);
        }
    }

    public static string GetAvatarUrl(string id)
    {
        return string.Format(AvatarAPI, id);
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// callBack runs once the login succeeded and the player's name is known; a cancelled or
    /// failed login calls nothing.
    /// </summary>
    public void LoginWithCallBack(Action callBack)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, delegate (ILoginResult result)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn) return;
            RequestName(callBack);
        });
    }

    private void RequestName(Action callBack)
    {
        FB.API("/me?fields=name", HttpMethod.GET, delegate (IGraphResult result)
        {
            object name;
            if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary.TryGetValue("name", out name))
            {
                _userName = (string)name;
            }
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    /// <summary>
    /// Refreshes MyInfo from the signed-in user and the save: level is the last open stage
    /// (zero-based), stars every completed mission, endless points the best endless kill count.
    /// The rank is the player's place in the last global table.
    /// </summary>
    public UserInfoEntity.Param UpdateAndGetMyInfo()
    {
        DataGame data = Preference.Instance.DataGame;
        string id = FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty;
        MyInfo.UserId = id;
        MyInfo.Id_Facebook = id;
        MyInfo.Name = _userName;
        MyInfo.UrlAvatar = GetAvatarUrl(id);
        MyInfo.Country = GameController.APIHelper.GetUserCountry();
        MyInfo.Vip_Tier = data.PlayerProfile.VipRank;
        MyInfo.Level = DataManager.Instance.LastStage();
        MyInfo.Star = DataManager.Instance.CountStars;
        MyInfo.Endless_Point = data.BestKillEnemy;
        MyInfo.IsMe = true;
        MyInfo.Rank = GetMyRank(GlobalRankInfo);
        return MyInfo;
    }

    /// <summary>
    /// The player's rank in the table when listed there, otherwise one below every listed player
    /// with a higher level.
    /// </summary>
    private int GetMyRank(UserInfoEntity table)
    {
        int rank = 1;
        foreach (UserInfoEntity.Param param in table.Params)
        {
            if (param.Id_Facebook == MyInfo.Id_Facebook) return param.Rank;
            if (param.Level > MyInfo.Level) rank++;
        }
        return rank;
    }

    /// <summary>
    /// Fetches the global table into GlobalRankInfo, ranked by level, then calls callBack; a failed
    /// request keeps the last table.
    /// </summary>
    public void GetRankTable(Action callBack)
    {
        GameController.APIHelper.GetRankTable(RankTableLimit, string.Empty, delegate (UserInfoEntity table)
        {
            if (table != null)
            {
                table.Sort();
                GlobalRankInfo = table;
            }
            callBack();
        });
    }

    /// <summary>
    /// Fetches the table of the player's country into CurrentRankInfo, ranked by level, then
    /// calls callBack; a failed request keeps the last table.
    /// </summary>
    public void GetCurrentRankTable(Action callBack)
    {
        GameController.APIHelper.GetRankTable(RankTableLimit, GameController.APIHelper.GetUserCountry(), delegate (UserInfoEntity table)
        {
            if (table != null)
            {
                table.Sort();
                CurrentRankInfo = table;
            }
            callBack();
        });
    }
}
