/*
 * Plays timed rounds of Level 1 to the game-over panel and reads its four labels. A single miss
 * shows the time's-up header and leaves NextLevel unclickable. Try Again clears the panel and the
 * score. Four goals at 53 m then unlock the next level, award coins and store the record.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game-over panel at the end of a timed round, and its two buttons.</summary>
public class GameOverTests : LevelTest
{
    /// <summary>The panel's header, score, shots and coins labels.</summary>
    static string[] Panel() => GameObject.Find("GameOver").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();

    /// <summary>
    /// Allows up to 70 seconds for the panel, then runs one more frame.
    /// </summary>
    static void Finish()
    {
        EngineHost.RunUntil(() => GameOverManager.show, 70);
        EngineHost.Frame();
    }

    [Fact]
    public void ARoundEndsOnThePanelThenTryAgainReplaysAndAnUnlockLeadsToTheNextLevel()
    {
        PlayerPrefs.SetInt("credit", 7);
        Play();
        Shoot(200);
        Finish();
        // One shot at a swipe of 200 misses, so the panel shows "0/1" and no coins.
        Assert.Equal(new[] { "Time's up, duster!", "0", "0/1", "" }, Panel());
        Assert.Contains("buzz", EngineHost.Sounds);
        Assert.False(UICamera.Click(GameObject.Find("NextLevel")));

        Tap("TryAgain");
        Assert.Null(GameObject.Find("GameOver"));
        Assert.Equal("0", Text("Score"));
        for (int i = 0; i < 4; i++) Goal(53);
        Finish();
        // Four goals score 2220. The 5 coins bring the stored credit from 7 to 12.
        Assert.Equal(new[] { "Next level unlocked!", "2220", "4/4", "You've earned 5 Coins!" }, Panel());
        Assert.Equal(12, PlayerPrefs.GetInt("credit"));
        Assert.Equal(2220, PlayerPrefs.GetInt("HighscoreLevel1"));
        Tap("NextLevel");
        Assert.Equal("Level2", Application.loadedLevelName);
        // NextLevel loads Level2, and lastLevel follows it.
        Assert.Equal(Level.Level2, ScoreManager.lastLevel);
    }
}
