/*
 * Shows the result screen after a won match. Open updates quests and achievements, scores the
 * stage's three missions for the current mode, pays and stars each newly completed one, applies
 * the booster-2 gold doubling, credits the gold, may ask for a rating, resets the loss counter and
 * logs analytics. The upgrade button moves CurrentStage to the next stage only when the player's
 * stars meet that stage's requirement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class GameVictory : GameState {
    public Button ButtonBack;
    public Button ButtonUpgrade;
    public Text TextGoldCollect;
    public Text TextLevel;
    public Text TextMode;
    public Text TextScore;
    public MissionItem[] MissionItems;
    public QuestInPopup[] QuestInPopups;
    public Image ImageModeGame;
    public Sprite[] SpritesModeGame;
    public Text TextX2Coin;

    public GameVictory() {
    }

    public override void Start() {
        base.Start();
        ButtonBack.onClick.AddListener(delegate
        {
            this.Close();
            this.MainController.SelectStage.Open();

        });
        ButtonUpgrade.onClick.AddListener(delegate
        {
            // Needs the player's total stars to reach the StarRequire of the next stage entry;
            // otherwise a toast is shown and the screen stays open.
            if (DataManager.Instance.CountStars < Preference.Instance.DataGame.ListStages[Mathf.Min(Preference.Instance.DataGame.MaxStage - 1, Preference.Instance.DataGame.CurrentStage + 1)].StarRequire) {
                GameController.DialogManager.Toast.Show(string.Format(TextData.STAR_REQUIRE, Preference.Instance.DataGame.ListStages[Mathf.Min(Preference.Instance.DataGame.MaxStage - 1, Preference.Instance.DataGame.CurrentStage + 1)].StarRequire));
                return;
            }
            this.Close();
            // Clamped to the last stage: with MaxStage 50, stage index 49 stays at 49.
            Preference.Instance.DataGame.CurrentStage = Mathf.Min(Preference.Instance.DataGame.MaxStage - 1, Preference.Instance.DataGame.CurrentStage + 1);
            this.MainController.SelectStage.Open();
        });
    }

    public override void Open() {
        base.Open();
        this.MainController.SwipeMenu.gameObject.SetActive(false);
        List<QuestInfo> _currentQuestInfos = DataManager.Instance.UpdateAndGet3QuestInfosAfterPlay();
        DataManager.Instance.UpdateAchieveAfterPlay();
        this.MainController.CheckAchievementAndQuest();

        // Mission flags by slot: slot 0 is always met on a win, slot 1 needs every enemy
        // destroyed, slot 2 needs no damage. MissionItems must not outnumber these three.
        bool[] _isMissionDone = { true, (DataManager.Instance.MatchData.EnemyDestroy == DataManager.Instance.MatchData.TotalEnemy)
            , DataManager.Instance.MatchData.IsUndamaged };

        int newStarCount = 0;
        int mission_complete = 0;
        for (int i = 0; i < MissionItems.Length; i++) {
            // Every slot shows the same reward, looked up by stage and mode.
            MissionItems[i].SetCoin(DataManager.Instance.GetMissionReward(Preference.Instance.DataGame.CurrentStage, DataManager.Instance.CurrentModeGame));
            // The stored status index is slot plus three per mode: mode 1, slot 2 reads entry 5.
            MissionStatus _currentMission = Preference.Instance.DataGame.ListStages[Preference.Instance.DataGame.CurrentStage].MissionsStatus[i + 3 * DataManager.Instance.CurrentModeGame];
            // mission_complete counts slots done now or earlier, for analytics.
            mission_complete += (_isMissionDone[i] || _currentMission.IsComplete) ? 1 : 0;
            MissionItems[i].SetDone(_isMissionDone[i] || _currentMission.IsComplete);
            // Only a first-time completion pays and adds a star; its reward joins the match gold
            // before the doubling below, and star effects start 0.2 s apart (0, 0.2, 0.4).
            if (_isMissionDone[i] && !_currentMission.IsComplete) {
                DataManager.Instance.MatchData.CoinColect += MissionItems[i].Coin;
                GameController.PrefabController.StartStarEffect(MissionItems[i].ImageStar.rectTransform, newStarCount * 0.2f);
                newStarCount++;
                _currentMission.IsComplete = true;
                Preference.Instance.DataGame.StarColect++;
            }
        }

        for (int i = 0; i < _currentQuestInfos.Count; i++) {
            QuestInPopups[i].SetInfo(_currentQuestInfos[i]);
        }

        TextX2Coin.gameObject.SetActive(DataManager.Instance.ListBoosters[2]);
        // Doubling in place covers mission rewards too: 100 gold plus two new 50-coin missions
        // with booster 2 gives (100 + 100) × 2 = 400, which is also the logged gold.
        DataManager.Instance.MatchData.CoinColect *= DataManager.Instance.ListBoosters[2] ? 2 : 1;
        Preference.Instance.DataGame.PlayerProfile.Coin += (int)DataManager.Instance.MatchData.CoinColect;

        // CurrentStage is still the stage just played and is zero-based, so index 0 shows LEVEL 1.
        TextLevel.text = "LEVEL " + (Preference.Instance.DataGame.CurrentStage + 1);
        TextMode.text = TextData.MODE_GAME[DataManager.Instance.CurrentModeGame];
        ImageModeGame.sprite = SpritesModeGame[DataManager.Instance.CurrentModeGame];
        TextScore.text = "0";
        float delayTween = 0.5f;
        TweenNumber(0, (int)DataManager.Instance.MatchData.CoinColect, TextGoldCollect, delayTween, string.Empty);
        TweenNumber(0, DataManager.Instance.MatchData.Score, TextScore, delayTween, string.Empty, delayTween);
        TextGoldCollect.text = "0";

        //popup rateus
        if (!Preference.Instance.DataGame.IsRateUs) {
            if (Preference.Instance.DataGame.CurrentStage == 19 || Preference.Instance.DataGame.CurrentStage == 29
                || Preference.Instance.DataGame.CurrentStage == 39 || Preference.Instance.DataGame.CurrentStage == 49) {
                GameController.DialogManager.DialogRateUs.Show();
            }
        }

        // A win ends the losing streak that GameDefeat counts toward its evolution offer.
        DataManager.Instance.NumLose = 0;

        // miss_enemy_percent uses integer division, so 18 of 20 destroyed logs 100 - 90 = 10, and
        // 0 when there were no enemies.
        GameController.AnalyticsController.LogEvent(AnalyticsController.WIN_GAME + "_" + TextData.MODE_GAME[DataManager.Instance.MatchData.ModeGame].ToLower(), (Preference.Instance.DataGame.CurrentStage + 1) + "",
            new EventParam("time", (int)DataManager.Instance.MatchData.TimePlay),
            new EventParam("score", DataManager.Instance.MatchData.Score),
            new EventParam("gold", (int)DataManager.Instance.MatchData.CoinColect),
            new EventParam("miss_enemy_percent", DataManager.Instance.MatchData.TotalEnemy > 0 ? 100 - (100 * DataManager.Instance.MatchData.EnemyDestroy / DataManager.Instance.MatchData.TotalEnemy) : 0),
            new EventParam("mission_complete", mission_complete),
            new EventParam("damaged_count", DataManager.Instance.MatchData.DamagedCount)
        );

        GameController.AnalyticsController.LogEvent("miss_gold", "percent", DataManager.Instance.MatchData.MissCoinPercent);
        GameController.AnalyticsController.LogEvent("miss_powerup", "percent", DataManager.Instance.MatchData.AllPowerUp > 0 ? 100 - (DataManager.Instance.MatchData.PowerUpColect * 100 / DataManager.Instance.MatchData.AllPowerUp) : 0);
        GameController.AnalyticsController.LogEvent("miss_regen", "percent", DataManager.Instance.MatchData.AllRegen > 0 ? 100 - (DataManager.Instance.MatchData.RegenCollect * 100 / DataManager.Instance.MatchData.AllRegen) : 0);
        GameController.AnalyticsController.LogEvent("miss_super", "percent", DataManager.Instance.MatchData.AllSuper > 0 ? 100 - (DataManager.Instance.MatchData.SuperCollect * 100 / DataManager.Instance.MatchData.AllSuper) : 0);


    }
}
