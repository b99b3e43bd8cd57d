/*
 * Stands in for DOTween (DG.Tweening): Tween, Tweener, TweenerCore, Sequence, TweenCallback, Ease,
 * DOTween.Sequence and DOVirtual.DelayedCall, with the plugin option types. Tweens run over the
 * game's frames: a hidden runner GameObject (made on the first tween, DontDestroyOnLoad) advances
 * them in its Update by Time.deltaTime (DOVirtual.DelayedCall by Time.unscaledDeltaTime, DOTween's
 * default for it). Values move linearly whatever the Ease. A tween starts on the runner's next
 * update, waits its delay, takes its start value, calls OnStart, sets its value and calls OnUpdate
 * each frame, and at the end calls OnComplete and is gone. A tween whose target was destroyed is
 * killed without callbacks (a sequence, when the target of a tween it holds was destroyed).
 */
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool started;
        internal bool done;
        internal bool killed;
        internal bool nested;
        internal bool unscaled;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        /// <summary>True while the target (if any) still exists.</summary>
        internal virtual bool TargetAlive
        {
            get { return !hasTarget || target != null; }
        }

        /// <summary>Takes the start value when the tween starts playing.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Sets the value for a time from 0 to duration.</summary>
        internal abstract void Goto(float time);

        /// <summary>Advances by dt; returns true once the tween has completed.</summary>
        internal bool Advance(float dt)
        {
            if (killed || done)
            {
                return done;
            }
            if (!TargetAlive)
            {
                killed = true;
                return false;
            }
            elapsed += dt;
            if (!started)
            {
                if (elapsed < delay)
                {
                    return false;
                }
                started = true;
                Startup();
                Call(onStart);
                if (killed)
                {
                    return false;
                }
            }
            float t = Math.Min(elapsed - delay, duration);
            Goto(t);
            Call(onUpdate);
            if (t >= duration && !killed)
            {
                done = true;
                Call(onComplete);
            }
            return done;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween callback: " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
        }

        readonly List<Item> items = new List<Item>();

        internal void Add(Tween tween)
        {
            if (tween == null)
            {
                return;
            }
            tween.nested = true;
            items.Add(new Item { at = duration, tween = tween });
            duration += tween.delay + tween.duration;
        }

        /// <summary>A sequence dies with the target of any tween it holds.</summary>
        internal override bool TargetAlive
        {
            get { return items.TrueForAll(item => item.tween.TargetAlive); }
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal override void Goto(float time)
        {
            foreach (Item item in items)
            {
                Tween tween = item.tween;
                if (tween.killed || tween.done || time < item.at)
                {
                    continue;
                }
                tween.Advance(time - item.at - tween.elapsed);
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            TweenRunner.Add(sequence);
            return sequence;
        }
    }

    public static class DOVirtual
    {
        sealed class DelayedCallTween : Tween
        {
            internal override void Goto(float time)
            {
            }
        }

        /// <summary>Calls back after delay seconds of unscaled time (DOTween's default for this call).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            DelayedCallTween tween = new DelayedCallTween();
            tween.duration = delay;
            tween.unscaled = true;
            tween.onComplete = callback;
            TweenRunner.Add(tween);
            return tween;
        }
    }

    /// <summary>The hidden object that plays every running tween once a frame.</summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        static readonly List<Tween> running = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                running.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            running.Add(tween);
        }

        void Update()
        {
            Tween[] snapshot = running.ToArray();
            foreach (Tween tween in snapshot)
            {
                if (tween.nested || tween.killed || tween.done)
                {
                    continue;
                }
                tween.Advance(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            running.RemoveAll(t => t.nested || t.killed || t.done);
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                running.Clear();
                instance = null;
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tween of one value read through a getter and written through a setter.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal Func<T1> getter;
        internal Action<T1> setter;
        internal T2 endValue;
        internal Func<T1, T2, float, T1> lerp;
        internal Action<float> custom;
        T1 startValue;

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Goto(float time)
        {
            float t = duration > 0 ? time / duration : 1f;
            if (custom != null)
            {
                custom(t);
                return;
            }
            setter(lerp(startValue, endValue, t));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct FloatOptions
    {
    }
}
