/*
 * Drives the pre-match screen for endless mode and its kill-count missions. When it opens after an
 * endless match, that run's kills are added to the current mission's progress and compared with
 * the best score. SetInfo then redraws the level, target, reward and progress bar. Once progress
 * reaches the target, the claim button replaces its inactive copy. Claiming pays the level's
 * coins, advances MissionLevel and restarts the count. Booster handling matches the stage screen,
 * and Play flags the match as endless.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartGameEndless : GameState
{
    public BoosterItem[] ButtonBoosters;
    public Button ButtonBack;
    public Button ButtonPlay;
    public Text   TextBooster;
    public Text TextLevel;
    public Image  ImageAvatar;
    public Text TextBest;
    public Text TextMissionDes;
    public Text TextReward;
    public Button ButtonClaim;
    public GameObject ButtonClaimD;
    public Image ImageProgress;
    public Image ImageProgressBackground;
    public Text TextProgress;

    public override void Start()
    {
        base.Start();
        ButtonBack.onClick.AddListener(() =>
        {
            Close();
            MainController.SelectStage.Open();
        });

        ButtonPlay.onClick.AddListener(Play);
        
        for (int i = 0; i < ButtonBoosters.Length; i++)
        {
            // Copied so each listener keeps its own index rather than the shared loop variable.
            int idx = i;
            ButtonBoosters[i].Button.onClick.AddListener(() =>
            { 
                if (Preference.Instance.DataGame.PlayerProfile.NumBoosters[idx] == 0)
                {
                    GameController.DialogManager.DialogBuyBooster.Show(
                        ButtonBoosters[idx].GetComponent<Image>().sprite,
                        TextData.BOOSTER_DES[idx],
                        () =>
                        {
                           // A successful purchase adds three boosters and selects the booster at
                           // once; a failed one changes nothing here.
                           if (GameController.Purchase(true, 4000))
                           {
                               Preference.Instance.DataGame.PlayerProfile.NumBoosters[idx] += 3;
                                       
                               ButtonBoosters[idx].SetNumber(Preference.Instance.DataGame.PlayerProfile.NumBoosters[idx]);
                               ButtonBoosters[idx].SetFocus(true);
                           }
                        });
                }
                else
                {
                    SetBoosterText(idx);
                    ButtonBoosters[idx].SetFocus(!ButtonBoosters[idx].ImageFocus.gameObject.activeInHierarchy);

                }
            });
        }

        ButtonClaim.onClick.AddListener(() =>
        {
            GameController.DialogManager.StartCoinEffect(ButtonClaim.transform.position);
            // Pays the reward of the level being completed, before MissionLevel advances.
            Preference.Instance.DataGame.PlayerProfile.Coin +=
                DataManager.Instance.GetRewardEndless(Preference.Instance.DataGame.MissionLevel);

            Preference.Instance.DataGame.MissionLevel++;
            // Kills above the target are dropped. With a target of 50 and 63 kills, for example,
            // claiming resets the count to 0, not 13.
            Preference.Instance.DataGame.EnermyKillInLevel = 0;
            
            GameController.AudioController.PlayOneShot("Audios/Effect/quest");

            SetInfo();
        });
    }

    void SetBoosterText(int id)
    {
        TextBooster.text = TextData.BOOSTER_DES[id];
        DOTween.Kill(TextBooster);
        TextBooster.color = new Color(TextBooster.color.r, TextBooster.color.g,TextBooster.color.b, 1);
        TextBooster.DOFade(0f, .5f).SetDelay(3f);
    }
    
    public override void Play()
    {
        DataManager.Instance.MatchData.IsEndless = true;
        base.Play();
    }


    public override void Open()
    {
        base.Open();
        MainController.SwipeMenu.gameObject.SetActive(false);
        
        // IsEndless still describes the previous match here, since Play sets it only when a match
        // starts. Opening after a stage match skips the tally.
        if (DataManager.Instance.MatchData.IsEndless)
        {
            Preference.Instance.DataGame.EnermyKillInLevel += DataManager.Instance.MatchData.EnemyDestroy;

            // The best score is per run, while EnermyKillInLevel accumulates across runs.
            Preference.Instance.DataGame.BestKillEnemy = Math.Max(DataManager.Instance.MatchData.EnemyDestroy,
                Preference.Instance.DataGame.BestKillEnemy);
            // Counted once: a run left from the pause menu stays unreset until the next play.
            DataManager.Instance.MatchData.EnemyDestroy = 0;
        }

        SetInfo();

        for (int i = 0; i < ButtonBoosters.Length; i++)
        {
            ButtonBoosters[i].transform.localScale = Vector2.zero;
            ButtonBoosters[i].transform.DOScale(1f, .2f).SetDelay(.2f + .05f * i);
        }

        TextBooster.text = string.Empty;


        for (int i = 0; i < ButtonBoosters.Length; i++)
        {
            ButtonBoosters[i].SetFocus(false);
            ButtonBoosters[i].SetNumber(Preference.Instance.DataGame.PlayerProfile.NumBoosters[i]);
            // Every open starts with no boosters picked for the next run.
            DataManager.Instance.ListBoosters[i] = false;

        }

        // CurrentShip indexes SpriteCharacters directly, so it must be within that array.
        ImageAvatar.sprite = GameController.PrefabController.SpriteCharacters[DataManager.Instance.CurrentShip];
    }
    
    public void SetInfo()
    {
        // MissionLevel is zero-based, so the shown level adds one.
        TextLevel.text = string.Format(TextData.MISSION_LEVEL, Preference.Instance.DataGame.MissionLevel + 1);
        TextMissionDes.text = string.Format(TextData.QUEST_DES[1], DataManager.Instance.GetMissionEndless(Preference.Instance.DataGame.MissionLevel));
        TextBest.text = string.Format(TextData.BEST_SCORE, Preference.Instance.DataGame.BestKillEnemy);
        
        TextProgress.text = Preference.Instance.DataGame.EnermyKillInLevel + "/" +   DataManager.Instance.GetMissionEndless(Preference.Instance.DataGame.MissionLevel);
        TextReward.text = FormatUtil.FormatMoneyDetail(DataManager.Instance.GetRewardEndless(Preference.Instance.DataGame.MissionLevel));

        // Fraction of the target reached, capped at 1 so the bar never overflows its background.
        // For example, 30 of 40 kills gives 0.75.
        float progress = Mathf.Min((float) Preference.Instance.DataGame.EnermyKillInLevel / (float) DataManager.Instance.GetMissionEndless(Preference.Instance.DataGame.MissionLevel), 1);

        // The bar's width tweens to that fraction of the background width over 0.3 s, keeping the
        // background's height.
        ImageProgress.rectTransform.DOSizeDelta(new Vector2(ImageProgressBackground.rectTransform.sizeDelta.x * progress, ImageProgressBackground.rectTransform.sizeDelta.y), .3f);

        // Exactly one of the claim button and its inactive copy ButtonClaimD is shown.
        ButtonClaim.gameObject.SetActive(progress >= 1);
        ButtonClaimD.gameObject.SetActive(progress < 1);
    }
}
