// Stand-in for Unity's runtime services: Time, Input, Application (OpenURL prints the URL), Screen, Debug, PlayerPrefs (a JSON file), Resources, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_DeltaTime, s_Time, s_UnscaledDeltaTime, s_UnscaledTime, s_TimeScale = 1f;
        internal static bool s_InFixedStep;
        internal static int s_FrameCount;

        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return s_Time; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Pending = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>
        /// GetKey answers as GetKeyDown does: it is true only in the frame a press arrives. Unity's
        /// GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
    }

    public static class Application
    {
        internal static string s_DataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { Directory.CreateDirectory(s_DataPath); return s_DataPath; } }
        /// <summary>
        /// This stub always reports Android, whatever machine it runs on. Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Only the quit flag is set, so no OnApplicationQuit is sent here. Unity's
        /// Application.Quit sends it to the live behaviours.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("[URL] open " + url); }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here at 1080 by 1920. Unity reports the real screen's size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // Messages go to standard error so they stay apart from what the host prints.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        /// <summary>
        /// Does nothing in this stub. In the Unity Editor, Debug.Break pauses play mode.
        /// </summary>
        public static void Break() { }
    }

    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, float> floats = new Dictionary<string, float>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
        static Store s_Store;
        internal static void Forget() { s_Store = null; }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Store Data
        {
            get
            {
                if (s_Store == null)
                    s_Store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_Store;
            }
        }
        static void Delete(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }

        /// <summary>
        /// Each setter writes the whole file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Delete(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Delete(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Delete(key); Data.strings[key] = value; Save(); }
        public static int GetInt(string key) { int v; return Data.ints.TryGetValue(key, out v) ? v : 0; }
        public static float GetFloat(string key) { float v; return Data.floats.TryGetValue(key, out v) ? v : 0f; }
        public static string GetString(string key) { string v; return Data.strings.TryGetValue(key, out v) ? v : ""; }
        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Delete(key); Save(); }
        public static void DeleteAll() { s_Store = new Store(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data)); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            foreach (KeyValuePair<string, Object> r in Engine.s_Resources)
                if (r.Key == path && r.Value is T) return (T)r.Value;
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> l = new List<T>();
            foreach (KeyValuePair<string, Object> r in Engine.s_Resources)
                if ((r.Key == path || r.Key.StartsWith(path.TrimEnd('/') + "/")) && r.Value is T) l.Add((T)r.Value);
            return l.ToArray();
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> l = new List<T>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go is T) l.Add((T)(Object)go);
                foreach (Component c in go.m_Components) if (c is T) l.Add((T)(Object)c);
            }
            foreach (ScriptableObject so in Engine.s_Assets) if (so is T && !so.m_Destroyed) l.Add((T)(Object)so);
            foreach (KeyValuePair<string, Object> r in Engine.s_Resources) if (r.Value is T && !l.Contains((T)r.Value)) l.Add((T)r.Value);
            return l.ToArray();
        }
    }

    // Fills public and [SerializeField] fields, as Unity's serializer does, through Newtonsoft.Json.
    public static class JsonUtility
    {
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                List<MemberInfo> l = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Cloner.IsSerialized(f) && !f.IsInitOnly && !typeof(Object).IsAssignableFrom(f.FieldType))
                            l.Add(f);
                if (type.Assembly == typeof(Object).Assembly && type.IsValueType) l.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public));
                return l;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new FieldResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace };

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings); }
    }
}
