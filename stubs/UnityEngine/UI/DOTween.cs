// Stand-in for DOTween: DOSizeDelta, OnComplete and Kill, run in game time by the engine's frame loop (Engine.Ticked).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback m_OnComplete;
        internal float m_Duration, m_Elapsed;
        internal bool m_Active;

        // Sets the value at progress 0..1; returns false when the target is gone (the tween then dies silently).
        internal abstract bool Apply(float progress);

        internal void Start() { m_Active = true; Engine.Ticked += Tick; }

        void Tick(float dt)
        {
            m_Elapsed += dt;
            if (m_Elapsed < m_Duration) { if (!Apply(m_Elapsed / m_Duration)) Stop(); }
            else End(true);
        }

        internal void Stop() { m_Active = false; Engine.Ticked -= Tick; }

        internal void End(bool complete)
        {
            if (!m_Active) return;
            Stop();
            if (complete && Apply(1f) && m_OnComplete != null) m_OnComplete();
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        Sequence() { }
        internal override bool Apply(float progress) { return true; }
    }

    sealed class SizeDeltaTweener : Tweener
    {
        readonly RectTransform m_Target;
        readonly Vector2 m_From, m_To;

        internal SizeDeltaTweener(RectTransform target, Vector2 to, float duration)
        {
            m_Target = target; m_From = target.sizeDelta; m_To = to; m_Duration = duration;
        }

        // DOTween's default ease, OutQuad.
        internal override bool Apply(float progress)
        {
            if (m_Target == null) return false;
            float e = progress * (2f - progress);
            m_Target.sizeDelta = new Vector2(m_From.x + (m_To.x - m_From.x) * e, m_From.y + (m_To.y - m_From.y) * e);
            return true;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            var t = new SizeDeltaTweener(target, endValue, duration);
            t.Start();
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // Kill(true) jumps to the end and fires OnComplete; Kill(false) does not.
        public static void Kill(this Tween t, bool complete = false) { t.End(complete); }
    }
}
