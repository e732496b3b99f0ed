// Stand-in for Easy Save's ES3Type, ES3ObjectType, ES3Type_string, ES3Writer, ES3Reader and ES3PropertiesAttribute.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace ES3Internal
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ES3PropertiesAttribute : Attribute
    {
        internal readonly string[] m_members;

        public ES3PropertiesAttribute(params string[] members) { m_members = members; }
    }
}

namespace ES3Types
{
    public abstract class ES3Type
    {
        static readonly Dictionary<Type, ES3Type> s_types = new Dictionary<Type, ES3Type>();
        static readonly HashSet<Assembly> s_scanned = new HashSet<Assembly>();

        internal readonly Type m_type;

        protected ES3Type(Type type) { m_type = type; }

        internal abstract JsonNode ToNode(object value);

        internal abstract object FromNode(JsonNode node);

        // The type's own ES3Type subclass, found in the loaded assemblies (each made once with its public ctor).
        internal static ES3Type For(Type type)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!s_scanned.Add(assembly))
                    continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                {
                    if (typeof(ES3Type).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        ES3Type es3Type = (ES3Type)Activator.CreateInstance(t);
                        s_types[es3Type.m_type] = es3Type;
                    }
                }
            }
            ES3Type found;
            s_types.TryGetValue(type, out found);
            return found;
        }
    }

    public abstract class ES3ObjectType : ES3Type
    {
        protected ES3ObjectType(Type type) : base(type) { }

        protected abstract void WriteObject(object obj, ES3Writer writer);

        protected abstract void ReadObject<T>(ES3Reader reader, object obj);

        protected abstract object ReadObject<T>(ES3Reader reader);

        internal override JsonNode ToNode(object value)
        {
            ES3Writer writer = new ES3Writer();
            WriteObject(value, writer);
            return writer.m_node;
        }

        internal override object FromNode(JsonNode node)
        {
            return ReadObject<object>(new ES3Reader(node.AsObject()));
        }
    }

    public class ES3Type_string : ES3Type
    {
        public static readonly ES3Type Instance = new ES3Type_string();

        /// <summary>
        /// The constructor is private here, so ES3Type.For, which makes only types with a public
        /// parameterless constructor, never registers this type, and strings take the plain JSON
        /// path. Easy Save's own ES3Type_string has a public constructor.
        /// </summary>
        ES3Type_string() : base(typeof(string)) { }

        internal override JsonNode ToNode(object value) { return JsonValue.Create((string)value); }

        internal override object FromNode(JsonNode node) { return node == null ? null : node.GetValue<string>(); }
    }
}

public class ES3Writer
{
    internal readonly JsonObject m_node = new JsonObject();

    public void WriteProperty(string name, object value, ES3Types.ES3Type type)
    {
        m_node[name] = value == null ? null : type.ToNode(value);
    }

    public void WriteProperty(string name, object value)
    {
        m_node[name] = ES3.Write(value, typeof(object));
    }
}

public class ES3Reader
{
    readonly JsonObject m_node;
    string m_current;

    internal ES3Reader(JsonObject node) { m_node = node; }

    public IEnumerable<string> Properties
    {
        get
        {
            foreach (string name in m_node.Select(p => p.Key).ToList())
            {
                m_current = name;
                yield return name;
            }
        }
    }

    public T Read<T>(ES3Types.ES3Type type) { return (T)type.FromNode(m_node[m_current]); }

    public T Read<T>() { return (T)ES3.Read(m_node[m_current], typeof(T)); }

    /// <summary>
    /// Does nothing in this stub, because Properties steps from key to key itself. Easy Save's
    /// ES3Reader.Skip moves past the unread value of the current property.
    /// </summary>
    public void Skip() { }
}
