using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The endless mode from the stage map: its pre-match, the run, and its end.
/// </summary>
public class EndlessTests
{
    private static Profile Profile => GameRun.Data.PlayerProfile;

    private static MainFighter Fighter => Player.Instance.MainFighter;

    private static PlayController Play => BaseController.PlayController;

    private static MatchData Match => DataManager.Instance.MatchData;

    /// <summary>The first ten stages open, no hint left to stop the play; on the main menu.</summary>
    private static GameRun Menu(Action<DataGame> setUp = null)
    {
        return GameRun.AtMainMenu(data =>
        {
            for (int i = 0; i < 10; i++)
            {
                data.ListStages[i].IsOpen = true;
            }
            GameRun.NoHints(data);
            data.TutorialInfo.FirstUpgrade = false;
            setUp?.Invoke(data);
        });
    }

    [Fact]
    public void ThePreMatchShowsTheMissionItsProgressAndTheBestPaysTheRewardOnceAndPlaysForEnergy()
    {
        var run = Menu(data =>
        {
            (data.EnermyKillInLevel, data.BestKillEnemy, data.PlayerProfile.Coin) = (30, 42, 1000);
            data.PlayerProfile.NumBoosters[0] = 1;
        });
        run.Do("tap ButtonPlay\nwait 1\ntap Endless/ButtonEndless\nwait 1");
        var screen = run.Screen();
        Assert.Contains("StartGameEndless/TextLevel: MISSION 1", screen);
        Assert.Contains("StartGameEndless/TextMissionDes: KILL 50 ENEMIES", screen);
        Assert.Contains("StartGameEndless/TextProgress: 30/50", screen);
        Assert.Contains("StartGameEndless/TextBest: THE BEST: 42", screen);
        Assert.Contains("StartGameEndless/TextReward: 200", screen);
        Assert.DoesNotContain("ButtonClaim)", screen);

        // Kills of past runs reach the mission: its reward is paid once and the next one comes.
        GameRun.Data.EnermyKillInLevel = 55;
        run.Do("tap StartGameEndless/ButtonBack\nwait 1\ntap Endless/ButtonEndless\nwait 1\ntap StartGameEndless/ButtonClaim\nwait 1");
        screen = run.Screen();
        Assert.Equal((1200, 1, 0), (Profile.Coin, GameRun.Data.MissionLevel, GameRun.Data.EnermyKillInLevel));
        Assert.Contains("StartGameEndless/TextLevel: MISSION 2", screen);
        Assert.Contains("StartGameEndless/TextMissionDes: KILL 100 ENEMIES", screen);
        Assert.Contains("StartGameEndless/TextProgress: 0/100", screen);
        Assert.Contains("StartGameEndless/TextReward: 400", screen);
        Assert.DoesNotContain("ButtonClaim)", screen);

        // A booster in stock is chosen; one out of stock is offered for sale.
        run.Do("tap StartGameEndless/ButtonBoosters0/Button\nwait 0.5");
        Assert.Contains("StartGameEndless/TextBooster: " + TextData.BOOSTER_DES[0], run.Screen());
        run.Do("tap StartGameEndless/ButtonBoosters1/Button\nwait 1");
        Assert.Contains("[DialogBuyBooster]", run.Screen());
        run.Do("tap DialogBuyBooster/ButtonCancel\nwait 1");

        // Play needs energy, spends it and the booster, and opens the endless stage with its kill
        // counter.
        Profile.Energy = 0;
        run.Do("tap StartGameEndless/ButtonPlay\nwait 1");
        Assert.Contains("[DialogBuyEnergy]", run.Screen());
        Profile.Energy = 20;
        run.Do("tap DialogBuyEnergy/ButtonClose\nwait 1\ntap StartGameEndless/ButtonPlay\nwait 2");
        Assert.Equal((19, 0), (Profile.Energy, Profile.NumBoosters[0]));
        Assert.True(Match.IsEndless);
        Assert.NotNull(Object.FindObjectOfType<EndlessController>());
        Assert.True(Player.Instance.MagnetPower.gameObject.activeSelf);
        Assert.Contains("UIPlay/EnemyKill/TextEnermyKill: 0", run.Screen());

        // A run left from the pause menu counts its kills to the mission once.
        run.WaitFor(() => Match.EnemyDestroy >= 2, 30);
        run.Do("tap UIPlay/ButtonPause\nwait 1\ntap ButtonHome\nwait 2");
        int kills = Match.EnemyDestroy;
        run.Do("tap ButtonPlay\nwait 1\ntap Endless/ButtonEndless\nwait 1\ntap StartGameEndless/ButtonBack\nwait 1\ntap Endless/ButtonEndless\nwait 1");
        Assert.Contains("StartGameEndless/TextProgress: " + kills + "/100", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void TheRunBringsEveryKindOnItsLinesRaisesTheLevelEveryTenSmallWavesAndStrikesWithRockets()
    {
        var run = Menu(data => GameRun.PartsAt(data, 10, 2));
        string log = run.Do("tap ButtonPlay\nwait 1\ntap Endless/ButtonEndless\nwait 1\ntap StartGameEndless/ButtonPlay\nwait 1");
        var kinds = new HashSet<CharacterType>();
        var levels = new HashSet<int>();
        var backgrounds = new HashSet<string>();
        bool warned = false;
        for (int i = 0; i < 140 && levels.Count < 2; i++)
        {
            Fighter.IsImmortal = true;
            log += run.Do("wait 0.5");
            foreach (var enemy in Play.ListEnemy.Where(enemy => enemy && enemy.GetComponent<FollowThePath>()))
            {
                var type = enemy.CharacterInfo.CharacterType;
                var path = enemy.GetComponent<FollowThePath>();
                kinds.Add(type);
                levels.Add(enemy.CharacterLevel);
                // Medium ships circle, planes dive turned along their way, towers go down with the
                // ground.
                if (type != CharacterType.ENEMY_SMALL)
                {
                    Assert.Equal((type == CharacterType.ENEMY_MEDIUM, type == CharacterType.ENEMY_PLANE_MEDIUM), (path.Loop, path.RotationByPath));
                }
            }
            backgrounds.UnionWith(Object.FindObjectsOfType<ParallaxBackground>().Select(background => background.name));
            warned |= Play.Warnings.Any(warning => warning.activeSelf);
            Assert.Contains("UIPlay/EnemyKill/TextEnermyKill: " + Match.EnemyDestroy, run.Screen());
        }
        Assert.Contains(CharacterType.ENEMY_SMALL, kinds);
        Assert.True(kinds.Count >= 3, string.Join(", ", kinds));
        // The enemies start at the best ship's level, and come five levels up with a new background.
        Assert.Equal(new[] { 10, 15 }, levels.OrderBy(level => level));
        Assert.Equal(2, backgrounds.Count);
        Assert.True(warned);
        Assert.Contains("[audio] play once rocket", log);
        Assert.True(Match.EnemyDestroy > 10);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ADeathOffersTheSecondChanceThenTheGameOverPaysTheCoinsAndTheMenuCountsTheKills()
    {
        var run = Menu(data => (data.PlayerProfile.Coin, data.PlayerProfile.NumBoosters[2]) = (500, 1));
        run.Do("tap ButtonPlay\nwait 1\ntap Endless/ButtonEndless\nwait 1\ntap StartGameEndless/ButtonBoosters2/Button\ntap StartGameEndless/ButtonPlay\nwait 1");
        run.WaitFor(() => Match.EnemyDestroy >= 3, 30);

        // The first death offers the second chance; the ad brings the ship back with a shield.
        Fighter.OnHit(Fighter.CurrentHearth);
        run.Do("wait 2");
        Assert.Contains("[DialogSecondChance]", run.Screen());
        run.Do("tap ButtonYes\nwait 4");
        Assert.Equal(PlayController.Game_Status.PLAYING, Play.GameStatus);
        Assert.True(Fighter.CurrentHearth == Fighter.MaxHearth && !Fighter.IsDead);

        // The next ends the run: the game over shows the kills, the time and the coins, doubled
        // (shots and coins in flight when the ship blew up still land).
        Fighter.IsImmortal = false;
        float coins = Match.CoinColect;
        Fighter.OnHit(Fighter.CurrentHearth);
        run.Do("wait 5");
        var screen = run.Screen();
        int kills = Match.EnemyDestroy;
        Assert.Contains("[DialogGameOver]", screen);
        Assert.Contains("TextDestroy: " + kills, screen);
        Assert.True(Match.CoinColect >= 2 * coins && Match.CoinColect % 2 == 0, Match.CoinColect + " for " + coins);
        Assert.Contains("TextCoin: " + Match.CoinColect, screen);
        Assert.Contains("TextTime: " + FormatUtil.FormatTime((int)Match.TimePlay), screen);
        Assert.Contains("TextX2: x2", screen);
        Assert.Equal(500 + (int)Match.CoinColect, Profile.Coin);

        // Next leads to the endless pre-match, which counts the run's kills to the mission and best.
        run.Do("tap ButtonNext\nwait 2");
        screen = run.Screen();
        Assert.StartsWith("[MainStage]", screen);
        Assert.Contains("StartGameEndless/TextProgress: " + kills + "/50", screen);
        Assert.Contains("StartGameEndless/TextBest: THE BEST: " + kills, screen);
        Assert.Equal(kills, DataManager.Instance.GetAchieveInfo(AchieveType.KILL_ENEMY).CurrentValue);
        Assert.Equal(0, Profile.NumBoosters[2]);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
