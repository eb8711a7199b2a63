/*
 * Sizes a fill image to value/maxValue of the background width, capped at full, tweening over 0.3
 * seconds, and prints "value/maxValue".
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Image Progress;
    public Image ProgressBkg;
    public Text TextProgress;

    void Start()
    {
    }

    void Update()
    {

    }

    public void SetProgress(int value, int maxValue)
    {
        // Killing the running tween first lets a new call restart from the current width.
        DOTween.Kill(Progress.rectTransform);
        Progress.rectTransform.DOSizeDelta(new Vector2(ProgressBkg.rectTransform.sizeDelta.x * Mathf.Min((float)value / maxValue, 1f), ProgressBkg.rectTransform.sizeDelta.y), 0.3f);

        TextProgress.text = value + "/" + maxValue;
    }
}
