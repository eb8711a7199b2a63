/*
 * Pulses the object's scale to ScaleTo and back every TimeScale seconds, forever.
 */
using DG.Tweening;

using UnityEngine;

public class YoyoScaleObject : MonoBehaviour
{
    public float TimeScale;
    public float ScaleTo;

    void Start()
    {
        transform.DOScale(Vector2.one*ScaleTo,TimeScale).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {

    }
}
