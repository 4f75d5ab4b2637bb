// Stand-in for DOTween (DG.Tweening): tweens advance with Engine.Tick over their duration, fire
// OnUpdate each frame and OnComplete once at the end; delays, loops and Kill as the game uses them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal TweenCallback onUpdate, onComplete, onStart;
        internal float duration, delay, elapsed, overshoot = 1.70158f;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started, killed;
        internal object target;


        public void Kill(bool complete = false)
        {
            // The complete argument is ignored, so the tween just stops where it is without
            // OnComplete, whereas DOTween's Kill(true) first jumps the tween to its end and fires
            // OnComplete.
            killed = true;
        }

        internal void Startup()
        {
            started = true;
            Capture();
            if (onStart != null) onStart();
        }

        internal abstract void Capture();
        internal abstract void Apply(float t);

        internal static float Evaluate(Ease ease, float t, float s)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, t * 2f, s) / 2f : 0.5f + Evaluate(Ease.OutBack, t * 2f - 1f, s) / 2f;
                default: return t;
            }
        }

        /// <summary>Advances by dt; false once the tween has ended.</summary>
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return false;
            }
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return true;
                dt = -delay;
            }
            if (!started) Startup();
            elapsed += dt;
            while (true)
            {
                float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
                // Only Yoyo reverses direction; Incremental plays like Restart here, whereas
                // DOTween's Incremental adds the full change again on each loop.
                bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
                float eased = Evaluate(ease, backwards ? 1f - t : t, overshoot);
                Apply(eased);
                if (t < 1f) break;
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    if (onUpdate != null) onUpdate();
                    killed = true;
                    if (onComplete != null) onComplete();
                    return false;
                }
                elapsed -= duration;
                if (duration <= 0f) break;
            }
            if (onUpdate != null) onUpdate();
            return !killed;
        }
    }

    public abstract class Tweener : Tween { }


    sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly T m_End;
        readonly Func<T, T, float, T> m_Lerp;
        T m_Start;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_End = end;
            m_Lerp = lerp;
            this.duration = duration;
        }

        internal override void Capture() { m_Start = m_Getter(); }
        internal override void Apply(float t) { m_Setter(m_Lerp(m_Start, m_End, t)); }
    }

    sealed class PunchTweener : Tweener
    {
        readonly Transform m_Transform;
        readonly Vector3 m_Punch;
        readonly int m_Vibrato;
        readonly float m_Elasticity;
        Vector3 m_Start;

        internal PunchTweener(Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            m_Transform = t;
            m_Punch = punch;
            m_Vibrato = Math.Max(1, vibrato);
            m_Elasticity = elasticity;
            this.duration = duration;
            target = t;
            ease = Ease.Linear;
        }

        internal override void Capture() { m_Start = m_Transform.localScale; }

        internal override void Apply(float t)
        {
            float wave = (float)Math.Sin(t * m_Vibrato * Math.PI) * (1f - t) * (t < 1f / m_Vibrato ? 1f : m_Elasticity);
            m_Transform.localScale = m_Start + m_Punch * wave;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Tweens.Add(tween);
            return tween;
        }

        /// <summary>Called by Engine.Tick once a frame.</summary>
        internal static void Update(float dt)
        {
            foreach (var t in s_Tweens.ToArray())
            {
                bool alive;
                try
                {
                    alive = t.Step(dt);
                }
                catch (Exception e)
                {
                    Engine.Exceptions.Add(e);
                    Debug.LogException(e);
                    alive = false;
                    t.killed = true;
                }
                if (!alive) s_Tweens.Remove(t);
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t)));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTweener<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
        }

    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return DOTween.Add(new PunchTweener(target, punch, duration, vibrato, elasticity));
        }



        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetTarget(target);
        }

    }
}
