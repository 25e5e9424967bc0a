/*
 * Builds the level-select and options scenes in code, then taps through them to check stored
 * settings, records, locks and sprites. LevelSelectScene wires each level's button, lock and score
 * label into the manager's public fields by name through Wire. The level-select test enters Level
 * 1 from the main menu and restarts it from the pause menu. Other tests check unlock thresholds,
 * options switches and their effect in the level, and main menu buttons that raise an alert, open
 * a URL, record click events or read the records.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level select, the options, and the menu buttons that alert, link, report or read the records.</summary>
public class MenuTests : GameTest
{
    /// <summary>The level select scene: a sliding button per level with its high score and locks, the header.</summary>
    static void LevelSelectScene()
    {
        var manager = Scenes.Add<LevelSelectManager>("LevelSelectManager");
        Scenes.Make("SlideIn", null, null, typeof(SlideIn));
        // The header starts on the practice sprite. The level-select test expects it to read
        // challenge once NoTime is 0.
        manager.locking = true;
        manager.header = Scenes.Add<UISprite>("Header");
        manager.header.spriteName = "Level_Select_practice_header";
        for (int i = 1; i <= 5; i++)
        {
            var button = MenuKit.Button("LevelButton" + i, null, typeof(SlideLevelSelect), tag: "Button");
            // Buttons are stacked 100 apart: button i rests at y = 300 - 100i, so button 5 is at
            // -200.
            button.transform.localPosition = new Vector3(0, 300 - 100 * i, 0);
            button.GetComponent<SlideLevelSelect>().nextLevel = (Level)i;
            Wire(manager, "highscore" + i, Scenes.Add<UILabel>("Highscore" + i, button));
            // Level 1 gets only its highscore label, with no button, lock or lock-score fields.
            if (i == 1) continue;
            Wire(manager, "button" + i, button);
            Wire(manager, "lock" + i, Scenes.Make("Lock" + i, null, button));
            Wire(manager, "lockScore" + i, Scenes.Make("LockScore" + i, null, button));
        }
    }

    /// <summary>
    /// Type.GetField(string) finds public fields only. A name that matches none returns null, and
    /// SetValue then throws.
    /// </summary>
    static void Wire(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

    /// <summary>
    /// The indices from 1 to 5 whose object is found, for example "3 4 5".
    /// </summary>
    static string Shown(string prefix) => string.Join(" ", Enumerable.Range(1, 5).Where(i => GameObject.Find(prefix + i) != null));

    [Fact]
    public void TheLevelSelectShowsRecordsKeepsLockedLevelsShutAndEntersALevelThroughRedirectWithTheScoreReset()
    {
        PlayerPrefs.SetInt("HighscoreLevel1", 2500);
        PlayerPrefs.SetInt("HighscoreLevel2", 100);
        PlayerPrefs.SetInt("NoTime", 1);
        // Seeded with Level3, so the assert after loading shows the main menu replacing it.
        ScoreManager.lastLevel = Level.Level3;
        EngineHost.Scenes["LevelSelect"] = LevelSelectScene;
        // Added with += to the registered MainMenu builder.
        EngineHost.Scenes["MainMenu"] += () =>
        {
            var challenge = MenuKit.Button("ChallengeButton", null, typeof(SlideLevelSelect), tag: "Button");
            challenge.GetComponent<SlideLevelSelect>().nextLevel = Level.LevelSelect;
            challenge.AddComponent<SetNoTime>();
        };
        EngineHost.Scenes["Level1"] += () =>
        {
            var restart = MenuKit.Button("RestartButton", GameObject.Find("PauseMenu"), typeof(ResetClick));
            restart.AddComponent<LevelSelect>().nextLevel = Level.Level1;
        };
        PlayerPrefs.SetString("Control", "easy");
        EngineHost.LoadScene("MainMenu");
        EngineHost.Run(0.5f);
        Assert.Equal(Level.MainMenu, ScoreManager.lastLevel);

        Assert.True(MenuKit.Tap("ChallengeButton"));
        // Tapping the challenge button clears NoTime to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("NoTime"));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "LevelSelect", 2));
        EngineHost.Frame();
        // Button 1 starts at x 1000 while the buttons slide, and a tap there does not land.
        Assert.Equal(1000, GameObject.Find("LevelButton1").transform.localPosition.x);
        Assert.False(MenuKit.Tap("LevelButton1"));
        EngineHost.Run(1.5f);
        // After 1.5 seconds button 5 has reached its resting spot.
        MenuKit.Near(new Vector3(0, -200, 0), GameObject.Find("LevelButton5").transform.localPosition);
        Assert.Equal("2500 100 0 0 0", string.Join(" ", Enumerable.Range(1, 5).Select(i => Text("Highscore" + i))));
        Assert.Equal("Level_Select_challenge_header", MenuKit.Sprite("Header"));
        // 2500 on level 1 opens level 2, while 100 on level 2 leaves levels 3 to 5 locked. Tapping
        // a locked button fails.
        Assert.Equal("3 4 5", Shown("Lock"));
        Assert.False(MenuKit.Tap("LevelButton3"));

        // A score left at 700 is cleared on entering Level 1.
        ScoreManager.score = 700;
        Assert.True(MenuKit.Tap("LevelButton1"));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Level1", 2));
        EngineHost.Run(0.5f);
        Assert.Equal(Level.Level1, ScoreManager.lastLevel);
        Assert.Equal("0", Text("Score"));

        EngineHost.Run(3);
        ScoreManager.score = 300;
        MenuKit.Tap("PauseButton");
        // Restarting from the pause menu puts the clock back at 60, clears the score, unpauses and
        // restores a time scale of 1.
        Assert.True(UICamera.Click(GameObject.Find("RestartButton")));
        Assert.Equal(60, Find<TimeManager>("TimeManager").timeRemaining);
        Assert.True(ScoreManager.score == 0 && !Pause.paused && Time.timeScale == 1);
    }

    [Fact]
    public void EachLevelOpensAtItsThresholdOnTheLevelBefore()
    {
        // Each record tests the next level's lock. 1999 keeps level 2 shut, though 2500 opened it
        // in the other test, and 4000 opens level 3. 4999 keeps level 4 shut, and 7000 opens level
        // 5.
        int[] records = { 1999, 4000, 4999, 7000 };
        for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("HighscoreLevel" + (i + 1), records[i]);
        PlayerPrefs.SetInt("NoTime", 1);
        EngineHost.Scenes["LevelSelect"] = LevelSelectScene;
        Open("LevelSelect", 1.5f);
        Assert.Equal("2 4", Shown("Lock"));
        Assert.Equal("2 4", Shown("LockScore"));
        // Only unlocked levels have an enabled collider.
        Assert.Equal("1 3 5", string.Join(" ", Enumerable.Range(1, 5).Where(i => GameObject.Find("LevelButton" + i).collider.enabled)));
        // With NoTime still at 1, the header stays on practice.
        Assert.Equal("Level_Select_practice_header", MenuKit.Sprite("Header"));
    }

    /// <summary>The options scene: music, sound and voice switches, control scheme, handedness and model direction.</summary>
    static void OptionsScene()
    {
        foreach (var (name, key) in new[] { ("MusicButton", "Music"), ("SoundButton", "Sounds"), ("VoiceButton", "Voice") })
            MenuKit.Button(name, null, typeof(Switch), "").GetComponent<Switch>().key = key;
        MenuKit.Button("EasyButton", null, typeof(ControlSwitch), "").GetComponent<ControlSwitch>().key = "easy";
        MenuKit.Button("ProButton", null, typeof(ControlSwitch), "").GetComponent<ControlSwitch>().key = "pro";
        // The Left buttons get key 1. The Right buttons keep their script's default key.
        MenuKit.Button("LeftControlButton", null, typeof(LeftSwitch), "").GetComponent<LeftSwitch>().key = 1;
        MenuKit.Button("RightControlButton", null, typeof(LeftSwitch), "");
        MenuKit.Button("LeftModelButton", null, typeof(ModelSwitch), "").GetComponent<ModelSwitch>().key = 1;
        MenuKit.Button("RightModelButton", null, typeof(ModelSwitch), "");
        var box = MenuKit.Button("LeftHandedCheckbox", null, typeof(UICheckbox));
        // The checkbox script is linked to the UICheckbox on the same object.
        box.AddComponent<LeftHandedBox>().checkBox = box.GetComponent<UICheckbox>();
    }

    static string Sprites(params string[] buttons) => string.Join(" ", buttons.Select(MenuKit.Sprite));

    [Fact]
    public void TheOptionsStoreEachSwitchAndShowItAndTheLevelFollowsThem()
    {
        EngineHost.Scenes["Options"] = OptionsScene;
        // The scheme switch is placed under the level's pause menu.
        EngineHost.Scenes["Level1"] += () => MenuKit.Button("SchemeButton", GameObject.Find("PauseMenu"), typeof(SchemeSwitcher), "");
        Open("Options");
        Assert.Equal("button_options_on button_options_on button_options_on", Sprites("MusicButton", "SoundButton", "VoiceButton"));
        Assert.Equal("button_difficulty_default_active@2x button_classic_inactive@2x", Sprites("EasyButton", "ProButton"));
        Assert.Equal("Option_button_left_inactive Option_button_right", Sprites("LeftControlButton", "RightControlButton"));
        Assert.Equal("button_leftdirection_inactive@2x button_rightdirection_active@2x", Sprites("LeftModelButton", "RightModelButton"));

        // One tap on each of these.
        foreach (string button in new[] { "MusicButton", "SoundButton", "VoiceButton", "ProButton", "LeftControlButton", "LeftModelButton" })
            MenuKit.Tap(button);
        Assert.Equal("button_options_off button_options_off button_options_off", Sprites("MusicButton", "SoundButton", "VoiceButton"));
        // Each switch now stores 1 while its sprite reads off, and the music source is muted.
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { "Music", "Sounds", "Voice", "Lefthanded", "LeftModel" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.True(GameObject.Find("SoundMGR").GetComponent<AudioSource>().mute);
        Assert.Equal("button_difficulty_default_inactive@2x button_classic_active@2x", Sprites("EasyButton", "ProButton"));
        Assert.Equal("Option_button_left Option_button_right_inactive", Sprites("LeftControlButton", "RightControlButton"));
        Assert.Equal("button_leftdirection_active@2x button_rightdirection_inactive@2x", Sprites("LeftModelButton", "RightModelButton"));
        MenuKit.Tap("MusicButton");
        Assert.Equal("button_options_on", MenuKit.Sprite("MusicButton"));
        // A second music tap turns it back on and unmutes the source.
        Assert.False(GameObject.Find("SoundMGR").GetComponent<AudioSource>().mute);
        // From the stored 1, two checkbox taps leave 0 and a third gives 1.
        MenuKit.Tap("LeftHandedCheckbox", 2);
        Assert.Equal(0, PlayerPrefs.GetInt("Lefthanded"));
        MenuKit.Tap("LeftHandedCheckbox");
        Assert.Equal(1, PlayerPrefs.GetInt("Lefthanded"));

        Open("Level1");
        // With Lefthanded stored as 1, the camera control is anchored bottom right.
        Assert.Equal(UIAnchor.Side.BottomRight, Find<UIAnchor>("HUDCameraControl").side);
        MenuKit.Tap("PauseButton"); // the switch starts once the pause menu shows it
        // Pro ("classic") is active because the options stored "pro", and one tap stores "easy"
        // again.
        Assert.Equal("button_classic_active@2x", MenuKit.Sprite("SchemeButton"));
        MenuKit.Tap("SchemeButton");
        Assert.Equal("easy", PlayerPrefs.GetString("Control"));
        Assert.Equal("button_difficulty_default_active@2x", MenuKit.Sprite("SchemeButton"));
    }

    [Fact]
    public void InfoButtonsShowAnAlertOpenTheSiteAndReportTheClick()
    {
        EngineHost.LoadScene("MainMenu");
        // Built in code after the menu loads. The frame that follows lets the new scripts start.
        var about = MenuKit.Button("AboutButton", null, typeof(Popup)).GetComponent<Popup>();
        about.title = "About";
        about.message = "Made for fun.";
        var site = MenuKit.Button("SiteButton", null, typeof(LaunchSite));
        site.GetComponent<LaunchSite>().url = "http://127.0.0.1/";
        site.AddComponent<ReportClick>().eventName = "site";
        EngineHost.Frame();
        MenuKit.Tap("AboutButton");
        MenuKit.Tap("SiteButton");
        // Exactly one alert is shown, with the title, the message and an "Okay" button.
        Assert.Equal(new[] { "About", "Made for fun.", "Okay" }, EtceteraAndroid.alerts.Single());
        Assert.Equal(new[] { "http://127.0.0.1/" }, EngineHost.Urls);
        // Events are recorded in order for both ios and android: first for the URL, then for the
        // click.
        Assert.Equal(new[] { "ios:url_http://127.0.0.1/", "android:url_http://127.0.0.1/", "ios:clicked_site", "android:clicked_site" }, FlurryAndroid.events);
    }

    [Fact]
    public void TheLeaderboardButtonReadsTheRecordsAndChangesNothing()
    {
        EngineHost.LoadScene("MainMenu");
        for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("HighscoreLevel" + i, i * 1000);
        MenuKit.Button("LeaderboardButton", null, typeof(LaunchLeaderboards));
        // The tap lands, but the scene, the records, the URLs and the alerts are all left as they
        // were.
        Assert.True(MenuKit.Tap("LeaderboardButton"));
        EngineHost.Run(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(5000, PlayerPrefs.GetInt("HighscoreLevel5"));
        Assert.Empty(EngineHost.Urls);
        Assert.Empty(EtceteraAndroid.alerts);
    }
}
