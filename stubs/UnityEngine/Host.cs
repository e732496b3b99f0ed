// Stands in for the Unity engine's player loop: what the host example and tests call to run it.
using System;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static event Action<float> PhysicsStep;
        internal static event Action<float> Tick;
        internal static event Action Cleared;

        /// One frame: Start, physics, Update, coroutines, tweens, LateUpdate, end of frame.
        public static void Step(float deltaTime)
        {
            Time.s_frame++;
            Time.deltaTime = deltaTime;
            Time.s_time += deltaTime;
            GameObject.s_all.RemoveAll(g => g.m_destroyed);
            MonoBehaviour.s_all.RemoveAll(b => b.m_destroyed);
            var behaviours = MonoBehaviour.s_all.ToArray();
            foreach (var b in behaviours)
                if (!b.m_started && b.Live)
                {
                    b.m_started = true;
                    if (b.Message("Start") is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
                }
            PhysicsStep?.Invoke(deltaTime);
            Send("Update");
            Coroutine.ResumeAll(false);
            Tick?.Invoke(deltaTime);
            Send("LateUpdate");
            Coroutine.ResumeAll(true);
            Input.s_tap = false;
        }

        static void Send(string message)
        {
            foreach (var b in MonoBehaviour.s_all.ToArray())
                if (b.m_started && b.Live) b.Message(message);
        }

        /// Destroys every object and resets time, input, randomness and quit handlers.
        public static void Clear()
        {
            foreach (var g in GameObject.s_all.ToArray())
                if (g && g.m_transform.m_parent is null) Object.Destroy(g);
            GameObject.s_all.Clear();
            MonoBehaviour.s_all.Clear();
            Coroutine.s_running.Clear();
            Time.Reset();
            Input.Reset();
            Random.Seed(0);
            Application.ResetQuit();
            Cleared?.Invoke();
        }

        public static void Seed(int seed) { Random.Seed(seed); }

        /// Asks each Application.wantsToQuit handler; true when none says no.
        public static bool Quit() => Application.Quit();

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.s_keys.Add(key);
            else Input.s_keys.Remove(key);
        }

        public static void SetAxis(string name, float value) { Input.s_axes[name] = value; }

        /// Input.GetMouseButtonDown(0) is true during the next Step only.
        public static void Tap() { Input.s_tap = true; }
    }
}
