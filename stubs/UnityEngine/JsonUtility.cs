// Stand-in for Unity's JsonUtility: public and [SerializeField] fields, enums as numbers.
using System;
using System.Collections;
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
            return obj == null ? "" : Write(obj, obj.GetType()).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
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
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                List<FieldInfo> own = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && !typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        own.Add(f);
                    }
                }
                fields.InsertRange(0, own);
            }
            return fields;
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        static JsonNode Write(object value, Type type)
        {
            if (type == typeof(string))
            {
                return JsonValue.Create((string)value ?? "");
            }
            if (type == typeof(bool))
            {
                return JsonValue.Create((bool)value);
            }
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(value));
            }
            if (type == typeof(float))
            {
                return JsonValue.Create((float)value);
            }
            if (type == typeof(double))
            {
                return JsonValue.Create((double)value);
            }
            if (type.IsPrimitive)
            {
                return JsonValue.Create(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            }

            Type elementType = ElementType(type);
            if (elementType != null)
            {
                JsonArray array = new JsonArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        array.Add(Write(item, elementType));
                    }
                }
                return array;
            }

            value = value ?? Activator.CreateInstance(type, true);
            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in Fields(type))
            {
                obj[f.Name] = Write(f.GetValue(value), f.FieldType);
            }
            return obj;
        }

        static object Read(JsonNode node, Type type)
        {
            if (type == typeof(string))
            {
                return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            }
            if (type == typeof(bool))
            {
                return node.GetValue<bool>();
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<long>());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            }

            Type elementType = ElementType(type);
            if (elementType != null)
            {
                JsonArray items = node.AsArray();
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i] == null ? null : Read(items[i], elementType), i);
                }
                return type.IsArray ? array : Activator.CreateInstance(type, array);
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
