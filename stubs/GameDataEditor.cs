// Stand-in for the Game Data Editor runtime (GameDataEditor): reads Resources/gde_data.json, a map from key to
// fields with the key's schema in `_gdeSchema`, and fills the project's data classes by field name. A class
// field, or a list of them, holds other keys. There is one instance per key, so a change is seen by every caller.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace GameDataEditor
{
    public class GDEDataDictionary
    {
        public bool TryGetCustom<T>(string key, out T data)
        {
            data = (T)GDEDataManager.Get(typeof(T), key);
            return data != null;
        }
    }

    public static class GDEDataManager
    {
        static List<KeyValuePair<string, JsonElement>> entries = new List<KeyValuePair<string, JsonElement>>();
        static readonly Dictionary<string, object> instances = new Dictionary<string, object>();

        public static GDEDataDictionary DataDictionary { get; } = new GDEDataDictionary();

        public static bool Init(string dataFile)
        {
            // A missing or unreadable file throws here, where GDEDataManager.Init gives false when
            // it cannot load its data.
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", dataFile + ".json"));
            entries = JsonDocument.Parse(text).RootElement.EnumerateObject().Select(p => new KeyValuePair<string, JsonElement>(p.Name, p.Value)).ToList();
            instances.Clear();
            return true;
        }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = entries.Where(e => e.Value.GetProperty("_gdeSchema").GetString() == schema).Select(e => e.Key).ToList();
            return keys.Count > 0;
        }

        internal static object Get(Type type, string key)
        {
            if (!instances.TryGetValue(key, out object data))
            {
                JsonElement fields = entries.FirstOrDefault(e => e.Key == key).Value;
                if (fields.ValueKind != JsonValueKind.Object)
                {
                    return null;
                }
                instances[key] = data = Activator.CreateInstance(type);
                foreach (FieldInfo field in type.GetFields())
                {
                    if (field.Name == "Key")
                    {
                        field.SetValue(data, key);
                    }
                    else if (fields.TryGetProperty(field.Name, out JsonElement value))
                    {
                        field.SetValue(data, Read(value, field.FieldType));
                    }
                }
            }
            return data;
        }

        static object Read(JsonElement value, Type type)
        {
            if (type == typeof(string))
            {
                return value.GetString();
            }
            if (type.IsPrimitive)
            {
                return type == typeof(bool) ? value.GetBoolean() : Convert.ChangeType(value.GetDouble(), type);
            }
            if (type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            return Get(type, value.GetString());
        }
    }
}
