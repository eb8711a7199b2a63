/*
 * Runs the stage map. It places a focus marker on the selected mission point, scrolls the map to
 * it, and starts either a normal or an endless game. Start wires the back, continue and endless
 * buttons and the level reward boxes. Each Open refreshes the reward boxes, gathers MissionPoint
 * objects on its first call and wires their buttons, fills every point from ListStages, then
 * focuses and scrolls to CurrentStage. SetMapFocus and GetMissionPoint read _missionPoints, which
 * exists only once Open has run. SetMapFocus also writes CurrentStage, so the marker and the
 * stored current stage move together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectStage : GameState
{
    public Button ButtonBack, ButtonContinue, ButtonEndless;
    MissionPoint[] _missionPoints;
    public Transform ImageFocus;
    int _idFocus;
    public ScrollRect ScrollRect;
    public StarChest StarChest;
    public GameObject EndlessEnable, EndlessDisable;
    public Text TextStar;
    public Button[] BoxsReward;
    /// <summary>
    /// Index 9 is the tenth stage, so the toast shows _endlessStageIndex + 1, which is 10.
    /// </summary>
    int _endlessStageIndex = 9;

    public override void Start()
    {
        base.Start();
        _idFocus = Preference.Instance.DataGame.CurrentStage;
        SetMapFocus(Preference.Instance.DataGame.CurrentStage, false);
        ButtonBack.onClick.AddListener(() =>
           {
               MainController.SwipeMenu.gameObject.SetActive(true);
               // Home is refreshed before this state closes, so its ship and indicators reflect
               // any change made from the map.
               MainController.Home.InitInfo();
               Close();
           });
        ButtonContinue.onClick.AddListener(() =>
        {
            Close();
            MainController.StartGame.Open();
        });
        ButtonEndless.onClick.AddListener(() =>
        {
            if (Preference.Instance.DataGame.ListStages[_endlessStageIndex].IsOpen)
            {
                Close();
                MainController.StartGameEndless.Open();
            }
            else
            {
                DialogManager.Toast.Show(string.Format(TextData.STAGE_REQUIRE, _endlessStageIndex + 1));
            }
        });
        for (int i = 0; i < BoxsReward.Length; i++)
        {

            // The loop variable is copied so each closure keeps its own box. Box i maps to stage
            // list index (i+1)*10-1: i=0 gives index 9 (stage 10), and i=4 gives index 49 (stage
            // 50).
            int index = i;
            BoxsReward[i].onClick.AddListener(() =>
            {
                // The MaxStage check comes first, so ListStages is not indexed for a stage at or
                // above MaxStage. A box is claimable only when that stage's first mission is
                // complete.
                if ((((index + 1) * 10) - 1) >= Preference.Instance.DataGame.MaxStage || !Preference.Instance.DataGame.ListStages[((index + 1) * 10) - 1].MissionsStatus[0].IsComplete)
                {
                    DialogManager.Toast.Show(string.Format(TextData.REWARD_REQUIRE, (index + 1) * 10));
                }
                else
                {
                    BoxsReward[index].gameObject.SetActive(false);
                    Preference.Instance.DataGame.ReceiveLevelReward[index] = true;
                    // Boxes 0 to 3 (stages 10 to 40) grant a super box, and later boxes grant 20
                    // keys. Both amounts are enough to light Home's box dot.
                    if (index < 4)
                    {
                        Preference.Instance.DataGame.PlayerProfile.NumSuperBox++;
                        DialogManager.DialogOpenBox.Show(1);
                    }
                    else
                    {
                        Preference.Instance.DataGame.PlayerProfile.NumKey += 20;
                        DialogManager.DialogOpenBox.Show(2);
                    }
                }
            });
        }
    }

    /// <summary>
    /// The marker target is the point's position plus its ship transform's offset. With isFly true,
    /// a locked matching point is skipped by continue: it is neither focused nor unfocused, and
    /// CurrentStage keeps its old value.
    /// </summary>
    public void SetMapFocus(int id, bool isFly = true)
    {
        _idFocus = id;
        for (int i = 0; i < _missionPoints.Length; i++)
        {
            if (_missionPoints[i].Id == id)
            {
                if (isFly)
                {
                    if (_missionPoints[i].IsLock)
                    {
                        continue;
                    }
                    ImageFocus.transform.DOLocalMove(_missionPoints[i].transform.localPosition + _missionPoints[i].ShipTranform.localPosition, 0.3f);
                }
                else
                {
                    ImageFocus.transform.localPosition = _missionPoints[i].transform.localPosition + _missionPoints[i].ShipTranform.localPosition;
                }
                _missionPoints[i].SetFocus(true);
                // CurrentStage changes only on a match. An id with no mission point leaves it
                // unchanged and unfocuses every point.
                Preference.Instance.DataGame.CurrentStage = id;
            }
            else
            {
                _missionPoints[i].SetFocus(false);
            }
        }
    }

    void Sellect()
    {
        MainController.GoHome(true);
    }

    public override void Open()
    {
        base.Open();
        MainController.CheckStageAvailable();
        for (int i = 0; i < BoxsReward.Length; i++)
        {
            // Tweens are killed and rotation and scale reset first, so reopening never stacks a
            // second endless loop on a box.
            DOTween.Kill(BoxsReward[i].transform);
            BoxsReward[i].transform.eulerAngles = Vector3.zero;
            BoxsReward[i].transform.localScale = Vector3.one;
            if (!Preference.Instance.DataGame.ReceiveLevelReward[i])
            {
                BoxsReward[i].gameObject.SetActive(true);
                // This is the same claimable test as the click handler. Claimable boxes start at
                // -10°, swing to +10° and back every 0.3s, and pulse to 0.9 scale with a 0.15s
                // offset.
                if ((((i + 1) * 10) - 1) < Preference.Instance.DataGame.MaxStage && Preference.Instance.DataGame.ListStages[((i + 1) * 10) - 1].MissionsStatus[0].IsComplete)
                {
                    BoxsReward[i].transform.eulerAngles = new Vector3(0, 0, -10);
                    BoxsReward[i].transform.DORotate(new Vector3(0, 0, 10), 0.3f).SetLoops(-1, LoopType.Yoyo);
                    BoxsReward[i].transform.DOScale(Vector3.one * 0.9f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.15f);
                }
            }
            else
            {
                BoxsReward[i].gameObject.SetActive(false);
            }
        }
        MainController.SwipeMenu.gameObject.SetActive(false);
        if (_missionPoints == null)
        {
            // The points are gathered only on the first Open, so their click listeners are added
            // exactly once.
            _missionPoints = FindObjectsOfType<MissionPoint>();
            for (int i = 0; i < _missionPoints.Length; i++)
            {
                int j = i;
                _missionPoints[i].Button.onClick.AddListener(() =>
               {
                   if (!_missionPoints[j].IsLock)
                   {
                       _idFocus = _missionPoints[j].Id;
                       SetMapFocus(_idFocus, false);
                       Close();
                       MainController.StartGame.Open();
                   }
                   else
                   {

                       // A locked point shows its star requirement only when its id is inside
                       // ListStages and StarRequire is positive. Otherwise it shows the
                       // unlock-order message.
                       if (_missionPoints[j].Id < Preference.Instance.DataGame.ListStages.Length && Preference.Instance.DataGame.ListStages[_missionPoints[j].Id].StarRequire > 0)
                       {
                           DialogManager.Toast.Show(string.Format(TextData.STAR_REQUIRE, Preference.Instance.DataGame.ListStages[_missionPoints[j].Id].StarRequire));
                       }
                       else
                       {
                           DialogManager.Toast.Show(TextData.UNLOCK_ORDER);
                       }
                   }
               });
            }
        }
        for (int i = 0; i < _missionPoints.Length; i++)
        {
            // Points whose id is past the end of ListStages receive null.
            _missionPoints[i].SetInfo(_missionPoints[i].Id >= Preference.Instance.DataGame.ListStages.Length ? null : Preference.Instance.DataGame.ListStages[_missionPoints[i].Id]);
        }
        SetMapFocus(Preference.Instance.DataGame.CurrentStage, false);
        SetMapTo(GetMissionPoint(Preference.Instance.DataGame.CurrentStage));
        StarChest.SetProgress(Preference.Instance.DataGame.StarColect);
        TextStar.text = DataManager.Instance.CountStars + string.Empty;

        EndlessEnable.gameObject.SetActive(Preference.Instance.DataGame.ListStages[_endlessStageIndex].IsOpen);
        EndlessDisable.gameObject.SetActive(!Preference.Instance.DataGame.ListStages[_endlessStageIndex].IsOpen);
        // The star chest starts shifted right by its own width and slides back to x=0 in 0.3s
        // after a 0.1s delay. The endless panel's parent does the same after 0.3s.
        StarChest.GetComponent<RectTransform>().anchoredPosition = new Vector2(StarChest.GetComponent<RectTransform>().rect.width, StarChest.GetComponent<RectTransform>().anchoredPosition.y);
        StarChest.GetComponent<RectTransform>().DOAnchorPosX(0, 0.3f).SetDelay(0.1f);
        EndlessDisable.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(EndlessDisable.transform.parent.GetComponent<RectTransform>().rect.width, EndlessDisable.transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
        EndlessDisable.transform.parent.GetComponent<RectTransform>().DOAnchorPosX(0, 0.3f).SetDelay(0.3f);
    }

    /// <summary>
    /// Returns the first point whose Id matches, or null when none does.
    /// </summary>
    private MissionPoint GetMissionPoint(int id)
    {
        for (int i = 0; i < _missionPoints.Length; i++)
        {
            if (_missionPoints[i].Id == id)
            {
                return _missionPoints[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Scrolls so the point sits half a viewport below the content's top. For example, a point at
    /// y=-1200 with an 800-high viewport sets the content y to 1200+400=1600.
    /// </summary>
    void SetMapTo(MissionPoint missionPoint)
    {
        var missionPointPositionY = missionPoint.GetComponent<RectTransform>().localPosition.y;
        ScrollRect.content.anchoredPosition = new Vector2(ScrollRect.content.anchoredPosition.x, -missionPointPositionY + ScrollRect.GetComponent<RectTransform>().rect.height / 2);
    }
}
