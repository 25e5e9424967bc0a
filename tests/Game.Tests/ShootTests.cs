/*
 * Drives shots and dangles on Rink and Level1 through LevelTest helpers such as Swipe, Fire,
 * Shoot, Aim, Goal and Land, then checks the puck, sounds, score and accuracy labels and obstacle
 * layout. Expected scores are a running total, each addition computed before its shot, because
 * each goal lays the level out afresh and changes how many obstacles count. Obstacles out of play
 * sit at x -300, which both Active and the zone test use to tell placed ones from parked ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shooting and dangling: what a swipe does to the puck, the score and the level.</summary>
public class ShootTests : LevelTest
{
    /// <summary>
    /// Counts obstacle-tagged objects not parked at x -300; this count feeds the expected score.
    /// </summary>
    static int Active() => GameObject.FindGameObjectsWithTag("Obstacle").Count(o => o.transform.position.x != -300);

    [Fact]
    public void GoalsScoreAMissCountsOnceAndEachShotSetsTheLevelAnew()
    {
        Open("Rink");
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        Vector3[] placed = obstacles.Select(o => o.transform.position).ToArray();
        float wind = Puck.wind.x;
        // A goal must be worth 170 plus 50 per active obstacle: with two active, 270.
        int score = 170 + 50 * Active();
        Goal();
        // After a goal the puck is back under NODE_PUCK and the net, obstacles and wind have all
        // moved from their earlier values.
        Assert.Equal(new[] { "shoot", "goal" }, EngineHost.Sounds.Take(2));
        Assert.Equal(score.ToString(), Text("Score"));
        Assert.Equal("NODE_PUCK", Puck.transform.parent.name);
        Assert.NotEqual(Puck.startPosn.z + 17, Net.position.z);
        Assert.NotEqual(placed, obstacles.Select(o => o.transform.position));
        Assert.NotEqual(wind, Puck.wind.x);

        // Active is read before the shot, while the layout being scored is still in place; the
        // post-and-in goal must add 250 beyond the base and the following goal 100.
        score += 170 + 50 * Active() + 250;
        float swipe = Aim(18);
        Net.position -= new Vector3(0, 0, 1.3f); // the crossbar now stands where the shot comes down: post and in
        Shoot(swipe);
        Assert.Contains("post", EngineHost.Sounds);
        Assert.Equal(score.ToString(), Text("Score"));
        score += 170 + 50 * Active() + 100;
        Goal();
        Assert.Equal(score.ToString(), Text("Score"));

        // A weak shot scores nothing; three goals in four shots read "3/4 - 75%" with one miss.
        Shoot(200);
        Assert.Equal(score.ToString(), Text("Score"));
        Assert.Equal("3/4 - 75%", Text("Accuracy"));
        Assert.Equal(1, ScoreManager.misses);
    }

    [Fact]
    public void SidewaysSwipesDangleLeftThenRightAndADownwardSwipeCancelsAShot()
    {
        Open("Level1");
        Animation model = Find<NewPlayerControl>("Player").model.animation;
        // Sideways swipes play handle_forward, then handle_backward, a dangle sound each, and
        // leave the puck ready.
        Swipe(400, 120);
        Assert.True(model.IsPlaying("handle_forward"));
        Swipe(-400, -120);
        Assert.True(model.IsPlaying("handle_backward"));
        Assert.Equal(new[] { "dangle", "dangle" }, EngineHost.Sounds);
        Assert.True(Ready);

        // With the net 100 units away the fired shot cannot score; one downward swipe plus 0.4 s
        // still leaves the puck out, a second plus 0.2 s brings it back.
        Net.position += new Vector3(0, 0, 100);
        Fire(960);
        Swipe(0, -200);
        EngineHost.Run(0.4f);
        Assert.False(Ready);
        Swipe(0, -200);
        EngineHost.Run(0.2f);
        Assert.True(Ready);
    }

    [Fact]
    public void EachControlSchemeTurnsASwipeIntoAClampedForce()
    {
        Open("Level1");
        // A short swipe that leaves the puck ready, so each Check starts from rest.
        Swipe(0, 90);
        EngineHost.Run(0.3f);
        Assert.True(Ready);
        // Sets the scheme, fires, compares the force against the expected value times 1.15, then
        // lands the puck for the next case; easy at 480 px in 0.1 s expects (0, 15.18, 23).
        void Check(string scheme, float dx, float dy, float seconds, Vector3 force)
        {
            PlayerPrefs.SetString("Control", scheme);
            Fire(dy, seconds, dx);
            Near(force * 1.15f, Puck.force);
            Land();
        }
        Check("easy", 0, 480, 0.1f, new Vector3(0, 13.2f, 20));
        Check("easy", 0, 200, 0.1f, new Vector3(0, 7, 8.333f));
        Check("easy", 0, 960, 0.5f, new Vector3(0, 20, 40));
        Check("medium", 420, 420, 0.1f, new Vector3(10, 20, 30));
        Check("medium", 0, 140, 0.5f, new Vector3(0, 10, 3.5f));
        Check("pro", 0, 150, 0.1f, new Vector3(0, 7, 30));
        Check("pro", 0, 510, 0.5f, new Vector3(0, 20, 3));
    }

    [Fact]
    public void EachHandShootsFromItsSideAndSwivelsFromTheOtherLowerCorner()
    {
        Open("Level1");
        var swivel = Find<Swivel>("Main Camera");
        // Each x lies one pixel either side of 192 or 448: right-handed, shots need x > 192 and
        // swivels x < 192; left-handed, shots x < 448 and swivels x > 448. A swivel touch at y 841
        // in its column must be refused.
        float[] xs = { 191, 193, 447, 449 };
        foreach (int left in new[] { 0, 1 })
        {
            PlayerPrefs.SetInt("Lefthanded", left);
            Assert.Equal(xs.Select(x => left == 0 ? x > 192 : x < 448), xs.Select(x => Puck.CheckPosition(new Vector2(x, 300))));
            Assert.Equal(xs.Select(x => left == 0 ? x < 192 : x > 448), xs.Select(x => swivel.CheckPosition(new Vector2(x, 300))));
            Assert.False(swivel.CheckPosition(new Vector2(left == 0 ? 100 : 540, 841)));
        }
    }

    [Fact]
    public void APuckComesBackWhenItRestsFallsOffOrPassesTheNet()
    {
        Open("Level1");
        // A weak shot with the net out of reach comes to rest, plays "ground" and returns.
        Net.position += new Vector3(0, 0, 100);
        Shoot(200);
        Assert.True(Ready);
        Assert.Contains("ground", EngineHost.Sounds);
        EngineHost.Sounds.Clear();
        Aim(12);
        // An aimed full-strength shot must return without a "ground" sound.
        Shoot(960);
        Assert.True(Ready);
        Assert.DoesNotContain("ground", EngineHost.Sounds);
        EngineHost.Run(0.1f);
        // With Ground destroyed and the net moved again the puck falls off yet returns; all three
        // shots count as misses.
        UnityEngine.Object.Destroy(GameObject.Find("Ground"));
        Net.position += new Vector3(0, 0, 100);
        Shoot(200);
        Assert.True(Ready);
        Assert.Equal("0/3 - 0%", Text("Accuracy"));
    }

    [Fact]
    public void ObstaclesArePlacedInTheirZonesOrParkedAndOnlyPlacedOnesCount()
    {
        Open("Rink");
        var control = Find<ObstacleControl>("Obstacle Generator");
        // The net is set 3 to the side and 30 ahead of the puck start, and m is midway between
        // them in x.
        Vector3 p = Scenes.PuckStart, n = Net.position = p + new Vector3(3, 0, 30);
        float m = (p.x + n.x) / 2;
        // Expected bounds per obstacle as minimum x, maximum x, minimum z, maximum z.
        var zones = new Dictionary<string, float[]>
        {
            ["BabeA"] = new[] { n.x, n.x, n.z - 15, n.z - 5 },
            ["BabeB"] = new[] { n.x, n.x, p.z + 10, p.z + 20 },
            ["SnowHill"] = new[] { n.x - 0.2f, n.x + 0.2f, n.z - 1, n.z - 0.5f },
            ["GoalieA"] = new[] { n.x + 0.5f, n.x + 1, n.z - 2, n.z - 1 },
            ["GoalieB"] = new[] { n.x - 1, n.x - 0.5f, n.z - 5, n.z - 3 },
            ["Buoy"] = new[] { m, m + 1, n.z - 20, p.z + 20 },
            ["SnowmanA"] = new[] { m, m + 1, p.z + 10, p.z + 15 },
            ["SnowmanB"] = new[] { m, m + 1, p.z + 16, p.z + 20 },
        };
        var shown = new HashSet<string>();
        var parked = new HashSet<string>();
        // Forty generations: BabeB's off flag is set only on the first, every obstacle must be
        // placed at least once, every one but BabeA parked at least once, and ActiveObstacles must
        // equal 8 minus the parked ones each time.
        for (int i = 0; i < 40; i++)
        {
            GameObject.Find("BabeB").GetComponent<BabeControl>().off = i == 0;
            control.Generate();
            foreach (string name in Obstacles)
            {
                Vector3 at = GameObject.Find(name).transform.position;
                // Parked means both x and z are -300.
                if (at.x == -300 && at.z == -300) { parked.Add(name); continue; }
                shown.Add(name);
                float[] zone = zones[name];
                Assert.InRange(at.x, zone[0] - 1e-4f, zone[1] + 1e-4f);
                Assert.InRange(at.z, zone[2] - 1e-4f, zone[3] + 1e-4f);
            }
            Assert.Equal(8 - Obstacles.Count(o => GameObject.Find(o).transform.position.x == -300), control.ActiveObstacles());
        }
        Assert.Equal(8, shown.Count);
        Assert.Equal(Obstacles.Where(o => o != "BabeA"), parked.OrderBy(o => Array.IndexOf(Obstacles, o)));

        // With Puck.custom set and GoalieB moved off its spot, Generate must park GoalieB and
        // leave seven active.
        Puck.custom = true;
        GameObject.Find("GoalieB").transform.position = new Vector3(0, -1, 0);
        control.Generate();
        Assert.Equal(7, control.ActiveObstacles());
        Assert.Equal(-300, GameObject.Find("GoalieB").transform.position.x);
    }
}
