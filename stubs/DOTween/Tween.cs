// Stand-in for DOTween (DG.Tweening, a tweening package): tweens and sequences advanced by time on each Host frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float m_delay, m_position;
        internal bool m_autoKill = true, m_killed, m_complete;
        internal Action m_onComplete;

        internal abstract float Duration { get; }

        // Applies the state at time t (0..Duration) from the start of the tween's own run.
        internal abstract void Evaluate(float t);

        // Puts back the start values of whatever has already run.
        internal abstract void Rewind();

        // Moves to a position counted from before the delay; the first time the end is reached, OnComplete runs.
        internal void Goto(float position)
        {
            m_position = position;
            if (m_complete || position < m_delay)
                return;
            float t = Math.Min(position - m_delay, Duration);
            Evaluate(t);
            if (!m_killed && t >= Duration)
            {
                m_complete = true;
                if (m_onComplete != null)
                    m_onComplete();
            }
        }

        public void Restart()
        {
            if (m_killed)
                return;
            Rewind();
            m_position = 0f;
            m_complete = false;
        }

        public void Kill()
        {
            m_killed = true;
            DOTween.s_tweens.Remove(this);
        }
    }

    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object m_target;
        readonly float m_duration;
        readonly Func<Action<float>> m_startup;
        Action<float> m_apply;

        // startup reads the start value when the tween first runs and returns the setter of a progress 0..1.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            m_target = target;
            m_duration = duration;
            m_startup = startup;
        }

        internal override float Duration { get { return m_duration; } }

        internal override void Evaluate(float t)
        {
            if (!ReferenceEquals(m_target, null) && m_target == null)
            {
                Kill();
                return;
            }
            if (m_apply == null)
                m_apply = m_startup();
            float p = m_duration <= 0f ? 1f : t / m_duration;
            m_apply(1f - (1f - p) * (1f - p));   // DOTween's default ease, OutQuad
        }

        internal override void Rewind()
        {
            if (m_apply != null && !(!ReferenceEquals(m_target, null) && m_target == null))
                m_apply(0f);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_items = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, Action>> m_callbacks = new List<KeyValuePair<float, Action>>();
        float m_duration;
        int m_calledCount;

        internal Sequence() { }

        internal override float Duration { get { return m_duration; } }

        public Sequence Append(Tween t) { return Insert(m_duration, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.s_tweens.Remove(t);
            m_items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            m_duration = Math.Max(m_duration, atPosition + t.m_delay + t.Duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_duration += interval;
            return this;
        }

        public Sequence AppendCallback(Action callback)
        {
            m_callbacks.Add(new KeyValuePair<float, Action>(m_duration, callback));
            return this;
        }

        internal override void Evaluate(float t)
        {
            foreach (var item in m_items)
            {
                if (t >= item.Key && !item.Value.m_killed)
                    item.Value.Goto(t - item.Key);
            }
            // Callbacks are added in time order; each runs once per play.
            while (m_calledCount < m_callbacks.Count && m_callbacks[m_calledCount].Key <= t)
                m_callbacks[m_calledCount++].Value();
        }

        internal override void Rewind()
        {
            for (int i = m_items.Count - 1; i >= 0; i--)
            {
                Tween t = m_items[i].Value;
                t.Rewind();
                t.m_position = 0f;
                t.m_complete = false;
            }
            m_calledCount = 0;
        }
    }
}
