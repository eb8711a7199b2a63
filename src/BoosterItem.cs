/*
 * Shows one booster slot. SetNumber switches between a count label and a plus sign with a blurred
 * look when the count is zero. SetFocus writes the selection into
 * DataManager.Instance.ListBoosters at this item's Id and scales the item to full or 85% size.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoosterItem : BaseController
{
    public Button Button;
    public Image ImageFocus;
    public Image ImageBlur;
    public Image ImagePlus;
    public Text TextNum;

    public int Id;

    private int _count;
    private void Start()
    {

    }

    void Update()
    {

    }
    public void SetNumber(int count)
    {
        _count = count;
        ImagePlus.gameObject.SetActive(count==0);
        TextNum.gameObject.SetActive(count > 0);
        TextNum.text = count+"";
        ImageBlur.gameObject.SetActive(count == 0);
        // When the count is zero, the label's parent background is dimmed to 40% black.
        TextNum.transform.parent.GetComponent<Image>().color = count == 0 ? new Color(0, 0, 0, 0.4f) : Color.white;
    }

    public void SetFocus(bool isFocus)
    {
        DataManager.Instance.ListBoosters[Id] = isFocus;
        ImageFocus.gameObject.SetActive(isFocus);
        // Killing the earlier scale tween lets quick focus changes end at the latest target.
        gameObject.transform.DOKill();
        gameObject.transform.DOScale(Vector3.one * (isFocus ? 1f : 0.85f), 0.15f);
    }

}
