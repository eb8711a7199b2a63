/*
 * Lists one quest in a popup. It shows the description, "current/target" text, a done mark for any
 * nonzero Status, and a fill that tweens to WProgress times the completed fraction.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuestInPopup : MonoBehaviour
{
    public Image ImageDone;
    public Text TextContent;
    public Text TextProgress;
    public Image ImageProgress;
    public float WProgress;
    void Start()
    {

    }

    void Update()
    {

    }
    public void SetInfo(QuestInfo questInfo)
    {
        TextContent.text = questInfo.GetDes();
        TextProgress.text = questInfo.CurrentValue + "/" + questInfo.Value;
        ImageDone.gameObject.SetActive(questInfo.Status != 0);
        // Killing the previous tween lets a refresh restart the fill from its current width
        // without two tweens competing.
        DOTween.Kill(ImageProgress.rectTransform);
        ImageProgress.rectTransform.DOSizeDelta(new Vector2(WProgress * questInfo.CurrentValue / questInfo.Value, ImageProgress.rectTransform.sizeDelta.y), 0.3f);

    }
}
