// Stand-in for Easy Save's ES3 (a saving package): keys kept as JSON in one file under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using ES3Types;
using UnityEngine;

public static class ES3
{
    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "SaveFile.es3"); } }

    public static void Save<T>(string key, T value)
    {
        JsonObject root = LoadFile();
        root[key] = Write(value, typeof(T));
        SaveFile(root);
    }

    public static T Load<T>(string key)
    {
        JsonObject root = LoadFile();
        if (!root.ContainsKey(key))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in " + FilePath);
        return (T)Read(root[key], typeof(T));
    }

    public static bool KeyExists(string key)
    {
        return LoadFile().ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        JsonObject root = LoadFile();
        if (root.Remove(key))
            SaveFile(root);
    }

    static JsonObject LoadFile()
    {
        return File.Exists(FilePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath)) : new JsonObject();
    }

    static void SaveFile(JsonObject root)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    // A value whose type differs from the declared one (e.g. in an object[]) is written as {"__type", "value"}.
    internal static JsonNode Write(object value, Type declared)
    {
        if (value == null)
            return null;
        Type type = value.GetType();
        JsonNode node = WriteValue(value, type);
        if (type == declared)
            return node;
        return new JsonObject { ["__type"] = type.FullName + ", " + type.Assembly.GetName().Name, ["value"] = node };
    }

    internal static object Read(JsonNode node, Type declared)
    {
        if (node == null)
            return null;
        JsonObject wrapper = node as JsonObject;
        if (wrapper != null && wrapper.ContainsKey("__type"))
            return ReadValue(wrapper["value"], Type.GetType((string)wrapper["__type"], true));
        return ReadValue(node, declared);
    }

    static bool IsPlain(Type type)
    {
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
    }

    static JsonNode WriteValue(object value, Type type)
    {
        ES3Type es3Type = ES3Type.For(type);
        if (es3Type != null)
            return es3Type.ToNode(value);
        if (IsPlain(type))
            return JsonSerializer.SerializeToNode(value, type);
        JsonArray array = new JsonArray();
        if (value is IDictionary dict)
        {
            Type[] args = type.GetGenericArguments();
            foreach (DictionaryEntry entry in dict)
                array.Add(new JsonArray(Write(entry.Key, args[0]), Write(entry.Value, args[1])));
            return array;
        }
        if (value is IList list)
        {
            Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            foreach (object item in list)
                array.Add(Write(item, elementType));
            return array;
        }
        JsonObject obj = new JsonObject();
        // Only public instance fields are written and read back here, unlike Easy Save, which by
        // default also saves public properties and private fields marked with SerializeField.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            obj[field.Name] = Write(field.GetValue(value), field.FieldType);
        return obj;
    }

    static object ReadValue(JsonNode node, Type type)
    {
        ES3Type es3Type = ES3Type.For(type);
        if (es3Type != null)
            return es3Type.FromNode(node);
        if (IsPlain(type))
            return node.Deserialize(type);
        if (type.IsArray)
        {
            JsonArray items = node.AsArray();
            Array array = Array.CreateInstance(type.GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++)
                array.SetValue(Read(items[i], type.GetElementType()), i);
            return array;
        }
        object value = Activator.CreateInstance(type);
        if (value is IDictionary dict)
        {
            Type[] args = type.GetGenericArguments();
            foreach (JsonNode pair in node.AsArray())
                dict.Add(Read(pair[0], args[0]), Read(pair[1], args[1]));
        }
        else if (value is IList list)
        {
            foreach (JsonNode item in node.AsArray())
                list.Add(Read(item, type.GetGenericArguments()[0]));
        }
        else
        {
            foreach (KeyValuePair<string, JsonNode> property in node.AsObject())
            {
                FieldInfo field = type.GetField(property.Key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    field.SetValue(value, Read(property.Value, field.FieldType));
            }
        }
        return value;
    }
}
