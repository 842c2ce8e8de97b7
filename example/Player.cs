// The player's commands (README): wait, click, type, tap, drag, press, release, key, send, found, lost,
// gui, show, quit. PATH is a path from a root object, inactive objects included.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Engine = UnityEngine.Engine;

public static class Player
{
    /// <summary>
    /// True after the quit command or once the application has requested a quit.
    /// </summary>
    public static bool Quit => quit || Application.QuitRequested;
    static bool quit;

    public static void Start()
    {
        Engine.SceneBuilder = Scenes.Build;
        Engine.Start("Login");
    }

    /// <summary>The object at PATH; NAME#N in a path is the N-th (from 1) of the children so named.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        // Only the first part is matched against roots; a #N there is not treated as an index.
        var found = Engine.Roots.Where(r => r.name == parts[0]).Select(r => r.transform);
        for (int i = 1; i < parts.Length && found.Any(); i++)
        {
            var name = parts[i].Split('#');
            // Each step keeps every child with that name under every current match, in order, and
            // then the first is returned. With #N it skips N-1 and takes one: given three matches
            // A, B and C, NAME#2 gives B, while NAME#4 gives nothing and Find throws. A non-number
            // after # throws FormatException.
            found = found.SelectMany(t => t.Cast<Transform>().Where(c => c.name == name[0]))
                .Skip(name.Length > 1 ? int.Parse(name[1]) - 1 : 0).Take(name.Length > 1 ? 1 : int.MaxValue).ToList();
        }
        return found.FirstOrDefault()?.gameObject ?? throw new ArgumentException("no object at " + path);
    }

    /// <summary>
    /// The invariant culture makes 1.5 parse the same on any machine. A missing argument reaches
    /// float.Parse as null and throws ArgumentNullException, which Exec's catch reports; a
    /// malformed number throws FormatException, which that catch does not cover.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static string Exec(string line)
    {
        // Splitting into at most three parts keeps spaces in the rest: "type PATH hello world"
        // gives rest "hello world".
        var parts = line.TrimStart().TrimEnd('\r', '\n').Split(' ', 3);
        // Blank lines and lines starting with # do nothing.
        if (parts[0].Length == 0 || parts[0].StartsWith("#")) return "";
        string arg = parts.Length > 1 ? parts[1] : null, rest = parts.Length > 2 ? parts[2] : null;
        try
        {
            switch (parts[0])
            {
                case "wait": Engine.Run(Num(arg)); break;
                case "click": EventSystem.Click(Find(arg)); Engine.RunFrame(); break;
                case "type": EventSystem.SetText(Find(arg), rest ?? ""); break;
                case "tap":
                case "mouse":
                    var p = new Vector2(Num(arg), Num(rest));
                    // Press and release each get their own frame; the bool tells a tap from a
                    // mouse press.
                    Input.Press(p, parts[0] == "tap"); Engine.RunFrame();
                    Input.Release(p, parts[0] == "tap"); Engine.RunFrame();
                    break;
                case "drag": EventSystem.Drag(Find(arg), Num(rest)); Engine.RunFrame(); break;
                case "press": EventSystem.PointerDown(Find(arg)); Engine.RunFrame(); break;
                // PointerExit follows PointerUp, both on the same object, before the frame runs.
                case "release": EventSystem.PointerUp(Find(arg)); EventSystem.PointerExit(Find(arg)); Engine.RunFrame(); break;
                case "key":
                    var k = rest.Split(' ');
                    // "key A+B 2 0.3" holds A and B, each with 0.3 (1 when absent), runs 2
                    // seconds, then lifts both.
                    foreach (var n in arg.Split('+')) Input.Hold(n, k.Length > 1 ? Num(k[1]) : 1);
                    Engine.Run(Num(k[0]));
                    foreach (var n in arg.Split('+')) Input.Lift(n);
                    break;
                case "send":
                    var m = rest.Split(' ', 2);
                    // The optional argument is the rest of the line after the method name;
                    // DontRequireReceiver lets a message nobody handles pass silently.
                    Find(arg).SendMessage(m[0], m.Length > 1 ? m[1] : null, SendMessageOptions.DontRequireReceiver);
                    Engine.RunFrame();
                    break;
                // arg and rest are joined back, so the GUI label may contain spaces.
                case "gui": GUI.Press((arg + " " + rest).Trim()); Engine.RunFrame(); break;
                case "found": EasyAR.ImageTargetBaseBehaviour.Simulate(arg, true); Engine.RunFrame(); break;
                case "lost": EasyAR.ImageTargetBaseBehaviour.Simulate(arg, false); Engine.RunFrame(); break;
                // show returns its text at once, without running a frame.
                case "show": return Show(arg);
                case "quit": quit = true; break;
                default: return "unknown command: " + parts[0] + "\n";
            }
        }
        catch (ArgumentException e) { return e.Message + "\n"; }
        return "";
    }

    /// <summary>The hierarchy under PATH (or every root): name, tag, active, position and the state of its parts.</summary>
    public static string Show(string path)
    {
        var sb = new StringBuilder();
        void Walk(Transform t, int depth)
        {
            var g = t.gameObject;
            sb.Append(new string(' ', depth * 2)).Append(g.name);
            // Untagged objects show no tag, and only world positions other than zero are printed.
            if (g.tag != "Untagged") sb.Append(" [").Append(g.tag).Append(']');
            if (!g.activeSelf) sb.Append(" (off)");
            if (t.position != Vector3.zero) sb.Append(" at ").Append(t.position);
            foreach (var c in g.GetComponents<Component>())
            {
                // Only the first matching case counts for each component, so a non-interactable
                // Toggle prints "(not interactable)" but not "(on)".
                switch (c)
                {
                    case Text x: sb.Append(" text=\"").Append(x.text).Append('"'); break;
                    case InputField f: sb.Append(" input=\"").Append(f.text).Append('"').Append(f.isFocused ? " (cursor)" : ""); break;
                    case Image i:
                        // A sprite with a null name prints as "picture".
                        if (i.sprite != null) sb.Append(" sprite=").Append(i.sprite.name ?? "picture");
                        if (i.fillAmount < 1) sb.Append(" fill=").Append(i.fillAmount.ToString("0.00"));
                        break;
                    case Selectable s when !s.interactable: sb.Append(" (not interactable)"); break;
                    case Toggle o when o.isOn: sb.Append(" (on)"); break;
                    case AudioSource a when a.isPlaying: sb.Append(" playing=").Append(a.clip?.name); break;
                    case Animation a when a.isPlaying: sb.Append(" animation=").Append(a.clip?.name); break;
                    case Animator a: sb.Append(" state=").Append(a.state); break;
                }
                // This runs after the switch, so a Text or Image with alpha below 1 prints its
                // alpha as well.
                if (c is Graphic gr && gr.alpha < 1) sb.Append(" alpha=").Append(gr.alpha.ToString("0.00"));
            }
            sb.Append('\n');
            foreach (Transform child in t) Walk(child, depth + 1);
        }
        // A null path walks every root; otherwise Find picks the start, and its ArgumentException
        // reaches Exec's catch.
        if (path == null) foreach (var r in Engine.Roots) Walk(r.transform, 0);
        else Walk(Find(path).transform, 0);
        return sb.ToString();
    }
}
