// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour (messages found by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject?.m_transform;

        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();

        internal override void DestroyNow()
        {
            if (this is Transform)
            {
                Debug.LogError("Can't destroy a Transform; destroy its GameObject instead.");
                return;
            }
            m_gameObject.m_components.Remove(this);
            Kill();
        }

        internal virtual void Kill() { m_destroyed = true; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag in this stub, unlike Unity, which also sends
        /// OnEnable or OnDisable when the object is active in the hierarchy.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> s_all = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            m_coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }

        internal void StopAll()
        {
            foreach (var c in m_coroutines.ToArray()) c.Stop();
        }

        /// <summary>
        /// Destroying a MonoBehaviour here only stops its coroutines and marks it destroyed, with
        /// no OnDisable or OnDestroy message, unlike Unity, which calls both.
        /// </summary>
        internal override void Kill()
        {
            StopAll();
            base.Kill();
        }

        /// Enabled, on an object active in the hierarchy, and awake.
        internal bool Live => !m_destroyed && enabled && m_awoken && m_gameObject.activeInHierarchy;

        internal void Awake()
        {
            m_awoken = true;
            Message("Awake");
        }

        /// Calls the method of that name, private or not, with the argument if it takes one;
        /// a method's exception is logged, as Unity does.
        internal object Message(string methodName, object arg = null)
        {
            var key = (GetType(), methodName);
            if (!s_messages.TryGetValue(key, out var method))
            {
                for (var t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                s_messages[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
