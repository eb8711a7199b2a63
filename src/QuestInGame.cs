/*
 * Shows a quest toast during play. Open fills in the text, progress bar and icon. It then waits
 * for the delay, slides the panel to x 0, holds it for three seconds, slides it back to its
 * starting x and destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuestInGame : MonoBehaviour
{
    public Text TextContent;
    public Text TextProgress;
    public Image ImageProgress;
    public float WProgress;
    public Image ImageIcon;
    void Start()
    {
    }

    void Update()
    {

    }

    public void Open(QuestInfo questInfo, float delay)
    {
        // The start x is read before any tween runs so that the slide-out returns the panel to the
        // same place.
        float xLast = GetComponent<RectTransform>().anchoredPosition.x;
        DOTween.Sequence().AppendInterval(delay).Append(GetComponent<RectTransform>().DOAnchorPosX(0, 0.4f)).AppendInterval(3).Append(GetComponent<RectTransform>().DOAnchorPosX(xLast, 0.4f)).OnComplete(() =>
        {
            Destroy(gameObject);
        });

        TextProgress.text = questInfo.CurrentValue + "/" + questInfo.Value;
        // The width is WProgress scaled by progress, so 3 of 10 with a WProgress of 200 gives 60.
        ImageProgress.rectTransform.sizeDelta = new Vector2(questInfo.CurrentValue * WProgress / questInfo.Value, ImageProgress.rectTransform.sizeDelta.y);
        TextContent.text = questInfo.GetDes();
        // The quest type's numeric value indexes the QuestSprites array.
        this.ImageIcon.sprite = GameController.PrefabController.QuestSprites[(int)questInfo.QuestType];
    }
}
