using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The start: registers the scenes, loads the menu and plays typed commands until the input ends
// or the game quits. Time passes only by "wait"; every other command runs one frame.
public static class Program
{
    const string HELP = "commands: click NAME | key NAME | wait SECONDS | look | focus on|off | answer RATED|REMIND|DECLINED";

    public static void Main()
    {
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        Console.WriteLine(HELP);
        string line;
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Console.WriteLine(Command(line.Trim()));
        Console.WriteLine("Bye");
    }

    public static string Command(string line)
    {
        var parts = line.Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        string said = "";
        switch (parts[0])
        {
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) return HELP;
                PlayerLoop.Run(seconds);
                return "waited " + arg + " s";
            case "click":
                var button = Clickable(arg);
                if (button == null) return "no button " + arg + " to click";
                button.onClick.Invoke();
                said = "clicked " + arg;
                break;
            case "key":
                if (!Enum.TryParse(arg, true, out KeyCode key)) return "no key " + arg;
                PlayerLoop.Press(key);
                said = "pressed " + key;
                break;
            case "look":
                said = Look();
                break;
            case "focus":
                if (arg != "on" && arg != "off") return HELP;
                PlayerLoop.Focus(arg == "on");
                said = "focus " + arg;
                break;
            case "answer":
                if (!Enum.TryParse(arg, true, out AndroidDialogResult result)) return HELP;
                said = AndroidRateUsPopUp.Answer(result) ? "answered " + result : "no rate dialog is open";
                break;
            default:
                return HELP;
        }
        PlayerLoop.Step();
        return said;
    }

    static IEnumerable<T> Active<T>() where T : Behaviour
    {
        foreach (var c in Object.FindObjectsOfType<T>()) if (c.enabled) yield return c;
    }

    public static Button Clickable(string name)
    {
        foreach (var b in Active<Button>()) if (b.name == name) return b;
        return null;
    }

    public static string Look()
    {
        var lines = new List<string> { "scene " + PlayerLoop.Scene };
        foreach (var t in Active<Text>()) if (t.text.Length > 0 && t.color.a > 0) lines.Add("  " + t.name + ": " + t.text);
        var names = new List<string>();
        foreach (var b in Active<Button>()) names.Add(b.name);
        lines.Add("  buttons: " + string.Join(", ", names));
        return string.Join("\n", lines);
    }
}
