// Stand-in for Unity's UnityEngine.JsonUtility, on Newtonsoft.Json with Unity's field rules: public or
// [SerializeField] instance fields (never properties) of [Serializable] types, lists and arrays, enums as numbers,
// no nulls written, asset references (Sprite, Texture, Material, AudioClip...) written as the asset's name and read
// back as a blank placeholder of that name; GameObject and Component fields are left out. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            // Lists (and nested objects) given in the JSON replace the ones a constructor made.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Culture = CultureInfo.InvariantCulture,
        });

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(text))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                lock (serializer) serializer.Serialize(writer, obj, obj.GetType());
            }
            return text.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>A new object of that type (its constructor runs) with the fields the JSON names.</summary>
        public static object FromJson(string json, Type type)
        {
            CheckJson(json);
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = New(type);
            Populate(json, obj);
            return obj;
        }

        /// <summary>Sets the fields the JSON names on an existing object (MonoBehaviour and ScriptableObject too).</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            CheckJson(json);
            Populate(json, objectToOverwrite);
        }

        static void CheckJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
        }

        static void Populate(string json, object target)
        {
            using (var reader = new JsonTextReader(new StringReader(json)))
            {
                lock (serializer) serializer.Populate(reader, target);
            }
        }

        /// <summary>By its parameterless constructor (any visibility), else with no constructor run.</summary>
        internal static object New(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // ---- asset placeholders ----

        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        /// <summary>The blank asset of that type and name (one per type and name); null for "".</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (placeholders)
            {
                if (placeholders.TryGetValue((type, name), out var asset) && asset) return asset;
                asset = (Object)New(type);
                asset.name = name;
                placeholders[(type, name)] = asset;
                return asset;
            }
        }

        /// <summary>Field types held by name in JSON: Object types that are neither GameObjects nor Components.</summary>
        internal static bool IsAsset(Type t) =>
            typeof(Object).IsAssignableFrom(t) && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t);

        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        /// <summary>Whether Unity would serialize a field of this type.</summary>
        static bool IsSerializable(Type t, bool asElement = false)
        {
            if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t == typeof(string) || t.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(t)) return IsAsset(t);
            Type element = ElementType(t);
            if (element != null) return !asElement && IsSerializable(element, true);
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace == "System" || (t.Namespace != null && t.Namespace.StartsWith("System.", StringComparison.Ordinal))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Instance fields Unity serializes: public or [SerializeField], not [NonSerialized], readonly or const.</summary>
        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializable(f.FieldType);
        }

        /// <summary>The engine's own base classes (Object, ScriptableObject, MonoBehaviour...) add no fields.</summary>
        static bool IsEngineBase(Type t) => typeof(Object).IsAssignableFrom(t) && Cloner.IsEngineType(t);

        sealed class UnityFieldResolver : DefaultContractResolver
        {
            public UnityFieldResolver()
            {
                IgnoreSerializableAttribute = true;
                IgnoreSerializableInterface = true;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    chain.Insert(0, t);
                var members = new List<MemberInfo>();
                var names = new HashSet<string>();
                foreach (Type t in chain)
                {
                    if (IsEngineBase(t) && t != objectType) continue;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerializedField(f) && names.Add(f.Name)) members.Add(f);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Ignored = false;
                p.Readable = true;
                p.Writable = true;
                Type type = ((FieldInfo)member).FieldType;
                Type element = ElementType(type);
                if (IsAsset(type))
                {
                    p.ValueProvider = new AssetProvider(p.ValueProvider, type);
                    p.PropertyType = typeof(string);
                }
                else if (element != null && IsAsset(element))
                {
                    p.ValueProvider = new AssetListProvider(p.ValueProvider, type, element);
                    p.PropertyType = typeof(List<string>);
                }
                else
                {
                    p.ValueProvider = new NoNullProvider(p.ValueProvider, type);
                }
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                contract.OverrideCreator = null;
                contract.DefaultCreator = () => New(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }

        /// <summary>Writes "" for a null string, [] for a null list or array, a default object for a null class.</summary>
        sealed class NoNullProvider : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public NoNullProvider(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target)
            {
                object value = inner.GetValue(target);
                if (value != null) return value;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (ElementType(type) != null) return Activator.CreateInstance(type);
                if (type.IsClass && !HoldsOwnType(type)) return New(type);
                return null;
            }

            public void SetValue(object target, object value) => inner.SetValue(target, value);

            // A class with a field of its own type would make default objects without end; it is written as null.
            static bool HoldsOwnType(Type type)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType == type || ElementType(f.FieldType) == type) return true;
                return false;
            }
        }

        /// <summary>An asset field seen as its name: "" for none.</summary>
        sealed class AssetProvider : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public AssetProvider(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target)
            {
                var asset = inner.GetValue(target) as Object;
                return asset ? asset.name : "";
            }

            public void SetValue(object target, object value) => inner.SetValue(target, Placeholder(type, value as string));
        }

        /// <summary>A list or array of assets seen as a list of their names.</summary>
        sealed class AssetListProvider : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            readonly Type element;

            public AssetListProvider(IValueProvider inner, Type type, Type element)
            {
                this.inner = inner;
                this.type = type;
                this.element = element;
            }

            public object GetValue(object target)
            {
                var names = new List<string>();
                if (inner.GetValue(target) is IEnumerable assets)
                    foreach (Object asset in assets) names.Add(asset ? asset.name : "");
                return names;
            }

            public void SetValue(object target, object value)
            {
                var names = value as List<string> ?? new List<string>();
                IList assets = type.IsArray
                    ? Array.CreateInstance(element, names.Count)
                    : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < names.Count; i++)
                {
                    object asset = Placeholder(element, names[i]);
                    if (type.IsArray) assets[i] = asset;
                    else assets.Add(asset);
                }
                inner.SetValue(target, assets);
            }
        }
    }
}
