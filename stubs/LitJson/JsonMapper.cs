// Stand-in for LitJson.JsonMapper (LitJson library): maps JSON text to objects (ToObject) and objects to JSON text
// (ToJson) as LitJson does: public fields and public properties by exact name; arrays, IList (List<T>) and IDictionary
// (Dictionary<K,V>, keys from the member names); enums as numbers; unknown JSON members skipped or rejected as the
// reader's SkipNonMembers says. Parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        private const int MaxNestingDepth = 100;

        #region ToObject

        public static T ToObject<T>(string json)
        {
            return ToObject<T>(new JsonReader(json));
        }

        public static T ToObject<T>(string json, bool skipNonMembers)
        {
            return ToObject<T>(new JsonReader(json) { SkipNonMembers = skipNonMembers });
        }

        public static T ToObject<T>(JsonReader reader)
        {
            JToken token = reader.ReadToken();
            if (token == null)
            {
                return default(T);
            }
            return (T)ReadValue(typeof(T), token, reader.SkipNonMembers);
        }

        private static object ReadValue(Type type, JToken token, bool skipNonMembers)
        {
            if (token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                if (!type.IsValueType || Nullable.GetUnderlyingType(type) != null)
                {
                    return null;
                }
                throw new JsonSerializationException(string.Format("Can't assign null to an instance of type {0}", type));
            }
            Type valueType = Nullable.GetUnderlyingType(type) ?? type;
            switch (token.Type)
            {
                case JTokenType.Array:
                    return ReadArray(valueType, (JArray)token, skipNonMembers);
                case JTokenType.Object:
                    return ReadObject(valueType, (JObject)token, skipNonMembers);
                default:
                    return ReadPrimitive(valueType, ((JValue)token).Value);
            }
        }

        private static object ReadPrimitive(Type type, object value)
        {
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue
                && (type == typeof(object) || type == typeof(int)))
            {
                return (int)(long)value;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            bool integer = value is long;
            if (type.IsEnum && integer)
            {
                return Enum.ToObject(type, (long)value);
            }
            if ((integer && IsNumber(type))
                || (value is double && (type == typeof(float) || type == typeof(decimal))))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            throw new JsonSerializationException(string.Format("Can't assign value '{0}' (type {1}) to type {2}",
                value, value.GetType(), type));
        }

        private static bool IsNumber(Type type)
        {
            return type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort)
                || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong)
                || type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }

        private static object ReadArray(Type type, JArray array, bool skipNonMembers)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array result = Array.CreateInstance(elementType, array.Count);
                for (int i = 0; i < array.Count; i++)
                {
                    result.SetValue(ReadValue(elementType, array[i], skipNonMembers), i);
                }
                return result;
            }
            if (!typeof(IList).IsAssignableFrom(type))
            {
                throw new JsonSerializationException(string.Format("Type {0} can't act as an array", type));
            }
            IList list = (IList)Activator.CreateInstance(type);
            Type itemType = GenericArgument(type, typeof(IList<>), 0) ?? typeof(object);
            foreach (JToken item in array)
            {
                list.Add(ReadValue(itemType, item, skipNonMembers));
            }
            return list;
        }

        private static object ReadObject(Type type, JObject obj, bool skipNonMembers)
        {
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                Type keyType = GenericArgument(type, typeof(IDictionary<,>), 0) ?? typeof(string);
                Type itemType = GenericArgument(type, typeof(IDictionary<,>), 1) ?? typeof(object);
                foreach (JProperty property in obj.Properties())
                {
                    dict[ReadKey(keyType, property.Name)] = ReadValue(itemType, property.Value, skipNonMembers);
                }
                return dict;
            }
            object instance = Activator.CreateInstance(type);
            Dictionary<string, MemberInfo> members = GetMembers(type);
            foreach (JProperty property in obj.Properties())
            {
                MemberInfo member;
                if (!members.TryGetValue(property.Name, out member))
                {
                    if (skipNonMembers)
                    {
                        continue;
                    }
                    throw new JsonSerializationException(string.Format("The type {0} doesn't have the property '{1}'",
                        type, property.Name));
                }
                FieldInfo field = member as FieldInfo;
                if (field != null)
                {
                    field.SetValue(instance, ReadValue(field.FieldType, property.Value, skipNonMembers));
                    continue;
                }
                PropertyInfo prop = (PropertyInfo)member;
                object value = ReadValue(prop.PropertyType, property.Value, skipNonMembers);
                if (prop.CanWrite)
                {
                    prop.SetValue(instance, value, null);
                }
            }
            return instance;
        }

        private static object ReadKey(Type keyType, string name)
        {
            if (keyType == typeof(string) || keyType == typeof(object))
            {
                return name;
            }
            if (keyType.IsEnum)
            {
                return Enum.Parse(keyType, name);
            }
            return Convert.ChangeType(name, keyType, CultureInfo.InvariantCulture);
        }

        private static Type GenericArgument(Type type, Type generic, int index)
        {
            foreach (Type face in type.GetInterfaces())
            {
                if (face.IsGenericType && face.GetGenericTypeDefinition() == generic)
                {
                    return face.GetGenericArguments()[index];
                }
            }
            return null;
        }

        // Public instance properties (not indexers) and fields by name; a member hidden with `new` gives way to the
        // most derived one.
        private static Dictionary<string, MemberInfo> GetMembers(Type type)
        {
            var members = new Dictionary<string, MemberInfo>();
            foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.GetIndexParameters().Length == 0 && !Hidden(members, prop))
                {
                    members[prop.Name] = prop;
                }
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!Hidden(members, field))
                {
                    members[field.Name] = field;
                }
            }
            return members;
        }

        private static bool Hidden(Dictionary<string, MemberInfo> members, MemberInfo member)
        {
            MemberInfo known;
            return members.TryGetValue(member.Name, out known)
                && known.DeclaringType.IsSubclassOf(member.DeclaringType);
        }

        #endregion

        #region ToJson

        public static string ToJson(object obj)
        {
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(text))
            {
                WriteValue(obj, writer, 0);
            }
            return text.ToString();
        }

        private static void WriteValue(object obj, JsonTextWriter writer, int depth)
        {
            if (depth > MaxNestingDepth)
            {
                throw new JsonSerializationException(string.Format(
                    "Max allowed object depth reached while trying to export from type {0}", obj.GetType()));
            }
            if (obj == null)
            {
                writer.WriteNull();
                return;
            }
            if (obj is Enum)
            {
                writer.WriteValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
                return;
            }
            if (obj is string || obj is bool || obj is char || obj is decimal || obj.GetType().IsPrimitive)
            {
                writer.WriteValue(obj);
                return;
            }
            IDictionary dict = obj as IDictionary;
            if (dict != null)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(entry.Value, writer, depth + 1);
                }
                writer.WriteEndObject();
                return;
            }
            IList list = obj as IList;
            if (list != null)
            {
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    WriteValue(item, writer, depth + 1);
                }
                writer.WriteEndArray();
                return;
            }
            writer.WriteStartObject();
            foreach (MemberInfo member in GetMembers(obj.GetType()).Values)
            {
                PropertyInfo prop = member as PropertyInfo;
                if (prop != null && !prop.CanRead)
                {
                    continue;
                }
                writer.WritePropertyName(member.Name);
                object value = prop != null ? prop.GetValue(obj, null) : ((FieldInfo)member).GetValue(obj);
                WriteValue(value, writer, depth + 1);
            }
            writer.WriteEndObject();
        }

        #endregion
    }
}
