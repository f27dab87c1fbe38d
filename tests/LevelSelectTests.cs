/*
 * Exercises level select and its reward screens by writing a save before the program starts, then
 * clicking through the main menu to the level list. Veteran marks the menu tutorials done and
 * gives the first levels their stars through PlayerLevelData, and OpenChapters then starts the
 * program and opens the list. Restart shows what the save keeps. Day-based features are driven by
 * moving the saved day or bonus time back one day before a restart.
 */
using UnityEngine;
using Xunit;

// Level select, the level brief, chapter star rewards, daily tasks and the seven-day bonus.
public class LevelSelectTests : GameTest
{
    // A player past every menu tutorial, with these stars in the first levels (as the success screen leaves them).
    static void Veteran(params int[] stars)
    {
        ReturningPlayer();
        foreach (string lead in new[] { "ENTERLEVELTWO", "ENTERLEVELTHREE", "WEAPONBUY", "ROBOTBUY" })
            PlayerPrefs.SetInt("ISOVERNEWPLAYERLEAD" + lead, 1);
        // The level records are loaded here because the stars are written before StartGame runs.
        PlayerLevelData.init();
        for (int i = 0; i < stars.Length; i++)
        {
            // One level per star count, in order: Veteran(3, 2) gives level 1 three stars and
            // level 2 two, five in all, and levels past the given ones stay locked.
            PlayerLevelData.unLockLevel(PlayerLevelData.getPlayerLevelData(i + 1), 1);
            PlayerLevelData.AddGrade(PlayerLevelData.getPlayerLevelData(i + 1), stars[i]);
        }
    }

    static void OpenChapters()
    {
        StartGame(200);
        Click("btnExit");
        Click("btnRobotHouse");
        Click("btnChangeLevel");
        Alive(UIChangeLevel.instance);
    }

    /// <summary>
    /// Whole days counted from the zero of getNowTimeSeconds, by integer division; 100000 seconds
    /// gives day 1.
    /// </summary>
    static int Today { get { return (int)(DateTimeControl.getNowTimeSeconds() / (24 * 60 * 60)); } }

    static string Sprite(string path) { return GameObject.Find(path).GetComponent<UISprite>().spriteName; }

    static bool Enabled(string name) { return Scenes.FindActive(name).GetComponent<UIButton>().isEnabled; }

    [Fact]
    public void NextAndFrontWalkTheTwelveChaptersWithTheirLevelsAndStarsAndTheChapterIsKept()
    {
        // Only level 1, at two stars, so its third star shows the empty sprite and level 2 is
        // locked.
        Veteran(2);
        OpenChapters();
        Assert.Equal("Chapter 1", UILevelChapter.instance.titleLabel.text);
        Assert.False(UIChangeLevel.instance.btnFront.isEnabled);
        Assert.True(Enabled("btnLevel1") && !Enabled("btnLevel2"));
        Assert.Equal(new[] { "Star", "Star", "Star_DiBan" }, new[] { Sprite("btnLevel1/starOne"), Sprite("btnLevel1/starTwo"), Sprite("btnLevel1/starThree") });

        // Eleven Next clicks reach chapter 12, the last: Next is disabled there and its first
        // level is locked.
        for (int i = 0; i < 11; i++) Click("btnNext");
        Assert.Equal("Chapter 12", UILevelChapter.instance.titleLabel.text);
        Assert.False(UIChangeLevel.instance.btnNext.isEnabled || Enabled("btnLevel1"));
        Click("btnFront");
        Assert.Equal("Chapter 11", UILevelChapter.instance.titleLabel.text);

        // The chapter last viewed, 11, must be the one reopened after a restart, with both arrows
        // enabled.
        Restart(200);
        Click("btnExit");
        Click("btnRobotHouse");
        Click("btnChangeLevel");
        Assert.Equal("Chapter 11", UILevelChapter.instance.titleLabel.text);
        Assert.True(UIChangeLevel.instance.btnFront.isEnabled && UIChangeLevel.instance.btnNext.isEnabled);
    }

