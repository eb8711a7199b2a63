/*
 * Drives one achievement row. SetInfo copies an AchieveInfo into the texts, the button visibility,
 * the icon, the stars and an animated progress bar, and it stores the panel that both button
 * handlers use later. Status 0 shows Go, 1 shows Claim and 2 shows the done marker. Claiming adds
 * the reward to the player's gems, advances or finishes the level, calls SetInfo again and asks
 * the main controller to recheck achievements, so SetInfo must have run before any click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievItem : MonoBehaviour
{
    public Sprite[] IconNormal;
    public Sprite[] IconDiable;
    public AchieveInfo AchieveInfo;
    public AchieveType AchieveType;
    public Text TextCoin;
    public Text TextContent;
    public Text TextProcess;
    public Image ImageProcess;
    public Button ButtonGo;
    public Button ButtonClaim;
    public GameObject GameObjectDone;
    public float WProcess;
    public Image ImageIcon;
    private AchievPanel _achievPanel;
    public Image[] ImageStars;
    private void Start()
    {
        ButtonGo.onClick.AddListener(() =>
        {
            // Go sends unlock-card achievements to tab 0, the three upgrade kinds to tab 1, and
            // every other kind to stage selection.
            if (AchieveInfo.AchieveType == AchieveType.UNLOCK_CARD)
            {
                _achievPanel.MainController.TabOption.SetFocus(0);
            }
            else if (AchieveInfo.AchieveType == AchieveType.UPGRADE_TINY || AchieveInfo.AchieveType == AchieveType.UPGRADE_MAIN || AchieveInfo.AchieveType==AchieveType.UPGRADE_POWER_CORE)
            {
                _achievPanel.MainController.TabOption.SetFocus(1);
            }
            else
            {
                _achievPanel.MainController.SelectStage.Open();
            }
        });
        ButtonClaim.onClick.AddListener(() =>
        {
            GameController.AudioController.PlayOneShot("Audios/Effect/quest");
            GameController.DialogManager.StartGemEffect((Vector2)ButtonClaim.transform.position);

            Preference.Instance.DataGame.PlayerProfile.Gem += AchieveInfo.Reward;

            // Level 2 is the last one, so claiming there sets Status 2 (done). Below it, Status
            // goes back to 0 and the level rises, so a claimed level 0 becomes level 1 in
            // progress.
            if (AchieveInfo.Level == 2)
            {
                AchieveInfo.Status = 2;
            }
            else
            {
                AchieveInfo.Status = 0;
                AchieveInfo.Level++;
            }
            SetInfo(AchieveInfo, _achievPanel);
            _achievPanel.MainController.CheckAchievementAndQuest();
        });
    }

    void Update()
    {

    }

    public void SetStar(int star)
    {
        // The count is capped at 3. Stars up to the count turn white and the rest are dimmed to
        // 60% black.
        if (star > 3)
        {
            star = 3;
        }
        for (int i = 0; i < star; i++)
        {
            ImageStars[i].color = Color.white;
        }
        for (int i = star; i < ImageStars.Length; i++)
        {
            ImageStars[i].color = new Color(0, 0, 0, 0.6f);
        }
    }

    public void SetInfo(AchieveInfo achieveInfo, AchievPanel AchievPanel)
    {
        achieveInfo.UpdateValue(achieveInfo.CurrentValue);
        AchieveInfo = achieveInfo;
        TextCoin.text = "+" + FormatUtil.FormatMoneyDetail(AchieveInfo.Reward);
        TextProcess.text = AchieveInfo.CurrentValue + "/" + AchieveInfo.NextValue;
        GameObjectDone.SetActive(AchieveInfo.Status == 2);
        ButtonClaim.gameObject.SetActive(AchieveInfo.Status == 1);
        ButtonGo.gameObject.SetActive(AchieveInfo.Status == 0);
        _achievPanel = AchievPanel;

        // The icon depends on state. In progress at level 0 uses the disabled sprite. In progress
        // at a higher level shows the previous level's icon, so level 2 uses IconNormal[1].
        // Claimable or done uses the current level's icon.
        if (AchieveInfo.Status == 0 && AchieveInfo.Level == 0)
        {
            ImageIcon.sprite = IconDiable[AchieveInfo.Level];
        }
        else if (AchieveInfo.Status == 0)
        {
            ImageIcon.sprite = IconNormal[AchieveInfo.Level - 1];
        }
        else
        {
            ImageIcon.sprite = IconNormal[AchieveInfo.Level];
        }

        // The star count follows the level, and a finished achievement is forced to all three.
        SetStar(AchieveInfo.Level);

        if (AchieveInfo.Status == 2)
        {
            SetStar(3);
        }

        // The running size tween is killed so repeated SetInfo calls don't fight. The bar width is
        // WProcess times the progress ratio capped at 1, so 3/4 gives 0.75 × WProcess.
        ImageProcess.rectTransform.DOKill();
                
        ImageProcess.rectTransform.DOSizeDelta(new Vector2(WProcess*Mathf.Min((float)AchieveInfo.CurrentValue /AchieveInfo.NextValue,1),ImageProcess.rectTransform.sizeDelta.y), 0.3f);
    }
}
