/*
 * Base for screen panels: Open activates the panel and restores normal time scale, Close
 * deactivates it, and Play spends one energy plus the selected boosters before loading the play
 * scene. All panels share one MainController reference found lazily in the scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class GameState : BaseController {
    static MainController _mainController;

    Vector2 _topPos;
    Vector2 _bottomPos;
    
    public MainController MainController {
        get {
            // The static cache is searched for once; Unity's null check also finds it again after
            // the object is destroyed.
            if (_mainController == null) {
                _mainController = FindObjectOfType<MainController>();
            }
            return _mainController;
        }
    }

    public virtual void Start() {
    }

    void Update() {

    }

    public virtual void Open() {
        gameObject.SetActive(true);
        Time.timeScale = 1.0f;
    }

    public virtual void Close() {
        gameObject.SetActive(false);
    }

    public virtual void Play() {
        if (Preference.Instance.DataGame.PlayerProfile.Energy <= 0) {
            GameController.DialogManager.DialogBuyEnergy.Show();
            GameController.AnalyticsController.LogEvent("use_up_energy");
            return;
        }
        // đủ năng lượng
        if (Preference.Instance.DataGame.PlayerProfile.Energy == DataManager.Instance.MaxEnergy)
            Preference.Instance.DataGame.PlayerProfile.TimeEnergy = DateTime.Now.ToBinary();

        // With full energy, the TimeEnergy stamp above marks when energy first drops below the
        // maximum.
        Preference.Instance.DataGame.PlayerProfile.Energy--;
        // NumBooster ends as 1 if any booster slot is selected, else 0; each selected slot uses up
        // one owned booster.
        DataManager.Instance.MatchData.NumBooster = 0;
        for (int i = 0; i < DataManager.Instance.ListBoosters.Length; i++) {
            if (DataManager.Instance.ListBoosters[i]) {
                Preference.Instance.DataGame.PlayerProfile.NumBoosters[i]--;
                DataManager.Instance.MatchData.NumBooster = 1;
            }
        }
        DataManager.Instance.MatchData.Stage = Preference.Instance.DataGame.CurrentStage;
        DataManager.Instance.MatchData.ModeGame = DataManager.Instance.CurrentModeGame;
        GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.PLAY);

    }
}
