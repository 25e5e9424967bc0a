/*
 * Builds the practice level's config menu out of tappable widgets, then drives it to check what it
 * shows and the shot it sets up. MenuKit makes each widget as an object with its script and a box
 * collider, with an optional sprite child whose name the tests read back. MenuKit.Tap clicks
 * widgets through the UI camera, one frame apart. OpenPractice stores NoTime and replaces the
 * Level1 scene builder with a version that adds the config button, the menu, the can and the
 * obstacles, then opens it. Positions are read relative to the puck's start through Spot.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Widgets as the menus hold them, and a player's taps on them.</summary>
static class MenuKit
{
    /// <summary>A tappable widget with its script and collider, and a sprite child when one is named.</summary>
    public static GameObject Button(string name, GameObject parent, Type script, string sprite = null, string tag = null)
    {
        // The box collider is what lets UICamera.Click land on the widget.
        var go = Scenes.Make(name, tag, parent, script, typeof(BoxCollider));
        // The sprite sits on a separate child, so Sprite finds it through GetComponentInChildren.
        if (sprite != null) ((UISprite)Scenes.Make("Sprite", null, go, typeof(UISlicedSprite)).GetComponent(typeof(UISprite))).spriteName = sprite;
        return go;
    }

    /// <summary>Taps the named widget the given times, a frame after each; false if a tap did not land.</summary>
    public static bool Tap(string name, int times = 1)
    {
        bool landed = true;
        for (int i = 0; i < times; i++)
        {
            // The &= keeps false once any tap misses, while the remaining taps are still made.
            landed &= UICamera.Click(GameObject.Find(name));
            EngineHost.Frame();
        }
        return landed;
    }

    /// <summary>
    /// Fails when the vectors are 0.001 or more apart, and the message shows both vectors.
    /// </summary>
    public static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " vs " + actual);

    /// <summary>
    /// Returns the name of the first UISprite on the object or its children.
    /// </summary>
    public static string Sprite(string name) => GameObject.Find(name).GetComponentInChildren<UISprite>().spriteName;
}

/// <summary>The custom practice shot: its config menu in a no-time level, and the shot it sets up.</summary>
public class CustomShotTests : GameTest
{
    /// <summary>
    /// Parallel to Boxes, index by index: Boxes[i] is the checkbox script for Obstacles[i], so the
    /// two orders must match.
    /// </summary>
    static readonly string[] Obstacles = { "GoalieA", "GoalieB", "SnowmanA", "SnowmanB", "SnowHill", "Buoy" };
    static readonly Type[] Boxes = { typeof(RedBlockerCB), typeof(BlueBlockerCB), typeof(RedSnowmanCB), typeof(BlueSnowmanCB), typeof(SnowHillCB), typeof(BuoyCB) };

    /// <summary>Level 1 in practice mode with the config button and menu, the can and the obstacles but those left out.</summary>
    static void OpenPractice(params string[] without)
    {
        // Stored before the scene loads.
        PlayerPrefs.SetInt("NoTime", 1);
        // The closure captures `without`, so each call builds its own variant of Level1.
        EngineHost.Scenes["Level1"] = () =>
        {
            Scenes.Level1();
            MenuKit.Button("ConfigButton", null, typeof(ShowConfigScript));
            var menu = Scenes.Make("LevelConfig");
            MenuKit.Button("ConfirmButton", menu, typeof(ConfirmConfig));
            for (int i = 0; i < Obstacles.Length; i++)
            {
                MenuKit.Button(Obstacles[i] + "Checkbox", menu, Boxes[i], "checkbox_inactive@2x");
                // The Check child is what the tests read to see whether a box is ticked.
                Scenes.Make("Check", null, GameObject.Find(Obstacles[i] + "Checkbox"), typeof(UISprite));
                // Obstacles left out still get their checkbox, but no object in the scene.
                if (!without.Contains(Obstacles[i]))
                    Scenes.Make(Obstacles[i], "Obstacle", null, Obstacles[i].StartsWith("Goalie") ? new[] { typeof(MoveGoalie) } : new Type[0]);
            }
            foreach (string label in new[] { "DistanceLabel", "PlacementLabel", "SpeedLabel" }) Scenes.Add<UILabel>(label, menu);
            foreach (var (name, script) in new[] { ("DistancePlus", typeof(DistancePlusScript)), ("DistanceMinus", typeof(DistanceMinusScript)),
                ("PlacementPlus", typeof(PlacementPlusScript)), ("PlacementMinus", typeof(PlacementMinusScript)), ("WindPlus", typeof(WindPlusScript)),
                ("WindMinus", typeof(WindMinusScript)), ("DefaultButton", typeof(DefaultScript)), ("CancelButton", typeof(CancelScript)) })
                MenuKit.Button(name, menu, script);
            MenuKit.Button("LeftWindButton", menu, typeof(WindLeftScript), "button_leftdirection_active@2x");
            MenuKit.Button("RightWindButton", menu, typeof(WindRightScript), "button_rightdirection_inactive@2x");
            MenuKit.Button("NetButton", menu, typeof(netFlipScript), "button_goaltype_net@2x");
            // The can is tagged Goal, just as the net is.
            Scenes.Make("Can", "Goal", null, typeof(GoalControl), typeof(Animation));
            Puck.obstacles = true;
        };
        Open("Level1");
    }

    /// <summary>
    /// World position minus the puck's starting point. The can's z is turned back into world space
    /// by adding PuckStart.z.
    /// </summary>
    static Vector3 Spot(string name) => GameObject.Find(name).transform.position - Scenes.PuckStart;

    /// <summary>
    /// Joined in the same shape as the expected strings, for example "10 m | 0 m | 00 mph".
    /// </summary>
    static string Labels() => string.Join(" | ", new[] { "DistanceLabel", "PlacementLabel", "SpeedLabel" }.Select(Text));

    static void Shoot()
    {
        // Swipes up the middle, waits up to 2 seconds for the puck to fly, then up to 10 for it to
        // return to the stick.
        EngineHost.Swipe(new Vector2(320, 200), new Vector2(320, 500));
        Assert.True(EngineHost.RunUntil(() => Puck.hit, 2));
        Assert.True(EngineHost.RunUntil(() => !Puck.hit && Puck.transform.parent != null, 10));
    }

    [Fact]
    public void ThePracticeMenuSetsUpTheShotOnConfirmAndLeavesItOnCancelOrDefault()
    {
        // The menu is already open when the level starts. Cancel closes it.
        OpenPractice();
        Assert.NotNull(GameObject.Find("LevelConfig"));
        MenuKit.Tap("CancelButton");
        Assert.Null(GameObject.Find("LevelConfig"));
        Assert.True(MenuKit.Tap("ConfigButton"));
        Assert.True(Pause.paused);
        // Defaults are 10 m distance, 0 m placement and no wind.
        Assert.Equal("10 m | 0 m | 00 mph", Labels());
        // Fifteen taps take the distance from 10 to 25 m, and two placement taps give 2 m. Two
        // wind taps give 10 mph, so each wind step is 5 mph.
        MenuKit.Tap("DistancePlus", 15);
        MenuKit.Tap("PlacementPlus", 2);
        MenuKit.Tap("RightWindButton");
        MenuKit.Tap("WindPlus", 2);
        foreach (string box in new[] { "GoalieACheckbox", "SnowmanACheckbox", "BuoyCheckbox" }) MenuKit.Tap(box);
        Assert.Equal("25 m | 2 m | 10 mph", Labels());
        // Choosing right wind turns the left arrow's sprite inactive.
        Assert.Equal("button_leftdirection_inactive@2x button_rightdirection_active@2x", MenuKit.Sprite("LeftWindButton") + " " + MenuKit.Sprite("RightWindButton"));

        MenuKit.Tap("ConfirmButton");
        EngineHost.Run(0.5f);
        Assert.Null(GameObject.Find("LevelConfig"));
        Assert.False(Pause.paused);
        // Height is zeroed so only x and z are compared: the net sits 2 right and 25 ahead.
        MenuKit.Near(new Vector3(2, 0, 25), Vector3.Scale(Spot("Net"), new Vector3(1, 0, 1)));
        Assert.Equal("Wind: 10mph ", Text("Wind"));
        Assert.Equal("Wind_direction_arrowright", MenuKit.Sprite("WindSprite"));
        // Unticked obstacles are found at x of -250 or less, and only the three ticked ones stand
        // nearer.
        Assert.Equal("GoalieA SnowmanA Buoy", string.Join(" ", Obstacles.Where(o => GameObject.Find(o).transform.position.x > -250)));

        // Cancelling after a change closes the menu and unpauses.
        MenuKit.Tap("ConfigButton");
        MenuKit.Tap("DistanceMinus");
        MenuKit.Tap("CancelButton");
        Assert.Null(GameObject.Find("LevelConfig"));
        Assert.False(Pause.paused);

        MenuKit.Tap("ConfigButton");
        MenuKit.Tap("DefaultButton");
        EngineHost.Run(0.5f);
        Assert.Null(GameObject.Find("LevelConfig"));
        // Default clears the custom shot, and the net leaves the 25 m spot.
        Assert.False(Puck.custom || Pause.paused);
        Assert.NotEqual(25, Spot("Net").z, 3);
    }

    [Fact]
    public void ACustomShotStandsAtItsSpotShotAfterShotWithTheNetOrTheCanAndOnlyTheChosenObstacles()
    {
        OpenPractice();
        MenuKit.Tap("ConfigButton");
        // Twenty taps give 30 m, and three minus taps give -3 m placement.
        MenuKit.Tap("DistancePlus", 20);
        MenuKit.Tap("PlacementMinus", 3);
        MenuKit.Tap("GoalieBCheckbox");
        MenuKit.Tap("SnowHillCheckbox");
        MenuKit.Tap("ConfirmButton");
        EngineHost.Run(0.5f);
        Vector3 net = Spot("Net"), goalie = Spot("GoalieB"), hill = Spot("SnowHill");
        Assert.Equal(-3, net.x, 3);
        Assert.Equal(30, net.z, 3);
        // The goalie stands between 25 and 27 m, and the snow hill between 29 and 29.5 m.
        Assert.InRange(goalie.z, 25, 27);
        Assert.InRange(hill.z, 29, 29.5f);
        // The can is parked at world z -300 while the net is the goal.
        Assert.Equal(-300, Spot("Can").z + Scenes.PuckStart.z, 3);

        Shoot();
        // After a shot the net and the hill are found back at the same spots.
        MenuKit.Near(net, Spot("Net"));
        MenuKit.Near(hill, Spot("SnowHill"));

        MenuKit.Tap("ConfigButton");
        MenuKit.Tap("SnowHillCheckbox");
        // Flipping the goal type swaps the button's sprite to the can.
        MenuKit.Tap("NetButton");
        Assert.Equal("button_goaltype_can@2x", MenuKit.Sprite("NetButton"));
        MenuKit.Tap("ConfirmButton");
        EngineHost.Run(0.5f);
        // The can takes the net's spot at (-3, 30). The net, and the hill that was just unticked,
        // are parked at z -300.
        MenuKit.Near(new Vector3(-3, 0, 30), Vector3.Scale(Spot("Can"), new Vector3(1, 0, 1)));
        Assert.Equal(-300, GameObject.Find("Net").transform.position.z, 3);
        Assert.Equal(-300, GameObject.Find("SnowHill").transform.position.z, 3);
    }

    [Fact]
    public void EachObstacleBoxOpensPastItsDistanceAndDropsItsChoiceBelowIt()
    {
        // The snow hill is left out of the scene, but its checkbox remains.
        OpenPractice("SnowHill");
        MenuKit.Tap("ConfigButton");
        // One digit per checkbox in Obstacles order, 1 where its sprite reads active.
        Func<string> open = () => string.Concat(Obstacles.Select(o => MenuKit.Sprite(o + "Checkbox") == "checkbox_active@2x" ? 1 : 0));
        // At 10 m only the goalie boxes are active.
        Assert.Equal("110000", open());
        MenuKit.Tap("DistancePlus", 9);
        // 19 m still shows the goalies only, and 20 m adds SnowmanA.
        Assert.Equal("110000", open());
        MenuKit.Tap("DistancePlus");
        Assert.Equal("111000", open());
        MenuKit.Tap("DistancePlus", 4);
        Assert.Equal("111000", open());
        MenuKit.Tap("DistancePlus");
        // 25 m adds SnowmanB and Buoy, while the SnowHill digit stays 0.
        Assert.Equal("111101", open());

        var check = GameObject.Find("SnowmanBCheckbox").transform.Find("Check").gameObject;
        MenuKit.Tap("SnowmanBCheckbox");
        Assert.True(check.active);
        // Dropping from 25 to 24 m unticks SnowmanB.
        MenuKit.Tap("DistanceMinus");
        Assert.False(check.active);
        // A tap made while the box is shut at 24 m is not kept once 25 m reopens it.
        MenuKit.Tap("SnowmanBCheckbox");
        MenuKit.Tap("DistancePlus");
        Assert.False(check.active);
    }

    [Fact]
    public void TheDistancePlacementAndWindButtonsStopAtTheirBounds()
    {
        OpenPractice();
        MenuKit.Tap("ConfigButton");
        MenuKit.Tap("DistanceMinus");
        // Minus taps stop at 10 m, -5 m and 0 mph.
        MenuKit.Tap("PlacementMinus", 6);
        MenuKit.Tap("WindMinus");
        Assert.Equal("10 m | -5 m | 00 mph", Labels());
        // These counts overshoot each bound. 51 taps from 10 would pass 60 m, 11 from -5 would
        // reach 6 m, and 21 wind steps of 5 would reach 105, yet the labels stop at 60, 5 and 100.
        MenuKit.Tap("DistancePlus", 51);
        MenuKit.Tap("PlacementPlus", 11);
        MenuKit.Tap("WindPlus", 21);
        Assert.Equal("60 m | 5 m | 100 mph", Labels());
        MenuKit.Tap("WindMinus", 21);
        Assert.Equal("00 mph", Text("SpeedLabel"));
    }
}
