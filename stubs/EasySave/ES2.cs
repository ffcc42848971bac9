// Stand-in for the Easy Save 2 plugin: every key is kept in one JSON file under
// Application.persistentDataPath (an object of key -> value), values written with Newtonsoft.Json.

using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES2
{
    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "ES2.json"); }
    }

    // Read on every call, so the file is always the truth (it is small).
    static JObject Read()
    {
        if (!File.Exists(FilePath))
            return new JObject();
        using (JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(FilePath))))
        {
            // Dates stay strings until a Load asks for a DateTime.
            reader.DateParseHandling = DateParseHandling.None;
            return JObject.Load(reader);
        }
    }

    static void Write(string key, object value)
    {
        JObject data = Read();
        data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        File.WriteAllText(FilePath, data.ToString(Formatting.Indented));
    }

    static T Get<T>(string key)
    {
        JToken token = Read()[key];
        return token == null ? default(T) : token.ToObject<T>();
    }

    public static bool Exists(string key)
    {
        return Read()[key] != null;
    }

    public static void Save<T>(T param, string key) { Write(key, param); }
    public static void Save<T>(T[] param, string key) { Write(key, param); }
    public static void Save<T>(List<T> param, string key) { Write(key, param); }
    public static void Save2DArray<T>(T[,] param, string key) { Write(key, param); }
    public static void Save3DArray<T>(T[,,] param, string key) { Write(key, param); }

    public static T Load<T>(string key) { return Get<T>(key); }
    public static T[] LoadArray<T>(string key) { return Get<T[]>(key); }
    public static T[,] Load2DArray<T>(string key) { return Get<T[,]>(key); }
    public static T[,,] Load3DArray<T>(string key) { return Get<T[,,]>(key); }
    public static object LoadObject(string key) { return Get<object>(key); }

    // A missing key gives an empty list.
    public static List<T> LoadList<T>(string key)
    {
        return Get<List<T>>(key) ?? new List<T>();
    }

    public static void Delete(string key)
    {
        JObject data = Read();
        if (data.Remove(key))
            File.WriteAllText(FilePath, data.ToString(Formatting.Indented));
    }

    public static void DeleteDefaultFolder()
    {
        if (File.Exists(FilePath))
            File.Delete(FilePath);
    }
}
