/*
 * Builds the scenes the example plays as plain object graphs and registers them with EngineHost by
 * name. Program calls Register before loading any scene: it fills the build order from the Level
 * enum and maps MainMenu, Redirect and Level1 to the builder methods below. Every builder goes
 * through Make, which names, tags, parents and fills one object; Add is Make for a single
 * component, which it hands back. Program finds objects by the names and tags given here, so
 * renaming one breaks its lookups.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes the example passes through, made as the engine would load them: only the objects,
/// names, tags, components and inspector values that those scenes' scripts look up.
/// </summary>
public static class Scenes
{
    /// <summary>Where the puck rests on the stick at the start of Level 1.</summary>
    public static readonly Vector3 PuckStart = new Vector3(-98.0947f, 0.1911247f, -70.60333f);

    public static void Register()
    {
        // Enum.GetValues yields the values in ascending numeric order, so BuildOrder follows that
        // order; only LoadingScreen's scene name differs from its enum name, by a space.
        foreach (Level level in Enum.GetValues(typeof(Level)))
            EngineHost.BuildOrder.Add(level == Level.LoadingScreen ? "Loading Screen" : level.ToString());
        EngineHost.Scenes["MainMenu"] = MainMenu;
        EngineHost.Scenes["Redirect"] = Redirect;
        EngineHost.Scenes["Level1"] = Level1;
    }

    public static GameObject Make(string name, string tag = null, GameObject parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// The argument order differs from Make, with parent before tag; the cast picks out the one
    /// component Make was asked to add.
    /// </summary>
    public static T Add<T>(string name, GameObject parent = null, string tag = null) where T : Component =>
        (T)Make(name, tag, parent, typeof(T)).GetComponent(typeof(T));

    /// <summary>
    /// Each clip is empty; only its name tells it apart, and that name is what
    /// AudioSource.PlayClipAtPoint records and prints.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>The objects the main menu holds and that live on across scenes.</summary>
    public static void MainMenu()
    {
        // The Find checks stop a return to the menu from making a second NetworkInfo or SoundMGR,
        // while the objects after them are made on every load.
        if (GameObject.Find("NetworkInfo") == null) Make("NetworkInfo", "NetInfo", null, typeof(NetworkInfo));
        if (GameObject.Find("SoundMGR") == null)
        {
            var sound = (SoundManager)Make("SoundMGR", "SoundMGR", null, typeof(SoundManager), typeof(AudioSource)).GetComponent(typeof(SoundManager));
            sound.menuMusic = Clip("menu"); sound.lotMusic = Clip("lot"); sound.winterMusic = Clip("winter");
            sound.waterMusic = Clip("water"); sound.stormMusic = Clip("storm");
            sound.shootSound = Clip("shoot"); sound.dangleSound = Clip("dangle"); sound.goalSound = Clip("goal");
            sound.postSound = Clip("post"); sound.groundSound = Clip("ground"); sound.canSound = Clip("can");
            sound.snowSound = Clip("snow"); sound.beepSound = Clip("beep"); sound.boo1Sound = Clip("boo1");
            sound.boo2Sound = Clip("boo2"); sound.missBuzzerSound = Clip("missbuzzer"); sound.yay1Sound = Clip("yay1");
            sound.yay2Sound = Clip("yay2"); sound.yay3Sound = Clip("yay3"); sound.yay4Sound = Clip("yay4");
            sound.buoySound = Clip("buoy"); sound.platformSound = Clip("platform"); sound.splashSound = Clip("splash");
            sound.buzzSound = Clip("buzz");
        }
        Make("MenuMusic", null, null, typeof(MenuMusic));
        Make("DeviceManager", null, null, typeof(DeviceManager));
        // Program finds this object by the name Level1Button and clicks it through UICamera.Click.
        var button = Make("Level1Button", "Button", null, typeof(LevelSelect), typeof(BoxCollider));
        ((LevelSelect)button.GetComponent(typeof(LevelSelect))).nextLevel = Level.Level1;
    }

    public static void Redirect() => Make("Redirect", null, null, typeof(Redirect));

    /// <summary>The first level: the player and puck, the net, the cameras, the clock and the HUD.</summary>
    public static void Level1()
    {
        Make("ResetScore", null, null, typeof(ResetScore));
        Make("Player", "Player", null, typeof(NewPlayerControl)).transform.position = PuckStart;
        var puck = Make("Puck", "Puck", null, typeof(PuckControl), typeof(Rigidbody), typeof(TrailRenderer), typeof(BoxCollider));
        puck.transform.position = PuckStart + new Vector3(0, 0.01f, 0);
        puck.rigidbody.mass = 2;
        ((BoxCollider)puck.collider).size = new Vector3(0.1f, 0.05f, 0.1f);
        // Both cameras start 1.5 above and 4.5 behind the puck, on the side away from the net;
        // Camera.mainCamera finds only the one tagged MainCamera.
        Make("Main Camera", "MainCamera", null, typeof(Camera), typeof(Swivel)).transform.position = PuckStart + new Vector3(0, 1.5f, -4.5f);
        Make("FollowCamera", "FollowCamera", null, typeof(Camera), typeof(Follow)).transform.position = PuckStart + new Vector3(0, 1.5f, -4.5f);

        var net = Make("Net", "Goal", null, typeof(GoalControl), typeof(Animation), typeof(BoxCollider));
        // Its wrap mode is not Loop, so Animation.Tick stops this one-second clip after one second
        // of playing at speed 1.
        net.animation.AddClip(new AnimationClip { name = "Take 001", length = 1 }, "Take 001");
        var netBox = (BoxCollider)net.collider;
        // As a trigger, Rigidbody.Step reports the puck entering it, or passing through it within
        // one step, instead of stopping it; the center of 0.6 with a height of 1.2 spans the net
        // from its base up to 1.2.
        netBox.isTrigger = true;
        netBox.center = new Vector3(0, 0.6f, 0);
        netBox.size = new Vector3(3, 1.2f, 1.5f);
        // As a child of Net the post moves with it; its center at y 1.3 and z -0.75 lays a
        // 3.2-long bar just above the net box's top edge on the side facing the puck.
        var post = (BoxCollider)Make("Post", "Post", net, typeof(BoxCollider)).collider;
        post.isTrigger = true;
        post.center = new Vector3(0, 1.3f, -0.75f);
        post.size = new Vector3(3.2f, 0.15f, 0.15f);
        // The net sits 20 ahead in z, so for the resting puck Aim sees an offset of (0, -0.01,
        // 20): the x of 0 gives a sideways ratio of 0, a straight upward swipe.
        net.transform.position = PuckStart + new Vector3(0, 0, 20);
        var mat = (BoxCollider)Make("Mat", null, null, typeof(BoxCollider)).collider;
        // This 2 by 0.5 by 2 trigger around PuckStart holds the resting puck, which is only 0.01
        // above its center.
        mat.transform.position = PuckStart;
        mat.isTrigger = true;
        mat.size = new Vector3(2, 0.5f, 2);
        var ground = (BoxCollider)Make("Ground", null, null, typeof(BoxCollider)).collider;
        // With its center 0.5 below and a height of 1, the ground's top lies at PuckStart's
        // height, and it spans z from 60 behind to 140 ahead, under both puck and net.
        ground.transform.position = PuckStart + new Vector3(0, -0.5f, 40);
        ground.size = new Vector3(200, 1, 200);

        Make("Obstacle Generator", null, null, typeof(ObstacleControl));
        Make("TimeManager", null, null, typeof(TimeManager));
        Make("GameOverManager", null, null, typeof(GameOverManager), typeof(NetworkGameOverManager));
        var gameOver = Make("GameOver");
        foreach (string name in new[] { "Header", "EndScore", "Shots", "GongCoins" }) Add<UILabel>(name, gameOver);
        Make("NextLevel", null, gameOver, typeof(NextLevel), typeof(BoxCollider));
        Make("NextArrow", null, gameOver, typeof(UISprite));
        Make("TryAgain", null, gameOver, typeof(TryAgain), typeof(BoxCollider));
        var netGameOver = Make("NetworkGameOver");
        foreach (string name in new[] { "netHeader", "netEndScore", "OppScore", "netGongCoins" }) Add<UILabel>(name, netGameOver);

        var hud = Make("HUD", null, null, typeof(HUD));
        var scoreHolder = Make("ScoreHolder", null, hud);
        // Program prints the Score, Accuracy, Time and Wind labels after each swipe.
        foreach (string name in new[] { "Score", "Highscore", "Time", "Wind", "Accuracy", "TurnLabel", "CountDown", "CurrentCoinLabel" })
            Add<UILabel>(name, scoreHolder);
        Make("MultiplayerScoreHolder", null, hud);
        Add<UISprite>("VoiceIcon", hud);
        Add<UISprite>("WindSprite", hud);
        Add<UISprite>("PuckSprite", hud);
        Make("HUDPuckControl", null, hud, typeof(UISprite));
        Make("HUDCameraControl", null, hud, typeof(UISprite), typeof(UIAnchor));
        foreach (string name in new[] { "PostGoal", "PostMiss", "Time5", "Time10", "Time15" }) Add<UISprite>(name, hud);
        // Program's Popups finds these three by tag; the score popups below share the ScorePopup
        // tag, which it does not look for.
        Add<UISprite>("GoalPopup", hud, "GoalPopup");
        Add<UISprite>("MissPopup", hud, "MissPopup");
        Add<UISprite>("BonusPopup", hud, "BonusPopup");
        foreach (string name in new[] { "Score100", "Score250", "Score500" }) Add<UISprite>(name, hud, "ScorePopup");
        var pauseMenu = Make("PauseMenu", null, hud);
        var pause = (Pause)Make("PauseButton", null, hud, typeof(Pause), typeof(BoxCollider)).GetComponent(typeof(Pause));
        pause.pauseMenu = pauseMenu;
        Make("BackButton", null, hud, typeof(BoxCollider));
        var loadingPanel = (LoadingPanel)Make("LoadingPanel", null, null, typeof(LoadingPanel)).GetComponent(typeof(LoadingPanel));
    }
}
