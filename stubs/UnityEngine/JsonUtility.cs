// Stand-in for the Unity engine (UnityEngine): JsonUtility, real JSON through System.Text.Json with Unity's rules.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    // Public instance fields and private [SerializeField] ones; never properties, [NonSerialized] fields or
    // fields of UnityEngine.Object types. Enums as numbers.
    public static class JsonUtility
    {
        private const BindingFlags DeclaredFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { ApplyRules } },
        };

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        }

        public static T FromJson<T>(string json)
        {
            // T is not checked here. Unity's FromJson rejects types derived from
            // UnityEngine.Object, such as MonoBehaviour, with an ArgumentException.
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        // Sets only the fields present in the JSON; works on a MonoBehaviour.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    FieldInfo field = FindField(objectToOverwrite.GetType(), property.Name);
                    if (field != null)
                    {
                        field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, s_Options));
                    }
                }
            }
        }

        private static bool IsJsonField(FieldInfo field)
        {
            // Fields of UnityEngine.Object types are left out entirely, whereas Unity writes such
            // references as instance IDs.
            return Engine.IsSerialized(field) && !typeof(Object).IsAssignableFrom(field.FieldType);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, DeclaredFields);
                if (field != null && IsJsonField(field))
                {
                    return field;
                }
            }
            return null;
        }

        private static void ApplyRules(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (!(info.Properties[i].AttributeProvider is FieldInfo field) || !IsJsonField(field))
                {
                    info.Properties.RemoveAt(i);
                }
            }
            // Private [SerializeField] fields, which System.Text.Json does not see.
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    if (!field.IsPublic && IsJsonField(field))
                    {
                        JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                        property.Get = field.GetValue;
                        property.Set = field.SetValue;
                        info.Properties.Add(property);
                    }
                }
            }
        }
    }
}
