/*
 * Plays a reveal for a newly obtained part, then flies the part's icon to a target object before
 * hiding. Start spawns ten star images that twinkle without end in the background. Show picks the
 * icon for the part's type and restarts a single DOTween sequence, held in _tween, that scales the
 * icon in, waits and calls Close. Close fades the glow and blur, then either moves the icon onto
 * goTarget or hides at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class DialogNewDevice : Popup {

    public Sprite SpriteStar;
    public Image GlowImage;
    public SkeletonGraphic SkeletonGraphicIcon;
    public SkeletonGraphic PartTiny;
    public Image ImagePowerCore;

    public Text TextSuccess;

    /// <summary>
    /// Holds the running reveal sequence so a later Show can kill it before starting a new one;
    /// otherwise an older sequence could still call Close.
    /// </summary>
    Tween _tween;

    void Start () {
        StartStarEff ();
    }

    void StartStarEff () {

        // Each star starts invisible at scale zero and spins a full turn every 8 seconds with
        // infinite loops, while _StarEff drives its twinkle.
        for (int i = 0; i < 10; i++) {
            Image star = CreateImage (SpriteStar, this.transform);
            star.transform.localScale = Vector3.zero;
            star.color = new Color (1, 1, 1, 0);

            star.transform.DORotate (new Vector3 (0, 0, 360), 8, RotateMode.FastBeyond360).SetLoops (-1);

            _StarEff (star);
        }

    }

    void _StarEff (Image star) {
        RectTransform rectTransform = GetComponent<RectTransform> ();

        // Picks a random point inside this dialog's rect, centred on the origin; for example, an
        // 800x600 rect gives x in -400..400 and y in -300..300.
        star.transform.localPosition = new Vector2 (Random.Range (-rectTransform.rect.width / 2, rectTransform.rect.width / 2), Random.Range (-rectTransform.rect.height / 2, rectTransform.rect.height / 2));

        float duration = Random.Range (0.5f, 1.5f);
        // Scale and fade both use the same duration and yoyo twice, so one cycle lasts 2 * duration,
        // between 1 and 3 seconds.
        star.transform.DOScale (Random.Range (0.5f, 1f), duration).SetLoops (2, LoopType.Yoyo);
        // Completing the fade calls _StarEff again, so each star jumps to a new spot and twinkles
        // again without end.
        star.DOFade (0.6f, duration).SetLoops (2, LoopType.Yoyo).OnComplete (() => {
            _StarEff (star);
        });
    }

    /// <summary>
    /// Show success dialog with parameter part get
    /// </summary>
    public void Show (Part part, GameObject goTarget) {
        TextSuccess.gameObject.SetActive (true);

        AudioController.PlayOneShot ("Audios/Effect/reward");

        SkeletonGraphicIcon.gameObject.SetActive (false);
        PartTiny.gameObject.SetActive (false);
        ImagePowerCore.gameObject.SetActive (false);

        if (part.Type == (int)PartType.MAIN) {
            SkeletonGraphicIcon.gameObject.SetActive (true);
            // Scale and position are zeroed so the scale-in tween grows the icon from nothing at
            // the centre, even after a previous Close moved it to a target.
            SkeletonGraphicIcon.gameObject.transform.localScale = Vector3.zero;
            SkeletonGraphicIcon.gameObject.transform.localPosition = Vector3.zero;

            SetSkeletonDataAsset (SkeletonGraphicIcon, PrefabController.ShipsConstructAsset[part.Id]);
            SetSkeletionSkin (SkeletonGraphicIcon, part.NameSkin);

            if (_tween != null) {
                _tween.Kill ();
            }

            // Main parts wait 0.25 s, scale in over 0.25 s, play the non-looping construct
            // animation, switch to looping idle after 2.1 s, then call Close 0.5 s later, so Close
            // runs about 3.1 s after Show.
            _tween = DOTween.Sequence().AppendInterval (0.25f).Append (SkeletonGraphicIcon.transform.DOScale (Vector3.one, 0.25f).SetEase(Ease.OutBack)).AppendCallback(() => {
                SetAnim (SkeletonGraphicIcon, "construct", false);
            }).AppendInterval (2.1f).AppendCallback (() => {
                SetAnim (SkeletonGraphicIcon, "idle", true);
            }).AppendInterval (0.5f).AppendCallback(() => {
                Close(goTarget, SkeletonGraphicIcon.gameObject);
            });

        } else if (part.Type == (int)PartType.SUB) {
            PartTiny.gameObject.SetActive (true);
            PartTiny.gameObject.transform.localScale = Vector3.zero;
            PartTiny.gameObject.transform.localPosition = Vector3.zero;

            SetSkeletionSkin (PartTiny, part.NameSkin);

            if (_tween != null) {
                _tween.Kill ();
            }

            // Sub parts scale to twice normal size and close 2.5 s after Show (0.25 + 0.25 + 2).
            _tween = DOTween.Sequence ().AppendInterval (0.25f).Append (PartTiny.transform.DOScale (Vector3.one * 2, 0.25f).SetEase (Ease.OutBack)).AppendInterval (2).AppendCallback (() => {
                Close(goTarget, PartTiny.gameObject);
            });
        } else if (part.Type == (int)PartType.COREPOWER) {
            ImagePowerCore.gameObject.SetActive (true);
            ImagePowerCore.gameObject.transform.localScale = Vector3.zero;
            ImagePowerCore.gameObject.transform.localPosition = Vector3.zero;

            ImagePowerCore.sprite = PrefabController.GetPowerCoreSprite (part.Rank, part.Id);

            if (_tween != null) {
                _tween.Kill ();
            }

            _tween = DOTween.Sequence().AppendInterval (0.25f).Append (ImagePowerCore.transform.DOScale (Vector3.one, 0.25f).SetEase (Ease.OutBack)).AppendInterval (2).AppendCallback (() => {
                Close(goTarget, ImagePowerCore.gameObject);
            });
        }

        // Close fades the glow to zero alpha, so it is reset to opaque white on each Show.
        GlowImage.color = Color.white;

        base.Show();
    }

    void Close (GameObject goTarget, GameObject icon) {
        TextSuccess.gameObject.SetActive (false);

        GlowImage.DOFade (0, 0.2f);
        BackgroundBlur.DOFade (0, 0.2f);

        // Unity's bool conversion also treats a destroyed goTarget as false, and the dialog then
        // just hides. Otherwise the icon takes on the target's local scale and world position over
        // 0.3 s, and Hide runs when the move completes.
        if (goTarget) {
            icon.transform.DOScale (goTarget.transform.localScale, 0.3f);
            icon.transform.DOMove (goTarget.transform.position, 0.3f).OnComplete (Hide);
        } else {
            Hide();
        }
    }
}
