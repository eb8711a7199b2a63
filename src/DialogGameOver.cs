/*
 * End-of-run popup. Show pauses the game, applies the coin doubler, credits coins to the profile
 * and zeroes the labels. OnShowComplete counts the destroyed, coin and time labels up to the match
 * results. Next hides the popup and opens the main stage, calling AfterPlayEndless once it is
 * loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class DialogGameOver : Popup
{

    public Button ButtonNext;
    public Text TextDestroy;
    public Text TextCoin;
    public Text TextTime;
    public Image ImageGirl;
    public Text TextX2;

    // Start is called before the first frame update
    void Start()
    {
        ButtonNext.onClick.AddListener(() => {
            Hide();
            GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.MAIN, () => {
                GameController.ScreenManager.MainController.AfterPlayEndless();
            });
           
        });
    }
    public override void Show()
    {
        base.Show();
        // Time.timeScale is set to 0 here and not restored anywhere in this class.
        Time.timeScale = 0;
        TextX2.gameObject.SetActive(DataManager.Instance.ListBoosters[2]);
        // Booster 2 doubles CoinColect inside MatchData itself, so the credited amount and the
        // counted-up label both use it: 120 coins become 240.
        DataManager.Instance.MatchData.CoinColect *= (DataManager.Instance.ListBoosters[2] ? 2 : 1);
        // The cast to int drops any fractional part of the coin total.
        Preference.Instance.DataGame.PlayerProfile.Coin += (int)DataManager.Instance.MatchData.CoinColect;
        TextCoin.text = string.Empty;
        TextDestroy.text = 0 + string.Empty;
        TextTime.text = "00:00";
        // The portrait follows the ship used in the match, not the profile's default ship.
        ImageGirl.sprite = GameController.PrefabController.SpriteCharacters[BaseController.PlayController.Player.CurrentShip];
    }
    public override void OnShowComplete()
    {
        base.OnShowComplete();
        float time = 0.5f;
        TweenNumber(0, DataManager.Instance.MatchData.EnemyDestroy, TextDestroy, time, string.Empty);
        TweenNumber(0, (int)DataManager.Instance.MatchData.CoinColect, TextCoin, time, string.Empty,0.5f);
        TweenTime(0,(int) DataManager.Instance.MatchData.TimePlay, TextTime, time,0.25f);
    }
}
