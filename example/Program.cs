using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: registers the scene table, loads the first scene and runs frames, reading typed
/// lines on stdin as the player's touches:
///   send OBJECT METHOD [ARG]   sends a message to a named GameObject, as an NGUI button would
///                              (\n in ARG is a new line: an input's submit, \b a backspace; #N sends the int N,
///                              as a button whose message carries its int field; to a method that
///                              takes a GameObject, an ARG naming an active object hands on that
///                              object, as drag and drop or a list's row does, and no ARG the
///                              target itself, as its button would); a name with spaces
///                              goes in double quotes (send "02~South America" OnClick); OBJECT
///                              and ARG may be paths (A/B), and NAME[N] is the Nth (0 the first)
///                              of several active objects of that name, in the order screen lists them;
///                              an object whose collider is disabled (a disabled button) takes none
///   key KEY...                 holds these keys (KeyCode names) down for the next frame, together
///                              (key LeftControl Slash)
///   screen                     prints the text and sprite of each active widget
///   quit
/// No frame runs once the game calls Application.Quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };

        Scenes.Register();
        EngineHost.LoadScene(Scenes.First);
        reader.Start();

        EngineHost.RealTime = true;
        while (!EngineHost.QuitRequested)
        {
            string line;
            while (!EngineHost.QuitRequested && lines.TryTake(out line))
            {
                if (!Touch(line))
                    return 0;
            }
            if (lines.IsCompleted && lines.Count == 0)
                return 0;
            EngineHost.Step();
        }
        return 0;
    }

    /// <summary>Carries out one typed line; false on quit.</summary>
    public static bool Touch(string line)
    {
        string rest = line.Trim();
        switch (Word(ref rest))
        {
            case "":
                return true;
            case "quit":
                return false;
            case "screen":
                Console.WriteLine(ShowScreen());
                return true;
            case "key":
                foreach (string name in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (Enum.TryParse(name, true, out KeyCode key))
                        EngineHost.PressKey(key);
                    else
                        Console.WriteLine("no key named " + name);
                }
                return true;
            case "send":
                string objectName = Word(ref rest), method = Word(ref rest);
                if (method.Length == 0)
                {
                    Console.WriteLine("usage: send OBJECT METHOD [ARG]");
                    return true;
                }
                GameObject target = Find(objectName);
                if (target == null)
                {
                    Console.WriteLine("no active object named " + objectName);
                    return true;
                }
                if (TakesNoTouch(target))
                {
                    Console.WriteLine(objectName + " takes no touch: its collider is disabled");
                    return true;
                }
                string arg = rest.Length > 1 && rest.StartsWith("\"") && rest.EndsWith("\"") ? rest.Substring(1, rest.Length - 2) : rest;
                // A method that takes a GameObject gets the one ARG names, or without ARG the target itself (as its button would).
                bool takesObject = TakesObject(target, method);
                GameObject named = !takesObject ? null : arg.Length > 0 ? Find(arg) : target;
                int number;
                if (takesObject && named == null)
                    Console.WriteLine("no active object named " + arg);
                else if (named != null)
                    target.SendMessage(method, named, SendMessageOptions.DontRequireReceiver);
                else if (arg.StartsWith("#") && int.TryParse(arg.Substring(1), out number))
                    target.SendMessage(method, number, SendMessageOptions.DontRequireReceiver);
                else if (arg.Length > 0)
                    target.SendMessage(method, arg.Replace("\\n", "\n").Replace("\\b", "\b"), SendMessageOptions.DontRequireReceiver);
                else
                    target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
                return true;
            default:
                Console.WriteLine("commands: send OBJECT METHOD [ARG] | key KEY... | screen | quit");
                return true;
        }
    }

    /// <summary>The active object of that name or path; "NAME[N]" the Nth of several (0 the first), in the order screen lists them.</summary>
    public static GameObject Find(string name)
    {
        var m = System.Text.RegularExpressions.Regex.Match(name, @"^(.*)\[(\d+)\]$");
        if (!m.Success)
            return GameObject.Find(name);
        string path = m.Groups[1].Value, last = path.Substring(path.LastIndexOf('/') + 1);
        return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
            .Where(t => t.name == last && t.gameObject.activeInHierarchy && ("/" + Path(t)).EndsWith("/" + path))
            .Select(t => t.gameObject).ElementAtOrDefault(int.Parse(m.Groups[2].Value));
    }

    /// <summary>True when the object's colliders are all disabled (a disabled NGUI button's): a player's touch finds nothing there.</summary>
    public static bool TakesNoTouch(GameObject target)
    {
        Collider[] colliders = target.GetComponents<Collider>();
        return colliders.Length > 0 && colliders.All(c => !c.enabled);
    }

    /// <summary>Takes the next word off the line; a word in double quotes may hold spaces.</summary>
    static string Word(ref string rest)
    {
        int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
        if (end < 0)
            end = rest.Length;
        string word = rest.StartsWith("\"") ? rest.Substring(1, Math.Max(end - 1, 0)) : rest.Substring(0, end);
        rest = rest.Substring(Math.Min(end + 1, rest.Length)).TrimStart();
        return word;
    }

    /// <summary>True when a component of the object has a method of that name taking a GameObject.</summary>
    static bool TakesObject(GameObject target, string method)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (MonoBehaviour c in target.GetComponents<MonoBehaviour>())
            for (Type t = c.GetType(); t != null; t = t.BaseType)
                if (t.GetMethods(all).Any(m => m.Name == method && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(GameObject)))
                    return true;
        return false;
    }

    /// <summary>The text of each active label and the sprite of each active sprite, by object path; a widget faded out
    /// (alpha 0, as an unchecked box's mark) shows nothing.</summary>
    public static string ShowScreen()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine("[scene " + Application.loadedLevelName + "]");
        foreach (UIWidget w in UnityEngine.Object.FindObjectsOfType(typeof(UIWidget)).Cast<UIWidget>())
        {
            if (!w.enabled || !w.gameObject.activeInHierarchy || w.alpha == 0f)
                continue;
            if (w is UILabel label && !string.IsNullOrEmpty(label.text))
                sb.AppendLine(Path(w.transform) + " : \"" + label.text + "\"");
            else if (w is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName))
                sb.AppendLine(Path(w.transform) + " : [" + sprite.spriteName + "]");
        }
        return sb.ToString().TrimEnd();
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
