using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of most scripts: short ways to the GameController and its services, and shared UI helpers.
/// </summary>
public class BaseController : MonoBehaviour
{
    public static GameController GameController
    {
        get { return GameController.Instance; }
    }

    /// <summary>
    /// The open play stage, or null while it is not open.
    /// </summary>
    public static PlayController PlayController
    {
        get { return ScreenManager.PlayController; }
    }

    public static DialogManager DialogManager
    {
        get { return GameController.DialogManager; }
    }

    public static PrefabController PrefabController
    {
        get { return GameController.PrefabController; }
    }

    public static AudioController AudioController
    {
        get { return GameController.AudioController; }
    }

    public static AdsController AdsController
    {
        get { return GameController.AdsController; }
    }

    public static AnalyticsController AnalyticsController
    {
        get { return GameController.AnalyticsController; }
    }

    public static PurchaseController PurchaseController
    {
        get { return GameController.PurchaseController; }
    }

    public static ScreenManager ScreenManager
    {
        get { return GameController.ScreenManager; }
    }

    /// <summary>
    /// A new UI image of the sprite's size under parent, at the parent's centre.
    /// </summary>
    public Image CreateImage(Sprite sprite, Transform parent)
    {
        var go = new GameObject(sprite ? sprite.name : "Image", typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var image = go.AddComponent<Image>();
        image.sprite = sprite;
        image.SetNativeSize();
        return image;
    }

    /// <summary>
    /// Counts the text from one number to another, each value followed by suffix. The text is left
    /// alone until the delay has passed. Runs on unscaled time, so it counts while the game is
    /// paused.
    /// </summary>
    public static void TweenNumber(int from, int to, Text text, float time, string suffix, float delay = 0)
    {
        int value = from;
        DOTween.To(() => value, x =>
        {
            value = x;
            text.text = value + suffix;
        }, to, time).SetDelay(delay).SetUpdate(true);
    }

    /// <summary>
    /// Counts the text from one number of seconds to another, shown as FormatUtil.FormatTime.
    /// </summary>
    public static void TweenTime(int from, int to, Text text, float time, float delay)
    {
        int value = from;
        DOTween.To(() => value, x =>
        {
            value = x;
            text.text = FormatUtil.FormatTime(value);
        }, to, time).SetDelay(delay).SetUpdate(true);
    }

    public static void SetSkeletonDataAsset(SkeletonGraphic skeleton, SkeletonDataAsset asset)
    {
        skeleton.skeletonDataAsset = asset;
        skeleton.Initialize(true);
    }

    public static void SetSkeletonDataAsset(SkeletonAnimation skeleton, SkeletonDataAsset asset)
    {
        skeleton.skeletonDataAsset = asset;
        skeleton.Initialize(true);
    }

    public static void SetSkeletionSkin(SkeletonGraphic skeleton, string skin)
    {
        skeleton.Skeleton.SetSkin(skin);
        skeleton.Skeleton.SetSlotsToSetupPose();
    }

    public static void SetSkeletionSkin(SkeletonAnimation skeleton, string skin)
    {
        skeleton.Skeleton.SetSkin(skin);
        skeleton.Skeleton.SetSlotsToSetupPose();
    }

    public void SetAnim(SkeletonGraphic skeleton, string animName, bool loop)
    {
        skeleton.AnimationState.SetAnimation(0, animName, loop);
    }
}
