using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh: no objects, settings or records, and the game's own static
/// state as a new process has it. A test fails if the engine caught an exception in a script.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineHost.Reset();
        Scenes.Register();
        EtceteraAndroid.alerts.Clear();
        FlurryAndroid.events.Clear();
        ScoreManager.Reset();
        ScoreManager.lastLevel = Level.MainMenu;
        ScoreManager.goal = ScoreManager.hitPost = ScoreManager.missable = ScoreManager.showCelly = false;
        ScoreManager.goalMade = ScoreManager.bonusStreak = ScoreManager.missStreak = ScoreManager.canMade = false;
        GameOverManager.show = NetworkGameOverManager.show = Pause.paused = Tutorial.showing = false;
        NewPlayerControl.connected = StoreManager.lockButtons = StoreManager.credited = false;
        Redirect.level = 0;
        UnityEngine.Random.seed = 7;
    }

    public virtual void Dispose() => Assert.Empty(EngineHost.Errors);

    /// <summary>The main menu's lasting objects, then the named scene, run until it has started.</summary>
    protected static void Open(string scene, float seconds = 0.5f)
    {
        Menu();
        EngineHost.LoadScene(scene);
        EngineHost.Run(seconds);
    }

    /// <summary>The main menu with a control scheme stored, run one frame so its lasting objects stay.</summary>
    protected static void Menu()
    {
        PlayerPrefs.SetString("Control", PlayerPrefs.GetString("Control", "easy"));
        EngineHost.LoadScene("MainMenu");
        EngineHost.Frame();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string label) => Find<UILabel>(label).text;

    protected static PuckControl Puck => Find<PuckControl>("Puck");
}
