using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: registers the scene table, loads the first scene and runs frames, reading typed
/// lines on stdin as the player's touches:
///   send OBJECT METHOD [ARG]   sends a message to a named GameObject, as an NGUI button would
///                              (\n in ARG is a new line: an input's submit; #N sends the int N,
///                              as a button whose message carries its int field)
///   screen                     prints the text and sprite of each active widget
///   quit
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
            while (lines.TryTake(out line))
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
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "screen":
                Console.WriteLine(ShowScreen());
                return true;
            case "send":
                if (words.Length < 3)
                {
                    Console.WriteLine("usage: send OBJECT METHOD [ARG]");
                    return true;
                }
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                {
                    Console.WriteLine("no active object named " + words[1]);
                    return true;
                }
                int number;
                if (words.Length > 3 && words[3].StartsWith("#") && int.TryParse(words[3].Substring(1), out number))
                    target.SendMessage(words[2], number, SendMessageOptions.DontRequireReceiver);
                else if (words.Length > 3)
                    target.SendMessage(words[2], words[3].Replace("\\n", "\n"), SendMessageOptions.DontRequireReceiver);
                else
                    target.SendMessage(words[2], SendMessageOptions.DontRequireReceiver);
                return true;
            default:
                Console.WriteLine("commands: send OBJECT METHOD [ARG] | screen | quit");
                return true;
        }
    }

    /// <summary>The text of each active label and the sprite of each active sprite, by object path.</summary>
    public static string ShowScreen()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine("[scene " + Application.loadedLevelName + "]");
        foreach (UIWidget w in UnityEngine.Object.FindObjectsOfType(typeof(UIWidget)).Cast<UIWidget>())
        {
            if (!w.enabled || !w.gameObject.activeInHierarchy)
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
