// Stands in for the Unity engine: UnityEngine.Input, fed by the host (Host.SetKey, SetAxis, Tap).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static bool s_tap;

        public static bool GetKey(KeyCode key) => s_keys.Contains(key);

        public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out var v) ? v : 0f;

        /// <summary>
        /// Only button 0 can ever report a press in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_tap;

        internal static void Reset()
        {
            s_keys.Clear();
            s_axes.Clear();
            s_tap = false;
        }
    }
}
