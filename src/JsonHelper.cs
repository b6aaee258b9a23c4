/*
 * Lists are serialised with JsonUtility, which cannot take a bare list at top level, by wrapping
 * them in an object with a single Items field.
 */
using System.Collections.Generic;
using UnityEngine;

public static class JsonHelper
{
    /// <summary>
    /// Expects JSON shaped like {"Items":[...]}, as produced by ToJson.
    /// </summary>
    public static List<T> FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(List<T> list)
    {
        Wrapper<T> wrapper = new Wrapper<T>
        {
            Items = list
        };
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(List<T> list, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>
        {
            Items = list
        };
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public List<T> Items;
    }
}
