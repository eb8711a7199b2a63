/*
 * Plays a one-shot glow around a UI image, then destroys itself; its own Image is cached in Awake,
 * so Awake must run before StartEff.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EffectButton : MonoBehaviour
{
    private Image Image;

    private void Awake()
    {
        Image = GetComponent<Image>();
    }

    public void StartEff(Image parent)
    {
        if (parent == null)
        {
            parent = GetComponent<Image>();
        }

        Image.color = new Color(1f, 1f, 1f, 0f);
        Image.rectTransform.sizeDelta = parent.rectTransform.sizeDelta + Vector2.one * 10f;
        // A 200x80 parent gives a start size of 210x90 and an end size of 280x160; the 0.1 s
        // fade-in plus 0.4 s fade-out fill the same 0.5 s as the growth.
        Image.rectTransform.DOSizeDelta(Image.rectTransform.sizeDelta + Vector2.one * 70f, 0.5f)
            .OnComplete(() => { Destroy(gameObject); });
        var sequence = DOTween.Sequence();
        sequence.Append(Image.DOFade(1f, 0.1f)).Append(Image.DOFade(0f, 0.4f));
    }
}
