using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Calls SetActive only when the state differs.
    /// </summary>
    public static void TrySetActive(this GameObject go, bool isActive)
    {
        if (go.activeSelf != isActive)
        {
            go.SetActive(isActive);
        }
    }

    public static T GetMissingComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static RectTransform GetRectTransform(this GameObject go)
    {
        return go.transform as RectTransform;
    }

    /// <summary>
    /// Copies every entry into a new dictionary of the given key and value types, e.g. enum keys
    /// to their int values and back.
    /// </summary>
    public static Dictionary<TKey, TValue> ConvertTo<TKey, TValue>(this IDictionary dict)
    {
        var result = new Dictionary<TKey, TValue>();
        foreach (DictionaryEntry entry in dict)
        {
            result.Add((TKey)entry.Key, (TValue)entry.Value);
        }
        return result;
    }
}
