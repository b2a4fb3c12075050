// The start: plays the engine's part for the game's scripts. It builds the scenes, runs frames of
// 0.02 s and feeds the commands read from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Logo");
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Run(line);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Registers every scene, builds the managers that live across scenes and loads the first one.
    /// </summary>
    public static void Start(string firstScene)
    {
        Host.Build(Scenery.Managers);
        Scenery.RegisterScenes();
        SceneManager.LoadScene(firstScene);
        Host.Frame();
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Host.Step); i++) Host.Frame();
    }

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait": Frames(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
            case "tap":
            case "press":
            case "release":
                GameObject touched = Find(w[1]);
                if (!Pressable(touched)) return;
                if (w[0] != "release") Host.Pointer(touched, true, Input.mousePosition);
                if (w[0] == "tap") Host.Frame();
                if (w[0] != "press") Host.Pointer(touched, false, Input.mousePosition);
                break;
            case "click":
                GameObject clicked = Find(w[1]);
                if (!Clickable(clicked)) return;
                Click(clicked, w[2], w.Length > 3 ? w[3] : null);
                break;
            case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
            case "drag": Drag(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
            case "load": SceneManager.LoadScene(w[1]); break;
            case "show": Show(); return;
            case "where": Where(w[1]); return;
            case "quit": Host.quit = true; return;
            default: Console.WriteLine("Unknown command: " + w[0]); return;
        }
        Host.Frame();
    }

    /// <summary>
    /// An active object of that name, else an inactive one.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject g = Lookup(name);
        if (g == null) throw new ArgumentException("No object named " + name);
        return g;
    }

    static GameObject Lookup(string name)
    {
        return GameObject.Find(name) ?? Resources.FindObjectsOfTypeAll<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);
    }

    /// <summary>
    /// A pointer reaches only an active object.
    /// </summary>
    static bool Pressable(GameObject target)
    {
        if (target.activeInHierarchy) return true;
        Console.WriteLine(target.name + " is not active: nothing to press");
        return false;
    }

    /// <summary>
    /// A button is pressed only when it is shown and interactable; managers and screens without a
    /// Button take the call as they are.
    /// </summary>
    static bool Clickable(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        if (button == null || (button.interactable && target.activeInHierarchy)) return true;
        Console.WriteLine(target.name + (button.interactable ? " is not shown" : " is not interactable") + ": nothing to press");
        return false;
    }

    /// <summary>
    /// Calls the public method of the object's component, or of the object itself (SetActive), as
    /// a Button's onClick does.
    /// </summary>
    public static void Click(GameObject target, string method, string argument)
    {
        foreach (object o in target.GetComponents<MonoBehaviour>().Append<object>(target))
        {
            MethodInfo m = o.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m == null) continue;
            ParameterInfo[] p = m.GetParameters();
            object[] a = p.Length == 0 ? null : new[] { Convert.ChangeType(argument, p[0].ParameterType, CultureInfo.InvariantCulture) };
            m.Invoke(o, a);
            return;
        }
        throw new ArgumentException(target.name + " has no method " + method);
    }

    public static void Drag(float dx)
    {
        var start = new Vector3(500, 500, 0);
        Host.SetMouse(true, start);
        Host.Frame();
        for (int i = 1; i <= 5; i++)
        {
            Host.SetMouse(true, start + new Vector3(dx * i / 5, 0, 0));
            Host.Frame();
        }
        Host.SetMouse(false, start + new Vector3(dx, 0, 0));
        Host.Frame();
    }

    public static void Where(string name)
    {
        GameObject g = Lookup(name);
        if (g == null)
        {
            Console.WriteLine(name + " is gone");
            return;
        }
        Material texture = g.GetComponent<Renderer>()?.material;
        Console.WriteLine(name + " at " + g.transform.position + (g.activeInHierarchy ? ", active" : ", inactive") + (texture != null ? ", texture offset " + texture.mainTextureOffset : ""));
    }

    public static void Show()
    {
        foreach (Text t in Resources.FindObjectsOfTypeAll<Text>().Where(t => t.gameObject.activeInHierarchy))
            Console.WriteLine(t.gameObject.name + ": " + t.text.Replace("\n", " | "));
    }
}
