// The start: a console program doing Unity's part. It registers the scenes and assets, loads the main menu, then reads
// typed commands, one a line, runs frames and prints what the screen shows.
//   scene NAME | click NAME[#k] | set NAME VALUE | mouse X Y | press | key KEYCODE | wait SECONDS | show | quit
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Start();
        Console.WriteLine(Show.Screen());
        string line;
        while (!UnityHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var output = Do(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }

    /// <summary>Registers assets and scenes and loads the main menu, as Unity starts the game.</summary>
    public static void Start(int seed = 1)
    {
        UnityHost.QuitRequested = false;
        UnityEngine.Random.InitState(seed);
        if (Prefabs.All.Count == 0) Prefabs.Load(Path.Combine(AppContext.BaseDirectory, "Assets"));
        Scenes.Register();
        UnityHost.LoadScene(Scenes.主界面);
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Do(string line)
    {
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        try
        {
            switch (w[0])
            {
                case "scene":
                    if (!UnityHost.SceneNames.Contains(Arg(w, 1))) return "no scene " + w[1];
                    UnityHost.LoadScene(w[1]);
                    UnityHost.Frame();
                    return "";
                case "click":
                    return Click(Arg(w, 1));
                case "set":
                    return Set(Arg(w, 1), string.Join(" ", w.Skip(2)));
                case "mouse":
                    UnityHost.MoveMouse(Num(w, 1), Num(w, 2));
                    return "";
                case "press":
                    UnityHost.PressMouse(0);
                    var p = Input.mousePosition;
                    foreach (var b in UnityHost.SceneObjects().Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList())
                        if (Physics2D.OverlapPointAll(p).Any(c => c.gameObject == b.gameObject)) UnityHost.Click(b);
                    UnityHost.Frame();
                    return "";
                case "key":
                    if (!Enum.TryParse<KeyCode>(Arg(w, 1), out var k)) return "no key " + w[1];
                    UnityHost.PressKey(k);
                    UnityHost.Frame();
                    return "";
                case "wait":
                    UnityHost.Run(Num(w, 1));
                    return "";
                case "show":
                    return Show.Screen();
                case "quit":
                    UnityHost.QuitRequested = true;
                    return "";
                default:
                    return "unknown command " + w[0];
            }
        }
        catch (FormatException e) { return e.Message; }
    }

    static string Arg(string[] w, int i) => i < w.Length ? w[i] : throw new FormatException("missing argument");

    static float Num(string[] w, int i) =>
        float.TryParse(Arg(w, i), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : throw new FormatException("not a number: " + w[i]);

    // NAME or NAME#k: the k-th active object of that name, in scene order
    public static GameObject Find(string name)
    {
        int k = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
        return UnityHost.SceneObjects().Where(g => g.name == name && g.activeInHierarchy).Skip(k - 1).FirstOrDefault();
    }

    // a click on a button, as the mouse gives it: the pointer moves there, and the button acts if it can
    static string Click(string name)
    {
        var b = Find(name)?.GetComponent<Button>();
        if (b == null) return "no button " + name;
        UnityHost.MoveMouse(b.transform.position.x, b.transform.position.y);
        if (!UnityHost.Click(b)) return name + " is not interactable";
        var scene = SceneManager.GetActiveScene().name;
        UnityHost.Frame();
        // a click that changes the scene: the new scene's first frame runs before the next input, as on screen
        if (SceneManager.GetActiveScene().name != scene) UnityHost.Frame();
        return "";
    }

    static string Set(string name, string value)
    {
        var g = Find(name);
        if (g == null) return "no control " + name;
        if (g.GetComponent<InputField>() is InputField f) f.text = value;
        else if (g.GetComponent<Toggle>() is Toggle t) t.isOn = value == "1" || value == "on" || value == "true";
        else if (g.GetComponent<Dropdown>() is Dropdown d) d.value = int.Parse(value);
        else if (g.GetComponent<Slider>() is Slider s) s.value = float.Parse(value, CultureInfo.InvariantCulture);
        else return name + " is not a control";
        UnityHost.Frame();
        return "";
    }
}
