// The start: loads the game's scenes on the engine stand-in and turns typed commands, one a line,
// into the taps, keys and engine events that Unity would deliver, running frames between them.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Every frame lasts this long in unscaled time.</summary>
    public const float FrameSeconds = 0.05f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        if (Application.isPlaying) Application.Quit();
    }

    /// <summary>Reads the saved PlayerPrefs and loads the first scene, "MainMenu".</summary>
    public static void Start(string playerPrefsFile)
    {
        PlayerPrefs.Load(playerPrefsFile);
        Scenes.Register();
        Application.isPlaying = true;
        Application.LoadLevel("MainMenu");
        Engine.Frame(FrameSeconds);
    }

    /// <summary>Runs one command, then a frame; what goes wrong prints one line and the run goes on.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "click": Click(words); break;
                case "key": Input.PressAndRelease(Enum.Parse<KeyCode>(words[1])); break;
                case "swipe":
                    CnControls.CnInputManager.SetAxis("Touch Horizontal", Number(words[1]));
                    CnControls.CnInputManager.SetAxis("Touch Vertical", Number(words[2]));
                    break;
                case "hit":
                case "leave":
                    Named(words[1]).SendMessage(words[0] == "hit" ? "OnCollisionEnter" : "OnCollisionExit", new Collision { gameObject = Named(words[2]) });
                    break;
                case "wait":
                    for (int i = (int)Math.Round(Number(words[1]) / FrameSeconds); i > 0; i--) Engine.Frame(FrameSeconds);
                    return;
                case "look": Look(GameObject.Find("Canvas").transform, ""); return;
                default: throw new ArgumentException("unknown command '" + words[0] + "'");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            return;
        }
        Engine.Frame(FrameSeconds);
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object '" + name + "'");

    /// <summary>Calls a public method of the active component of that type, as a button wired to it would.</summary>
    static void Click(string[] words)
    {
        var names = words[1].Split('.');
        var type = typeof(LevelManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == names[0] && typeof(Component).IsAssignableFrom(t))
            ?? throw new ArgumentException("unknown type '" + names[0] + "'");
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == names.Last())
            ?? throw new ArgumentException(type.Name + " has no method '" + names.Last() + "'");
        var parameters = method.GetParameters();
        if (parameters.Length != words.Length - 2) throw new ArgumentException(words[1] + " takes " + parameters.Length + " argument(s)");
        var target = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);
        method.Invoke(target, parameters.Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
    }

    /// <summary>Prints the active objects under the canvas, with their texts and bar fills.</summary>
    static void Look(Transform parent, string indent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i).gameObject;
            var image = child.GetComponent<Image>();
            if (!child.activeSelf || (image && !image.enabled)) continue;
            var text = child.GetComponent<Text>();
            Console.WriteLine(indent + child.name + (text ? ": " + text.text : "") + (image && child.name.EndsWith("Bar") ? ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
            Look(child.transform, indent + "  ");
        }
    }
}
