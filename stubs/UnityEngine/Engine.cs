// Stand-in for Unity's player loop (no such class in Unity): the scene's root objects, the
// life-cycle calls found by name, coroutines, deferred Destroy and one frame of the loop,
// which the host calls with Engine.Frame().
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of game time that one frame advances (unscaled).</summary>
        public const float FrameStep = 1f / 60f;

        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<(Object obj, float time)> _delayedDestroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Called once a frame after the Update calls (stand-ins such as DOTween hook in here).</summary>
        public static event Action Updated;

        /// <summary>Called once a frame before the Update calls (physics, pointer input).</summary>
        public static event Action BeforeUpdate;

        /// <summary>Raised by Reset, for stand-ins that keep state of their own.</summary>
        public static event Action Resetting;

        /// <summary>Exceptions raised by game scripts, logged as Unity would, and counted.</summary>
        public static int ErrorCount;

        public static IReadOnlyList<GameObject> Roots
        {
            get { return _roots; }
        }

        // ---- Scene ----

        internal static void AddRoot(GameObject go)
        {
            if (!_roots.Contains(go))
            {
                _roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            _roots.Remove(go);
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
        }

        /// <summary>Makes go a prefab asset: out of the scene, its scripts never run, and it
        /// serves only to be instantiated.</summary>
        public static T MakeAsset<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
            {
                go.transform.SetParentSilently(null, false);
                RemoveRoot(go);
                go._isAsset = true;
            }
            return obj;
        }

        /// <summary>Clears the scene and the loop's state (for a fresh start in one process).</summary>
        public static void Reset()
        {
            foreach (var root in _roots.ToArray())
            {
                DestroyNow(root);
            }
            _roots.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _delayedDestroys.Clear();
            Time.Reset();
            Physics2D.Reset();
            Input.Reset();
            Resetting?.Invoke();
            ErrorCount = 0;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var root in _roots.ToArray())
            {
                if (!includeInactive && !root.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in root.Walk(includeInactive))
                {
                    if (type == typeof(GameObject))
                    {
                        if (c is Transform)
                        {
                            yield return c.gameObject;
                        }
                    }
                    else if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- Life cycle ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var method))
            {
                return method;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (method != null)
                {
                    break;
                }
            }
            _methods[(type, name)] = method;
            return method;
        }

        /// <summary>Calls a life-cycle or message method by name, if the script has one; an
        /// exception is logged and counted, as Unity does, and the loop goes on.</summary>
        internal static object Call(MonoBehaviour target, string name, object[] args)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return null;
            }
            var parameters = method.GetParameters();
            if (parameters.Length != (args?.Length ?? 0))
            {
                args = parameters.Length == 0 ? null : parameters.Select((p, i) => args != null && i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        public static void LogException(Exception e)
        {
            ErrorCount++;
            Debug.LogException(e);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive && !wasActive)
            {
                Activate(go);
            }
            else if (!isActive && wasActive)
            {
                Deactivate(go);
            }
        }

        internal static void OnHierarchyAdded(GameObject go)
        {
            if (go.transform._parent == null)
            {
                AddRoot(go);
            }
            if (go.activeInHierarchy)
            {
                Activate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                ActivateComponent(c);
            }
            foreach (var child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb._destroyed)
            {
                if (c is Behaviour b && !(c is MonoBehaviour) && b._enabled)
                {
                    (c as IEngineBehaviour)?.OnEnabled();
                }
                return;
            }
            if (!mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb._enabled && !mb._onEnableCalled && mb.gameObject.activeInHierarchy && !mb._destroyed)
            {
                mb._onEnableCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    CallOnDisable(mb);
                }
            }
            foreach (var child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb))
            {
                if (b is IEngineBehaviour e && b._enabled)
                {
                    e.OnEnabled();
                }
                return;
            }
            if (!mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb._enabled && !mb._onEnableCalled)
            {
                ActivateComponent(mb);
            }
            else if (!mb._enabled)
            {
                CallOnDisable(mb);
            }
        }

        /// <summary>OnDisable, once, for a script whose OnEnable ran.</summary>
        private static void CallOnDisable(MonoBehaviour mb)
        {
            if (mb._onEnableCalled)
            {
                mb._onEnableCalled = false;
                Call(mb, "OnDisable", null);
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!obj._destroyQueued)
            {
                obj._destroyQueued = true;
                _destroyQueue.Add(obj);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            _delayedDestroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                if (wasActive)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                if (go.transform._parent != null)
                {
                    go.transform._parent._children.Remove(go.transform);
                }
                RemoveRoot(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    CallOnDisable(mb);
                    if (mb._awoken)
                    {
                        Call(mb, "OnDestroy", null);
                    }
                    _behaviours.Remove(mb);
                }
                c._destroyed = true;
                c.gameObject?._components.Remove(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform._children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (var c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    if (mb._awoken)
                    {
                        Call(mb, "OnDestroy", null);
                    }
                    _behaviours.Remove(mb);
                }
                c._destroyed = true;
            }
            go._destroyed = true;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co.Owner == owner && match(co))
                {
                    co.Done = true;
                    _coroutines.Remove(co);
                }
            }
        }

        /// <summary>Runs the coroutine until its next wait, following nested enumerators.</summary>
        private static void Step(Coroutine co)
        {
            co.Wait = null;
            co.LastFrame = Time.frameCount;
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co);
                    return;
                }
                if (co.Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Wait = current;
                if (current is WaitForSeconds w)
                {
                    co.ResumeTime = Time.time + w.Seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.Done = true;
            _coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            var wait = co.Wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || co.LastFrame == Time.frameCount)
            {
                return false;
            }
            switch (wait)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= co.ResumeTime;
                case Coroutine other:
                    return other.Done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (!co.Done && co.Owner && co.Owner.gameObject.activeInHierarchy && Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }

        // ---- The frame ----

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb._destroyed && mb._enabled && mb._gameObject != null && mb._gameObject.activeInHierarchy;
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            // Each frame adds exactly FrameStep to game and real time, however long it really
            // took, where Unity measures the time that passed.
            Time.Advance(FrameStep);
            Input.BeginFrame();
            // Physics steps once per frame and FixedUpdate is never sent, unlike Unity, which runs
            // FixedUpdate and physics in fixedDeltaTime steps, zero or more times a frame.
            Physics2D.Step();
            RunSafely(BeforeUpdate);

            var behaviours = _behaviours.ToArray();
            // Start runs once, before a script's first Update.
            foreach (var mb in behaviours)
            {
                if (!mb._started && mb._awoken && Runs(mb))
                {
                    mb._started = true;
                    var routine = Call(mb, "Start", null) as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            foreach (var mb in behaviours)
            {
                if (mb._started && Runs(mb))
                {
                    Call(mb, "Update", null);
                }
            }
            RunCoroutines(false);
            RunSafely(Updated);
            foreach (var mb in behaviours)
            {
                if (mb._started && Runs(mb))
                {
                    Call(mb, "LateUpdate", null);
                }
            }
            RunCoroutines(true);

            foreach (var pending in _delayedDestroys.ToArray())
            {
                if (Time.time >= pending.time)
                {
                    _delayedDestroys.Remove(pending);
                    if (pending.obj)
                    {
                        QueueDestroy(pending.obj);
                    }
                }
            }
            while (_destroyQueue.Count > 0)
            {
                var batch = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (var obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void RunSafely(Action action)
        {
            if (action == null)
            {
                return;
            }
            foreach (Action handler in action.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationQuit...) to every running script.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var mb in _behaviours.ToArray())
            {
                if (Runs(mb))
                {
                    Call(mb, method, args.Length == 0 ? null : args);
                }
            }
        }

        /// <summary>Sends a message to the running scripts of one object (trigger and mouse calls).</summary>
        public static void SendTo(GameObject go, string method, params object[] args)
        {
            if (!go || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed)
                {
                    Call(mb, method, args.Length == 0 ? null : args);
                }
            }
        }
    }

    /// <summary>An engine-side component that wants to know when it is enabled.</summary>
    internal interface IEngineBehaviour
    {
        void OnEnabled();
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal float ResumeTime;
        internal int LastFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Owner = owner;
            Stack.Push(root);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time)
        {
            _until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < _until; }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        /// <summary>
        /// A handler added after Complete is never called, unlike Unity, which calls a handler
        /// added to a finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            // Real time here follows the frame clock, so WaitForSecondsRealtime counts frames of
            // FrameStep rather than wall-clock time as in Unity; like Unity's, it ignores
            // timeScale.
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = 0f;
            frameCount = 0;
        }
    }
}
