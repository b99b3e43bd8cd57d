/*
 * The frame loop that Unity runs (stand-in extra, namespace UnityEngine.StandIn): fixed frames of
 * 1/30 s of game time in Unity's order (Start before the first update, FixedUpdate, Update,
 * posted async continuations, coroutines, LateUpdate, Destroy at the end of the frame), scene
 * loads (a load destroys the objects of the old scene that are not DontDestroyOnLoad), and
 * a SynchronizationContext on the loop thread so that async/await continuations run inside the
 * loop. While outside work is pending (a web request, an async method) frames keep pace with the
 * wall clock; a coroutine that waits on a web request sees it finish within the frame (up to a few
 * seconds), so that the number of frames does not depend on the speed of the machine.
 * Exceptions thrown by scripts are printed like Unity's console does and the loop goes on.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal const int DontDestroyScene = -1;
        internal static int ActiveScene = 1;
        static int s_NextScene = 2;

        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<SceneLoad> s_SceneLoads = new List<SceneLoad>();
        static readonly ConditionalWeakTable<AsyncOperation, StrongBox<double>> s_BlockedFor = new ConditionalWeakTable<AsyncOperation, StrongBox<double>>();
        static readonly LoopContext s_Context = new LoopContext();
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrameWall;
        static int s_Suspend;
        static bool s_InStep;

        // Longest time one web request may hold its frame before frames go on without it.
        const double MaxBlockSeconds = 3.0;

        // ---- public API for the host and the tests ----

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            EnsureContext();
            DoLoad(name);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            EnsureContext();
            if (s_InStep)
            {
                throw new InvalidOperationException("Engine.Step called inside a frame");
            }
            s_InStep = true;
            try
            {
                KeepPace();

                Time.s_FrameCount++;
                Time.s_UnscaledTime += FrameTime;
                Time.s_DeltaTime = FrameTime * Time.s_TimeScale;
                Time.s_Time += Time.s_DeltaTime;

                AdvanceSceneLoads();
                RunStarts();
                while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    Time.s_FixedTime += Time.s_FixedDeltaTime;
                    Time.s_InFixedUpdate = true;
                    try
                    {
                        CallAll(Messages.Kind.FixedUpdate);
                    }
                    finally
                    {
                        Time.s_InFixedUpdate = false;
                    }
                }
                RunStarts();
                CallAll(Messages.Kind.Update);
                s_Context.RunPending();
                ResumeCoroutines();
                CallAll(Messages.Kind.LateUpdate);
                ProcessDestroyQueue();
            }
            finally
            {
                s_InStep = false;
                s_LastFrameWall = s_Clock.Elapsed.TotalSeconds;
            }
        }

        // The player quits the app (the host's `quit` or the end of its input): OnApplicationQuit to every behaviour.
        public static void Quit()
        {
            EnsureContext();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed)
                {
                    Call(mb, Messages.Of(mb).OnApplicationQuit);
                }
            }
        }

        public static void Reset()
        {
            EnsureContext();
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_SceneLoads.Clear();
            s_Context.Clear();
            s_Suspend = 0;
            ActiveScene = 1;
            Time.s_FrameCount = 0;
            Time.s_Time = 0;
            Time.s_UnscaledTime = 0;
            Time.s_FixedTime = 0;
            Time.s_DeltaTime = 0;
            Time.s_TimeScale = 1f;
            Random.Reseed();
            Placeholders.Reset();
        }

        // Prints an exception as Unity's console does; the loop goes on.
        public static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                // The frames of the reflection call into the script say nothing to its reader.
                if (line.Contains(" System.Reflection.") || line.Contains(" InvokeStub_"))
                {
                    continue;
                }
                Console.Error.WriteLine(line.TrimEnd('\r'));
            }
        }

        // ---- loop thread ----

        static void EnsureContext()
        {
            if (SynchronizationContext.Current != s_Context)
            {
                SynchronizationContext.SetSynchronizationContext(s_Context);
            }
            s_Context.LoopThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        static void KeepPace()
        {
            // A coroutine waiting on a web request: let the request finish within this frame.
            while (true)
            {
                s_Context.RunPending();
                AsyncOperation op = FirstOutsideOperation();
                if (op == null)
                {
                    break;
                }
                // Unity never holds a frame for a web request. Here the loop sleeps in steps of
                // about 1 ms and adds the time slept to that operation's total in s_BlockedFor. It
                // stops when the request is done or when the request has held frames for
                // MaxBlockSeconds in all, after which FirstOutsideOperation skips it.
                double t0 = s_Clock.Elapsed.TotalSeconds;
                Thread.Sleep(1);
                s_BlockedFor.GetOrCreateValue(op).Value += s_Clock.Elapsed.TotalSeconds - t0;
            }
            // Async methods or custom waits pending: no faster than the wall clock.
            if (s_Context.Operations > 0 || OutsideWaitPending())
            {
                double left = FrameTime - (s_Clock.Elapsed.TotalSeconds - s_LastFrameWall);
                if (left > 0 && s_Context.IsEmpty)
                {
                    s_Context.WaitForPost(TimeSpan.FromSeconds(left));
                }
            }
        }

        static AsyncOperation FirstOutsideOperation()
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (!co.m_Done && co.m_Waiting is AsyncOperation op && !(op is SceneLoad) && !op.isDone)
                {
                    StrongBox<double> spent;
                    if (!s_BlockedFor.TryGetValue(op, out spent) || spent.Value < MaxBlockSeconds)
                    {
                        return op;
                    }
                }
            }
            return null;
        }

        static bool OutsideWaitPending()
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Waiting is AsyncOperation op && !(op is SceneLoad) && !op.isDone)
                {
                    return true;
                }
                if (co.m_Waiting is CustomYieldInstruction)
                {
                    return true;
                }
            }
            return false;
        }

        // ---- objects ----

        internal static void RegisterObject(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            return new List<GameObject>(s_Objects);
        }

        internal static void Suspend()
        {
            s_Suspend++;
        }

        internal static void Resume(GameObject refresh)
        {
            s_Suspend--;
            if (refresh != null)
            {
                RefreshActivation(refresh);
            }
        }

        // Brings the lifecycle of every behaviour under go in line with its active state.
        internal static void RefreshActivation(GameObject go)
        {
            if (s_Suspend > 0 || go == null || go.m_Destroyed)
            {
                return;
            }
            Walk(go.m_Transform);
        }

        static void Walk(Transform t)
        {
            GameObject go = t.m_GameObject;
            if (go.m_Destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    UpdateState(mb, active);
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                if (child.m_Parent == t)
                {
                    Walk(child);
                }
            }
        }

        internal static void RefreshComponent(Component c)
        {
            if (s_Suspend > 0 || c.m_Destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                UpdateState(mb, mb.m_GameObject.activeInHierarchy);
            }
        }

        static void UpdateState(MonoBehaviour mb, bool active)
        {
            if (mb.m_Destroyed)
            {
                return;
            }
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Call(mb, Messages.Of(mb).Awake);
                if (mb.m_Destroyed)
                {
                    return;
                }
                active = mb.m_GameObject.activeInHierarchy;
            }
            bool want = active && mb.m_Enabled && mb.m_Awoken;
            if (want && !mb.m_EnabledState)
            {
                mb.m_EnabledState = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_PendingStart.Add(mb);
                }
                Call(mb, Messages.Of(mb).OnEnable);
            }
            else if (!want && mb.m_EnabledState)
            {
                mb.m_EnabledState = false;
                Call(mb, Messages.Of(mb).OnDisable);
            }
            if (!mb.m_GameObject.activeInHierarchy && mb.m_Coroutines != null && mb.m_Coroutines.Count > 0)
            {
                mb.StopAllCoroutines();
            }
        }

        static void Call(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (r is IEnumerator routine && mb.m_GameObject.activeInHierarchy)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                MonoBehaviour[] pending = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in pending)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started)
                    {
                        continue;
                    }
                    if (!mb.m_EnabledState)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    Call(mb, Messages.Of(mb).Start);
                }
            }
        }

        static void CallAll(Messages.Kind kind)
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState)
                {
                    continue;
                }
                Call(mb, Messages.Of(mb).Get(kind));
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, delay <= 0f ? -1 : Time.s_Time + delay));
        }

        static void ProcessDestroyQueue()
        {
            for (int round = 0; round < 100; round++)
            {
                List<Object> due = new List<Object>();
                for (int i = s_DestroyQueue.Count - 1; i >= 0; i--)
                {
                    if (s_DestroyQueue[i].Value <= Time.s_Time)
                    {
                        due.Insert(0, s_DestroyQueue[i].Key);
                        s_DestroyQueue.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Console.Error.WriteLine("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                if (c.m_GameObject != null)
                {
                    c.m_GameObject.m_Components.Remove(c);
                }
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Dying)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            Collect(go.m_Transform, all);
            foreach (GameObject g in all)
            {
                g.m_Dying = true;
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_EnabledState)
                    {
                        mb.m_EnabledState = false;
                        Call(mb, Messages.Of(mb).OnDisable);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    DestroyComponent(c);
                }
            }
            go.m_Transform.Detach();
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
            }
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                Collect(child, all);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnabledState)
                {
                    mb.m_EnabledState = false;
                    Call(mb, Messages.Of(mb).OnDisable);
                }
                mb.StopAllCoroutines();
                if (mb.m_Awoken)
                {
                    Call(mb, Messages.Of(mb).OnDestroy);
                }
            }
            c.m_Destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Add(routine);
            if (owner.m_Coroutines == null)
            {
                owner.m_Coroutines = new List<Coroutine>();
            }
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Waiting = null;
            if (co.m_Owner != null && co.m_Owner.m_Coroutines != null)
            {
                co.m_Owner.m_Coroutines.Remove(co);
            }
        }

        // Runs the coroutine until it yields something to wait on, or ends.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_ResumeFrame = Time.s_FrameCount + 1;
                if (y is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting)
                    {
                        continue;
                    }
                    co.m_Waiting = custom;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Add(nested);
                    continue;
                }
                if (y is Coroutine other && other.m_Done)
                {
                    continue;
                }
                co.m_Waiting = y;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.s_FrameCount < co.m_ResumeFrame)
            {
                return false;
            }
            object w = co.m_Waiting;
            if (w is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone;
            }
            if (w is Coroutine other)
            {
                return other.m_Done;
            }
            return true;
        }

        static void ResumeCoroutines()
        {
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co);
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co);
                    continue;
                }
                if (ready)
                {
                    co.m_Waiting = null;
                    Advance(co);
                }
            }
        }

        // ---- scenes ----

        sealed class SceneLoad : AsyncOperation
        {
            internal string m_Name;
            internal int m_FramesLeft = 3;
        }

        internal static AsyncOperation QueueSceneLoad(string name)
        {
            SceneLoad op = new SceneLoad();
            op.m_Name = name;
            s_SceneLoads.Add(op);
            return op;
        }

        // The first queued load reports its progress over three frames, then loads.
        static void AdvanceSceneLoads()
        {
            if (s_SceneLoads.Count == 0)
            {
                return;
            }
            SceneLoad op = s_SceneLoads[0];
            if (op.m_FramesLeft > 0)
            {
                op.m_FramesLeft--;
                // A load takes a fixed three frames whatever the scene holds, where in Unity the
                // time depends on the scene's contents. Progress goes to about 0.3, 0.6 and 0.9
                // (0.9 × 1/3, 2/3 and 3/3), and the scene loads on the fourth frame. Only the
                // first queued load advances, so later loads wait for it.
                op.progress = 0.9f * (3 - op.m_FramesLeft) / 3f;
                return;
            }
            s_SceneLoads.RemoveAt(0);
            DoLoad(op.m_Name);
            op.progress = 1f;
            op.isDone = true;
        }

        static void DoLoad(string name)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Transform.m_Parent == null && go.m_Scene != DontDestroyScene)
                {
                    DestroyNow(go);
                }
            }
            ActiveScene = s_NextScene++;
            Action build;
            s_Scenes.TryGetValue(name, out build);
            // The scene's objects are all made before any of them wakes up, as in a scene file.
            s_Suspend++;
            try
            {
                build?.Invoke();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                s_Suspend--;
            }
            if (s_Suspend == 0)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.m_Transform.m_Parent == null && go.m_Scene == ActiveScene)
                    {
                        RefreshActivation(go);
                    }
                }
            }
        }

        // ---- the loop's SynchronizationContext ----

        sealed class LoopContext : SynchronizationContext
        {
            readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> m_Queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();
            readonly AutoResetEvent m_Posted = new AutoResetEvent(false);
            int m_Operations;
            internal int LoopThreadId;

            internal int Operations
            {
                get { return Volatile.Read(ref m_Operations); }
            }

            internal bool IsEmpty
            {
                get { return m_Queue.IsEmpty; }
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                m_Queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                m_Posted.Set();
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread.ManagedThreadId == LoopThreadId)
                {
                    d(state);
                    return;
                }
                using (ManualResetEventSlim done = new ManualResetEventSlim(false))
                {
                    Post(s =>
                    {
                        try
                        {
                            d(s);
                        }
                        finally
                        {
                            done.Set();
                        }
                    }, state);
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref m_Operations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref m_Operations);
            }

            internal void WaitForPost(TimeSpan timeout)
            {
                m_Posted.WaitOne(timeout);
            }

            // Runs what was posted before this call; what they post runs next frame.
            internal void RunPending()
            {
                int n = m_Queue.Count;
                for (int i = 0; i < n; i++)
                {
                    KeyValuePair<SendOrPostCallback, object> item;
                    if (!m_Queue.TryDequeue(out item))
                    {
                        break;
                    }
                    try
                    {
                        item.Key(item.Value);
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }

            internal void Clear()
            {
                KeyValuePair<SendOrPostCallback, object> item;
                while (m_Queue.TryDequeue(out item))
                {
                }
                m_Operations = 0;
            }
        }
    }

    // The Unity messages a behaviour type declares, looked up once per type.
    sealed class Messages
    {
        internal enum Kind
        {
            FixedUpdate,
            Update,
            LateUpdate
        }

        static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();

        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;

        internal MethodInfo Get(Kind kind)
        {
            switch (kind)
            {
                case Kind.FixedUpdate:
                    return FixedUpdate;
                case Kind.Update:
                    return Update;
                default:
                    return LateUpdate;
            }
        }

        internal static Messages Of(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            Messages m;
            if (!s_Cache.TryGetValue(type, out m))
            {
                m = new Messages();
                m.Awake = Find(type, "Awake");
                m.OnEnable = Find(type, "OnEnable");
                m.Start = Find(type, "Start");
                m.FixedUpdate = Find(type, "FixedUpdate");
                m.Update = Find(type, "Update");
                m.LateUpdate = Find(type, "LateUpdate");
                m.OnDisable = Find(type, "OnDisable");
                m.OnDestroy = Find(type, "OnDestroy");
                m.OnApplicationQuit = Find(type, "OnApplicationQuit");
                s_Cache[type] = m;
            }
            return m;
        }

        static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m != null && !m.IsAbstract && !m.ContainsGenericParameters)
                {
                    return m;
                }
            }
            return null;
        }
    }
}
