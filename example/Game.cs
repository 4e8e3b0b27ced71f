/*
 * Drives the game without a screen by running text commands. The constructor resets the player
 * loop, empties the save buffers, sets persistent data to the given folder, registers prefabs and
 * both scene builders, loads scene 0 and runs 1.5 s of frames, the same delay the menu's fade is
 * given. Run splits a line into words and passes it to a handler. Click, toggle and slide find a
 * control by name or path and refuse it when it is hidden, not interactable or behind a Fade
 * object. Otherwise they fire it through PlayerLoop.Dispatch and run one frame before replying.
 * Tap, touch and key set Input state between frames, and Show reports an object. Time only
 * advances through Frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: registers the scenes and prefabs, loads scene 0, runs frames and
/// carries out the typed commands.
/// </summary>
public class Game
{
    /// <summary>
    /// Each frame advances this much, so 30 frames make one simulated second.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public Game(string saveFolder)
    {
        // Runs first; every later step registers with or loads through PlayerLoop.
        PlayerLoop.Reset();
        // A new player process starts with empty save buffers.
        StageLock.LocalSaveStat = new SaveStat();
        StageLock.LocalSaveStat0 = new SaveStat();
        StageLock.LocalSaveStat1 = new SaveStat();
        Directory.CreateDirectory(saveFolder);
        // The full path keeps save files in the same place if the working directory changes later.
        Application.persistentDataPath = System.IO.Path.GetFullPath(saveFolder);
        // Prefabs first, because Battle.Build instantiates them.
        Prefabs.Register();
        PlayerLoop.RegisterScene(0, Menu.Build);
        PlayerLoop.RegisterScene(1, Battle.Build);
        PlayerLoop.LoadScene(0);
        Wait(1.5f);
    }

    public bool Quit { get { return PlayerLoop.quit; } }

    public void Frames(int count)
    {
        // Stops early once PlayerLoop.quit is set, so no frames run after quitting.
        for (int i = 0; i < count && !PlayerLoop.quit; i++) PlayerLoop.Frame(FrameTime);
    }

    /// <summary>
    /// Rounds to whole frames, e.g. 1.5 s / (1/30) gives 45 frames. 0.01 s would round to 0, but
    /// the minimum is 1 frame.
    /// </summary>
    public void Wait(float seconds) { Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime))); }

    /// <summary>Carries out one command line and returns what it prints.</summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so extra spaces don't matter; handlers that take names rejoin
        // the words with single spaces.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // Checked before the switch, because Tap and TouchAt call Camera.main.WorldToScreenPoint.
        if ((w[0] == "tap" || w[0] == "touch") && Camera.main == null) return "nothing to " + w[0] + ": this scene has no camera";
        try
        {
            switch (w[0])
            {
                case "click": return Click(string.Join(" ", w.Skip(1)));
                case "toggle": return Toggle(string.Join(" ", w.Skip(1)));
                // The last word is the value and the rest is the name: "slide Time Slider 2" gives
                // "Time Slider" and 2. A bare "slide" parses "slide" as a number, which throws
                // FormatException and gives the usage text.
                case "slide": return Slide(string.Join(" ", w.Skip(1).Take(w.Length - 2)), F(w[w.Length - 1]));
                case "tap": return Tap(F(w[1]), F(w[2]));
                // More than three words reads four numbers, so exactly four words reads past the
                // end and gives the usage text.
                case "touch": return w.Length > 3 ? TouchAt(F(w[1]), F(w[2]), F(w[3]), F(w[4])) : TouchAt(F(w[1]), F(w[2]));
                case "key": return Key(w[1], F(w[2]));
                case "wait": Wait(F(w[1])); return "waited " + w[1] + " s";
                case "show": return Show(string.Join(" ", w.Skip(1)));
                case "quit": Application.Quit(); return "bye";
                default: return "unknown command: " + w[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return "usage: click|toggle|show <name or path>, slide <name> <value>, tap <x> <z>, touch <x> <z> [<x2> <z2>], key <key> <seconds>, wait <seconds>, quit";
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The live object with that name or path ending, an active one first.</summary>
    public static GameObject Find(string nameOrPath)
    {
        var all = PlayerLoop.Objects
            .Where(g => Path(g) == nameOrPath || Path(g).EndsWith("/" + nameOrPath)).ToList();
        return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
    }

    /// <summary>
    /// Builds the path from the root down, e.g. "SceneManager/Canvas1/Play".
    /// </summary>
    public static string Path(GameObject g)
    {
        Transform p = g.transform.parent;
        return p == null ? g.name : Path(p.gameObject) + "/" + g.name;
    }

    /// <summary>On screen: active, and not shrunk to nothing.</summary>
    static bool Visible(GameObject g)
    {
        Vector3 s = g.transform.lossyScale;
        return g.activeInHierarchy && s.x != 0f && s.y != 0f;
    }

    /// <summary>
    /// Checks run in order, and the first failure sets refused. A Fade object anywhere in the scene
    /// blocks every control.
    /// </summary>
    T Control<T>(string name, out string refused) where T : Selectable
    {
        GameObject g = Find(name);
        T c = g == null ? null : g.GetComponent<T>();
        refused = c == null ? "no " + typeof(T).Name.ToLower() + " named " + name
            : !Visible(g) ? name + " is not on screen" : !c.interactable ? name + " is not interactable"
            : GameObject.Find("Fade") != null ? name + " is behind the fade" : null;
        return refused == null ? c : null;
    }

    string Click(string name)
    {
        string refused;
        Button b = Control<Button>(name, out refused);
        if (b == null) return refused;
        // Invokes through Dispatch, then runs one frame so the handler's effect shows in the next
        // command's replies.
        PlayerLoop.Dispatch(b.onClick.Invoke);
        Frames(1);
        return "clicked " + name;
    }

    string Toggle(string name)
    {
        string refused;
        Toggle t = Control<Toggle>(name, out refused);
        if (t == null) return refused;
        PlayerLoop.Dispatch(() => t.isOn = !t.isOn);
        Frames(1);
        // Read after the frame, so the reply shows the value the toggle kept.
        return name + " is " + (t.isOn ? "on" : "off");
    }

    string Slide(string name, float value)
    {
        string refused;
        Slider s = Control<Slider>(name, out refused);
        if (s == null) return refused;
        PlayerLoop.Dispatch(() => s.value = value);
        Frames(1);
        // Reports s.value after the frame, which can differ from the request because a Slider
        // clamps to its range.
        return name + " = " + s.value;
    }

    string Tap(float x, float z)
    {
        // Projects the ground point (y 0) to the screen. The pointer moves in one frame, Fire1 is
        // released in the next, and the release flag is cleared after that.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
        Frames(1);
        Input.SetButtonUp("Fire1", true);
        Frames(1);
        Input.SetButtonUp("Fire1", false);
        return "tapped " + x + " " + z;
    }

    /// <summary>A touch that begins at the first point and, a frame later, ends there or moves to
    /// the second point, where it ends a frame after that.</summary>
    string TouchAt(params float[] xz)
    {
        // With one point: Began for a frame, then Ended for a frame. With two: Began at the first,
        // then Moved to the second (which replaces the pending Ended), then Ended there. The list
        // is emptied at the end.
        for (int i = 0; i < xz.Length; i += 2)
        {
            Vector2 p = Camera.main.WorldToScreenPoint(new Vector3(xz[i], 0f, xz[i + 1]));
            Input.touches = new[] { new Touch { position = p, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved } };
            Frames(1);
            Input.touches = new[] { new Touch { position = p, phase = TouchPhase.Ended } };
        }
        Frames(1);
        Input.touches = new Touch[0];
        return "touched " + string.Join(" ", xz);
    }

    string Key(string key, float seconds)
    {
        KeyCode k;
        // Case-insensitive, so "uparrow" parses as KeyCode.UpArrow.
        if (!Enum.TryParse(key, true, out k)) return "no key named " + key;
        Input.SetKey(k, true);
        // The key stays down for every frame of the wait.
        Wait(seconds);
        Input.SetKey(k, false);
        return "held " + k + " for " + seconds + " s";
    }

    /// <summary>The object's position and colour, and the active controls under it.</summary>
    public string Show(string name)
    {
        GameObject g = Find(name);
        if (g == null) return "nothing named " + name;
        var sb = new StringBuilder();
        sb.Append(Path(g)).Append(g.activeInHierarchy ? "" : " (inactive)").Append(" at ").Append(g.transform.position)
            .Append(" rotation ").Append(g.transform.rotation);
        Renderer r = g.GetComponent<Renderer>();
        if (r != null && r.sharedMaterial != null) sb.Append(" colour ").Append(r.sharedMaterial.color);
        sb.AppendLine();
        // Includes g's own components, whose relative path is empty; hidden objects are skipped,
        // and images only count with a sprite and a non-zero alpha.
        foreach (Component c in g.GetComponentsInChildren<Component>())
        {
            string where = Path(c.gameObject).Substring(Path(g).Length).TrimStart('/');
            if (!Visible(c.gameObject)) continue;
            if (c is Text) sb.AppendLine("  text " + where + ": " + ((Text)c).text);
            else if (c is Button) sb.AppendLine("  button " + where + (((Button)c).interactable ? "" : " (not interactable)"));
            else if (c is Toggle) sb.AppendLine("  toggle " + where + ": " + (((Toggle)c).isOn ? "on" : "off"));
            else if (c is Slider) sb.AppendLine("  slider " + where + ": " + ((Slider)c).value);
            else if (c is Image && ((Image)c).sprite != null && ((Image)c).color.a > 0f) sb.AppendLine("  image " + where + ": " + ((Image)c).sprite.name);
        }
        // TrimEnd removes the final line break.
        return sb.ToString().TrimEnd();
    }
}
