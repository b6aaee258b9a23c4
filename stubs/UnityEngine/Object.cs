// Stand-in for Unity's UnityEngine.Object and ScriptableObject (identity, destroyed-reads-as-null,
// Instantiate, Destroy, FindObjectOfType); not Unity's code.
using System;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = Interlocked.Increment(ref nextId);
        internal string m_Name;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get => this is Component c && !(c.m_GameObject is null) ? c.m_GameObject.m_Name : m_Name;
            set
            {
                if (this is Component c && !(c.m_GameObject is null)) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        public int GetInstanceID() => instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => (other is null || other is Object) && this == (Object)other;

        public override int GetHashCode() => instanceId;

        /// <summary>A field-for-field copy with its own identity (used to copy engine assets).</summary>
        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = Interlocked.Increment(ref nextId);
            copy.destroyed = false;
            return copy;
        }

        // ---- destruction ----

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Host.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go is null) return;
            // Climbs to the root and keeps the whole hierarchy, where Unity keeps only root
            // objects and just warns when given a child.
            Transform t = go.m_Transform;
            while (!(t.m_Parent is null)) t = t.m_Parent;
            t.m_GameObject.dontDestroy = true;
        }

        // ---- copies ----

        public static T Instantiate<T>(T original) where T : Object
            => (T)Cloner.Clone(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)Cloner.Clone(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, true, position, rotation);

        // ---- search ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>The first match on an active scene object, in creation order (no assets, no prefabs).</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || go.isPrefab || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    /// <summary>A data asset; its state lives in serialized fields.</summary>
    public class ScriptableObject : Object
    {
    }
}
