// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core): tweens and sequences with their settings
// (delay, loops, ease, independent update, callbacks), killed by tween or by target, advanced once
// a frame from UnityEngine.Engine.Updated. A tween starts on the frame after it is made, and takes
// its start value then (after its delay); one whose target is destroyed is killed.
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// Only seven eases exist in this stub. DOTween's Ease has many more (sine, cubic, expo,
    /// elastic and others), so code using any of those will not build against it.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutQuart,
        InBack,
        OutBack,
        OutBounce
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object _target;
        internal float _duration;
        internal float _delay;
        internal float _elapsed;
        internal int _loops = 1;
        internal LoopType _loopType;
        internal Ease _ease;
        internal bool _unscaled;
        internal bool _started;
        internal bool _completed;
        internal bool _killed;
        internal bool _nested;
        internal readonly int _createdFrame;
        internal TweenCallback _onComplete;
        internal TweenCallback _onPlay;

        internal Tween(Ease ease)
        {
            _ease = ease;
            _createdFrame = Time.frameCount;
            DOTween.Add(this);
        }

        internal bool TargetDestroyed
        {
            get { return _target is UnityEngine.Object o && o == null; }
        }

        internal float FullDuration
        {
            get { return _loops < 0 ? float.PositiveInfinity : _duration * _loops; }
        }

        /// <summary>Captures the start values (once, when the tween first plays).</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Sets the tween at a position within one cycle (0..duration).</summary>
        internal abstract void ApplyAt(float position);

        /// <summary>Called when a Restart loop begins a new cycle.</summary>
        internal virtual void NewCycle()
        {
        }

        /// <summary>One frame of a top-level tween: the delay, then the time.</summary>
        internal void Advance(float deltaTime)
        {
            if (_delay > 0f)
            {
                _delay -= deltaTime;
                if (_delay > 0f)
                {
                    return;
                }
                deltaTime = -_delay;
                _delay = 0f;
            }
            Goto(_elapsed + deltaTime);
            if (_completed)
            {
                _killed = true;
            }
        }

        /// <summary>Moves to an elapsed time over all loops, firing what lies on the way.</summary>
        internal void Goto(float to)
        {
            if (!_started)
            {
                _started = true;
                Startup();
                _onPlay?.Invoke();
            }
            float full = FullDuration;
            to = Math.Min(to, full);
            for (int loop = LoopAt(_elapsed), last = LoopAt(to); loop < last && !_killed; loop++)
            {
                ApplyAt(_loopType == LoopType.Yoyo && loop % 2 == 1 ? 0f : _duration);
                if (_loopType == LoopType.Restart)
                {
                    NewCycle();
                }
            }
            if (_killed)
            {
                return;
            }
            _elapsed = to;
            ApplyAt(PositionAt(to));
            if (to >= full && !_completed && !_killed)
            {
                _completed = true;
                _onComplete?.Invoke();
            }
        }

        private int LoopAt(float elapsed)
        {
            if (_duration <= 0f)
            {
                return 0;
            }
            return (int)Math.Min(elapsed / _duration, _loops < 0 ? int.MaxValue : _loops - 1);
        }

        private float PositionAt(float elapsed)
        {
            if (_duration <= 0f)
            {
                return 0f;
            }
            int loop = LoopAt(elapsed);
            float position = Math.Min(elapsed - loop * _duration, _duration);
            return _loopType == LoopType.Yoyo && loop % 2 == 1 ? _duration - position : position;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuart:
                    return 1f - (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InBack:
                    return t * t * ((back + 1f) * t - back);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((back + 1f) * t + back) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    /// <summary>A tween of one value: its setup takes the start value and returns the setter of
    /// the eased progress (0..1, beyond for Back eases).</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> _setup;
        private Action<float> _apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(Ease.OutQuad)
        {
            _target = target;
            _duration = Math.Max(duration, 0f);
            _setup = setup;
        }

        internal override void Startup()
        {
            _apply = _setup();
        }

        internal override void ApplyAt(float position)
        {
            _apply(Evaluate(_ease, _duration > 0f ? position / _duration : 1f));
        }
    }

    /// <summary>A timeline of nested tweens and callbacks, driven by its own time.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float At, Tween Tween, TweenCallback Callback)> _items = new List<(float, Tween, TweenCallback)>();
        private float _previous = -1f;

        internal Sequence() : base(Ease.Linear)
        {
        }

        internal Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween._nested = true;
                at += tween._delay;
                tween._delay = 0f;
                tween._loops = Math.Max(tween._loops, 1);
                _duration = Math.Max(_duration, at + tween.FullDuration);
            }
            _items.Insert(_items.FindLastIndex(item => item.At <= at) + 1, (at, tween, callback));
            return this;
        }

        internal Sequence AddInterval(float interval)
        {
            _duration += Math.Max(interval, 0f);
            return this;
        }

        internal override void ApplyAt(float position)
        {
            if (_duration > 0f && _ease != Ease.Linear)
            {
                position = Mathf.Clamp(Evaluate(_ease, position / _duration) * _duration, 0f, _duration);
            }
            bool forward = position >= _previous;
            for (int n = 0; n < _items.Count && !_killed; n++)
            {
                var (at, tween, callback) = _items[forward ? n : _items.Count - 1 - n];
                if (tween == null)
                {
                    if (forward && _previous < at && at <= position)
                    {
                        callback?.Invoke();
                    }
                    continue;
                }
                float end = at + tween.FullDuration;
                bool crossed = forward ? position >= at && _previous < end : _previous >= at && position <= end;
                if (crossed && !tween.TargetDestroyed)
                {
                    tween.Goto(position >= end ? tween.FullDuration : Math.Max(position - at, 0f));
                }
            }
            _previous = position;
        }

        internal override void NewCycle()
        {
            _previous = -1f;
            foreach (var item in _items)
            {
                if (item.Tween != null)
                {
                    item.Tween._completed = false;
                    item.Tween._elapsed = 0f;
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _active = new List<Tween>();

        static DOTween()
        {
            Engine.Updated += Update;
            Engine.Resetting += _active.Clear;
        }

        internal static void Add(Tween tween)
        {
            _active.Add(tween);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Only the int overload of To exists here, whereas DOTween also offers To for floats,
        /// vectors, colours and other types.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                int from = getter();
                return t => setter((int)Math.Round(from + (endValue - from) * (double)t));
            });
        }

        /// <summary>Kills the running tweens whose target is the given object (not those nested
        /// in a sequence); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (var tween in _active.ToArray())
            {
                // Only the tween's target is compared here. DOTween's Kill also matches tweens by
                // the id given through SetId, which this stub does not have.
                if (!tween._killed && !tween._nested && tween._target != null && ReferenceEquals(tween._target, targetOrId))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Once a frame: each running tween made before this frame advances by its
        /// time's delta; a throwing callback is logged and kills its tween.</summary>
        private static void Update()
        {
            foreach (var tween in _active.ToArray())
            {
                if (tween._killed || tween._nested || tween._createdFrame == Time.frameCount)
                {
                    continue;
                }
                if (tween.TargetDestroyed)
                {
                    tween._killed = true;
                    continue;
                }
                float deltaTime = tween._unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (deltaTime <= 0f)
                {
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    tween._killed = true;
                    Engine.LogException(e);
                }
            }
            _active.RemoveAll(tween => tween._killed || tween._nested);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return t.SetLoops(loops, t._loopType);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t._started)
            {
                t._loops = loops < 0 ? -1 : Math.Max(loops, 1);
                t._loopType = loopType;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t._started)
            {
                t._delay = delay;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease;
            return t;
        }

        /// <summary>isIndependentUpdate: advance on unscaled time (Time.timeScale ignored).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t._unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            return t;
        }

        /// <summary>Fired when the tween starts playing, after its delay.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onPlay = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(s._duration, t, null);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s.AddInterval(interval);
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Add(s._duration, null, callback);
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (not one nested in a sequence); complete first sends it to its
        /// end, firing OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t._killed || t._nested)
            {
                return;
            }
            if (complete && !t._completed && t._loops >= 0)
            {
                try
                {
                    t._delay = 0f;
                    t.Goto(float.MaxValue);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
            t._killed = true;
        }
    }
}
