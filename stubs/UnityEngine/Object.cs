// Stands in for the Unity engine: UnityEngine.Object, the base of everything the engine keeps.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        DontSave = 52
    }

#pragma warning disable 660, 661
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value; }

        public HideFlags hideFlags { get; set; }

        /// At once (Unity waits for the frame's end): a component leaves its object, an object
        /// goes with its children; either then compares equal to null.
        public static void Destroy(Object obj)
        {
            if (obj) obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_destroyed = true; }

        public static GameObject Instantiate(GameObject original, Transform parent) => GameObject.Clone(original, parent);

        public static implicit operator bool(Object obj) => !(obj is null) && !obj.m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null || a.m_destroyed || b.m_destroyed) return !a == !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => m_name;
    }
}
