/*
 * Scatters NumSparkle spinning star images over this RectTransform, each repeatedly growing and
 * fading in at a random spot and then shrinking away. Start caches the RectTransform first,
 * because the stars are created from it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SparkleEffect : BaseController
{
    public Sprite SpriteSparkle;

    public int NumSparkle = 3;
    public float MaxSizeSparkle = 0.7f;

    [HideInInspector] public RectTransform RectTransform;

    void Start()
    {
        RectTransform = GetComponent<RectTransform>();
        StartStarEff();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void StartStarEff()
    {
        for (int i = 0; i < NumSparkle; i++)
        {
            var star = CreateImage(SpriteSparkle, RectTransform);
            star.transform.localScale = Vector3.zero;
            star.color = new Color(1f, 1f, 1f, 0f);
            star.transform.DORotate(new Vector3(0f, 0f, 360f), 8f, RotateMode.FastBeyond360).SetLoops(-1);
            _StarEff(star);
        }
    }

    private void _StarEff(Image star)
    {
        // Positions span the rect's width and height around the anchor point; a 200-wide rect
        // gives x from -100 to 100.
        star.rectTransform.anchoredPosition = new Vector2(
            Random.Range(-RectTransform.rect.width / 2, RectTransform.rect.width / 2),
            Random.Range(-RectTransform.rect.height / 2, RectTransform.rect.height / 2));
        var time = Random.Range(0.5f, 1.5f);
        star.transform.DOScale(Random.Range(0.2f, MaxSizeSparkle), time).SetLoops(2, LoopType.Yoyo);
        // Scale and fade share the random duration, so both return to zero together, and the
        // fade's completion restarts the cycle with fresh random values.
        star.DOFade(0.6f, time).SetLoops(2, LoopType.Yoyo).OnComplete((() => { _StarEff(star); }));
    }
}