    [Fact]
    public void ALevelShowsItsBriefWhoseExitGoesBackAndWhoseStartLoadsTheLevel()
    {
        // Two unlocked levels with no stars, so level 2 can be opened.
        Veteran(0, 0);
        OpenChapters();
        Click("btnLevel2");
        LevelStruct level = LevelData.getLevelData(2);
        Assert.Equal("Annihilate", UILevelStart.instance.levelTitle.text);
        Assert.Equal("Destroy all the enemy robots", UILevelStart.instance.levelIntr.text.Trim());
        // Label index 1 holds objective 2 and index 2 objective 3, each filled with the level's
        // own number from its row.
        Assert.Equal("2:Complete the level in " + level.evaluateOneNum + " seconds.", UILevelStart.instance.evaluateLabels[1].text);
        Assert.Equal("3:The core robot has more than " + level.evaluateTwoNum + "% health.", UILevelStart.instance.evaluateLabels[2].text);
        // While the brief is open the level buttons and Next are disabled; Exit must enable them
        // again.
        Assert.False(Enabled("btnLevel1") || UIChangeLevel.instance.btnNext.isEnabled);

        Click("btnExit");
        Gone(UILevelStart.instance);
        Assert.True(Enabled("btnLevel1") && Enabled("btnLevel2") && UIChangeLevel.instance.btnNext.isEnabled);

        Click("btnLevel2");
        // Start closes the level list at once, and the map named in the level's row loads within
        // 300 frames.
        Click("btnStart");
        Gone(UIChangeLevel.instance);
        Engine.RunFrames(300);
        Assert.Equal(level.mapStr, Application.loadedLevelName);
        Assert.Equal(2, GameData.currentPlayerLevel.levelID);
    }

    [Fact]
    public void FiveStarsGiveTheFirstChapterRewardOnceAndItStaysObtainedAfterARestart()
    {
        // Three plus two stars make five, enough for the first reward only.
        Veteran(3, 2);
        OpenChapters();
        Assert.True(Enabled("btnStarReward_01"));
        Assert.False(Enabled("btnStarReward_02") || Enabled("btnStarReward_03"));
        int gold = GameData.goldNum;

        Click("btnStarReward_01");
        Assert.Equal(StarAwardData.getStarAwardData(1).moneyNum.ToString(), UIChapterReward.instance.moneyNum.text);
        Click("btnObtain");
        Gone(UIChapterReward.instance);
        Assert.Equal(gold + StarAwardData.getStarAwardData(1).moneyNum, GameData.goldNum);
        // After the claim the button shows the claimed sprite; after a restart the dialog's button
        // is disabled, reads OBTAINED, and a click pays nothing.
        Assert.Equal("JiangLi_YiLinQu", Sprite("btnStarReward_01/Background"));

        Restart(200);
        Click("btnExit");
        Click("btnRobotHouse");
        Click("btnChangeLevel");
        Click("btnStarReward_01");
        Assert.False(UIChapterReward.instance.btnObtain.isEnabled);
        Assert.Equal("OBTAINED", UIChapterReward.instance.btnObtain.GetComponentInChildren<UILabel>().text);
        Click("btnObtain");
        Assert.Equal(gold + StarAwardData.getStarAwardData(1).moneyNum, GameData.goldNum);
    }

    [Fact]
    public void FifteenStarsOpenTheThirdRewardWhichPaysDiamonds()
    {
        // Fifteen stars open the third reward, which pays in diamonds and leaves gold unchanged.
        Veteran(3, 3, 3, 3, 3);
        OpenChapters();
        int gold = GameData.goldNum, diamonds = GameData.diamondNum;

        Click("btnStarReward_03");
        Click("btnObtain");
        Assert.Equal(diamonds + StarAwardData.getStarAwardData(3).moneyNum, GameData.diamondNum);
        Assert.Equal(gold, GameData.goldNum);
    }

