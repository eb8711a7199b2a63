/*
 * Checks the ranking and sign-in features against a local game server that the class fixture
 * starts once and shares across these tests. Players are posted through APIHelper, and the rank
 * table is read back through FacebookHelper and DialogRank. The country lookup is checked by
 * pointing it at an address whose reply has no code, and the Play Services tests check the sign-in
 * and score posts in the run's log.
 */
using UnityEngine;
using Xunit;

public class RankTests : IClassFixture<GameServerRun>
{
    private static UserInfoEntity.Param Player(string id, string name, int level)
    {
        // The same id serves as both the user id and the Facebook id.
        return new UserInfoEntity.Param { UserId = id, Id_Facebook = id, Name = name, Country = "kr", Level = level };
    }

    [Fact]
    public void PostedPlayersComeBackRankedByLevel()
    {
        var run = GameRun.AtMainMenu();
        GameController.APIHelper.UpdateInfo(Player("9001", "Second", 40));
        GameController.APIHelper.UpdateInfo(Player("9002", "First", 45));
        bool done = false;
        GameController.FacebookHelper.GetRankTable(() => done = true);
        // A short wait gives the rank-table callback time to run before done is checked.
        run.Do("wait 0.1");

        Assert.True(done);
        var table = GameController.FacebookHelper.GlobalRankInfo.Params.Take(2).ToList();
        // The higher level ranks first, whatever the order in which they were posted.
        Assert.Equal(new[] { "First", "Second" }, table.Select(p => p.Name));
        Assert.Equal(new[] { 1, 2 }, table.Select(p => p.Rank));
    }

    [Fact]
    public void SignInPostsMyInfoAndBothTablesShowMyRowWithImages()
    {
        var run = GameRun.AtMainMenu();
        run.Do("tap ButtonRank\nwait 0.5\ntap ButtonLoginFb\nwait 0.5");

        var dialog = GameController.DialogManager.DialogRank;
        string me = GameController.FacebookHelper.MyInfo.Id_Facebook;
        // The dialog shows names in upper case.
        var mine = dialog.ListPlayer.Single(row => row.TextName.text == GameController.FacebookHelper.MyInfo.Name.ToUpper());
        Assert.Contains(dialog.ListPlayerCurrent, row => row.TextName.text == mine.TextName.text);
        Assert.True(dialog.MyInfoItem.gameObject.activeSelf);
        // The server's blank image is 1 x 1.
        Assert.Equal(FacebookHelper.GetAvatarUrl(me), mine.ImageAvatar.overrideSprite.name);
        Assert.Equal(1, mine.ImageAvatar.overrideSprite.texture.width);
        Assert.Equal(1, mine.ImageFlag.sprite.texture.width);

        // Shown again, the rows load their images afresh and free the ones they had.
        var images = new[] { mine.ImageAvatar.overrideSprite, mine.ImageFlag.sprite };
        run.Do("tap DialogRank/ButtonClose\nwait 1\ntap ButtonRank\nwait 0.5");
        // A destroyed Unity object compares as false, so this checks that the earlier sprites were
        // freed.
        Assert.All(images, image => Assert.False(image));
        Assert.True(mine.ImageAvatar.overrideSprite && mine.ImageFlag.sprite);
    }

    [Fact]
    public void AnEmptyCountryIsFilledFromTheLookupAtStart()
    {
        GameRun.AtMainMenu();

        Assert.Equal(GameServerRun.Country, GameRun.Data.PlayerProfile.CurrentCountryCode);

        // A reply without a code (here the rank table's) leaves it empty, to be asked at the next start.
        string lookup = APIHelper.IpLookup;
        // Restored in the finally block because the field is static and later tests need the real
        // lookup.
        APIHelper.IpLookup = APIHelper.RankTableAPI;
        try
        {
            GameRun.AtMainMenu();
        }
        finally
        {
            APIHelper.IpLookup = lookup;
        }
        Assert.Equal(string.Empty, GameRun.Data.PlayerProfile.CurrentCountryCode);
    }

    [Fact]
    public void PlayServicesSignInOnStartAndPostScores()
    {
        var run = GameRun.AtMainMenu(data => data.IsLoginGG = true);
        GameController.PlayServiceController.PostLevel(7);
        GameController.PlayServiceController.PostScore(1234);
        GameController.PlayServiceController.OpenLeaderBoard();

        Assert.Contains("[social] signed in", run.Log);
        Assert.Contains("[social] leaderboards: LEADERBOARD_LEVEL_ID 7, LEADERBOARD_SCORE_ID 1234", run.Log);
    }
}
