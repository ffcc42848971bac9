using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    // The engine, the event manager and the save front are process-wide, so every test class runs in this one
    // collection, one test at a time.
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    public static class TestSupport
    {
        // Sets an instance field (private or inherited, e.g. a [SerializeField]) or, with a Type, a static one.
        public static void Set(object target, string field, object value)
        {
            Type type = target as Type ?? target.GetType();
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target is Type ? BindingFlags.Static : BindingFlags.Instance);
            for (FieldInfo f = null; type != null; type = type.BaseType)
                if ((f = type.GetField(field, flags | BindingFlags.DeclaredOnly)) != null)
                {
                    f.SetValue(target is Type ? null : target, value);
                    return;
                }
            throw new MissingFieldException(field);
        }

        // Starts a test over: no objects, and saves in a new empty folder.
        public static void Fresh()
        {
            Engine.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Engine.SetPersistentDataPath(dir);
        }

        // Adds T to a new inactive object, lets setup fill its fields, then activates it (Awake, OnEnable).
        public static T Make<T>(Action<T> setup = null) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            if (setup != null) setup(c);
            go.SetActive(true);
            return c;
        }

        // An event name no other test uses, since the event manager lives as long as the process.
        public static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("N");
        }
    }
}
