/*
 * Clicks through the main menu: into the controls panel and back, starting the game, the win
 * screen's Menu button and Quit. It also checks that a game scene name missing from the build is
 * logged and nothing loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuButtonsSwitchPanelsStartTheGameAndQuit()
    {
        Assert.EndsWith("buttons: Play Controls Quit", Run("click Controls", "click Back"));
        Assert.Contains("ходьба", Run("click Controls"));
        // While the controls panel is open, the Play button is not on screen.
        Assert.Equal("no button Play on screen", Run("click Play"));
        Time.timeScale = 0f;
        // Play sets timeScale back to 1 even when it was left at 0.
        Assert.StartsWith("SampleScene", Run("click Back", "click Play"));
        Assert.Equal(1f, Time.timeScale);

        SceneManager.LoadScene("win");
        Assert.EndsWith("Победа! | buttons: Menu", Run("wait 0.02"));
        Time.timeScale = 0f;
        // The win screen's Menu button also sets timeScale back to 1.
        Assert.StartsWith("MainMenu", Run("click Menu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("quit", Run("click Quit"));
    }

    [Fact]
    public void ASceneMissingFromTheBuildIsLoggedAndNothingLoads()
    {
        Find<MainMenuController>().gameSceneName = "Level1";
        Assert.Contains("Error: Scene 'Level1' is not in the build list", Log("click Play"));
        // After the failed load the menu scene stays in place.
        Assert.StartsWith("MainMenu", Run("wait 0.1"));
    }
}
