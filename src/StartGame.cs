/*
 * Drives the pre-match screen for a stage: mode selection, mission preview and booster picks. Open
 * restores the stage's saved mode through SetModeGame. SetModeGame checks the star requirement,
 * records the mode both in the saved stage and in DataManager, and refreshes the mission list for
 * that mode. Booster buttons either toggle a booster for the match or, when none are owned, offer
 * a purchase that adds three. Play marks the match as a stage match before handing off to the base
 * state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartGame : GameState
{
    public Button ButtonBack;

    public Button ButtonNormal;
    public Button ButtonHard;
    public Button ButtonHell;
    public Image  FocusNormal;
    public Image  FocusHard;
    public Image  FocusHell;

    public Button        ButtonPlay;
    public MissionItem[] MissionItems;
    
    public Text TextLevel;
    public BoosterItem[] ButtonBoosters;
    public Text TextBooster;
    public NineStars NineStars;

    /// <summary>
    /// Last mode accepted by SetModeGame: 0 is normal, 1 is hard, 2 is hell. It picks the button
    /// that pulses on Open.
    /// </summary>
    private int _modeGame = 0;

    public override void Start()
    {
        base.Start();
        
        ButtonBack.onClick.AddListener(() =>
        {
            Close();
            MainController.SelectStage.Open();
        });

        ButtonNormal.onClick.AddListener(() => { SetModeGame(0); });
        ButtonHard.onClick.AddListener(() =>
        {
            SetModeGame(1);
        });
        ButtonHell.onClick.AddListener(() => { SetModeGame(2); });
        
        ButtonPlay.onClick.AddListener(Play);

        for (int i = 0; i < ButtonBoosters.Length; i++)
        {
            // Copied per iteration because the lambdas would otherwise all share the single loop
            // variable and see its final value.
            int idx = i;
            ButtonBoosters[i].Button.onClick.AddListener(() =>
            { 
                // Button i, NumBoosters[i] and BOOSTER_DES[i] refer to the same booster, so the
                // arrays must stay in the same order.
                if (Preference.Instance.DataGame.PlayerProfile.NumBoosters[idx] == 0)
                {
                    GameController.DialogManager.DialogBuyBooster.Show(
                        ButtonBoosters[idx].GetComponent<Image>().sprite,
                        TextData.BOOSTER_DES[idx],
                        () =>
                        {
                           // Only a successful purchase credits three boosters and selects the
                           // booster right away.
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
                    // Toggles the selection by reading whether the focus image is currently shown.
                    ButtonBoosters[idx].SetFocus(!ButtonBoosters[idx].ImageFocus.gameObject.activeInHierarchy);

                }
            });
        }
    }
    public override void Open()
    {
        base.Open();
        
        MainController.SwipeMenu.gameObject.SetActive(false);
        
        InitMission();
        
        // SetModeGame already rebuilds the missions, so the earlier InitMission call only matters
        // when the saved mode is refused.
        SetModeGame(Preference.Instance.DataGame.ListStages[Preference.Instance.DataGame.CurrentStage].CurrentMode);
        
        TextLevel.text = "LEVEL " + (Preference.Instance.DataGame.CurrentStage + 1);
        
        NineStars.SetInfo(Preference.Instance.DataGame.ListStages[Preference.Instance.DataGame.CurrentStage]);
        GetButtonModeGame(_modeGame).transform.DOScale(Vector3.one * 1.1f, .2f).SetLoops(2, LoopType.Yoyo).SetDelay(.1f);

        for (int i = 0; i < MissionItems.Length; i++)
        {
            MissionItems[i].transform.localScale = new Vector2(0, 1);
            // Mission rows grow horizontally one after another; the third row (i = 2), for
            // example, starts after 0.35 s.
            MissionItems[i].transform.DOScaleX(1, .3f).SetDelay(.15f + .1f * i);
        }
     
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
            // Clears every booster pick on each open, so picks from an earlier visit do not carry
            // into the next match.
            DataManager.Instance.ListBoosters[i] = false;

        }   
    }
    
    void SetBoosterText(int id)
    {
        TextBooster.text = TextData.BOOSTER_DES[id];
        // Stops a fade still running from an earlier tap before restoring full opacity. The text
        // then fades out over 0.5 s after a 3 s delay.
        DOTween.Kill(TextBooster);
        TextBooster.color = new Color(TextBooster.color.r, TextBooster.color.g,TextBooster.color.b, 1);
        TextBooster.DOFade(0f, .5f).SetDelay(3f);
    }
    
    public void InitMission()
    {
        for (int i = 0; i < MissionItems.Length; i++)
        {
            MissionItems[i].SetCoin(
                DataManager.Instance.GetMissionReward(Preference.Instance.DataGame.CurrentStage, DataManager.Instance.CurrentModeGame));
            
            // Missions are stored three per mode, so mission i of mode m sits at index i + 3m. For
            // example, hard (1) mission 2 reads index 5.
            MissionStatus missionStatus = Preference.Instance.DataGame.ListStages[
                Preference.Instance.DataGame.CurrentStage].MissionsStatus[i + 3 * DataManager.Instance.CurrentModeGame];
            
            MissionItems[i].SetDone(missionStatus.IsComplete);
        }
    }

    public override void Play()
    {
        // Cleared before base.Play so the match is treated as a stage run.
        DataManager.Instance.MatchData.IsEndless = false;
        base.Play();
    }

    private void SetModeGame(int modeGame)
    {
        
        // Hard needs a star in normal and hell needs a star in hard, so mode m checks star entry m
        // - 1. A refused mode returns before any state changes.
        if( modeGame > 0 && DataManager.Instance.StarOfStage(Preference.Instance.DataGame.CurrentStage)[modeGame-1] == 0)
        {
            GameController.DialogManager.DialogNoti.Show("YOU MUST HAVE AT LEAST ONE STAR IN THE PREVIOUS MODE TO PLAY THIS ONE.", "OPPS!", Color.red);
            return;
        }

        Preference.Instance.DataGame.ListStages[Preference.Instance.DataGame.CurrentStage].CurrentMode = modeGame;
        // Set before InitMission, which reads CurrentModeGame to pick rewards and statuses.
        DataManager.Instance.CurrentModeGame = modeGame;
        
        InitMission();

        FocusNormal.gameObject.SetActive(false);
        FocusHard.gameObject.SetActive(false);
        FocusHell.gameObject.SetActive(false);

        if (modeGame == 0)
        {
            FocusNormal.gameObject.SetActive(true);
        }
        else  if(modeGame == 1)
        {
            FocusHard.gameObject.SetActive(true);
        }
        else  if(modeGame == 2)
        {
            FocusHell.gameObject.SetActive(true);
        }
        
        _modeGame = modeGame;
    }

    private Button GetButtonModeGame(int modeGame)
    {
        if (modeGame == 0)
        {
            return  ButtonNormal;
        }
       
        if (modeGame == 1)
        {
            return  ButtonHard;
        }
        
        // Any mode other than 0 or 1 yields the hell button.
        return  ButtonHell;
    }
}
