/*
 * Checks what surrounds a shot rather than the shot itself: pausing, music and sound options, the
 * animated Level1 scenery, the tutorial popup and slides, the loading spinner and the device tier.
 * Each test opens a scene through EngineHost, sometimes after adding a builder to
 * EngineHost.Scenes for it. It then advances simulated time with Run, RunUntil or Frame and reads
 * back objects, labels, sounds and static game state. Several assertions pass a lazy Select
 * straight into string.Join, so the taps or level switches inside it happen in order, once each,
 * only when the join enumerates it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What runs around the shot: pause, sound, the living scene, tutorials, the spinner and the device tier.</summary>
public class SceneLifeTests : GameTest
{
    /// <summary>
    /// A point six units down the rink from the puck's start; LivelyLevel places the waves, the
    /// float and the splash pool relative to it, so a straight shot reaches the pool.
    /// </summary>
    static readonly Vector3 Ahead = Scenes.PuckStart + new Vector3(0, 0, 6);

    /// <summary>
    /// An upward swipe up the screen's centre column, used as a plain shot.
    /// </summary>
    static void Straight() => EngineHost.Swipe(new Vector2(320, 200), new Vector2(320, 500));

    /// <summary>
    /// A rightward, slightly rising swipe, which the tests expect to dangle and play the "dangle"
    /// sound instead of shooting.
    /// </summary>
    static void Dangle() => EngineHost.Swipe(new Vector2(400, 300), new Vector2(700, 420));

    /// <summary>
    /// Adds an Animation component only when the object has none, so several clips can share it,
    /// then registers a one-second clip under the given name and wrap mode and returns its state.
    /// </summary>
    static AnimationState Clip(GameObject go, string name, WrapMode wrap = WrapMode.Once)
    {
        if (go.animation == null) go.AddComponent<Animation>();
        go.animation.AddClip(new AnimationClip { name = name, length = 1 }, name);
        go.animation[name].wrapMode = wrap;
        return go.animation[name];
    }

    [Fact]
    public void PauseStopsTheRoundAndSendingTheAppAwayPausesItUntilThePlayerResumes()
    {
        Open("Level1");
        // The tap must succeed and bring up PauseMenu.
        Assert.True(MenuKit.Tap("PauseButton"));
        Assert.NotNull(GameObject.Find("PauseMenu"));
        // The clock is captured while paused; a swipe and two seconds of simulated time must
        // change neither it nor the puck's hit and shoot flags.
        string time = Text("Time");
        Straight();
        EngineHost.Run(2);
        Assert.Equal(time, Text("Time"));
        Assert.False(Puck.hit || Puck.shoot);
        MenuKit.Tap("PauseButton");
        Assert.Null(GameObject.Find("PauseMenu"));

        // Going to the background and back must leave the game paused with the menu showing,
        // instead of resuming on return; the clock moves again only after the player taps pause.
        EngineHost.Broadcast("OnApplicationPause", true);
        EngineHost.Broadcast("OnApplicationPause", false);
        Assert.True(Pause.paused);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        EngineHost.Run(2);
        Assert.Equal(time, Text("Time"));
        MenuKit.Tap("PauseButton");
        EngineHost.Run(2);
        Assert.NotEqual(time, Text("Time"));
    }

    [Fact]
    public void EachLevelPlaysItsMusicAndTheOptionsMuteMusicAndEffects()
    {
        // A control scheme is set before the menu loads, and the menu's SoundMGR source must
        // already be playing the "menu" clip half a second later.
        PlayerPrefs.SetString("Control", "easy");
        EngineHost.LoadScene("MainMenu");
        EngineHost.Run(0.5f);
        var music = GameObject.Find("SoundMGR").GetComponent<AudioSource>();
        Assert.True(music.clip.name == "menu" && music.isPlaying);
        MenuKit.Tap("Level1Button");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Level1", 2));
        EngineHost.Run(0.5f);
        Assert.Equal("lot", music.clip.name);
        Dangle();
        Assert.Equal(new[] { "dangle" }, EngineHost.Sounds);
        // Setting Sounds and Music to 1 turns them off: the second dangle adds no sound entry and
        // the music source is muted.
        PlayerPrefs.SetInt("Sounds", 1);
        PlayerPrefs.SetInt("Music", 1);
        Dangle();
        Assert.Equal(new[] { "dangle" }, EngineHost.Sounds);
        Assert.True(music.mute);

        // Each step sets ScoreManager.lastLevel and runs a single frame, so the music must switch
        // to the new level's clip within that frame.
        var played = new[] { Level.Level2, Level.Level3, Level.Level4, Level.Level5, Level.MainMenu }.Select(level =>
        {
            ScoreManager.lastLevel = level;
            EngineHost.Frame();
            return music.clip.name;
        });
        Assert.Equal("water winter storm winter menu", string.Join(" ", played));
    }

    /// <summary>Level 1 by the water in the snow: waves with a float pinned to them, a boat, the sky, snow, the puck's shadow, a splash pool and a goalie.</summary>
    static void LivelyLevel()
    {
        var water = Scenes.Make("Water", "WaveControl", null, typeof(Animation), typeof(WaveControl));
        Clip(water, "idle", WrapMode.Loop);
        // WaveControl gets its own material so the test can measure how far its texture offset
        // scrolls.
        water.GetComponent<WaveControl>().waterMaterial = new Material();
        // Three wave bones under Water, at x offsets 0, 5 and 10 from Ahead, one unit below it and
        // 20 units beyond it.
        for (int i = 0; i < 3; i++) Scenes.Make("wavemotion" + i, null, water).transform.position = Ahead + new Vector3(5 * i, -1, 20);
        // The float sits at x offset 6, closest to the middle bone, and 0.2 above the bones'
        // height.
        Scenes.Make("Float", null, null, typeof(PinToWave)).transform.position = Ahead + new Vector3(6, -0.8f, 20);
        var boat = Scenes.Make("Boat", null, null, typeof(BoatControl));
        boat.GetComponent<BoatControl>().rocking = true;
        // The hull's looping "rocking" clip is what the test expects to be playing once the boat
        // is set to rock.
        Clip(Scenes.Make("Hull", null, boat), "rocking", WrapMode.Loop);
        Scenes.Make("SkyDome", null, null, typeof(SkyDomeControl));
        Scenes.Make("Heavy Snow", null, null, typeof(ParticleAnimator), typeof(ParticleSystem), typeof(ParticleControl));
        Scenes.Make("Shadow", null, null, typeof(ShadowFollow));
        // A trigger box centred on Ahead and 4 units deep in z; the test accepts a splash within
        // two units of Ahead.z, which is this half-depth.
        var pool = Scenes.Make("SplashMaker", null, null, typeof(BoxCollider), typeof(SplashControl));
        pool.transform.position = Ahead;
        ((BoxCollider)pool.collider).isTrigger = true;
        ((BoxCollider)pool.collider).size = new Vector3(10, 0.6f, 4);
        var splash = Scenes.Make("Splash");
        Clip(splash, "Take 001");
        pool.GetComponent<SplashControl>().splash = splash;
        Scenes.Make("GoalieA", "Obstacle", null, typeof(MoveGoalie));
        // The snow assertions divide the wind by this same 0.14.
        Puck.obstacles = true;
        Puck.maxWind = 0.14f;
    }

    /// <summary>The turn about the vertical, in degrees.</summary>
    static double Turn(Quaternion q) => 2 * System.Math.Atan2(q.y, q.w) * 180 / System.Math.PI;

    [Fact]
    public void TheSceneLivesAroundTheShot()
    {
        // Added with += so LivelyLevel runs on top of the normal Level1 builder.
        EngineHost.Scenes["Level1"] += LivelyLevel;
        Open("Level1", 0);
        // The loading panel must show at first and be gone after half a second.
        Assert.NotNull(GameObject.Find("LoadingPanel"));
        EngineHost.Run(0.5f);
        Assert.Null(GameObject.Find("LoadingPanel"));
        Assert.True(Find<Animation>("Hull").IsPlaying("rocking"));
        var snow = GameObject.Find("Heavy Snow");
        // Turn reads the angle of a rotation made only about y: such a quaternion is (0, sin θ/2,
        // 0, cos θ/2), so 2·atan2(y, w) returns θ, e.g. y = w ≈ 0.7071 gives 90°. Snow must turn
        // -90° and fall at speed 10 at full wind: wind.x 0.07 gives -45° and speed 5.
        Assert.Equal(-90 * Puck.wind.x / 0.14f, Turn(snow.transform.rotation), 3);
        Assert.Equal(Mathf.Abs(10 * Puck.wind.x / 0.14f), snow.particleSystem.startSpeed, 4);

        var goalie = GameObject.Find("GoalieA").transform;
        var swing = goalie.GetComponent<TweenPosition>();
        float x = swing.from.x, to = swing.to.x, t = Time.time, floatY = GameObject.Find("Float").transform.position.y;
        Quaternion sky = GameObject.Find("SkyDome").transform.rotation;
        Vector2 offset = Find<WaveControl>("Water").waterMaterial.mainTextureOffset;
        // The bones are raised before time runs: wavemotion1 by 0.3 and wavemotion0 by 0.6.
        GameObject.Find("wavemotion1").transform.position += new Vector3(0, 0.3f, 0);
        GameObject.Find("wavemotion0").transform.position += new Vector3(0, 0.6f, 0);
        // The goalie's tween spans exactly one unit in x; it must reach the far end within 2.5 s
        // and come back within 5.1 s more, and t becomes the time both legs took.
        Assert.Equal(1, Mathf.Abs(to - x), 4);
        Assert.True(EngineHost.RunUntil(() => Mathf.Abs(goalie.position.x - to) < 1e-4f, 2.5f));
        Assert.True(EngineHost.RunUntil(() => Mathf.Abs(goalie.position.x - x) < 1e-4f, 5.1f));
        t = Time.time - t;
        // Over t seconds the sky dome must turn t degrees and the water texture scroll by (0.1,
        // 0.07) per second.
        Assert.Equal(Turn(sky) + t, Turn(GameObject.Find("SkyDome").transform.rotation), 3);
        Assert.True((Find<WaveControl>("Water").waterMaterial.mainTextureOffset - offset - new Vector2(0.1f, 0.07f) * t).magnitude < 1e-3f);
        // The float rises by the 0.3 given to wavemotion1, not the 0.6 given to wavemotion0.
        Assert.Equal(floatY + 0.3f, GameObject.Find("Float").transform.position.y, 4);
        GameObject.Find("Float").transform.position += new Vector3(-6, 0, 0); // over the higher bone now: it stays level
        EngineHost.Frame();
        Assert.Equal(floatY + 0.3f, GameObject.Find("Float").transform.position.y, 4);

        // Kept so the test can see the wind change after the shot.
        float wind = Puck.wind.x;
        Straight();
        // Once the puck is over a unit above its start, the shadow must sit under it at start
        // height, flattened to 0.03 by 0.03.
        Assert.True(EngineHost.RunUntil(() => Puck.transform.position.y > Scenes.PuckStart.y + 1, 2));
        var shadow = GameObject.Find("Shadow").transform;
        MenuKit.Near(new Vector3(Puck.transform.position.x, Scenes.PuckStart.y, Puck.transform.position.z), shadow.position);
        MenuKit.Near(new Vector3(0.03f, 1, 0.03f), shadow.localScale);
        // Entering the pool must play "splash" and spawn a "Splash(Clone)" running "Take 001"
        // inside the pool's z extent.
        Assert.True(EngineHost.RunUntil(() => EngineHost.Sounds.Contains("splash"), 2));
        Assert.InRange(GameObject.Find("Splash(Clone)").transform.position.z, Ahead.z - 2, Ahead.z + 2);
        Assert.True(Find<Animation>("Splash(Clone)").IsPlaying("Take 001"));
        // The wind must change within 5 s of the shot, and one frame later the snow must follow
        // the new value.
        Assert.True(EngineHost.RunUntil(() => Puck.wind.x != wind, 5));
        EngineHost.Frame();
        Assert.Equal(-90 * Puck.wind.x / 0.14f, Turn(snow.transform.rotation), 3);
    }

    [Fact]
    public void TheTutorialPopupHoldsTheShotWhileItsPagesAreTappedThroughAndTheSlidesLeadBackToTheMenu()
    {
        GameObject popup = null;
        // The popup starts inactive, which is why GameObject.Find, skipping inactive objects,
        // returns null until SetActive shows it.
        EngineHost.Scenes["Level1"] += () => popup = MenuKit.Button("TutorialPopup", GameObject.Find("HUD"), typeof(Tutorial), "Popup_shootinfo_noarrow");
        Open("Level1");
        Assert.Null(GameObject.Find("TutorialPopup"));
        NGUITools.SetActive(popup, true);
        // With the popup up, a swipe must not shoot.
        Straight();
        EngineHost.Run(1);
        Assert.False(Puck.hit || Puck.shoot);
        // Three taps step through the pages, each tap's sprite name taken right after it.
        var pages = new[] { 1, 2, 3 }.Select(_ => { MenuKit.Tap("TutorialPopup"); return MenuKit.Sprite("TutorialPopup"); });
        Assert.Equal("Popup_highshootinfo_noarrow Popup_dangleinfo_noarrow Popup_camerainfo_noarrow", string.Join(" ", pages));
        // A fourth tap closes the popup, gone after 1.1 s, and the next swipe shoots again.
        MenuKit.Tap("TutorialPopup");
        EngineHost.Run(1.1f);
        Assert.Null(GameObject.Find("TutorialPopup"));
        Straight();
        Assert.True(EngineHost.RunUntil(() => Puck.hit, 2));

        // Replaces the Tutorial builder outright: a next button driving a slide sprite that starts
        // on Atlas1, with Atlas2 kept for later slides.
        EngineHost.Scenes["Tutorial"] = () =>
        {
            var next = MenuKit.Button("NextButton", null, typeof(TutorialCycle)).GetComponent<TutorialCycle>();
            next.sprite = Scenes.Add<UISprite>("Slide");
            next.atlas1 = next.sprite.atlas = Scenes.Add<UIAtlas>("Atlas1");
            next.atlas2 = Scenes.Add<UIAtlas>("Atlas2");
        };
        Open("Tutorial");
        // Four taps show slides 2 to 5, the atlas switching to Atlas2 from slide 4; a fifth tap
        // loads MainMenu.
        var slides = Enumerable.Range(0, 4).Select(_ => { MenuKit.Tap("NextButton"); return MenuKit.Sprite("Slide") + "@" + Find<UISprite>("Slide").atlas.name; });
        Assert.Equal("tutorial2@Atlas1 tutorial3@Atlas1 tutorial4@Atlas2 tutorial5@Atlas2", string.Join(" ", slides));
        MenuKit.Tap("NextButton");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheLoadingSpinnerTurnsInTheMiddleOfTheScreen()
    {
        EngineHost.Scenes["Loading Screen"] = () => Scenes.Add<loading>("Spinner").textureName = "loading";
        EngineHost.LoadScene("Loading Screen");
        EngineHost.Run(0.1f);
        // 0.1 s of simulated time yields three draws, each turned 2 degrees past the last.
        Assert.Equal("0 2 4", string.Join(" ", EngineHost.Draws.Select(d => d.angle)));
        var (rect, texture, _) = EngineHost.Draws[0];
        Assert.Equal("loading 512", texture.name + " " + texture.width);
        // The spinner is centred on (320, 480) and is 0.33 of 640 wide, 211.2 pixels.
        MenuKit.Near(new Vector2(320, 480), new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2));
        Assert.Equal(0.33f * 640, rect.width, 3);
    }

    [Fact]
    public void TheDeviceIsTakenForAFullDeviceThatPreloadsEverything()
    {
        // A slow, low-RAM tier has no preload name; loading the main menu must raise the CPU tier
        // to Fast and select "FullPreload".
        DeviceManager.currentCPUType = DeviceManager.DeviceCPUType.Slow;
        DeviceManager.currentRamType = DeviceManager.DeviceRamType.Low;
        Assert.Null(DeviceManager.GetPreloadName());
        EngineHost.LoadScene("MainMenu");
        Assert.Equal(DeviceManager.DeviceCPUType.Fast, DeviceManager.currentCPUType);
        Assert.Equal("FullPreload", DeviceManager.GetPreloadName());
    }
}
