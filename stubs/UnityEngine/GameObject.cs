// Stands in for the Unity engine: GameObject, its components, activation and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        bool m_activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform { m_gameObject = this };
            m_components.Add(m_transform);
            s_all.Add(this);
        }

        public GameObject gameObject => this;

        public Transform transform => m_transform;

        public int layer { get; set; }

        public bool activeSelf => m_activeSelf;

        internal bool activeInHierarchy =>
            m_activeSelf && !m_destroyed && (m_transform.m_parent is null || m_transform.m_parent.m_gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            ActiveChanged(was);
        }

        /// Wakes what is newly active in the hierarchy; stops the coroutines of what is not.
        internal void ActiveChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (was == now) return;
            // Waking sends only Awake, and sleeping only stops coroutines; no OnEnable or
            // OnDisable message is sent in this stub, unlike Unity, which calls them whenever an
            // object becomes active or inactive in the hierarchy.
            if (now) Wake();
            else Sleep();
        }

        void Wake()
        {
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour b && !b.m_awoken && !b.m_destroyed && activeInHierarchy) b.Awake();
            foreach (var t in m_transform.m_children.ToArray())
                if (t.m_gameObject.activeInHierarchy) t.m_gameObject.Wake();
        }

        void Sleep()
        {
            foreach (var c in m_components)
                if (c is MonoBehaviour b) b.StopAll();
            foreach (var t in m_transform.m_children) t.m_gameObject.Sleep();
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
                if (c is T t) return t;
            return default;
        }

        internal Component GetComponent(Type type) => m_components.Find(type.IsInstanceOfType);

        /// This object's components and those of its active children.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            foreach (var c in m_components)
                if (c is T t) found.Add(t);
            foreach (var child in m_transform.m_children)
                if (child.m_gameObject.m_activeSelf) child.m_gameObject.Collect(found);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// Adds what [RequireComponent] asks for first; wakes the component if the object is active.
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_type) == null) AddComponent(r.m_type);
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (!componentType.IsInstanceOfType(m_transform)) SwapTransform((Transform)Activator.CreateInstance(componentType, true));
                return m_transform;
            }
            var component = Attach((Component)Activator.CreateInstance(componentType, true));
            if (component is MonoBehaviour b && activeInHierarchy) b.Awake();
            return component;
        }

        Component Attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
            if (component is MonoBehaviour b) MonoBehaviour.s_all.Add(b);
            return component;
        }

        /// A RectTransform takes the Transform's place, values, parent and children.
        void SwapTransform(Transform next)
        {
            var old = m_transform;
            next.m_gameObject = this;
            next.m_localPosition = old.m_localPosition;
            next.m_localRotation = old.m_localRotation;
            next.m_localScale = old.m_localScale;
            next.m_parent = old.m_parent;
            if (!(old.m_parent is null)) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = next;
            next.m_children.AddRange(old.m_children);
            foreach (var child in next.m_children) child.m_parent = next;
            m_components[m_components.IndexOf(old)] = next;
            m_transform = next;
            old.m_destroyed = true;
        }

        /// Calls the method on every MonoBehaviour of this object, when it is active.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            // A message that no component has a method for is dropped silently in this stub,
            // unlike Unity, whose default RequireReceiver option logs an error.
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour b && !b.m_destroyed) b.Message(methodName, value);
        }

        /// SendMessage to this object and all its children.
        public void BroadcastMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, value);
            foreach (var child in m_transform.m_children.ToArray()) child.m_gameObject.BroadcastMessage(methodName, value);
        }

        internal override void DestroyNow()
        {
            m_transform.Link(null);
            Kill();
        }

        void Kill()
        {
            foreach (var child in m_transform.m_children) child.m_gameObject.Kill();
            foreach (var c in m_components) c.Kill();
            m_destroyed = true;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(original, map, pairs);
            root.m_activeSelf = false;
            root.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, from.GetType(), map, 0);
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            root.m_transform.Link(parent);
            root.SetActive(original.m_activeSelf);
            return root;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(original.name) { m_activeSelf = original.m_activeSelf, layer = original.layer, hideFlags = original.hideFlags };
            if (original.m_transform is RectTransform) clone.SwapTransform(new RectTransform());
            Transform from = original.m_transform, to = clone.m_transform;
            to.m_localPosition = from.m_localPosition;
            to.m_localRotation = from.m_localRotation;
            to.m_localScale = from.m_localScale;
            map[original] = clone;
            map[from] = to;
            foreach (var c in original.m_components)
            {
                if (c is Transform) continue;
                var copy = clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in from.m_children)
                CloneTree(child.m_gameObject, map, pairs).m_transform.Link(to);
            return clone;
        }

        /// Copies the public fields not marked [NonSerialized]; UnityEvents stay as made.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            // Only public fields are copied in this stub, unlike Unity's Instantiate, which also
            // clones private fields marked [SerializeField].
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(f.GetValue(from), map, depth, out var value))
                        f.SetValue(to, value);
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // A null field of a [Serializable] class is copied as null in this stub, unlike
            // Unity's serializer, which gives the clone a fresh instance.
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object obj)
            {
                if (map.TryGetValue(obj, out var mapped)) copy = mapped;
                return true;
            }
            var type = value.GetType();
            if (depth > 10) return false;
            if (value is Array array)
            {
                var items = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryCopy(array.GetValue(i), map, depth + 1, out var item)) return false;
                    items.SetValue(item, i);
                }
                copy = items;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var items = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    if (!TryCopy(element, map, depth + 1, out var item)) return false;
                    items.Add(item);
                }
                copy = items;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || value is Delegate || value is UnityEventBase || type.Namespace?.StartsWith("System") == true)
                return false;
            try
            {
                copy = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
            }
            CopyFields(value, copy, type, map, depth + 1);
            return true;
        }
    }
}
