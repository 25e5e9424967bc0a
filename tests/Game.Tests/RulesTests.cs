/*
 * Calls ScoreManager's and TimeManager's static and instance methods directly in a loaded Level1
 * and checks scores, streaks, misses, high scores, unlocks and time limits.
 */
using UnityEngine;
using Xunit;

/// <summary>ScoreManager's and TimeManager's rules, in a level built from the game's components.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void GoalsScoreDistanceObstaclesAndStreakBonusesThatWrapAtTen()
    {
        Open("Level1");
        ScoreManager.Score(30, 2);
        Assert.Equal(400, ScoreManager.score);
        // Each goal is worth 10, and streak bonuses add 100 on the 2nd goal, 250 on the 5th and
        // 500 on the 9th.
        int[] expected = { 10, 110, 10, 10, 260, 10, 10, 10, 510 };
        foreach (int gain in expected)
        {
            int before = ScoreManager.score;
            ScoreManager.Score(1, 0);
            Assert.Equal(gain, ScoreManager.score - before);
        }
        // After the streak bonuses the multiplier is back at 0.
        Assert.Equal(0, ScoreManager.multiplier);
        Assert.True(ScoreManager.bonusStreak && ScoreManager.showCelly);
        int total = ScoreManager.score;
        ScoreManager.hitPost = true;
        ScoreManager.Score(1, 0);
        // Hitting the post adds 250 to the goal's 10.
        Assert.Equal(total + 10 + 250, ScoreManager.score);
    }

    [Fact]
    public void AMissCountsOncePerShotAndTheFourthInARowBoos()
    {
        Open("Level1");
        for (int shot = 1; shot <= 4; shot++)
        {
            // Each shot is made missable once, so its second Miss counts nothing.
            ScoreManager.missable = true;
            ScoreManager.Miss();
            ScoreManager.Miss();
            Assert.Equal(shot, ScoreManager.misses);
        }
        Assert.True(ScoreManager.missStreak);
        Assert.Contains(EngineHost.Sounds, s => s.StartsWith("boo") || s == "missbuzzer");
    }

    [Fact]
    public void TheHighScoreIsKeptPerLevelAndUnlocksTheNext()
    {
        Open("Level1");
        ScoreManager.lastLevel = Level.Level2;
        ScoreManager.score = 3999;
        Assert.Equal(3999, ScoreManager.Highscore());
        // On Level2, 3999 does not unlock the next level but 4000 does.
        Assert.False(ScoreManager.Unlock());
        ScoreManager.score = 4000;
        Assert.True(ScoreManager.Unlock());
        Assert.Equal(4000, ScoreManager.Highscore());
        ScoreManager.score = 10;
        // The high score keeps the largest score, stored under each level's own key.
        Assert.Equal(4000, ScoreManager.Highscore());
        Assert.Equal(4000, PlayerPrefs.GetInt("HighscoreLevel2"));
        Assert.Equal(0, PlayerPrefs.GetInt("HighscoreLevel1"));
        ScoreManager.lastLevel = Level.Level5;
        ScoreManager.score = 8000;
        Assert.True(ScoreManager.Unlock());
        ScoreManager.lastLevel = Level.LevelSelect;
        // LevelSelect is not a playable level and never unlocks.
        Assert.False(ScoreManager.Unlock());
    }

    [Fact]
    public void TimeBonusesAreCappedAtTheStartAndAPenaltyNeverEndsTheRound()
    {
        Open("Level1");
        var time = Find<TimeManager>("TimeManager");
        time.timeRemaining = 30;
        time.Score(19);
        // 30 s with Score(19) gives 35, and Score(20) then gives 45.
        Assert.Equal(35, time.timeRemaining);
        time.Score(20);
        Assert.Equal(45, time.timeRemaining);
        time.Score(50);
        // Score(50) would go past the 60 s start, so the time is capped at 60.
        Assert.Equal(60, time.timeRemaining);
        time.Score(49);
        Assert.Equal(60, time.timeRemaining);
        time.timeRemaining = 4;
        time.Penalty(5);
        // A 5 s penalty at 4 s leaves 1 s instead of ending the round.
        Assert.Equal(1, time.timeRemaining);
        Assert.True(time.penalty5 && !time.penalty3);
    }
}
