// The host's part: registers the build settings and prefabs, loads build index 0 and plays typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// These names go to Input.SetButton. Any other name that parses as a KeyCode goes to
    /// Input.SetKey, so a button name must be listed here to stay a button.
    /// </summary>
    static readonly string[] Buttons = { "Fire1", "Fire2", "Fire3", "Jump", "Crouch", "Interact", "Cancel", "Submit", "WeaponSwitch", "Hoverboard Toggle", "Horizontal", "Vertical" };
    /// <summary>
    /// Boot installs this as Console.Out, so the game's printed lines collect here until Status
    /// prints and clears them.
    /// </summary>
    static readonly LogWriter log = new LogWriter();
    /// <summary>
    /// Number of AudioSource.log entries already reported. Status prints only the entries past it,
    /// so each played clip is shown once.
    /// </summary>
    static int clipsSeen;

    /// <summary>Starts the game as Unity would: build settings, prefabs and Resources, then build index 0.</summary>
    public static void Boot()
    {
        // Program reads Console.Out before calling Boot, so command output still reaches the real
        // console while the game's writes go to log.
        Console.SetOut(log);
        // Resetting the loop, the clip counter and the log lets Boot start from a clean state on
        // every call.
        EngineLoop.Reset();
        clipsSeen = 0;
        log.lines.Clear();
        Assets.Build();
        GameScenes.Register();
        // Register adds Scene_MainMenu first. One frame then runs before the first command is
        // read.
        SceneManager.LoadScene(0);
        EngineLoop.Frame();
    }

    /// <summary>Runs one typed command and returns what it prints; false once the run should end.</summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = Split(line.Trim()).ToArray();
        // Blank lines and lines starting with # are skipped and keep the run going.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        switch (words[0])
        {
            case "frames":
                // For example, "frames 60" steps up to 60 frames and stops early once the game
                // requests quit.
                for (int i = int.Parse(words[1]); i > 0 && !Application.quitRequested; i--) EngineLoop.Frame();
                break;
            case "hold": Press(words[1], true); break;
            case "release": Press(words[1], false); break;
            // Press, step, release, step: the game sees the button held in one frame and released
            // in the next.
            case "tap":
                Press(words[1], true);
                EngineLoop.Frame();
                Press(words[1], false);
                EngineLoop.Frame();
                break;
            // The invariant culture makes "0.5" parse the same whatever the machine's locale.
            case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            case "click": Click(words, output); break;
            case "status": Status(output); break;
            case "inspect": Inspect(words[1], output); break;
            case "quit": return false;
            default: output.WriteLine("unknown command: " + words[0]); break;
        }
        // Any command that led the game to request quit ends the run here.
        return !Application.quitRequested;
    }

    /// <summary>Words of a command; a quoted name such as "Hoverboard Toggle" is one word.</summary>
    static IEnumerable<string> Split(string line)
    {
        // Odd-indexed parts lie inside quotes and pass whole; even ones split on spaces. For
        // example, hold "Hoverboard Toggle" gives parts "hold ", "Hoverboard Toggle", "" and so
        // the words hold and Hoverboard Toggle.
        string[] parts = line.Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1) yield return parts[i];
            else foreach (string w in parts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries)) yield return w;
        }
    }

    static void Press(string name, bool held)
    {
        if (!Buttons.Contains(name) && Enum.TryParse(name, out KeyCode key)) Input.SetKey(key, held);
        else Input.SetButton(name, held);
    }

    /// <summary>
    /// The words are: object name, Type.Method, then an optional argument. For example, "click
    /// Slider_MasterVolume GameObject.SetActive false" calls SetActive(false) on that object.
    /// </summary>
    static void Click(string[] words, TextWriter output)
    {
        GameObject go = SceneObject(words[1]);
        string[] target = words[2].Split('.');
        // "GameObject" targets the object itself. Any other name picks the first component on that
        // object, not its children, whose type name matches.
        object c = target[0] == "GameObject" ? go : go?.GetComponents().FirstOrDefault(x => x.GetType().Name == target[0]);
        MethodInfo m = c?.GetType().GetMethod(target[1]);
        if (m == null) { output.WriteLine("nothing to click: " + words[1] + " " + words[2]); return; }
        // Every parameter gets words[3] converted to its type. A method with no parameters takes
        // no argument word.
        object[] args = m.GetParameters().Select(p => Convert.ChangeType(words[3], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        m.Invoke(c, args);
    }

    /// <summary>A scene object by name, active or not (as a UI binding holds it); never a prefab.</summary>
    static GameObject SceneObject(string name)
    {
        // GameObject.Find is tried first. Failing that, the search covers every object, including
        // inactive ones, but skips anything whose root is the prefab root.
        return GameObject.Find(name) ?? GameObject.all.FirstOrDefault(g => g.name == name && g.transform.root != Assets.prefabRoot.transform);
    }

    /// <summary>
    /// GetComponentsInChildren also returns components on children, so the filter keeps only those
    /// on go itself.
    /// </summary>
    static Component[] GetComponents(this GameObject go) { return go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go).ToArray(); }

    static void Status(TextWriter o)
    {
        o.WriteLine("scene: " + SceneManager.GetActiveScene().name + "  timeScale: " + Time.timeScale + "  time: " + Time.time.ToString("0.00"));
        Player p = Player.current;
        if (p)
        {
            o.WriteLine($"player: pos {p.transform.position} vel {p.playerRB.velocity} health {p.Health} armor {p.Armor} " +
                $"karma {p.currentKarma}/{p.maxKarma} notoriety {p.Notoriety} grounded {p.IsGrounded} hoverboard {p.EnableHBoard} " +
                $"onRail {p.OnRail} dead {p.isDead}");
            if (p.playerWep && p.playerWep.weapons.Count > 0)
            {
                // currentWeapon indexes the weapons list. At start it holds only the fists slot
                // PlayerObject puts there.
                WeaponSpecs w = p.playerWep.weapons[p.playerWep.currentWeapon];
                o.WriteLine($"weapon: {w.weaponInf.WeaponName} level {w.WeaponLvl} exp {w.WeaponExp} energy {w.energy} overheating {w.isOverheating}");
            }
        }
        if (ScoreManager.current)
        {
            ScoreManager s = ScoreManager.current;
            o.WriteLine($"score: {s.currentScore} bank {s.scoreBank} text '{s.scoreText?.text}' combo '{s.comboNameText?.text}' '{s.comboPointText?.text}'");
        }
        if (Timer.current) o.WriteLine("timer: " + Timer.current.timerText?.text);
        DialogManager dm = UnityEngine.Object.FindObjectOfType<DialogManager>();
        if (dm && dm.dialogtext && dm.dialogtext.gameObject.activeInHierarchy && dm.dialogtext.text != "") o.WriteLine("dialog: " + dm.dialogtext.text);
        foreach (Target t in UnityEngine.Object.FindAll<Target>()) o.WriteLine($"target: {t.name} health {t.Health}");
        // Only clips logged since the last status are printed, with their time, object, clip and
        // volume.
        foreach (var clip in AudioSource.log.Skip(clipsSeen)) o.WriteLine($"clip: {clip.time:0.00} {clip.obj} {clip.clip} {clip.volume:0.##}");
        clipsSeen = AudioSource.log.Count;
        foreach (string l in log.lines) o.WriteLine("log: " + l);
        log.lines.Clear();
    }

    static void Inspect(string name, TextWriter o)
    {
        GameObject go = SceneObject(name);
        if (go == null) { o.WriteLine("no object " + name); return; }
        o.WriteLine($"{go.name}: active {go.activeSelf} pos {go.transform.position}");
        foreach (Component c in go.GetComponents())
        {
            o.WriteLine("  " + c.GetType().Name);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                o.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c)));
            // The engine's own behaviours keep some settings in properties (a slider's value, a source's volume).
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (c is Behaviour && !(c is MonoBehaviour) && p.SetMethod?.IsPublic == true) o.WriteLine("    " + p.Name + " = " + Show(p.GetValue(c)));
        }
    }

    static string Show(object v)
    {
        // The bool conversion of a UnityEngine.Object is false for destroyed objects, so those
        // print "null".
        if (v is UnityEngine.Object u) return u ? u.name : "null";
        // Collections show only their count, such as "[3]".
        if (v is System.Collections.ICollection c && !(v is string)) return "[" + c.Count + "]";
        return v == null ? "null" : v.ToString();
    }

    /// <summary>Keeps the game's console lines for the next status.</summary>
    class LogWriter : TextWriter
    {
        readonly StringBuilder current = new StringBuilder();
        public readonly List<string> lines = new List<string>();
        public override Encoding Encoding { get { return Encoding.UTF8; } }
        public override void Write(char value)
        {
            // Lines split on '\n' and lose a trailing '\r', so CRLF newlines from other WriteLine
            // overloads give the same lines. Text without a newline waits in current.
            if (value == '\n') { lines.Add(current.ToString().TrimEnd('\r')); current.Clear(); }
            else current.Append(value);
        }
        /// <summary>
        /// Appending "\n" lets the base Write(string) feed each character through Write(char)
        /// above.
        /// </summary>
        public override void WriteLine(string value) { Write(value + "\n"); }
    }
}
