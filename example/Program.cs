// The engine's part: builds the levels on the UnityEngine stand-in, runs typed input and prints the state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Start();
        // Reads lines until end of input and prints the state after each one, so piped input plays
        // a whole session.
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        // Load calls Loader at once, so Loader must be set before the first Load. With levelCount
        // 3, a LoadLevel(3) is logged instead of loaded.
        Engine.Loader = Build;
        Application.levelCount = 3;
        Engine.Load(0);
    }

    /// <summary>Holds `[N] [h=AXIS] [jump] [fire1] [fire3] [mouse=X,Y]` for N frames, buttons down on the first.</summary>
    public static string Run(string line)
    {
        int frames = 1;
        // The axis resets on every line, so a line without h= stands still. The mouse position is
        // not reset and carries over between lines.
        Input.axes["Horizontal"] = 0;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // A number sets the frame count. If there are several numbers, the last one wins: "60
            // h=1" runs 60 frames at full right.
            if (int.TryParse(word, out var n)) frames = n;
            else if (word.StartsWith("h=") && float.TryParse(word[2..], out var h)) Input.axes["Horizontal"] = h;
            else if (word.StartsWith("mouse=") && word[6..].Split(',') is [var x, var y] && float.TryParse(x, out var mx) && float.TryParse(y, out var my))
                Input.mousePosition = new Vector3(mx, my);
            else if (word is "jump" or "fire1" or "fire3") Input.buttonsDown.Add(char.ToUpper(word[0]) + word[1..]);
            else { Input.buttonsDown.Clear(); return "unknown input: " + word; }
        }
        // Buttons are cleared after the first frame, so a held line presses them once and then
        // holds only the axis.
        for (int i = 0; i < frames; i++) { Engine.Frame(); Input.buttonsDown.Clear(); }
        return State();
    }

    static string State()
    {
        var state = "level " + Application.loadedLevel;
        // Level 0 has no player, so its state is just "level 0".
        var player = Find<player_movement1>()?.gameObject;
        if (player == null) return state;
        var anim = player.GetComponent<Animator>();
        state += $" pos {(Vector2)player.transform.position} vel {player.GetComponent<Rigidbody2D>().velocity}"
            + $" facing {player.transform.localScale.x} flip {Find<Player_Flip>().transform.localScale.x} grounded {whatIsGround.Grounded}";
        // A parameter that was never set gives null and prints as empty.
        foreach (var name in new[] { "Speed", "Jump", "Attack" }) state += $" {name} {anim.parameters.GetValueOrDefault(name)}";
        state += $" arm {Find<Player_Shoot>().transform.rotation.eulerAngles.z:F1} rockets {Count<Rocket>()} explosions {Count<NewBehaviourScript>()}";
        // Resetting after the read makes "Attack True" show only on the line whose frames set the
        // trigger.
        anim.ResetTrigger("Attack");
        return state;
    }

    /// <summary>
    /// Returns the first match in the order of Engine.Objects, or null.
    /// </summary>
    public static T Find<T>() where T : Component => Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    public static int Count<T>() => Engine.Objects.Count(o => o.GetComponent<T>() != null);

    /// <summary>Level 0 is the start scene; levels 1 and 2 share one layout.</summary>
    static void Build(int level)
    {
        // The start scene holds a single gotoLevel object that points at level 1.
        if (level == 0) { Place().AddComponent<gotoLevel>().level = 1; return; }
        Place(5, 2).AddComponent<Camera>();
        // The platforms span x -5..10 and 12..25, with tops at y 0, which leaves a gap at 10..12.
        // The killzone (-20..40, y -7..-5) lies under the gap, and the exit box covers x
        // 23.5..24.5.
        Box(Place(2.5f, -0.5f, "surface"), 15, 1).gameObject.layer = LayerMask.NameToLayer("Platform");
        Box(Place(18.5f, -0.5f, "surface"), 13, 1).gameObject.layer = LayerMask.NameToLayer("Platform");
        Box(Place(10, -6, "killzone"), 60, 2).isTrigger = true;
        Box(Place(24, 1, "nextlevel"), 1, 2).isTrigger = true;

        // The 1x1 box centred at y 0.5 rests its bottom on the platform top at y 0.
        var player = Place(0, 0.5f);
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 1);
        player.AddComponent<Animator>();
        var movement = player.AddComponent<player_movement1>();
        (movement.jump_force, movement.move_force, movement.max_speed) = (300, 20, 5);
        // The ground check sits 0.1 below the player's feet.
        movement.groundcheck = Place(0, -0.6f, parent: player);
        player.AddComponent<characterDeath>();
        player.AddComponent<Next_Level_script>();
        player.AddComponent<whatIsGround>();

        var arm = Place(0.3f, 0.2f, parent: player);
        arm.AddComponent<Player_Flip>();
        var shoot = arm.AddComponent<Player_Shoot>();
        shoot.rocketspawn = Place(0.6f, 0, parent: arm);
        // The rocket is never added to Engine.Objects, so it gets no frames or physics and serves
        // only as a prefab to copy.
        var rocket = shoot.projectile = new GameObject();
        rocket.AddComponent<Rigidbody2D>().gravityScale = 0;
        var blast = rocket.AddComponent<CircleCollider2D>();
        (blast.radius, blast.isTrigger) = (0.25f, true);
        rocket.AddComponent<Rocket>();
        rocket.AddComponent<explode>();
        (rocket.AddComponent<explosionAnim>().explosion = new GameObject()).AddComponent<NewBehaviourScript>();
    }

    public static GameObject Place(float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject { tag = tag };
        // The parent is assigned before localPosition, so x and y are offsets in the parent's
        // space.
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        Engine.Objects.Add(go);
        return go;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }
}
