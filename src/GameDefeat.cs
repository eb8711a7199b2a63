/*
 * Shows the result screen after a lost match. Open updates quests and achievements, doubles the
 * match gold when booster slot 2 is active, credits it to the player, counts the loss, may start
 * the first-upgrade tutorial or an evolution offer, and logs the match to analytics. The upgrade
 * button continues the tutorial only when the preceding Open set _isTut.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class GameDefeat : GameState {
    public Button ButtonBack;
    public Button ButtonUpgrade;
    public Button ButtonRestart;
    public Text TextGoldCollect;
    public Text TextLevel;
    public Text TextMode;
    public Text TextScore;
    public Image ImageModeGame;
    public Sprite[] SpritesModeGame;
    public Text TextX2Coin;
    public QuestInPopup[] QuestInPopups;

    /// <summary>
    /// Set by Open when the first-upgrade tutorial is shown; read by the upgrade button to chain
    /// the next tutorial step.
    /// </summary>
    bool _isTut;

    public GameDefeat() {
    }

    public override void Start() {
        base.Start();
        // Back returns to stage selection and Restart reopens StartGame; each closes this screen
        // first.
        ButtonBack.onClick.AddListener(delegate
        {
            this.Close();
            this.MainController.SelectStage.Open();

        });
        ButtonRestart.onClick.AddListener(delegate
        {
            this.Close();
            this.MainController.StartGame.Open();
        });
        // Closes the screen and moves TabOption focus to index 1; the coin-upgrade tutorial
        // follows only if Open started the first-upgrade tutorial.
        ButtonUpgrade.onClick.AddListener(delegate
        {
            this.Close();
            MainController.TabOption.SetFocus(1);
            if (_isTut) {
                // Run on MainController because Close has just deactivated this screen, and Unity
                // cannot start a coroutine on an inactive object.
                this.MainController.StartCoroutine(ShowUpgradeCoinTutorial());
            }
        });
    }

    IEnumerator ShowUpgradeCoinTutorial() {
        yield return new WaitForSeconds(0.75f);
        GameController.DialogManager.TutorialController.ShowTutorial(this.MainController.UpgradePanel.ShipItems.ButtonUpgradeCoin, string.Empty, false);
    }

    public override void Open() {
        base.Open();
        this.MainController.SwipeMenu.gameObject.SetActive(false);
        List<QuestInfo> _currentQuestInfos = DataManager.Instance.UpdateAndGet3QuestInfosAfterPlay();
        DataManager.Instance.UpdateAchieveAfterPlay();
        this.MainController.CheckAchievementAndQuest();
        // Cleared on every open so a tutorial flag from an earlier defeat does not carry into this
        // one.
        _isTut = false;
        TextLevel.text = "LEVEL " + (Preference.Instance.DataGame.CurrentStage + 1);
        // CurrentModeGame indexes both TextData.MODE_GAME and SpritesModeGame, so the two must
        // list modes in the same order.
        TextMode.text = TextData.MODE_GAME[DataManager.Instance.CurrentModeGame];
        ImageModeGame.sprite = SpritesModeGame[DataManager.Instance.CurrentModeGame];
        TextScore.text = "0";
        TextX2Coin.gameObject.SetActive(DataManager.Instance.ListBoosters[2]);

        // Doubles the stored match gold in place, so the tween, the profile credit and the logged
        // gold all see it: 150 collected with booster 2 becomes 300.
        DataManager.Instance.MatchData.CoinColect *= DataManager.Instance.ListBoosters[2] ? 2 : 1;
        float delayTween = 0.5f;
        TweenNumber(0, (int)DataManager.Instance.MatchData.CoinColect, TextGoldCollect, delayTween, string.Empty);
        TweenNumber(0, DataManager.Instance.MatchData.Score, TextScore, delayTween, string.Empty, delayTween);
        TextGoldCollect.text = "0";
        // Credited before the tutorial check below, so this match's gold counts toward the upgrade
        // price.
        Preference.Instance.DataGame.PlayerProfile.Coin += (int)DataManager.Instance.MatchData.CoinColect;

        for (int i = 0; i < _currentQuestInfos.Count; i++) {
            QuestInPopups[i].SetInfo(_currentQuestInfos[i]);
        }

        // When the first-upgrade tutorial is pending and the player can now afford the default
        // ship's upgrade at its current part level, the event is logged and the tutorial
        // highlights ButtonUpgrade.
        if(Preference.Instance.DataGame.TutorialInfo.FirstUpgrade)
        {
            int priceCoin = DataManager.Instance.GetUpgradePriceShip(Preference.Instance.DataGame.PlayerProfile.DefaultShip, 
                Preference.Instance.DataGame.PlayerProfile.ShipParts[Preference.Instance.DataGame.PlayerProfile.DefaultShip].Level);
            if(Preference.Instance.DataGame.PlayerProfile.Coin >= priceCoin)
            {
                //log event
                GameController.AnalyticsController.LogEvent("first_upgrade", "stage", Preference.Instance.DataGame.CurrentStage + 1);
                _isTut = true;
                GameController.DialogManager.TutorialController.ShowTutorial(this.ButtonUpgrade, TextData.UPGRADE_TUT, true);
            }
        }

        // NumLose counts defeats since the last victory, which resets it. From the fifth in a row,
        // at stage index 24 or later, with the default ship's part below rank 2, the evolution
        // offer is shown and IsShowOfferEvolution blocks it while set.
        DataManager.Instance.NumLose++;
        if (DataManager.Instance.NumLose >= 5 && !DataManager.Instance.IsShowOfferEvolution && Preference.Instance.DataGame.CurrentStage >= 24) {
            Part _currentPart = Preference.Instance.DataGame.PlayerProfile.ShipParts[Preference.Instance.DataGame.PlayerProfile.DefaultShip];
            if (_currentPart.Rank < 2) {
                DataManager.Instance.IsShowOfferEvolution = true;
                GameController.DialogManager.DialogInstantEvolution.Show(_currentPart);
            }
        }

        // The event name uses the mode stored in MatchData at play start. Integer math: 7 of 20
        // enemies destroyed gives 100 - 700/20 = 65 percent missed; no enemies gives 0 instead of
        // dividing by zero.
        GameController.AnalyticsController.LogEvent(AnalyticsController.LOSE_GAME + "_" + TextData.MODE_GAME[DataManager.Instance.MatchData.ModeGame].ToLower(), (Preference.Instance.DataGame.CurrentStage + 1) + "",
            new EventParam("time", (int)DataManager.Instance.MatchData.TimePlay),
            new EventParam("score", DataManager.Instance.MatchData.Score),
            new EventParam("gold", (int)DataManager.Instance.MatchData.CoinColect),
            new EventParam("damaged_count", DataManager.Instance.MatchData.DamagedCount),
            new EventParam("miss_enemy_percent", DataManager.Instance.MatchData.TotalEnemy > 0 ? 100 - (100 * DataManager.Instance.MatchData.EnemyDestroy / DataManager.Instance.MatchData.TotalEnemy) : 0)
        );

        GameController.AnalyticsController.LogEvent("miss_gold", "percent", DataManager.Instance.MatchData.MissCoinPercent);
        GameController.AnalyticsController.LogEvent("miss_powerup", "percent", DataManager.Instance.MatchData.AllPowerUp > 0 ? 100 - (DataManager.Instance.MatchData.PowerUpColect * 100 / DataManager.Instance.MatchData.AllPowerUp) : 0);
        GameController.AnalyticsController.LogEvent("miss_regen", "percent", DataManager.Instance.MatchData.AllRegen > 0 ? 100 - (DataManager.Instance.MatchData.RegenCollect * 100 / DataManager.Instance.MatchData.AllRegen) : 0);
        GameController.AnalyticsController.LogEvent("miss_super", "percent", DataManager.Instance.MatchData.AllSuper > 0 ? 100 - (DataManager.Instance.MatchData.SuperCollect * 100 / DataManager.Instance.MatchData.AllSuper) : 0);
    }
}
