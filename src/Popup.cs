using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every dialog. Show brings it to the front, fades the blur in and, one frame later
/// (OnLoadComplete), grows the group in; OnShowComplete follows when the group is in. Hide fades
/// and shrinks it out and then deactivates it. All of it runs on unscaled time, so dialogs open
/// while the game is paused.
/// </summary>
public class Popup : BaseController
{
    public RectTransform Group;
    public Image BackgroundBlur;

    /// <summary>
    /// The blur's shown colour, taken from the scene's BackgroundBlur in Awake.
    /// </summary>
    protected Color _blurColor;
    protected float _timeOpen = 0.25f;

    private Coroutine _opening;

    public virtual void Awake()
    {
        _blurColor = BackgroundBlur.color;
    }

    public virtual void Start()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();

        DOTween.Kill(BackgroundBlur);
        BackgroundBlur.color = new Color(_blurColor.r, _blurColor.g, _blurColor.b, 0);
        BackgroundBlur.DOFade(_blurColor.a, _timeOpen).SetUpdate(true);

        // The group stays hidden until the dialog has filled itself in.
        DOTween.Kill(Group);
        Group.localScale = Vector3.zero;
        if (_opening != null)
        {
            StopCoroutine(_opening);
        }
        _opening = StartCoroutine(Open());
    }

    private IEnumerator Open()
    {
        yield return null;
        OnLoadComplete();
        TweenGroup();
        yield return new WaitForSecondsRealtime(_timeOpen);
        _opening = null;
        OnShowComplete();
    }

    public virtual void TweenGroup(float delayTime = 0)
    {
        Group.DOScale(1, _timeOpen).SetEase(Ease.OutBack).SetDelay(delayTime).SetUpdate(true);
    }

    /// <summary>
    /// Called a frame after Show, once the dialog's own Show has set it up, just before the group
    /// comes in.
    /// </summary>
    public virtual void OnLoadComplete()
    {
    }

    public virtual void OnShowComplete()
    {
    }

    public virtual void Hide()
    {
        if (_opening != null)
        {
            StopCoroutine(_opening);
            _opening = null;
        }
        DOTween.Kill(BackgroundBlur);
        DOTween.Kill(Group);
        Color shownColor = BackgroundBlur.color;
        BackgroundBlur.DOFade(0, _timeOpen).SetUpdate(true);
        Group.DOScale(0, _timeOpen).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
            // Left as shown, for a dialog whose own Show does not call this one's (DialogLoad).
            Group.localScale = Vector3.one;
            BackgroundBlur.color = shownColor;
        });
    }
}
