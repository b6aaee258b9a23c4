// Stand-in for Unity's Object.Instantiate copying rules (deep copy of a hierarchy with the serialized
// fields, references inside the copy remapped to the copy); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject hierarchy for Instantiate. CopyTree builds new objects and components
    /// and records each original-to-copy pair in a map. CopyFields then fills every copied
    /// component's serialized fields, using the map so that references into the copied hierarchy
    /// point at the copy. An original that belongs to no GameObject goes through CloneAsset
    /// instead.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly FieldInfo enabledField = typeof(Behaviour).GetField("m_Enabled", Declared);

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcRoot is null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(srcRoot, map);
            root.m_Name = srcRoot.m_Name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);

            Transform src = srcRoot.m_Transform, t = root.m_Transform;
            if (!(parent is null)) t.AttachTo(parent);
            if (placed)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent is null)
            {
                // The copy keeps the original's place in the world.
                t.position = src.position;
                t.WorldAngle = src.WorldAngle;
                Vector3 s = src.lossyScale, ps = parent is null ? new Vector3(1, 1, 1) : parent.lossyScale;
                t.m_LocalScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
            if (!Host.Loading && root.activeInHierarchy) Host.Activate(root);
            return map[original];
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            Transform st = src.m_Transform;
            if (st is RectTransform srt)
            {
                var rt = new RectTransform { sizeDelta = srt.sizeDelta, anchorMin = srt.anchorMin, anchorMax = srt.anchorMax, pivot = srt.pivot };
                go.ReplaceTransform(rt);
            }
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_Angle = st.m_Angle;
            t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children.ToArray())
                CopyTree(child.m_GameObject, map).m_Transform.AttachTo(t);
            return go;
        }

        /// <summary>Copy of an asset (ScriptableObject by its serialized fields; engine assets whole).</summary>
        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
            }
            else copy = original.ShallowCopy();
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        internal static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);

        /// <summary>
        /// The fields an Instantiate copies: Unity's serialized fields (public or [SerializeField],
        /// not static, readonly or [NonSerialized]) of the type and its bases; engine components'
        /// own state is copied whole (all instance fields not [NonSerialized]).
        /// </summary>
        static FieldInfo[] FieldsOf(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                     && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    bool engine = IsEngineType(t);
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                        if (!IsSerializable(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                if (typeof(Behaviour).IsAssignableFrom(type)) list.Add(enabledField);
                return fieldCache[type] = list.ToArray();
            }
        }

        /// <summary>
        /// What Unity's serializer does for a new script: serialized fields left null become an empty string,
        /// an empty list or array, or a new instance of their [Serializable] class (nested up to 7 deep).
        /// </summary>
        internal static void FillSerialized(object target, int depth = 0)
        {
            if (depth > 7 || IsEngineType(target.GetType())) return;
            foreach (FieldInfo f in FieldsOf(target.GetType()))
            {
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                Type t = f.FieldType;
                object value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsValueType ? null : Activator.CreateInstance(t, true);
                if (value == null) continue;
                f.SetValue(target, value);
                if (!t.IsArray && t != typeof(string) && !(value is System.Collections.IList)) FillSerialized(value, depth + 1);
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // This stub accepts nested lists and arrays of arrays, which Unity does not serialize,
            // so such fields are copied here but left out by Unity.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return (t.IsValueType && IsEngineType(t)) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field of a [Serializable] class stays null in this stub, whereas Unity's
                // serializer keeps no null for such fields and gives the copy a new default
                // instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case string _:
                    return v;
                case Array a:
                {
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return copy;
                }
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType(), list.Count);
                    foreach (object e in list) copy.Add(CopyValue(e, map, depth));
                    return copy;
                }
            }
            Type t = v.GetType();
            if (t.IsValueType || !IsSerializable(t) || depth >= 10) return v;
            // The copy takes the value's runtime type, so a derived instance in a base-typed field
            // stays derived here, while Unity serializes it by the field's declared type.
            object inst = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }
    }
}
