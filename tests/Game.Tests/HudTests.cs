/*
 * Reads the HUD's labels and popups while Level 1 is played, from the first frame through goals, a
 * bonus and misses to the countdown. Shown treats a popup as visible when GameObject.Find returns
 * it, and that lookup only finds active objects. The second test checks HUD.GetWord's word
 * lengths, prefixes and repeat directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The HUD: what the labels and popups show while Level 1 is played.</summary>
public class HudTests : LevelTest
{
    static bool Shown(string popup) => GameObject.Find(popup) != null;

    [Fact]
    public void TheHudShowsScoreRecordAccuracyClockWindPopupsAndCoins()
    {
        // Seeds a 300 record and 7 coins for the labels to show.
        PlayerPrefs.SetInt("HighscoreLevel1", 300);
        PlayerPrefs.SetInt("credit", 7);
        Play();
        Assert.Equal(new[] { "0", "300", "0/0 - 0%", "[FFFFFF]60", "Wind: 00mph ", "", "7" },
            new[] { "Score", "Highscore", "Accuracy", "Time", "Wind", "CountDown", "CurrentCoinLabel" }.Select(Text));
        Assert.False(Shown("WindSprite") || Shown("GoalPopup") || Shown("Time5"));
        // Allows some wind, so the label and arrow have a value to show after the goal.
        Puck.maxWind = 0.01f;
        Goal();
        Assert.Equal(new[] { "170", "300", "1/1 - 100%" }, new[] { "Score", "Highscore", "Accuracy" }.Select(Text));
        Assert.True(Shown("GoalPopup") && Shown("Time5"));
        // The label shows |wind.x| × 500, rounded and padded to two digits. For example, 0.004
        // gives "02".
        int mph = Mathf.RoundToInt(Mathf.Abs(Puck.wind.x * 500));
        Assert.Equal("Wind: " + mph.ToString("00") + "mph ", Text("Wind"));
        Assert.Equal(Puck.wind.x > 0 ? "Wind_direction_arrowright" : "Wind_direction_arrowleft", Find<UISprite>("WindSprite").spriteName);
        Goal();
        // A second goal of 170 makes 340, which beats the record of 300, so the Highscore label
        // follows.
        Assert.Equal("340", Text("Highscore"));
        Goal();
        Assert.True(Shown("BonusPopup") && Shown("Score100"));
        for (int i = 0; i < 4; i++) Shoot(200);
        Assert.True(Shown("MissPopup"));
        // Three goals in seven shots: 3/7 is 42.86%, shown as 42.
        Assert.Equal("3/7 - 42%", Text("Accuracy"));
        Find<TimeManager>("TimeManager").countDown = 0;
        EngineHost.Frame();
        Assert.Equal("GO!", Text("CountDown"));
    }

    [Fact]
    public void GetWordSpellsAScoreAsAGrowingPrefixOfThreeWordsAndStartsOverAtNineteen()
    {
        Open("Level1");
        var hud = Find<HUD>("HUD");
        // Lengths grow from 0 to 8, then 1 to 6 from n = 9, then 1 to 4 from n = 15, and n = 19
        // gives 0.
        int[] lengths = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 1, 2, 3, 4, 5, 6, 1, 2, 3, 4, 0 };
        Assert.Equal(lengths, Enumerable.Range(0, 20).Select(n => hud.GetWord(n).Length));
        foreach (int n in Enumerable.Range(0, 19))
        {
            // Each word is a prefix of the longest word in its run, at n = 8, 14 or 18.
            Assert.StartsWith(hud.GetWord(n), hud.GetWord(n <= 8 ? 8 : n <= 14 ? 14 : 18));
            // Values 38 apart give the same word.
            Assert.Equal(hud.GetWord(n), hud.GetWord(n + 38));
        }
        Assert.Equal(3, new[] { 8, 14, 18 }.Select(hud.GetWord).Distinct().Count());
    }
}
