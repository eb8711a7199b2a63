// Stand-in for DOTween's shortcut tweens (DG.Tweening.ShortcutExtensions and its UI and sprite
// modules): each tweens one property of its target from the value it has when the tween starts.
// Single-axis tweens change only their axis, reading the others live.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // There is no snapping argument here, unlike DOTween's DOMove, whose optional snapping
            // rounds the values to whole numbers; the other moves, DOSizeDelta and
            // DOHorizontalNormalizedPos lack it too, and only DOAnchorPos takes it.
            return new Tweener(target, duration, () =>
            {
                var from = target.position;
                return t => target.position = Vector3.LerpUnclamped(from, endValue, t);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.position.y, v =>
            {
                var p = target.position;
                p.y = v;
                target.position = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localPosition;
                return t => target.localPosition = Vector3.LerpUnclamped(from, endValue, t);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localPosition.x, v =>
            {
                var p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localPosition.y, v =>
            {
                var p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localScale;
                return t => target.localScale = Vector3.LerpUnclamped(from, endValue, t);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localScale.x, v =>
            {
                var s = target.localScale;
                s.x = v;
                target.localScale = s;
            }, endValue, duration);
        }

        /// <summary>Fast takes the shortest way to the end angles; FastBeyond360 turns by the full
        /// difference (0 to 360 is a whole turn).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.eulerAngles;
                var to = endValue;
                if (mode == RotateMode.Fast)
                {
                    to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
                }
                return t => target.eulerAngles = Vector3.LerpUnclamped(from, to, t);
            });
        }

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        // ---- UI ----

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.anchoredPosition;
                return t =>
                {
                    var p = Vector2.LerpUnclamped(from, endValue, t);
                    target.anchoredPosition = snapping ? new Vector2(Mathf.Round(p.x), Mathf.Round(p.y)) : p;
                };
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.sizeDelta;
                return t => target.sizeDelta = Vector2.LerpUnclamped(from, endValue, t);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return t => target.color = new Color(from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                    from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t);
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return FloatTween(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return FloatTween(target, () => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration);
        }

        // ---- Sprite ----

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);
        }

        /// <summary>A float property of target, from its value at start to endValue.</summary>
        private static Tweener FloatTween(object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get();
                return t => set(Mathf.LerpUnclamped(from, endValue, t));
            });
        }

        private static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
