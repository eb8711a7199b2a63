/*
 * Pulses a button in a repeating cycle: after a one-second pause the icon swells to 1.15 and
 * bounces back to 1, the button scales to 1.1 and back, and then the cycle restarts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.UI;

public class HighLightButton : MonoBehaviour
{
    public Image ImageIcon;

    void Start()
    {
        StartEffect();
    }

    private void StartEffect()
    {
        // The callback only starts the icon tween, so the icon runs alongside the 0.5 s button
        // pulse rather than before it.
        DOTween.Sequence().AppendInterval(1f).AppendCallback(() =>
        {
            ImageIcon.transform.DOScale(1.15f, 0.35f).OnComplete(() =>
            {
                ImageIcon.transform.DOScale(1f, 0.35f).SetEase(Ease.OutBounce);
            });
        }).Append(transform.DOScale(1.1f, 0.25f).SetLoops(2, LoopType.Yoyo)).OnComplete(StartEffect);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
