using UnityEngine;
using Xunit;

// After a level: the pause, success and failure screens, the rate offer and the first-run tutorial.
public class AfterLevelTests : GameTest
{
    // A player past every tutorial, who starts a level from the level select.
    static void PlayLevel(int level)
    {
        ReturningPlayer();
        foreach (string lead in new[] { "ENTERLEVELTWO", "ENTERLEVELTHREE", "WEAPONBUY", "ROBOTBUY", "WALK", "FIRE", "ROTATE", "GUN", "LASER", "MISSILE" })
            PlayerPrefs.SetInt("ISOVERNEWPLAYERLEAD" + lead, 1);
        PlayerLevelData.init();
        PlayerLevelData.unLockLevel(PlayerLevelData.getPlayerLevelData(level), 1);
        StartGame(200);
        Click("btnExit");
        Click("btnRobotHouse");
        Click("btnChangeLevel");
        Click("btnLevel" + ((level - 1) % 5 + 1));
        Click("btnStart");
        Engine.RunFrames(400);
        Alive(UIPlay.instance);
    }

    [Fact]
    public void PauseStopsPlayAndContinueResumesWithTheSensitivityChosen()
    {
        PlayLevel(1);
        Click("btnPause");
        Alive(UIPlayPause.instanse);
        Assert.False(RobotControl.instance.enabled);

        Click("btnMusic");
        Assert.False(GameData.isMusicOpen);
        Scenes.Drag(Scenes.FindActive("sliderScreen"), new Vector2(60, 0));
        Click("btnContinue");
        Gone(UIPlayPause.instanse);
        Assert.True(RobotControl.instance.enabled && UIPlay.instance.enabled);
        Assert.Equal(GameData.screenSensitivityRatio, PlayerPrefs.GetFloat("SCREENSENSITIVITYRATIO"));
        Assert.Equal(0.8f, GameData.screenSensitivityRatio, 3);
    }

    [Fact]
    public void PauseRestartsTheLevelOrFinishesToTheLevelList()
    {
        PlayLevel(1);
        int firstGroup = GameController.instance.aiCtrl.Count;
        Click("btnPause");
        Click("btnReset");
        Gone(UIPlayPause.instanse);
        Assert.True(RobotControl.instance.enabled);
        Assert.Equal(firstGroup, GameController.instance.aiCtrl.Count);
        Assert.Equal(0, GameController.instance.seaCount);

        Click("btnPause");
        Click("btnFinish");
        Engine.RunFrames(200);
        Assert.Equal("Main", Application.loadedLevelName);
        Alive(UIChangeLevel.instance);
    }
}
