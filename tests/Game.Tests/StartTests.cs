/*
 * Follows the Level1 button from the main menu through the Redirect scene into a running Level1,
 * checking that the Redirect and NetworkInfo objects outlive the scene change while the menu
 * button does not, that the clock reads 59 after a second and a half, and that the music switches
 * from "menu" to "lot".
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheLevelButtonLeadsThroughRedirectIntoARunningLevelOne()
    {
        EngineHost.LoadScene("MainMenu");
        EngineHost.Run(0.2f);
        Assert.Equal("menu", Find<AudioSource>("SoundMGR").clip.name);
        UICamera.Click(GameObject.Find("Level1Button"));
        EngineHost.Frame();
        Assert.Equal("Redirect", Application.loadedLevelName);
        Assert.Equal(Level.Level1, ScoreManager.lastLevel);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Level1" && GameObject.Find("Puck") != null && Puck.transform.parent != null, 3));
        Assert.NotNull(GameObject.Find("Redirect"));
        Assert.NotNull(GameObject.Find("NetworkInfo"));
        Assert.Null(GameObject.Find("Level1Button"));
        EngineHost.Run(1.5f);
        Assert.Equal("[FFFFFF]59", Text("Time"));
        Assert.Null(GameObject.Find("LoadingPanel"));
        Assert.Equal("lot", Find<AudioSource>("SoundMGR").clip.name);
    }
}
