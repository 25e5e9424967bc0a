/*
 * Plays the timed round in Level 1 and records every change of the clock other than a normal tick
 * of 0 or -1. A swimmer is first set as a trigger and then made solid for two missed shots. It is
 * then removed before a goal, and the recorded jumps are -3, -5 and +5. The test then runs the
 * clock out while the puck is still in flight, and the round ends only once the puck rests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The time challenge: a 60 second clock that goals lengthen and swimmers shorten.</summary>
public class ClockTests : LevelTest
{
    [Fact]
    public void TheClockGainsOnGoalsLosesOnSwimmersBeepsAndEndsOnceThePuckRests()
    {
        Open("Level1");
        var time = Find<TimeManager>("TimeManager");
        Assert.Equal("[FFFFFF]60", Text("Time"));
        var jumps = new List<int>();
        int last = time.timeRemaining;
        Func<bool> watch = () =>
        {
            // Only changes that a one-second tick cannot explain are recorded.
            if (time.timeRemaining != last && time.timeRemaining != last - 1) jumps.Add(time.timeRemaining - last);
            last = time.timeRemaining;
            return false;
        };
        GameObject babe = Swimmer("BabeA");
        babe.AddComponent<BoxCollider>().isTrigger = true;
        // Placed 8 ahead and 2.5 up, in the path of a straight 480 swipe. The net is pushed 100
        // away so the shot cannot score.
        babe.transform.position = Puck.startPosn + new Vector3(0, 2.5f, 8);
        Net.position += new Vector3(0, 0, 100);
        Shoot(480, watch);
        babe.collider.isTrigger = false;
        Net.position += new Vector3(0, 0, 100);
        Shoot(480, watch);
        UnityEngine.Object.Destroy(babe);
        Goal(17, watch);
        Assert.Equal(new[] { -3, -5, 5 }, jumps);

        // Allows up to 60 seconds for the clock to come down to 2.
        EngineHost.RunUntil(() => time.timeRemaining == 2, 60);
        Net.position += new Vector3(0, 0, 100);
        // A hard shot at a distant net keeps the puck in the air while the clock reaches 0.
        Fire(960);
        EngineHost.RunUntil(() => time.timeRemaining == 0, 3);
        EngineHost.Frame();
        Assert.Equal("[FF0000]00", Text("Time"));
        // At 00, shown in red, the panel still waits because the puck is in flight.
        Assert.False(GameOverManager.show);
        Assert.True(Puck.hit);
        EngineHost.RunUntil(() => GameOverManager.show, 5);
        Assert.True(Ready);
        // Nine beeps are counted over the whole test.
        Assert.Equal(9, EngineHost.Sounds.Count(s => s == "beep"));
    }
}
