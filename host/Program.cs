/*
 * Turns each typed line into a player action on the loaded scene and replies with one line, or a
 * block for look. Command splits off the first word and dispatches on it. Any unknown word or
 * unreadable argument returns early, so no frame is stepped for it. Clickable and Look go through
 * Active, so a disabled button can be neither clicked nor listed. Look reads back what a player
 * would see: readable labels, buttons, things in view, the hero's bars and the boss bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The start: registers the scenes, loads the menu and plays typed commands until the input ends
// or the game quits. Time passes only by "wait"; every other command runs one frame.
public static class Program
{
    /// <summary>
    /// Returned for any unknown command word or unparsable argument, and printed once at start.
    /// </summary>
    const string HELP = "commands: click NAME | key NAME | wait SECONDS | look | focus on|off | answer RATED|REMIND|DECLINED";

    public static void Main()
    {
        // The scene builders must be registered before scene 0, the menu, is loaded.
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        Console.WriteLine(HELP);
        string line;
        // QuitRequested is tested first, so no further line is read once the game asks to quit; a
        // null from ReadLine means the input has ended.
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Console.WriteLine(Command(line.Trim()));
        Console.WriteLine("Bye");
    }

    public static string Command(string line)
    {
        // A count of 2 keeps everything after the first space as the argument, so "click Play
        // Again" gives arg "Play Again", and "wait  2" gives " 2", trimmed to "2".
        var parts = line.Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        string said = "";
        switch (parts[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same under any machine locale.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) return HELP;
                // Returns here instead of breaking, so no extra frame is stepped after the wait.
                PlayerLoop.Run(seconds);
                return "waited " + arg + " s";
            case "click":
                var button = Clickable(arg);
                if (button == null) return "no button " + arg + " to click";
                // Calls the listeners directly, as a tap would, without any pointer event; with
                // several enabled buttons of that name, the first one found is used.
                button.onClick.Invoke();
                said = "clicked " + arg;
                break;
            case "key":
                // Parsing ignores case, so "key space" gives KeyCode.Space, and the reply shows
                // the enum's own spelling.
                if (!Enum.TryParse(arg, true, out KeyCode key)) return "no key " + arg;
                PlayerLoop.Press(key);
                said = "pressed " + key;
                break;
            case "look":
                said = Look();
                break;
            case "focus":
                // Only the exact lowercase words "on" and "off" are accepted.
                if (arg != "on" && arg != "off") return HELP;
                PlayerLoop.Focus(arg == "on");
                said = "focus " + arg;
                break;
            case "answer":
                if (!Enum.TryParse(arg, true, out AndroidDialogResult result)) return HELP;
                // With no dialog open, Answer gives false and the reply says so, but the switch
                // still breaks, so a frame is stepped.
                said = AndroidRateUsPopUp.Answer(result) ? "answered " + result : "no rate dialog is open";
                break;
            default:
                return HELP;
        }
        // Stepped after the action and before the reply returns, so a following look sees what the
        // action started.
        PlayerLoop.Step();
        return said;
    }

    /// <summary>
    /// FindObjectsOfType finds components on active objects; this filter also drops disabled
    /// components on them.
    /// </summary>
    static IEnumerable<T> Active<T>() where T : Behaviour
    {
        foreach (var c in Object.FindObjectsOfType<T>()) if (c.enabled) yield return c;
    }

    public static Button Clickable(string name)
    {
        // Exact, case-sensitive name match.
        foreach (var b in Active<Button>()) if (b.name == name) return b;
        return null;
    }

    public static string Look()
    {
        var lines = new List<string> { "scene " + PlayerLoop.Scene };
        // Empty labels and fully transparent ones (alpha 0) are left out, since nothing readable
        // is on screen.
        foreach (var t in Active<Text>()) if (t.text.Length > 0 && t.color.a > 0) lines.Add("  " + t.name + ": " + t.text);
        var names = new List<string>();
        foreach (var b in Active<Button>()) names.Add(b.name);
        lines.Add("  buttons: " + string.Join(", ", names));
        string view = InView();
        if (view.Length > 0) lines.Add("  in view: " + view);
        // Health uses width 325 and mana 300: a health bar at anchored x -65 gives 100 + (-65 *
        // 100 / 325) = 80%.
        foreach (var hero in Object.FindObjectsOfType<StickHero>())
            lines.Add("  health " + Shown(hero.healthBar, 325) + "%, mana " + Shown(hero.manaBar, 300) + "%");
        // Reported only while the bar's image is enabled; a red fill is read as the boss's health,
        // any other colour as the way to the boss, so fill 0.42 gives 42%.
        foreach (var gc in Object.FindObjectsOfType<GameController>())
            if (gc.healthBossBar.enabled)
                lines.Add("  " + (gc.healthBossBar.color == Color.red ? "boss health " : "to the boss ") + Math.Round(gc.healthBossBar.fillAmount * 100) + "%");
        return string.Join("\n", lines);
    }

    // The part of a bar still shown, in percent: the hero's script slides it left by its width
    // as the value falls to 0.
    static double Shown(GameObject bar, float width) => Math.Round(100 + ((RectTransform)bar.transform).anchoredPosition3D.x * 100 / width);

    // What the main camera sees, scenery that spans the view aside: by name from left to right,
    // with the distance ahead of the hero, repeated names grouped at the nearest.
    static string InView()
    {
        // Without a main camera or an object named "Stick Hero", the result is empty and Look
        // leaves out the in-view line.
        var cam = Camera.main;
        var hero = GameObject.Find("Stick Hero");
        if (cam == null || hero == null) return "";
        // The view width is twice the half-height times the aspect: size 5 at 16/9 gives about
        // 17.8 units, and a renderer at least that wide is treated as scenery.
        float width = 2 * cam.orthographicSize * cam.aspect, heroX = hero.transform.position.x;
        var seen = new List<(float x, string name)>();
        foreach (var r in Active<Renderer>())
            if (r.isVisible && r.size.x < width) seen.Add((r.transform.position.x, r.name.Replace("(Clone)", "")));
        // GroupBy keeps keys in first-seen order and members in source order, so after this sort
        // the groups run left to right and each distance comes from the group's leftmost member.
        seen.Sort((a, b) => a.x.CompareTo(b.x));
        var groups = new List<string>();
        foreach (var g in seen.GroupBy(s => s.name))
            groups.Add(g.Key + (g.Count() > 1 ? " x" + g.Count() : "") + " " + (g.First().x - heroX).ToString("+0.0;-0.0", CultureInfo.InvariantCulture));
        return string.Join(", ", groups);
    }
}
