using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1 as the player meets it, plus the swipes and shots the level's tests share. "Rink" is
/// Level 1 with one obstacle of each kind, placed by the game on each reset, and a light wind.
/// </summary>
public abstract class LevelTest : GameTest
{
    protected static readonly string[] Obstacles = { "GoalieA", "GoalieB", "SnowmanA", "SnowmanB", "SnowHill", "Buoy", "BabeA", "BabeB" };

    protected LevelTest() => EngineHost.Scenes["Rink"] = Rink;

    static void Rink()
    {
        Scenes.Level1();
        foreach (string name in Obstacles)
            if (name.StartsWith("Babe")) Swimmer(name);
            else Scenes.Make(name, "Obstacle");
        Puck.obstacles = true;
        Puck.maxWind = 0.01f;
    }

    /// <summary>A swimmer with its reactions; give it a collider to be hit or splashed.</summary>
    protected static GameObject Swimmer(string name)
    {
        var babe = Scenes.Make(name, "Obstacle", null, typeof(Animation));
        foreach (string clip in new[] { "idle", "react_splash", "react_hit" })
            babe.animation.AddClip(new AnimationClip { name = clip, length = 1 }, clip);
        babe.AddComponent(typeof(BabeControl));
        return babe;
    }

    /// <summary>The main menu, a tap on Level 1, and the level run until the puck sits on the stick.</summary>
    protected static void Play()
    {
        Menu();
        Tap("Level1Button");
    }

    /// <summary>A tap on a button, and the frames until a level's puck sits on the stick.</summary>
    protected static void Tap(string button)
    {
        UICamera.Click(GameObject.Find(button));
        EngineHost.Frame();
        EngineHost.RunUntil(() => GameObject.Find("Puck") != null && Ready, 5);
    }

    protected static Transform Net => GameObject.Find("Net").transform;

    protected static bool Ready => Puck.transform.parent != null && !Puck.hit && !Puck.resetting;

    /// <summary>A finger swipe across the middle of the screen's right-hand side.</summary>
    protected static void Swipe(float dx, float dy, float seconds = 0.1f)
    {
        Vector2 middle = new Vector2(420, 480), half = new Vector2(dx, dy) / 2;
        EngineHost.Swipe(middle - half, middle + half, seconds);
    }

    /// <summary>A straight upward swipe, then the flight until the puck is back on the stick.</summary>
    protected static void Shoot(float up = 480, Func<bool> watch = null)
    {
        Fire(up);
        Land(watch);
    }

    /// <summary>A swipe, run until the puck is in flight.</summary>
    protected static void Fire(float up, float seconds = 0.1f, float dx = 0)
    {
        Swipe(dx, up, seconds);
        EngineHost.RunUntil(() => Puck.hit, 2);
    }

    protected static void Land(Func<bool> watch = null) => EngineHost.RunUntil(() => watch?.Invoke() == true || Ready, 10);

    /// <summary>
    /// Puts the net the given distance ahead and gives the easy swipe whose shot lands there: the
    /// range grows with the square of the swipe until the lift is clamped, then with the swipe.
    /// </summary>
    protected static float Aim(int distance)
    {
        Vector3 start = Puck.startPosn;
        Net.position = new Vector3(start.x, Net.position.y, start.z + distance);
        float range = distance + 0.5f;
        return Screen.height * (range < 40.9f ? (float)Math.Sqrt(range / 71.2f) : range / 53.9f);
    }

    protected static void Goal(int distance = 17, Func<bool> watch = null) => Shoot(Aim(distance), watch);

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.01f, expected + " expected, got " + actual);
}
