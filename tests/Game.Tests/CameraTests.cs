/*
 * Checks that the follow camera narrows its view during a shot and goes back to 60 degrees
 * afterwards, and that the behind camera's heading swivels when a key is held or a finger drags.
 * Zoom places the net, fires, and hands Land a watch callback that samples the follow camera's
 * field of view every frame. That callback returns false, so it only records and never ends the
 * wait early; Zoom then returns the smallest sample. Heading turns the main camera's rotation into
 * a yaw angle that the tests compare against limits and against the puck's launch force.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The cameras: the follow camera zooms in on a shot; the view behind the player swivels.</summary>
public class CameraTests : LevelTest
{
    /// <summary>
    /// Looked up by name on every use, so it always refers to the scene opened most recently.
    /// </summary>
    static Camera Follow => GameObject.Find("FollowCamera").camera;

    /// <summary>The behind camera's heading in degrees, positive to the right.</summary>
    static float Heading()
    {
        // The forward vector in world space. Straight ahead along +z gives a heading of 0.
        Vector3 f = Camera.mainCamera.transform.rotation * Vector3.forward;
        // Atan2(x, z) is positive when forward leans toward +x. For example, forward (1, 0, 1)
        // gives 45 degrees.
        return (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
    }

    /// <summary>The narrowest view of the follow camera during a shot at a net the given distance ahead.</summary>
    static float Zoom(int net, float up)
    {
        // Moves the net straight ahead of the puck's start by the given distance along z.
        Net.position = Puck.startPosn + new Vector3(0, 0, net);
        Fire(up);
        // Checked right after the puck leaves: the follow camera takes over from the main camera
        // for the flight.
        Assert.True(Follow.enabled && !Camera.mainCamera.enabled);
        var views = new List<float>();
        // The wait ends once the puck is back on the stick, or after 10 seconds.
        Land(() => { views.Add(Follow.fieldOfView); return false; });
        Assert.Equal(60, Follow.fieldOfView);
        Assert.True(Camera.mainCamera.enabled && !Follow.enabled);
        return views.Min();
    }

    static void Hold(string key, float seconds)
    {
        // Presses the key, runs the given time with it down, releases it, then runs one more frame
        // after the release.
        EngineHost.Key(key, true);
        EngineHost.Run(seconds);
        EngineHost.Key(key, false);
        EngineHost.Frame();
    }

    [Fact]
    public void TheFollowCameraZoomsInOnAShotAndTheViewSwivelsByKeysOrACornerDrag()
    {
        Open("Level1");
        // A net 100 ahead and a 480 swipe narrow the view to between 25 and 27 degrees.
        Assert.InRange(Zoom(100, 480), 25, 27);
        Hold("d", 0.3f);
        // The extra 0.3 seconds after the release shows that the heading stays at 10, to one
        // decimal place.
        EngineHost.Run(0.3f);
        Assert.Equal(10, Heading(), 1);

        Vector2 finger = new Vector2(100, 300);
        EngineHost.Touch(finger, TouchPhase.Began);
        // Drags left 2 pixels a frame for three frames, so the finger ends at (94, 300).
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Frame();
            EngineHost.Touch(finger -= new Vector2(2, 0), TouchPhase.Moved, new Vector2(-2, 0));
        }
        EngineHost.Frame();
        EngineHost.Touch(finger, TouchPhase.Ended);
        EngineHost.Frame();
        float heading = Heading();
        // The heading must not drift once the finger lifts.
        EngineHost.Run(0.3f);
        Assert.Equal(heading, Heading());
        // The leftward drag has turned the view back from 10 degrees to somewhere between 0 and 9.
        Assert.InRange(heading, 0, 9);
        Fire(480);
        // The shot follows the view: the force's x/z ratio is the tangent of the heading. For
        // example, 5 degrees gives about 0.087.
        Assert.Equal(Math.Tan(heading * Math.PI / 180), Puck.force.x / Puck.force.z, 3);
    }

    [Fact]
    public void TheZoomStopsAtTenDegreesOrAtTheNetAndTheSwivelAtItsLimit()
    {
        Open("Level1");
        // A near net with a hard swipe bottoms out at exactly 10 degrees.
        Assert.Equal(10, Zoom(40, 960));
        // A net only 10 ahead stops the zoom early, at 40 to 42 degrees.
        Assert.InRange(Zoom(10, 480), 40, 42);
        // Two seconds of "d" reach the right-hand limit, between 24 and 25 degrees. Three seconds
        // of "a" then swing it to the mirrored left limit.
        Hold("d", 2);
        Assert.InRange(Heading(), 24, 25);
        Hold("a", 3);
        Assert.InRange(Heading(), -25, -24);
    }
}
