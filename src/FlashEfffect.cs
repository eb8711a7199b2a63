/*
 * Sweeps the Flash image across Image from right to left forever: each pass starts just past the
 * right edge, waits timeDelay, moves linearly for time seconds, then calls itself to begin again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlashEfffect : MonoBehaviour
{
    public Image Image;
    public Image Flash;

    public float time = 1.5f;
    public float timeDelay = 1.5f;

    private void Start()
    {
        StartFlashEffect(Flash);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void StartFlashEffect(Image image)
    {
        // With a 300-wide Image the flash starts at x = 320 and ends at x = -300.
        image.rectTransform.localPosition = new Vector3(Image.rectTransform.sizeDelta.x + 20f, 0f, 0f);
        image.rectTransform
            .DOLocalMoveX(-Image.rectTransform.sizeDelta.x, time)
            .OnComplete(() => { StartFlashEffect(image); })
            .SetDelay(timeDelay)
            .SetEase(Ease.Linear);
    }
}
