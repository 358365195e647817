// Stand-in for the Unity engine (UnityEngine): JsonUtility, only the members this game calls; hands on to Newtonsoft.Json with Unity's serialization rules.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// JSON of an object's serialized fields, by Unity's rules: a field is written when it is public
    /// or marked [SerializeField], is neither static, const nor readonly, has no [NonSerialized], and
    /// its type is a primitive, string, enum, a [Serializable] class or struct, or a one-level array
    /// or List of those. Properties are not. Null strings, arrays and lists are written empty.
    /// Reading keeps what the default constructor set for fields the text lacks.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Error,
            TypeNameHandling = TypeNameHandling.None,
            MaxDepth = 64,
        };

        /// <summary>The object's serialized fields as JSON; "" for null, "{}" for a value that is not an object (a number, a string, an array).</summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            if (!UnityFieldsContractResolver.IsObjectType(obj.GetType())) return "{}";
            return JsonConvert.SerializeObject(obj, Formatting.None, Settings);
        }

        /// <summary>A new T filled from the JSON object; default(T) for null or "".</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            Type type = typeof(T);
            if (!UnityFieldsContractResolver.IsObjectType(type) || type.IsAbstract || UnityFieldsContractResolver.IsEngineObject(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            }
            try
            {
                var reader = new JsonTextReader(new System.IO.StringReader(json));
                if (!reader.Read() || reader.TokenType != JsonToken.StartObject)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                var serializer = JsonSerializer.Create(Settings);
                var result = (T) serializer.Deserialize(reader, type);
                return result;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    /// <summary>Newtonsoft contracts that follow Unity's serializer: fields only, by Unity's rules.</summary>
    internal sealed class UnityFieldsContractResolver : DefaultContractResolver
    {
        public UnityFieldsContractResolver()
        {
            IgnoreSerializableAttribute = true;
            IgnoreSerializableInterface = true;
        }

        /// <summary>A type written as a JSON object of its fields (not a primitive, string, enum or collection).</summary>
        internal static bool IsObjectType(Type type)
        {
            return !type.IsPrimitive && !type.IsEnum && !type.IsPointer && type != typeof(string) && type != typeof(decimal)
                && !type.IsArray && !typeof(System.Collections.IEnumerable).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        /// <summary>A UnityEngine.Object (GameObject, component, asset): a scene reference, not data.</summary>
        internal static bool IsEngineObject(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.FullName == "UnityEngine.Object") return true;
            }
            return false;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var chain = new List<Type>();
            for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }

            // Base class fields first; a name already taken by a derived class's field is left out.
            var byName = new Dictionary<string, FieldInfo>();
            var order = new List<string>();
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                foreach (var field in chain[i].GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(field) || byName.ContainsKey(field.Name)) continue;
                    byName[field.Name] = field;
                }
            }
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    FieldInfo chosen;
                    if (byName.TryGetValue(field.Name, out chosen) && chosen == field) order.Add(field.Name);
                }
            }

            var members = new List<MemberInfo>();
            foreach (var name in order) members.Add(byName[name]);
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            var field = (FieldInfo) member;
            property.PropertyName = field.Name;
            property.Readable = true;
            property.Writable = true;
            property.Ignored = false;
            property.ValueProvider = new EmptyForNullValueProvider(property.ValueProvider, field.FieldType);
            return property;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            // The parameterless constructor when there is one (public or not), so its defaults stay
            // for fields the text lacks; otherwise an object with every field zeroed, as Unity makes.
            ConstructorInfo constructor = objectType.IsValueType ? null : objectType.GetConstructor(
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor != null)
            {
                contract.DefaultCreator = () => constructor.Invoke(null);
            }
            else if (!objectType.IsValueType && !objectType.IsAbstract && !objectType.IsInterface)
            {
                contract.DefaultCreator = () => FormatterServices.GetUninitializedObject(objectType);
            }
            contract.DefaultCreatorNonPublic = false;
            return contract;
        }

        private static bool IsSerializedField(FieldInfo field)
        {
            if (field.IsStatic || field.IsLiteral || field.IsInitOnly || field.IsNotSerialized) return false;
            if (!field.IsPublic && !Attribute.IsDefined(field, typeof(SerializeField), true)) return false;
            return IsSerializableType(field.FieldType, true);
        }

        private static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (type.IsArray)
            {
                return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
            }
            if (type.IsGenericType || type.IsAbstract || type.IsInterface || type.IsPointer) return false;
            if (typeof(Delegate).IsAssignableFrom(type) || IsEngineObject(type)) return false;
            if (type.Namespace != null && (type.Namespace == "System" || type.Namespace.StartsWith("System."))) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Reads the field as the inner provider does, but gives "" or an empty array or list for null.</summary>
        private sealed class EmptyForNullValueProvider : IValueProvider
        {
            private readonly IValueProvider inner;
            private readonly Type fieldType;

            public EmptyForNullValueProvider(IValueProvider inner, Type fieldType)
            {
                this.inner = inner;
                this.fieldType = fieldType;
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }

            public object GetValue(object target)
            {
                object value = inner.GetValue(target);
                if (value != null) return value;
                if (fieldType == typeof(string)) return "";
                if (fieldType.IsArray) return Array.CreateInstance(fieldType.GetElementType(), 0);
                if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return Activator.CreateInstance(fieldType);
                }
                return null;
            }
        }
    }
}