    [Fact]
    public void AFinishedDailyTaskIsClaimedOnceAndANewDayBringsNewTasksAndZeroedCounters()
    {
        Veteran();
        // Saving today as the last day keeps the tasks from being redrawn, so the three task IDs
        // written here are the ones shown. With 12 kills against a target of 10 the first task is
        // finished, and its record reads 10/10.
        PlayerPrefs.SetInt("LASTDAY", Today);
        PlayerPrefs.SetInt("TASKID1", 1);
        PlayerPrefs.SetInt("TASKID2", 6);
        PlayerPrefs.SetInt("TASKID3", 16);
        PlayerPrefs.SetInt("KILLNPCNUM", 12);
        OpenChapters();
        Alive(Scenes.FindActive("taskOverHint"));
        int gold = GameData.goldNum;

        Click("btnTask");
        Assert.Equal("Destroy 10 enemies", UIEveryDayTask.instance.taskInfo[0].text);
        Assert.Equal("10/10", UIEveryDayTask.instance.taskRecords[0].text.Trim());
        Assert.Equal("0/" + TaskData.getTaskData(6).taskNum, UIEveryDayTask.instance.taskRecords[1].text.Trim());
        Assert.False(Enabled("btnTaskReward_02") || Enabled("btnTaskReward_03"));
        Click("btnTaskReward_01");
        // The second click on the same reward must pay nothing more, and the button then reads
        // CLEAR.
        Click("btnTaskReward_01");
        Assert.Equal(gold + TaskData.getTaskData(1).taskReward, GameData.goldNum);
        Assert.Equal("CLEAR", UIEveryDayTask.instance.btnTaskReward[0].GetComponentInChildren<UILabel>().text);
        Click("btnExit");
        Gone(Scenes.FindActive("taskOverHint"));

        // Moving the saved day back one makes the next start a new day: the day is rewritten, the
        // kill counter and claim states go to zero, and three distinct tasks are drawn.
        PlayerPrefs.SetInt("LASTDAY", Today - 1);
        Restart(200);
        Assert.Equal(Today, PlayerPrefs.GetInt("LASTDAY"));
        Assert.Equal(0, TaskControl.killNPCNum);
        Assert.Equal(new[] { 0, 0, 0 }, TaskControl.currentGetTaskState);
        Assert.Equal(3, new System.Collections.Generic.HashSet<TaskStruct>(TaskControl.tasks).Count);
    }

    [Fact]
    public void TheSevenDayBonusPaysTodaysRewardOnceAndTheNextDayTheNextOne()
    {
        ReturningPlayer();
        StartGame(200);
        Click("btnExit");
        Click("btnLoadSevenDay");
        int gold = GameData.goldNum;
        Click("btnSevenLoad_01");
        // The day-1 button is clicked twice to show that it pays once.
        Click("btnSevenLoad_01");
        Assert.Equal(gold + SevenDayData.getSevenDayData(1).rewardNum, GameData.goldNum);

        // After a restart on the same day, day 1 pays nothing more and day 2 is still disabled.
        Restart(200);
        Click("btnLoadSevenDay");
        Click("btnSevenLoad_01");
        Assert.Equal(gold + SevenDayData.getSevenDayData(1).rewardNum, GameData.goldNum);
        Assert.False(Enabled("btnSevenLoad_02"));

        // Moving BonusTime back a day counts as a day passed; the day-2 button is clicked after
        // the restart with no menu steps first, so the dialog must already be open.
        PlayerPrefs.SetString("BonusTime", (DateTimeControl.getNowTimeSeconds() - 24 * 60 * 60).ToString());
        Restart(200);
        gold = GameData.goldNum;
        Click("btnSevenLoad_02");
        Assert.Equal(gold + SevenDayData.getSevenDayData(2).rewardNum, GameData.goldNum);
    }
}
