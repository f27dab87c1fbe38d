using UnityEngine;
using Xunit;

// The start: from the Loading scene to the main menu.
public class StartTests : GameTest
{
    [Fact]
    public void TheGameLoadsItsDataAndShowsTheMainMenu()
    {
        StartGame(200);

        Assert.Equal("Main", Application.loadedLevelName);
        Alive(UIMain.instance);
        // The player data table should hold exactly 60 entries.
        Assert.Equal(60, PlayerData.DataPlayer.Count);
        Assert.Equal(1, GameData.currentPlayerRobot.groupID);
        // Loading must log no errors.
        Assert.Empty(Engine.Errors);
    }
}
