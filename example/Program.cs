using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: starts the main menu, taps the Level 1 button, and swipes as a player
/// does. Each swipe is "dx,dy" in screen pixels, or "aim" to swipe towards the net. It prints what
/// the game's own labels show.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var swipes = args.Length > 0 ? args : new[] { "aim", "aim", "60,300", "aim" };
        Scenes.Register();
        PlayerPrefs.SetString("Control", "easy");
        EngineHost.LoadScene("MainMenu");
        EngineHost.Run(0.5f);
        Console.WriteLine("Main menu: tapping Level 1");
        UICamera.Click(GameObject.Find("Level1Button"));
        var puck = (PuckControl)null;
        EngineHost.RunUntil(() => (puck = GameObject.Find("Puck")?.GetComponent<PuckControl>()) != null && Ready(puck), 10);
        Console.WriteLine("Level: " + Application.loadedLevelName);
        foreach (string swipe in swipes)
        {
            EngineHost.RunUntil(() => Ready(puck), 10);
            Vector2 move = swipe == "aim" ? Aim(puck) : Parse(swipe);
            Vector2 from = new Vector2(Screen.width / 2f, Screen.height * 0.2f);
            Console.WriteLine("Swipe " + move);
            EngineHost.Swipe(from, from + move, 0.15f);
            EngineHost.RunUntil(() => puck.hit, 2);
            EngineHost.RunUntil(() => !puck.hit && Ready(puck), 15);
            Console.WriteLine("Score " + Text("Score") + " | Accuracy " + Text("Accuracy") + " | Time " + Text("Time") + " | " + Text("Wind") + Popups());
        }
        EngineHost.RunUntil(() => GameOverManager.show, 90);
        EngineHost.Run(0.5f);
        Console.WriteLine("Game over: " + Text("Header") + " | Score " + Text("EndScore") + " | Shots " + Text("Shots") + " | " + Text("GongCoins"));
        return EngineHost.Errors.Count == 0 ? 0 : 1;
    }

    static bool Ready(PuckControl puck) => puck.transform.parent != null && !puck.resetting && !puck.hit;

    static string Text(string label) => GameObject.Find(label)?.GetComponent<UILabel>()?.text ?? "";

    static string Popups() =>
        string.Concat(new[] { "GoalPopup", "MissPopup", "BonusPopup" }
            .SelectMany(GameObject.FindGameObjectsWithTag).Select(p => " | popup " + p.name));

    static Vector2 Parse(string swipe)
    {
        var parts = swipe.Split(',');
        return new Vector2(float.Parse(parts[0]), float.Parse(parts[1]));
    }

    /// <summary>
    /// The swipe that lands the puck on the net under the easy scheme: the upward length sets the
    /// range, the sideways part the aim.
    /// </summary>
    static Vector2 Aim(PuckControl puck)
    {
        Vector3 offset = GameObject.Find("Net").transform.position - puck.transform.position;
        float mass = puck.rigidbody.mass, gravity = -Physics.gravity.y, low = 50, high = Screen.height;
        Func<float, float> flight = up => 2 * 1.15f * Mathf.Clamp(0.66f * 40 * up / Screen.height, 7, 20) / mass / gravity;
        for (int i = 0; i < 40; i++)
        {
            float up = (low + high) / 2;
            if (1.15f * 40 * up / Screen.height / mass * flight(up) < offset.z) low = up; else high = up;
        }
        // Kept under 0.85 sideways, so the swipe stays mostly upward and shoots rather than dangles.
        float ratio = Mathf.Clamp(offset.x * mass / (11.5f * flight(low)), -0.85f, 0.85f);
        return new Vector2(low * ratio / (float)Math.Sqrt(1 - ratio * ratio), low);
    }
}
