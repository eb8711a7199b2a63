using UnityEngine;
using Xunit;

public class PlayTests
{
    private static Profile Player => GameRun.Data.PlayerProfile;

    private static MainFighter Fighter => global::Player.Instance.MainFighter;

    private static PlayController Play => BaseController.PlayController;

    private static MainController Main => GameController.ScreenManager.MainController;

    /// <summary>Parts at high levels and ranks: the stage ends before the ship does.</summary>
    private static void Strong(DataGame data)
    {
        GameRun.PartsAt(data, 40, 2);
        GameRun.NoHints(data);
    }

    private static int Quest(QuestType type) => DataManager.Instance.GetQuestInfo(type).CurrentValue;

    /// <summary>Leaves the ship one hit point and flies it into the nearest enemy or enemy shot on
    /// screen, the finger one unit below the ship (control mode 0), until it blows up.</summary>
    private static void Crash(GameRun run)
    {
        GameRun.Data.ModeControl = 0;
        Fighter.AddHp(1 - Fighter.CurrentHearth);
        run.Do("release\ntouch 360 300");
        for (float t = 0; t < 20 && !Fighter.IsDead; t += 0.25f)
        {
            var enemy = Play.ListEnemy.Where(e => e && e.IsInsideCamera()).Select(e => e.transform)
                .Concat(UnityEngine.Object.FindObjectsOfType<Bullet>().Where(b => b.WeaponParrent && b.WeaponParrent.PartInfo.EnemyTarget == IngameType.MAIN_FIGHTER).Select(b => b.transform))
                .OrderBy(e => Vector3.Distance(e.position, Fighter.transform.position)).FirstOrDefault();
            if (enemy)
            {
                var at = enemy.position;
                run.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0:F0} {1:F0}", at.x * 100 + 360, at.y * 100 + 540));
            }
            run.Do("wait 0.25");
        }
        Assert.True(Fighter.IsDead, "alive");
        // A coin already flying in when the ship blew up still lands.
        run.Do("wait 0.3");
    }

    /// <summary>The result screen of a match whose numbers are given, on the main menu.</summary>
    private static void Result(GameState screen, int stage, int destroyed = 10, bool undamaged = false)
    {
        GameRun.Data.CurrentStage = stage;
        var match = DataManager.Instance.MatchData;
        match.Reset();
        (match.Stage, match.TotalEnemy, match.EnemyDestroy, match.IsUndamaged, match.IsWin) = (stage, 10, destroyed, undamaged, screen is GameVictory);
        screen.Open();
    }

    private static bool Shown(string dialog) => GameController.DialogManager.ListDialogs.Any(d => d.name.StartsWith(dialog) && d.gameObject.activeSelf);

    [Fact]
    public void StageMapSaysWhyAStageIsLockedAndOpensStagesBoxesAndEndlessInTurn()
    {
        var run = GameRun.AtMainMenu();
        run.Do("tap ButtonPlay\nwait 1");
        foreach (var (tap, toast) in new[]
        {
            ("Stage3/Button", TextData.UNLOCK_ORDER),
            ("Stage11/Button", string.Format(TextData.STAR_REQUIRE, 30)),
            ("ButtonEndless", string.Format(TextData.STAGE_REQUIRE, 10)),
            ("BoxsReward0", string.Format(TextData.REWARD_REQUIRE, 10)),
        })
        {
            // A toast's blur takes the taps (see the report), so each is let go first.
            run.Do("tap " + tap + "\nwait 0.2");
            Assert.Contains("Text: " + toast, run.Screen());
            run.Do("wait 3");
        }

        // Ten stages with their three normal stars: the eleventh opens, so does the first box
        // (a super box), and endless.
        run = GameRun.AtMainMenu(data =>
        {
            for (int i = 0; i < 10; i++)
            {
                data.ListStages[i].IsOpen = true;
                data.ListStages[i].MissionsStatus.Take(3).ToList().ForEach(mission => mission.IsComplete = true);
            }
        });
        run.Do("tap DialogStarterPackage/ButtonClose\nwait 1\ntap ButtonPlay\nwait 1\ntap BoxsReward0\nwait 1");
        Assert.Equal(1, Player.NumSuperBox);
        Assert.Contains("[DialogOpenBox]", run.Screen());
        run.Do("tap DialogOpenBox/ButtonClose\nwait 1\ntap ButtonPlay\nwait 1");
        Assert.DoesNotContain("BoxsReward0", run.Screen());
        Assert.Contains("SelectStage/TextStar: 30", run.Screen());
        run.Do("tap Stage11/Button\nwait 1");
        Assert.Contains("StartGame/TextLevel: LEVEL 11", run.Screen());
        run.Do("tap StartGame/ButtonBack\nwait 1\ntap ButtonEndless\nwait 1");
        Assert.True(Main.StartGameEndless.gameObject.activeSelf);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void PreMatchModesNeedAStarInTheModeBeforeBoostersAreBoughtAndPlaySpendsEnergyAndBoosters()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.Coin = 5000;
            data.PlayerProfile.NumBoosters[2] = 1;
            data.ListStages[0].MissionsStatus[1].IsComplete = true;
        });
        run.Do("tap ButtonPlay\nwait 1\ntap Stage1/Button\nwait 1\ntap StartGame/ButtonHell\nwait 1");
        Assert.Contains("[DialogNoti]", run.Screen());
        Assert.Equal(0, DataManager.Instance.CurrentModeGame);

        // A normal star opens hard, whose missions pay 1000 + 100 + 500.
        run.Do("tap DialogNoti/ButtonClose\nwait 1\ntap StartGame/ButtonHard\nwait 1");
        Assert.Equal(1, DataManager.Instance.CurrentModeGame);
        Assert.Contains("StartGame/MissionItems0/TextCoin: 1600", run.Screen());

        // None left of booster 0: three are bought for 4000 and chosen; booster 2 is toggled on,
        // off and on.
        run.Do("tap ButtonBoosters0/Button\nwait 1\ntap DialogBuyBooster/ButtonOk\nwait 1");
        run.Do("tap ButtonBoosters2/Button\ntap ButtonBoosters2/Button\ntap ButtonBoosters2/Button\nwait 0.5");
        Assert.Equal((1000, 3), (Player.Coin, Player.NumBoosters[0]));
        Assert.Equal(new[] { true, false, true, false, false, false }, DataManager.Instance.ListBoosters);

        run.Do("tap StartGame/ButtonPlay\nwait 1");
        Assert.StartsWith("[PlayStage]", run.Screen());
        Assert.Equal((19, 2, 0), (Player.Energy, Player.NumBoosters[0], Player.NumBoosters[2]));
        Assert.Equal(1, DataManager.Instance.MatchData.ModeGame);

        // With no energy, Play offers to buy some.
        run.Do("tap ButtonPause\nwait 1\ntap ButtonHome\nwait 2");
        Player.Energy = 0;
        run.StartStage(1);
        Assert.Contains("[DialogBuyEnergy]", run.Screen());
        Assert.StartsWith("[MainStage]", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void TheShipFollowsThePointerInBothModesFiresAtItsRatesAndThePauseDialogRules()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.ModeControl = 0;
            data.PlayerProfile.NumBoosters[0] = data.PlayerProfile.NumBoosters[1] = 1;
            GameRun.NoHints(data);
        });
        run.StartStage(1, "tap ButtonBoosters0/Button\ntap ButtonBoosters1/Button");
        var shots = new int[2];
        Fighter.MainParts[0].CharacterShooting.ShootCallBack += () => shots[0]++;
        global::Player.Instance.TinyL.CharacterShooting.ShootCallBack += () => shots[1]++;

        // Mode 0 puts the ship one unit above the finger (100 pixels a unit, (0, 0) at the
        // centre).
        run.Do("touch 360 400\nwait 0.5");
        Assert.Contains("fighter at (0.0, -1.4)", run.Screen());
        run.Do("drag 600 300\nwait 1.5");
        Assert.Contains("fighter at (2.4, -2.4)", run.Screen());
        Assert.InRange(shots[0], 2 / Fighter.MainParts[0].GetFireRate() - 1, 2 / Fighter.MainParts[0].GetFireRate() + 1);
        Assert.InRange(shots[1], 2 / global::Player.Instance.TinyL.GetFireRate() - 1, 2 / global::Player.Instance.TinyL.GetFireRate() + 1);

        // Letting go slows time; pressing again restores it.
        run.Do("release");
        Assert.Equal(0.1f, Time.timeScale);
        run.Do("touch 360 400\nwait 6");
        Assert.Equal(1f, Time.timeScale);

        // Pause stops time. The magnet booster has pulled in the three power-ups of booster 1 and
        // the coins of the enemies shot down: the pips and the HP bar show the ship's state.
        run.Do("release\ntap ButtonPause\nwait 1\ntap ButtonModeControl2");
        Assert.Equal((0f, PlayController.Game_Status.PAUSE), (Time.timeScale, Play.GameStatus));
        Assert.True(DataManager.Instance.MatchData.EnemyDestroy > 0 && DataManager.Instance.MatchData.CoinColect > 0);
        Assert.True(DataManager.Instance.MatchData.PowerUpColect >= 3);
        var bar = Play.UIPlay.UIHPBar;
        Assert.Equal(Fighter.GetCurrentBooster(), bar.ImagePower.Count(pip => pip.gameObject.activeSelf));
        Assert.Equal(Fighter.GetCurrentHpPercentage() / 100, bar.ImageHp.fillAmount, 3);

        // Mode 1 keeps the finger's offset from the ship.
        run.Do("tap ButtonResume\nwait 1");
        Assert.Equal((0.1f, PlayController.Game_Status.PLAYING), (Time.timeScale, Play.GameStatus));
        var from = Fighter.transform.position;
        run.Do("touch 300 300\ndrag 400 500\nwait 0.5");
        Assert.True(Vector3.Distance(from + new Vector3(1, 2, 0), Fighter.transform.position) < 0.01f);

        run.Do("tap ButtonPause\nwait 1\ntap ButtonHome\nwait 2");
        Assert.StartsWith("[MainStage]", run.Screen());
        Assert.Equal(1, GameRun.Data.ModeControl);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void AStagePlayedToItsWinPaysSavesItsStarsAndOpensTheNextStage()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            Strong(data);
            GameRun.TodaysQuests(data, (QuestType.WIN_GAME, 0), (QuestType.PLAY_NORMAL, 0), (QuestType.KILL_ENEMY, 0));
        });
        run.StartStage(1);
        // The finger stays down, so no slow motion.
        run.Do("touch 360 150");
        run.WaitFor(() => Shown("DialogVictory"), 40);
        // Coins on their way to the magnet still count, though after the bonuses.
        run.Do("wait 2");
        int coins = Player.Coin;
        float collected = DataManager.Instance.MatchData.CoinColect;

        run.Do("release\nwait 1\ntap DialogVictory/ButtonNext\nwait 2");
        Assert.True(Main.GameVictory.gameObject.activeSelf);
        var missions = GameRun.Data.ListStages[0].MissionsStatus;
        Assert.True(missions[0].IsComplete);
        int stars = missions.Count(mission => mission.IsComplete);
        Assert.Equal(stars, GameRun.Data.StarColect);
        Assert.Equal(coins + (int)(collected + 1000 * stars), Player.Coin);
        Assert.Equal((1, 1), (Quest(QuestType.WIN_GAME), Quest(QuestType.PLAY_NORMAL)));
        Assert.Equal(1, DataManager.Instance.GetAchieveInfo(AchieveType.PLAY).CurrentValue);

        run.Do("tap GameVictory/ButtonUpgrade\nwait 1\ntap ButtonContinue\nwait 1");
        Assert.True(GameRun.Data.ListStages[1].IsOpen);
        Assert.Contains("StartGame/TextLevel: LEVEL 2", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ADeathWithNoReviveGivesTheDefeatItsCoinsAndTheFirstUpgradeTutorial()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            for (int i = 0; i < 3; i++)
            {
                data.ListStages[i].IsOpen = true;
            }
            data.PlayerProfile.NumBoosters[2] = 1;
            data.PlayerProfile.CardsInfo[(int)CardType.GOLD_POWER].IsUnlock[0] = true;
            GameRun.NoHints(data);
            GameRun.TodaysQuests(data, (QuestType.WIN_GAME, 0), (QuestType.PLAY_NORMAL, 0), (QuestType.KILL_ENEMY, 0));
        });
        int coins = Player.Coin;
        run.StartStage(3, "tap ButtonBoosters2/Button");
        Crash(run);
        Assert.False(Shown("DialogSecondChance"));

        // 100 coins on stage 3 gain 2 x 5 %, then the gold card's 10 %, then double: 242.
        DataManager.Instance.MatchData.CoinColect = 100;
        run.WaitFor(() => Main && Main.GameDefeat.gameObject.activeSelf, 5);
        Assert.Equal(coins + 242, Player.Coin);
        Assert.Equal((0, 1), (Quest(QuestType.WIN_GAME), Quest(QuestType.PLAY_NORMAL)));
        Assert.False(GameRun.Data.ListStages[2].MissionsStatus[0].IsComplete);

        // The coins buy the first upgrade: the tutorial points at the upgrade, then at its coin
        // button.
        run.Do("wait 1");
        Assert.Contains("[TutorialController]", run.Screen());
        run.Do("tap TutorialController/ButtonUpgrade\nwait 2");
        Assert.Contains("(ButtonUpgradeCoin)", run.Screen().Split("[TutorialController]")[1]);
        run.Do("tap TutorialController/ButtonUpgradeCoin\nwait 1");
        Assert.False(GameRun.Data.TutorialInfo.FirstUpgrade);
        Assert.Equal(1, Player.ShipParts[0].Level);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void EachMissionStarsAndPaysOnceAndTheNextStageOpensWhenTheStarsAllowIt()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            for (int i = 0; i < 10; i++)
            {
                data.ListStages[i].IsOpen = true;
                data.ListStages[i].MissionsStatus.Take(3).ToList().ForEach(mission => mission.IsComplete = i < 9);
            }
        });
        run.Do("tap DialogStarterPackage/ButtonClose\nwait 1");
        // Stage 10 won with enemies missed and damage taken: the win's star only, 27 + 1 of the 30
        // that stage 11 needs.
        Result(Main.GameVictory, 9, destroyed: 9);
        Assert.Equal((500 + 1900, 1), (Player.Coin, GameRun.Data.StarColect));
        run.Do("wait 1\ntap GameVictory/ButtonUpgrade\nwait 0.2");
        Assert.Contains("Text: " + string.Format(TextData.STAR_REQUIRE, 30), run.Screen());
        Assert.Equal(9, GameRun.Data.CurrentStage);

        // Won again with every enemy and no damage: two more stars, the win's not paid twice.
        Result(Main.GameVictory, 9, undamaged: true);
        Assert.Equal((500 + 3 * 1900, 3), (Player.Coin, GameRun.Data.StarColect));
        Assert.All(GameRun.Data.ListStages[9].MissionsStatus.Take(3), mission => Assert.True(mission.IsComplete));
        run.Do("wait 3\ntap GameVictory/ButtonUpgrade\nwait 1\ntap ButtonContinue\nwait 1");
        Assert.True(GameRun.Data.ListStages[10].IsOpen);
        Assert.Contains("StartGame/TextLevel: LEVEL 11", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void RateUsIsAskedAfterStages20To50UntilThePlayerRates()
    {
        var run = GameRun.AtMainMenu();
        foreach (int stage in new[] { 18, 19, 29, 39, 49 })
        {
            Result(Main.GameVictory, stage);
            run.Do("wait 1");
            Assert.Equal(stage != 18, Shown("DialogRateUs"));
            if (stage != 18)
            {
                run.Do("tap DialogRateUs/ButtonNo\nwait 1");
            }
        }
        Result(Main.GameVictory, 19);
        string log = run.Do("wait 1\ntap DialogRateUs/ButtonYes\nwait 1");
        Assert.Contains(BaseController.GameController.LinkGame(), log);
        Result(Main.GameVictory, 29);
        run.Do("wait 1");
        Assert.False(Shown("DialogRateUs"));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ADeathOffersASecondChanceByAdOrTenGemsAsOftenAsTheVipRankAllows()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.TutorialInfo.FirstUpgrade = false;
            data.PlayerProfile.VipRank = 2;
            data.PlayerProfile.Gem = 15;
            GameRun.NoHints(data);
        });
        run.StartStage(1);
        Crash(run);
        run.WaitFor(() => Shown("DialogSecondChance"), 3);
        Assert.Equal(0f, Time.timeScale);
        run.Do("wait 0.5");

        // The ad revives: full HP, three boosters, a shield, and play again after 3, 2, 1.
        string log = run.Do("tap DialogSecondChance/ButtonYes\nwait 0.5");
        Assert.Contains("UIPlay/CountDown/TextCountDown: 3", run.Screen());
        Assert.Contains("use_second_chance", log);
        Assert.Equal((100f, 3, true), (Fighter.GetCurrentHpPercentage(), Fighter.GetCurrentBooster(), Fighter.IsImmortal));
        run.Do("wait 3");
        Assert.Equal(PlayController.Game_Status.PLAYING, Play.GameStatus);

        Crash(run);
        run.WaitFor(() => Shown("DialogSecondChance"), 3);
        run.Do("wait 0.5\ntap DialogSecondChance/ButtonGem\nwait 3.5");
        Assert.Equal(5, Player.Gem);
        Assert.False(Fighter.IsDead);

        // Two chances at VIP 2: the third death is the defeat.
        Crash(run);
        run.WaitFor(() => Main && Main.GameDefeat.gameObject.activeSelf, 5);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void FiveLossesInARowFromStage25OfferAnInstantEvolutionOnce()
    {
        var run = GameRun.AtMainMenu(data => data.TutorialInfo.FirstUpgrade = false);
        int losses = 0;
        void Lose(int stage, bool offer)
        {
            Result(Main.GameDefeat, stage);
            run.Do("wait 1");
            Assert.True(offer == Shown("DialogInstantEvolution"), "loss " + ++losses);
            if (offer)
            {
                run.Do("tap DialogInstantEvolution/ButtonBack\nwait 1");
            }
        }
        for (int i = 0; i < 5; i++)
        {
            Lose(23, false);
        }
        // A win ends the streak.
        Result(Main.GameVictory, 24);
        for (int i = 0; i < 4; i++)
        {
            Lose(24, false);
        }
        Lose(24, true);
        Lose(24, false);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void TheFirstLaunchPlaysTheTutorialWithItsGuideLinesThenTheMenuAndNeverAgain()
    {
        var run = GameRun.Fresh();
        run.Do("wait 4");
        Assert.StartsWith("[PlayStage]", run.Screen());
        Assert.DoesNotContain("ButtonPause", run.Screen());
        Assert.Contains("TextTalk: Welcome on board", run.Screen());
        var said = GameController.DialogManager.DialogPlayerSaid.Group;
        var place = said.anchoredPosition;

        // The tutorial ends when the ship is blown up: the last line, then the main menu.
        run.Do("wait 2");
        Crash(run);
        run.Do("wait 2");
        Assert.Contains("TextTalk: You don't look", run.Screen());
        // The speech box slides in again to where it came the first time.
        Assert.Equal(place, said.anchoredPosition);
        run.WaitFor(() => !GameRun.Data.IsFirstTimeOpen, 6);
        Assert.Contains("[analytics] finish_stage_tutorial", run.Log);
        run.Do("wait 1");
        Assert.StartsWith("[MainStage]", run.Screen());

        run.Do("quit");
        var next = run.Restart();
        next.Do("wait 3");
        Assert.StartsWith("[MainStage]", next.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }
}
