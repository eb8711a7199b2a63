/*
 * Fades a boss warning in and out through its CanvasGroup, while the text color pulses forever
 * between its own color and ColorTextIncoming. Hide deactivates the object only once the fade has
 * ended.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossIncoming : MonoBehaviour
{
    public Text TextIncoming;
    public Color ColorTextIncoming;
    public CanvasGroup CanvasGroup;



    void Start()
    {
        TextIncoming.DOColor(ColorTextIncoming, 0.3f).SetLoops(-1, LoopType.Yoyo);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Killing first stops a pending Hide fade from deactivating the object after Show.
        CanvasGroup.DOKill();
        CanvasGroup.alpha = 0;
        CanvasGroup.DOFade(1, 0.3f);
    }

    public void Hide()
    {
        CanvasGroup.DOKill();
       CanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
        {
           gameObject.SetActive(false);
       });
    }


    void Update()
    {

    }
}
