/*
 * Tests drive a game run through scripted commands such as "wait", "tap", "pause" and "quit", then
 * check the rendered screen text, the command log, the shared GameRun.Data and the saved file.
 * GameRun.Fresh starts with no prior progress, while GameRun.AtMainMenu takes an optional lambda
 * that edits the data before the menu is reached. Restart returns a new run built from what the
 * previous run saved. Most tests end by requiring Engine.ErrorCount to be zero.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchShowsATipThenOpensTheTutorialStage()
    {
        var run = GameRun.Fresh();
        // After 0.2 s the launch tip is on screen; two more seconds move the run to the tutorial
        // stage.
        run.Do("wait 0.2");
        Assert.Contains("TIP: ", run.Screen());

        run.Do("wait 2");
        Assert.StartsWith("[PlayStage]", run.Screen());
        Assert.True(GameRun.Data.IsFirstTimeOpen);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void MainMenuShowsTheProfileAndItsTabsAndButtonsLeadOn()
    {
        // The setup lambda sets coins before the menu renders, so 1234 shows with a thousands
        // separator.
        var run = GameRun.AtMainMenu(data => data.PlayerProfile.Coin = 1234);
        var screen = run.Screen();
        Assert.StartsWith("[MainStage]", screen);
        Assert.Contains("TextCoins: 1,234", screen);
        Assert.Contains("SwipeMenu/Home/ButtonPlay", screen);

        run.Do("tap TabShop\nwait 1");
        Assert.Contains("SwipeMenu/ShopPanel/ButtonFreeGift", run.Screen());
        // Only the selected tab's panel is listed, so Home paths vanish once Shop is chosen.
        Assert.DoesNotContain("SwipeMenu/Home/", run.Screen());

        // Going back Home and then tapping ButtonAddGem must switch the menu to the shop panel.
        run.Do("tap TabHome\nwait 1\ntap ButtonAddGem\nwait 1");
        Assert.Contains("SwipeMenu/ShopPanel/", run.Screen());

        run.Do("tap ButtonAddEnergy\nwait 1");
        Assert.Contains("[DialogBuyEnergy]", run.Screen());
        // The energy dialog is closed first, so the next check sees the settings dialog rather
        // than a stacked one.
        run.Do("tap DialogBuyEnergy/ButtonClose\nwait 1\ntap ButtonSetting\nwait 1");
        Assert.Contains("[DialogSetting]", run.Screen());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void EnergyComesBackOneEveryTwentyMinutesWithItsCountdown()
    {
        var run = GameRun.AtMainMenu(data =>
        {
            data.PlayerProfile.Energy = 5;
            // TimeEnergy is stored as DateTime.ToBinary, here 2500 s in the past.
            data.PlayerProfile.TimeEnergy = DateTime.Now.AddSeconds(-2500).ToBinary();
        });
        // 2500 s give two points, and 100 s of the next 1200 are gone.
        Assert.Equal(7, GameRun.Data.PlayerProfile.Energy);
        // The next point is due in 1100 s, or 18:20; the pattern accepts 18:10 to 18:29 for
        // seconds elapsed during the run.
        Assert.Matches("TextEnergyCountDown: 18:[12][0-9]", run.Screen());
        Assert.Contains("TextEnergy: 7/20", run.Screen());
    }

    [Fact]
    public void SettingsAreObeyedAndSurviveARestart()
    {
        var run = GameRun.AtMainMenu();
        // Do returns the log; sound and music are switched off and control mode 0 is chosen before
        // quitting.
        string log = run.Do("tap ButtonSetting\nwait 1\ntap MyToggleSound/Button\ntap MyToggleMusic/Button\ntap ButtonModeControl1\nquit");
        Assert.Contains("[audio] stop ss_menu", log);

        // Restart reloads the saved data, so these settings must have been written by the quit.
        var next = run.Restart();
        Assert.False(GameRun.Data.IsSound);
        Assert.False(GameRun.Data.IsMusic);
        Assert.Equal(0, GameRun.Data.ModeControl);
        next.Do("wait 2");
        // With music and sound off, the restarted run must log no playback at all.
        Assert.DoesNotContain("[audio] play", next.Log);
    }

    [Fact]
    public void ProgressIsSavedOnPauseAndQuitAndTheNextRunStartsFromIt()
    {
        var run = GameRun.AtMainMenu();
        GameRun.Data.PlayerProfile.Coin = 777;
        run.Do("pause");
        // Angle brackets are escaped before matching, so the check looks for the Coin element
        // holding 777 in the saved text.
        Assert.Contains("&lt;Coin&gt;777&lt;", File.ReadAllText(run.SavePath).Replace("<", "&lt;").Replace(">", "&gt;"));

        // Gems change only after the pause save, so the value of 55 relies on quit saving as well.
        GameRun.Data.PlayerProfile.Gem = 55;
        run.Do("quit");
        var next = run.Restart();
        next.Do("wait 2");
        Assert.Contains("TextCoins: 777", next.Screen());
        Assert.Contains("TextGems: 55", next.Screen());
    }

    [Fact]
    public void EveryDialogOpensFromItsCallerAndClosesWithItsButton()
    {
        var run = GameRun.AtMainMenu();
        var dialogs = GameController.DialogManager;
        var part = GameRun.Data.PlayerProfile.ShipParts[1];
        // Each case pairs an action that opens a dialog with the name of the button that should
        // close it.
        var cases = new (Action show, string close)[]
        {
            (() => dialogs.DialogAboutUs.Show(), "ButtonClose"),
            (() => dialogs.DialogBox.Show(), "ButtonBack"),
            (() => dialogs.DialogBuyBooster.Show(null, "x", () => { }), "ButtonCancel"),
            (() => dialogs.DialogBuyEnergy.Show(), "ButtonClose"),
            (() => dialogs.DialogConfirmPurchase.Show(GameRun.Data.OfferInfos[0], () => { }), "ButtonCancel"),
            (() => dialogs.DialogDrone.Show(), "ButtonClose"),
            (() => dialogs.DialogDropRate.Show(), "ButtonClose"),
            (() => dialogs.DialogEvolution.Show(part, null), "ButtonBack"),
            (() => dialogs.DialogInstantEvolution.Show(part), "ButtonBack"),
            (() => dialogs.DialogNoti.Show("content", "title"), "ButtonClose"),
            (() => dialogs.DialogOpenBox.Show(0), "ButtonClose"),
            (() => dialogs.DialogPremium.Show(), "ButtonClose"),
            (() => dialogs.DialogPurchaseSuccess.Show(100, 50, 1), "ButtonOk"),
            (() => dialogs.DialogRank.Show(), "ButtonClose"),
            (() => dialogs.DialogRateUs.Show(), "ButtonNo"),
            (() => dialogs.DialogReplacePlane.Show(part, () => { }, 1000), "ButtonCancel"),
            (() => dialogs.DialogSelectPart.Show(PartType.MAIN), "ButtonClose"),
            (() => dialogs.DialogSetting.Show(), "ButtonClose"),
            (() => dialogs.DialogStarterPackage.Show(), "ButtonClose"),
            (() => dialogs.DialogVip.Show(), "ButtonClose"),
        };
        foreach (var (show, close) in cases)
        {
            show();
            run.Do("wait 1");
            // The newest active dialog is taken, and its "(Clone)" suffix is removed to build the
            // tap path.
            var dialog = dialogs.ListDialogs.Last(d => d.gameObject.activeSelf);
            run.Do("tap " + dialog.name.Replace("(Clone)", string.Empty) + "/" + close + "\nwait 1");
            // The dialog name is the failure message, so a failure names the dialog that stayed
            // open.
            Assert.False(dialog.gameObject.activeSelf, dialog.name);
        }
        Assert.Equal(0, Engine.ErrorCount);
    }
}
