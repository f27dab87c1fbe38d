/*
 * Drives whole levels through the real start program and NGUI clicks, then checks what the
 * success, fail, pause, rate and tutorial screens leave in the saved game. Each test starts from
 * GameTest's fresh engine and save folder and reaches a level with PlayLevel or the first-run
 * path. Time moves only by running frames, so each wait is a bounded frame loop that ends in an
 * assertion instead of hanging. Restart repeats a program start on the same save folder, so the
 * checks after it show what was written to PlayerPrefs and read back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// After a level: the pause, success and failure screens, the rate offer and the first-run tutorial.
public class AfterLevelTests : GameTest
{
    /// <summary>
    /// Runs frames ten at a time until done holds or the budget is spent, so the limit is only
    /// checked to the nearest ten frames: a budget of 6000 allows up to 600 steps. The final
    /// assertion names the budget when the condition never came true.
    /// </summary>
    static void RunUntil(System.Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i += 10) Engine.RunFrames(10);
        Assert.True(done(), "not reached in " + maxFrames + " frames");
    }

    // Holds the fire button until the level is won; gives the titles the success screen showed.
    static string WinLevel()
    {
        // A press with no matching release keeps the fire button held for the rest of the level.
        Scenes.FindActive("btFire").SendMessage("OnPress", true);
        RunUntil(() => UIPlaySuccess.instance != null, 6000);
        string titles = "";
        // Samples the title label on each of 300 frames after the screen appears and joins the
        // samples with bars, so a caller can look for a title shown at any point, not only the
        // last one.
        for (int i = 0; i < 300; i++)
        {
            Engine.RunFrames(1);
            if (!titles.EndsWith(UIPlaySuccess.instance.winTitleLabel.text)) titles += UIPlaySuccess.instance.winTitleLabel.text + "|";
        }
        return titles;
    }

    [Fact]
    public void AWinGivesStarsGoldAndExperienceUnlocksTheNextLevelAndCountsForTheTasks()
    {
        PlayLevel(1);
        int gold = GameData.goldNum;
        // A single level-up from a first-start save is expected to leave the grade at 2, as
        // checked below.
        Assert.Contains("LEVEL UP", WinLevel());

        // Level 1's record is kept so its stars can be compared after the restart; a win must give
        // between one and three stars.
        PlayerLevelStruct level = PlayerLevelData.getPlayerLevelData(1);
        Assert.InRange(level.grade, 1, 3);
        Assert.Equal(1, PlayerLevelData.getPlayerLevelData(2).isUnlock);
        // Gold must rise by exactly the level's reward, so nothing else may pay or charge gold
        // during a win.
        Assert.Equal(gold + LevelData.getLevelData(1).rewardGoldNum, GameData.goldNum);
        Assert.Equal(2, GameData.gradeNum);
        // Both daily-task counters must move to one after a single won level.
        Assert.Equal((1, 1), (TaskControl.overLevelNum, TaskControl.overWipeOutNum));

        Click("btnExit");
        // The next-level button is expected to open the level list rather than load level 2
        // directly.
        Click("btnNextLevel");
        Engine.RunFrames(200);
        Alive(UIChangeLevel.instance);

        // A new start on the same save folder must read back the same stars and the unlock of
        // level 2.
        Restart(200);
        Assert.Equal(level.grade, PlayerLevelData.getPlayerLevelData(1).grade);
        Assert.Equal(1, PlayerLevelData.getPlayerLevelData(2).isUnlock);
    }

    [Fact]
    public void TheRateOfferComesAfterTheFirstWinOfLevelOneOnly()
    {
        PlayLevel(1);
        WinLevel();
        // The rate offer opens over the success screen and keeps its retry button disabled until
        // the offer is closed.
        Alive(UIRate.Instance);
        Assert.False(UIPlaySuccess.instance.btnReset.isEnabled);
        Click("btnRate");
        Click("btnExit");
        Gone(UIRate.Instance);
        Assert.True(UIPlaySuccess.instance.btnReset.isEnabled);

        // Retrying and winning level 1 a second time must not bring the offer back.
        Click("btnReset");
        Engine.RunFrames(100);
        Gone(UIPlaySuccess.instance);
        WinLevel();
        Gone(UIRate.Instance);
    }

    [Fact]
    public void TheEnemiesShootThePlayerDownAndTheLossShowsTheObjectivesResetsTheWinStreakAndLeadsBackToTheHangarOrTheSameLevel()
    {
        // A saved streak of three wins, which the loss must reset to zero.
        PlayerPrefs.SetInt("VICTORYSUCCESSCOUNT", 3);
        PlayLevel(2);
        RobotControl robot = RobotControl.instance;
        // The spawned enemies must match the level's enemy list one for one and in order, by their
        // data IDs.
        Assert.Equal(LeveLControl.m_level.aiID, GameController.instance.aiCtrl.Select(a => a.aiIdInData));
        // Waits up to 500 frames for the first loss of health; the shield must be under a tenth of
        // its maximum by then, so damage drains the shield before health.
        for (int f = 0; f < 500 && robot.currentBloodNum == robot.maxBloodNum; f++) Engine.RunFrames(1);
        Assert.True(robot.currentShieldNum < robot.maxShieldNum * 0.1f, "shield " + robot.currentShieldNum);
        // The fire button is never pressed here, so the enemies are left to destroy the robot; the
        // checks below run a further 300 frames after the fail screen opens.
        RunUntil(() => UIPlayFail.instance != null, 20000);
        Assert.True(robot.hasDeath);
        Assert.False(GameController.instance.isSuccess);
        Engine.RunFrames(300);
        Assert.Equal(0, GameData.victorySuccessCount);
        Assert.StartsWith("2:", UIPlayFail.instance.evaluateInfo_02.text);
        Assert.Equal(0, PlayerLevelData.getPlayerLevelData(2).grade);

        // Retry must remove the fail screen and give control back to the robot, which is then shot
        // down again to reach the hangar button.
        Click("btnReset");
        Engine.RunFrames(100);
        Gone(UIPlayFail.instance);
        Assert.True(RobotControl.instance.enabled);
        RunUntil(() => UIPlayFail.instance != null, 20000);
        Engine.RunFrames(300);

        Click("btnBackRobots");
        Engine.RunFrames(200);
        Assert.Equal("Main", Application.loadedLevelName);
        Alive(UIRobotHouse.instance);
    }

    [Fact]
    public void PauseStopsPlayAndContinueResumesWithTheSensitivityChosen()
    {
        PlayLevel(1);
        Click("btnPause");
        Alive(UIPlayPause.instance);
        Assert.False(RobotControl.instance.enabled);
        // The first enemy's position is sampled before 1500 paused frames; a drift of up to 5
        // units is tolerated, so the check is that it stopped advancing.
        Transform enemy = GameController.instance.aiCtrl[0].transform;
        Vector3 pausedAt = enemy.position;
        Engine.RunFrames(1500);
        Assert.InRange(Vector3.Distance(pausedAt, enemy.position), 0f, 5f);

        Click("btnMusic");
        Assert.False(GameData.isMusicOpen);
        // Dragging the sensitivity slider 60 pixels right must give a ratio of 0.8 to three
        // decimals, and Continue must have saved the same value to PlayerPrefs.
        Scenes.Drag(Scenes.FindActive("sliderScreen"), new Vector2(60, 0));
        Click("btnContinue");
        Gone(UIPlayPause.instance);
        Assert.True(RobotControl.instance.enabled && UIPlay.instance.enabled);
        Assert.Equal(GameData.screenSensitivityRatio, PlayerPrefs.GetFloat("SCREENSENSITIVITYRATIO"));
        Assert.Equal(0.8f, GameData.screenSensitivityRatio, 3);
    }

    [Fact]
    public void PauseRestartsTheLevelOrFinishesToTheLevelList()
    {
        PlayLevel(1);
        // The enemy count at the start; after a restart the same number must be spawned again.
        int firstGroup = GameController.instance.aiCtrl.Count;
        Click("btnPause");
        Click("btnReset");
        Gone(UIPlayPause.instance);
        // The clock back under one second and seaCount back to zero show that the level was
        // rebuilt rather than resumed.
        Assert.InRange(GameController.instance.gameTime, 0f, 1f);
        Assert.True(RobotControl.instance.enabled);
        Assert.Equal(firstGroup, GameController.instance.aiCtrl.Count);
        Assert.Equal(0, GameController.instance.seaCount);

        Click("btnPause");
        Click("btnFinish");
        Engine.RunFrames(200);
        Assert.Equal("Main", Application.loadedLevelName);
        Alive(UIChangeLevel.instance);
    }

    // Plays frames until done, noting each new hint the panel shows.
    static void Play(List<string> hints, System.Func<bool> until)
    {
        // Same ten-frame stepping and 6000-frame limit as RunUntil, but after each step it looks
        // for the hint panel, which may be absent. A hint is recorded only when it differs from
        // the last one recorded, so a hint shown for many steps appears once.
        for (int i = 0; i < 6000 && !until(); i += 10)
        {
            Engine.RunFrames(10);
            UIHintPanel panel = Object.FindObjectOfType(typeof(UIHintPanel)) as UIHintPanel;
            if (panel != null && (hints.Count == 0 || hints[hints.Count - 1] != panel.hintInfo.text)) hints.Add(panel.hintInfo.text);
        }
        Assert.True(until());
    }

    // A first run's level 1, played through the walk, turn, gun and missile hints up to the fire hint.
    static List<string> TutorialUpToFire()
    {
        // No ReturningPlayer here: the empty save folder makes this a first start, and the hangar
        // button must lead into the tutorial level.
        StartGame(200);
        Click("btnRobotHouse");
        List<string> hints = new List<string>();
        // The walk hint is awaited only once the play screen is enabled, so the joystick exists
        // when it is dragged.
        Play(hints, () => UIPlay.instance != null && UIPlay.instance.enabled && Scenes.FindActive("hintWalk") != null);
        GameObject joystick = Scenes.FindActive("directionJoy");
        // Drags the joystick 40 pixels up, holds it for 5 frames and releases it; the turn stage
        // ends when its saved flag becomes 1.
        Scenes.Drag(joystick, new Vector2(0, 40));
        Engine.RunFrames(5);
        joystick.SendMessage("OnPress", false);
        Play(hints, () => GameData.isOverNewPlayerLeadRotate == 1);
        // The gun button is held until the gun stage is marked done, then released before the
        // missile stage.
        Scenes.FindActive("UIBtnWeaponBullet(Clone)").SendMessage("OnPress", true);
        Play(hints, () => GameData.isOverNewPlayerLeadGun == 1);
        Scenes.FindActive("UIBtnWeaponBullet(Clone)").SendMessage("OnPress", false);
        Play(hints, () => GameController.instance.aiMissileLead != null);
        Vector3 lead = GameController.instance.aiMissileLead.transform.position;
        Engine.RunFrames(20);
        // After 20 frames the missile tutorial enemy must be above height 10 and have moved.
        Assert.True(lead.y > 10 && GameController.instance.aiMissileLead.transform.position != lead, "the missile lead flies");
        // The condition clicks the missile button on every ten-frame step, so it keeps being
        // pressed until the missile stage is marked done.
        Play(hints, () => { Scenes.Click(Scenes.FindActive("UIBtnWeaponMissile(Clone)")); return GameData.isOverNewPlayerLeadMissile == 1; });
        Play(hints, () => Scenes.FindActive("hintFire") != null);
        return hints;
    }

    [Fact]
    public void TheFirstRunTutorialGivesItsHintsInOrderAndIsDoneForTheNextStart()
    {
        List<string> hints = TutorialUpToFire();
        Scenes.FindActive("btFire").SendMessage("OnPress", true);
        Play(hints, () => UIPlaySuccess.instance != null);

        // Matched as an ordered subsequence: a hint advances next only when it holds the next
        // expected word. Extra or repeated hints in between are allowed, but all five must appear
        // in this order for next to reach 5.
        string[] expected = { "walk", "turn", "gun", "missile", "fire" };
        int next = 0;
        foreach (string hint in hints) if (next < expected.Length && hint.Contains(expected[next])) next++;
        Assert.True(next == expected.Length, string.Join(" | ", hints));

        // After a restart the tutorial counts as finished: its saved flag is 1, no hand pointer is
        // shown, and the settings button on the main menu is enabled.
        Restart(200);
        Assert.Equal(1, GameData.isOverNewPlayerLeadEnterGame);
        Gone(Scenes.FindActive("UIHandHint(Clone)"));
        Click("btnExit");
        Assert.True(UIMain.instance.btnSet.isEnabled);
    }
}
