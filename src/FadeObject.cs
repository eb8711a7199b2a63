/*
 * Starts an endless DOTween fade on the SpriteRenderer, or failing that the UI Image, toward alpha
 * FadeTo and back, each leg lasting Speed seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadeObject : MonoBehaviour
{
    public float Speed;
    public float FadeTo;

    void Start()
    {
        if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().DOFade(FadeTo, Speed).SetLoops(-1, LoopType.Yoyo);
        }
        else if (GetComponent<Image>())
        {
            GetComponent<Image>().DOFade(FadeTo, Speed).SetLoops(-1, LoopType.Yoyo);
        }
    }

    void Update()
    {

    }
}
