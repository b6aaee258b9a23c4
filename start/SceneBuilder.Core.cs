using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The scene builder's tools: what the editor does when a scene is made by hand (objects, components,
// field values set in the inspector, prefabs). No game rule lives here.
public static partial class SceneBuilder
{
    // Builds the one scene the scripts expect, then wakes it as a scene load does.
    public static void Build()
    {
        Host.Loading = true;
        try
        {
            BuildScene();
        }
        finally
        {
            Host.EndLoading();
        }
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent.transform, active);
    }

    static GameObject At(this GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(this GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    // Sets a field as the inspector does, private [SerializeField] fields too.
    static T Set<T>(this T target, string field, object value)
    {
        var type = target.GetType();
        FieldInfo info = null;
        for (var t = type; t != null && info == null; t = t.BaseType)
        {
            info = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }
        if (info == null) throw new ArgumentException("no field " + field + " on " + type.Name);
        info.SetValue(target, value);
        return target;
    }

    static T Load<T>(string name) where T : ScriptableObject
    {
        var asset = Resources.Load<T>(name);
        if (asset == null) throw new ArgumentException("missing data asset " + name);
        return asset;
    }

    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    static GameObject Prefab(GameObject go)
    {
        return Host.MakePrefab(go);
    }
}
