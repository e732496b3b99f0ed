// Stands in for the Unity engine: coroutines and the yield instructions the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> s_running = new List<Coroutine>();
        static bool s_inEndOfFrame;

        readonly MonoBehaviour m_owner;
        readonly IEnumerator m_routine;
        readonly List<Coroutine> m_waiters = new List<Coroutine>();
        internal bool m_done;
        int m_frame;
        double m_resumeAt;
        bool m_endOfFrame;
        Coroutine m_waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            s_running.Add(this);
        }

        internal void Resume()
        {
            bool more;
            try
            {
                more = m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (m_done) return;
            if (!more)
            {
                Stop();
                foreach (var waiter in m_waiters)
                    if (!waiter.m_done && waiter.m_waitFor == this)
                    {
                        waiter.m_waitFor = null;
                        waiter.Resume();
                    }
                return;
            }
            m_frame = Time.s_frame;
            m_resumeAt = 0;
            m_endOfFrame = false;
            m_waitFor = null;
            switch (m_routine.Current)
            {
                case WaitForSeconds wait:
                    m_resumeAt = Time.s_time + wait.m_seconds;
                    break;
                case WaitForEndOfFrame _:
                    m_endOfFrame = true;
                    if (s_inEndOfFrame) m_frame++;
                    break;
                case Coroutine other when !other.m_done:
                    m_waitFor = other;
                    other.m_waiters.Add(this);
                    break;
            }
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        /// Resumes, in start order, those whose wait is over: after Update (null, WaitForSeconds),
        /// or at the frame's end (WaitForEndOfFrame). A waiter on a Coroutine resumes when it ends.
        internal static void ResumeAll(bool endOfFrame)
        {
            s_running.RemoveAll(c => c.m_done);
            s_inEndOfFrame = endOfFrame;
            foreach (var c in s_running.ToArray())
            {
                if (c.m_done || c.m_waitFor != null || c.m_endOfFrame != endOfFrame) continue;
                if (endOfFrame ? Time.s_frame >= c.m_frame : Time.s_frame > c.m_frame && Time.s_time + 1e-5 >= c.m_resumeAt)
                    c.Resume();
            }
            s_inEndOfFrame = false;
        }
    }
}
