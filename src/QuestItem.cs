/*
 * A daily-quest row whose Status picks its controls: 0 shows Go, 1 shows Claim, and 2 shows the
 * done mark and fades the row to 0.6 alpha. SetInfo has to run before any click, because both
 * handlers use the stored quest and the owning AchievPanel. Go plays a reward video for the
 * watch-video quest, opens tab 1 for the three upgrade quests, or opens stage select for the rest.
 * Claim adds the quest reward to the player's coins and moves the quest to status 2.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour
{
    public QuestInfo QuestInfo;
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
    void Start()
    {
        // The fill starts at zero width so the tween in SetInfo grows it from empty.
        ImageProcess.rectTransform.sizeDelta = new Vector2(0, ImageProcess.rectTransform.sizeDelta.y);

        ButtonGo.onClick.AddListener(() =>
        {
            if (QuestInfo.QuestType == QuestType.DAILY_WATCH_VIDEO)
            {
                GameController.AdsController.ShowReward(() =>
                {
                    // Progress is added inside the callback handed to ShowReward, not at click
                    // time, and the panel is refreshed afterwards.
                    QuestInfo.AddValue(1);
                    _achievPanel.RefeshDailyQuest();
                });
            }
            else if (QuestInfo.QuestType == QuestType.UPGRADE_TINY || QuestInfo.QuestType == QuestType.UPGRADE_SHIP || QuestInfo.QuestType == QuestType.UPGRADE_POWER_CORE)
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
            GameController.DialogManager.StartCoinEffect(ButtonClaim.transform.position);
            Preference.Instance.DataGame.PlayerProfile.Coin += QuestInfo.Reward;
            // The row switches to its done look at once instead of waiting for SetInfo to run
            // again.
            QuestInfo.Status = 2;
            ButtonClaim.gameObject.SetActive(false);
            GameObjectDone.gameObject.SetActive(true);
            _achievPanel.RefeshDailyQuest();
            GetComponent<CanvasGroup>().alpha = 0.6f;
            GameController.AudioController.PlayOneShot("Audios/Effect/quest");
        });
    }

    void Update()
    {

    }

    public void SetInfo(QuestInfo questInfo, Sprite sprite, AchievPanel AchievPanel)
    {
        this.QuestInfo = questInfo;
        TextCoin.text = "+" + FormatUtil.FormatMoneyDetail(questInfo.Reward);
        TextContent.text = questInfo.GetDes();
        TextProcess.text = questInfo.CurrentValue + "/" + questInfo.Value;
        GameObjectDone.SetActive(questInfo.Status == 2);
        ButtonClaim.gameObject.SetActive(questInfo.Status == 1);
        ButtonGo.gameObject.SetActive(questInfo.Status == 0);
        ImageIcon.sprite = sprite;
        _achievPanel = AchievPanel;
        GetComponent<CanvasGroup>().alpha = this.QuestInfo.Status == 2 ? 0.6f : 1f;
        DOTween.Kill(ImageProcess.rectTransform);
        // The fill width is WProcess times the completed fraction, so 1 of 2 with a WProcess of
        // 300 tweens to 150 over 0.3 seconds.
        ImageProcess.rectTransform.DOSizeDelta(new Vector2(WProcess * this.QuestInfo.CurrentValue / this.QuestInfo.Value, ImageProcess.rectTransform.sizeDelta.y), 0.3f);
    }
}
