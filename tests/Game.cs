using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in this process as the example does, each boot on a fresh save folder unless
/// a restart keeps it, and reads what the player would see.
/// </summary>
static class Game
{
    static string dataPath;
    static StringWriter log;

    public static void Boot(string scene = "Logo", bool restart = false)
    {
        if (!restart || dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "llama-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "1");
        log = new StringWriter();
        Console.SetOut(log);
        ResetStatics();
        Host.Reset();
        Program.Start(scene);
    }

    /// <summary>
    /// As a new process: every static of the scripts back to its default.
    /// </summary>
    static void ResetStatics()
    {
        foreach (Type t in typeof(God).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).Append(typeof(Singleton<LocalizationManager>)))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && f.FieldType != typeof(object))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
    }

    /// <summary>
    /// The boot job's path: splash, Loading, then the menu.
    /// </summary>
    public static void ToMenu()
    {
        Boot();
        Wait(8.5f);
    }

    public static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
    public static void Wait(float seconds) { Program.Frames(seconds); }
    public static GameObject Find(string name) { return Program.Find(name); }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<Text>(name).text; }
    public static bool Active(string name) { return Find(name).activeInHierarchy; }
    public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    public static string Log { get { return log.ToString(); } }
    public static God God { get { return God._god; } }
    public static void NoErrors() { Assert.Empty(Host.errors); }
}
