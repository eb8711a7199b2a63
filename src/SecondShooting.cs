/*
 * Base for timed secondary attacks. OnShoot activates the object, waits TimeDelay plus TimeShoot
 * seconds, then calls OnShootDone to deactivate it.
 */
using UnityEngine;
using DG.Tweening;

public class SecondShooting : MonoBehaviour
{
    public float TimeShoot = 2;
    public float TimeDelay = 1;

    public virtual void OnPrepare(bool isSound = true)
    {

    }

    public virtual void OnShoot()
    {
        gameObject.SetActive(true);
        DOTween.Sequence().AppendInterval(TimeDelay).AppendInterval(TimeShoot).OnComplete(delegate
        {
            OnShootDone();
        });
    }

    public virtual void OnShootDone()
    {
        // Skips the call if the object was destroyed before the tween finished.
        if (this)
        {
            gameObject.SetActive(false);
        }
    }
}
