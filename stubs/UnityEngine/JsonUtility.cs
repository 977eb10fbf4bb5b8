// Stand-in for Unity's JsonUtility: public and [SerializeField] fields, enums as numbers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return Write(obj, obj.GetType()).ToJsonString();
        }

        public static object FromJson(string json, Type type)
        {
            JsonNode node;
            try
            {
                node = JsonNode.Parse(json);
            }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            return Read(node, type);
        }

        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Unlike Unity, a field of a custom class type is kept even when that class lacks
                // [Serializable].
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                    && !typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    fields.Add(f);
                }
            }
            return fields;
        }

        /// <summary>
        /// Strings, arrays and lists reach the field walk here, so a string is written as an empty
        /// object; Unity writes them as JSON strings and arrays.
        /// </summary>
        static JsonNode Write(object value, Type type)
        {
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(value));
            }
            if (type.IsPrimitive)
            {
                return JsonValue.Create(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            }

            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in Fields(type))
            {
                obj[f.Name] = Write(f.GetValue(value), f.FieldType);
            }
            return obj;
        }

        static object Read(JsonNode node, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<long>());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            }

            object obj = Activator.CreateInstance(type, true);
            JsonObject fields = node.AsObject();
            foreach (FieldInfo f in Fields(type))
            {
                JsonNode field;
                if (fields.TryGetPropertyValue(f.Name, out field) && field != null)
                {
                    f.SetValue(obj, Read(field, f.FieldType));
                }
            }
            return obj;
        }
    }
}
