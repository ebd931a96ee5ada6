// Part of the Unity engine stand-in: JsonUtility over System.Text.Json, with Unity's field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads the fields Unity serializes: public instance fields
    /// (base classes first) of primitive, string, enum (as its number), [Serializable] class or
    /// struct type, or a one-dimensional array or List of those. Properties, dictionaries and
    /// other types are skipped; a null string, object or list is written empty.
    /// </summary>
    public static partial class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, obj.GetType(), 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                return (T)ReadObject(document.RootElement, typeof(T), 0);
            }
        }

        private static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            if (type == null || type == typeof(object) || type == typeof(ValueType) || (!type.IsValueType && type.Assembly == typeof(JsonUtility).Assembly))
            {
                return fields;
            }
            fields.AddRange(SerializedFields(type.BaseType));
            // Only public fields are looked up, so a private field marked [SerializeField] is
            // neither written nor read in this stub, unlike Unity's JsonUtility, which serializes
            // such fields along with public ones.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(field.FieldType))
                {
                    fields.Add(field);
                }
            }
            return fields;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        private static bool IsSerializable(Type type)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string)
                || ((type.IsValueType || type.IsClass) && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(type));
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, Type type, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo field in SerializedFields(type))
                {
                    writer.WritePropertyName(field.Name);
                    WriteValue(writer, field.GetValue(obj), field.FieldType, depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, element, depth + 1);
                    }
                }
                writer.WriteEndArray();
            }
            else if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? string.Empty);
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float))
            {
                writer.WriteNumberValue((float)value);
            }
            else if (type == typeof(double))
            {
                writer.WriteNumberValue((double)value);
            }
            else if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (type.IsPrimitive || type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else
            {
                WriteObject(writer, value ?? Create(type), type, depth + 1);
            }
        }

        private static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static object ReadObject(JsonElement json, Type type, int depth)
        {
            object obj = Create(type);
            if (depth > MaxDepth)
            {
                return obj;
            }
            foreach (FieldInfo field in SerializedFields(type))
            {
                JsonElement value;
                if (json.TryGetProperty(field.Name, out value))
                {
                    try
                    {
                        field.SetValue(obj, ReadValue(value, field.FieldType, depth));
                    }
                    catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is OverflowException || e is InvalidCastException)
                    {
                        // A value of the wrong kind leaves the field as it was.
                    }
                }
            }
            return obj;
        }

        private static object ReadValue(JsonElement json, Type type, int depth)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (json.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in json.EnumerateArray())
                    {
                        items.Add(ReadValue(item, element, depth + 1));
                    }
                }
                if (!type.IsArray)
                {
                    return items;
                }
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.Null ? null : json.GetString();
            }
            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, json.GetInt64());
            }
            if (type == typeof(float) || type == typeof(double))
            {
                return Convert.ChangeType(json.GetDouble(), type);
            }
            if (type.IsPrimitive)
            {
                long whole;
                return Convert.ChangeType(json.TryGetInt64(out whole) ? whole : (long)json.GetDouble(), type);
            }
            return json.ValueKind == JsonValueKind.Object ? ReadObject(json, type, depth + 1) : Create(type);
        }
    }
}
