/*
 * Drives the level from typed commands. Main builds the level through Load and prints its state.
 * For each command it then echoes the line, runs it through Run, and prints through Show the new
 * state and only the log entries that this command added. A LoadLevel logged by a command ends the
 * run for index 0 and rebuilds the level for any other index. Commands come from the arguments,
 * each argument being one whole command, or else from standard input, read line by line as lines
 * arrive.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the level, runs frames and routes the typed commands (arguments, or else lines on
/// standard input) to the scripts, then prints what a player would see.
/// </summary>
public static class Program
{
    /// <summary>
    /// Show prints each of these with its position and playing clips, but only while
    /// GameObject.Find sees it.
    /// </summary>
    static readonly string[] Watched = { "PlayerCamera", "Enemy", "Enemy1", "Enemy4", "TowerEnemy", "TowerEnemy1", "M2P",
        "BulletSoldier", "Chaser", "ChaserMarker", "StairSoldier", "Apache(Clone)", "HeliCamera", "Military_gate1" };
    static readonly string[] Clones = { "Bullet(Clone)", "Rocket(Clone)", "Flame(Clone)", "Explosion(Clone)" };

    /// <summary>
    /// Parsed with the invariant culture, so "0.5" reads the same under any locale.
    /// </summary>
    static float F(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static void Main(string[] args)
    {
        Load();
        Show(0);
        var commands = args.Length > 0 ? args : ReadLines();
        foreach (var line in commands)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            // The log length before the command, so that Show and the LoadLevel check see only
            // what this command added.
            int logged = Engine.Log.Count;
            if (!Run(words)) Console.WriteLine("  unknown command");
            Show(logged);
            // The last LoadLevel of this command decides; Load then clears the log along with the
            // scene.
            var level = Engine.Log.Skip(logged).LastOrDefault(l => l.StartsWith("LoadLevel"));
            if (level == "LoadLevel 0")
            {
                Console.WriteLine("Level 0, the menu, is not in this code: the run ends here.");
                return;
            }
            if (level != null)
            {
                Load();
                Console.WriteLine("Level 1 loaded anew:");
                Show(0);
            }
        }
    }

    static IEnumerable<string> ReadLines()
    {
        for (string line; (line = Console.ReadLine()) != null;) yield return line;
    }

    static void Load()
    {
        Engine.Reset();
        Level.Build();
        // One frame runs right away, so every Start has run and the first state shown is the state
        // after frame 1.
        Engine.Step();
    }

    static bool Run(string[] words)
    {
        var player = GameObject.Find("PlayerCamera").GetComponent<PlayerRotation>();
        // Any public parameterless method declared on PlayerRotation itself works as a command
        // under its own name; the DeclaringType check keeps out inherited methods.
        var handler = typeof(PlayerRotation).GetMethod(words[0], Type.EmptyTypes);
        // A number steps that many frames: "60" advances one second of game time at time scale 1.
        if (int.TryParse(words[0], out int frames)) Engine.Step(frames);
        else if (words[0] == "slider")
        {
            player.zoomSlider.value = F(words[1]);
            // Setting value triggers nothing in this host, so the handler is called here directly.
            player.sliderValueChange();
        }
        else if (words[0] == "click")
        {
            Engine.Click(F(words[1]), F(words[2]));
            // One frame runs so that OnGUI's GUI.Button can take the click, which is dropped at
            // the end of that frame.
            Engine.Step();
        }
        else if (words[0] == "key")
        {
            Engine.Key(words[1]);
            // The key counts as pressed only during the frame that follows.
            Engine.Step();
        }
        else if (words[0] == "at" || words[0] == "look")
        {
            // "at NAME x y z" moves the object and "look NAME x y z" turns it toward the point;
            // neither steps a frame.
            var t = GameObject.Find(words[1]).transform;
            var point = new Vector3(F(words[2]), F(words[3]), F(words[4]));
            if (words[0] == "at") t.position = point;
            else t.LookAt(point);
        }
        else if (words[0].StartsWith("Global."))
        {
            var field = typeof(Global).GetField(words[0].Substring(7));
            // Substring(7) drops the "Global." prefix; the text is converted to the static field's
            // own type with the invariant culture before it is set.
            field.SetValue(null, Convert.ChangeType(words[1], field.FieldType, CultureInfo.InvariantCulture));
        }
        else if (handler != null && handler.DeclaringType == typeof(PlayerRotation)) handler.Invoke(player, null);
        else return false;
        return true;
    }

    static void Show(int logged)
    {
        var player = GameObject.Find("PlayerCamera").GetComponent<PlayerRotation>();
        var hud = player.healthText;
        // Only exact green, yellow or red get a name; any other colour prints "-".
        var colour = hud.color == Color.green ? "green" : hud.color == Color.yellow ? "yellow" : hud.color == Color.red ? "red" : "-";
        var guns = new[] { "GunTT", "GunMachine", "RL", "rocketGun", "bazokaGun" }.Where(g => GameObject.Find(g));
        var open = new List<string>();
        if (player.buyDialog.activeSelf) open.Add($"BuyDialog({player.gunName.text}, {player.gunImage.sprite?.name})");
        if (player.weaponAnimator.gameObject.activeSelf) open.Add($"WeaponList({player.weaponAnimator.state})");
        foreach (var name in new[] { "ZoomSlider", "MapView", "CheckpointArrow" })
            if (GameObject.Find(name)) open.Add(name);
        Console.WriteLine($"  {hud.text} ({colour}) | gun {string.Join(",", guns)} | shown {string.Join(", ", open)} | FOV {player.GetComponent<Camera>().fieldOfView} | time scale {Time.timeScale} | t {Time.time:0.00}");
        // Repeated entries print once with a count, so three "sound reload" entries print as
        // "sound reload x3".
        foreach (var entry in Engine.Log.Skip(logged).GroupBy(l => l))
            Console.WriteLine("  " + entry.Key + (entry.Count() > 1 ? " x" + entry.Count() : ""));
        foreach (var name in Watched)
        {
            var g = GameObject.Find(name);
            if (!g) continue;
            // Enabled states are the clips that are playing; an object without an Animation prints
            // none.
            var clips = g.GetComponent<Animation>()?.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name);
            Console.WriteLine($"  {name} {g.transform.position} {string.Join(",", clips ?? new string[0])}");
        }
        // Copies are counted by name among the Untagged objects.
        Console.WriteLine("  " + string.Join(", ", Clones.Select(c => $"{c} x{GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == c)}")));
    }
}
