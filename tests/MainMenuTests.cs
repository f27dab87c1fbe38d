/*
 * Drives the main menu with named button clicks and the back key, then checks which panels are
 * alive and which buttons are enabled. Most tests set up a returning player, start the game and
 * close the seven-day bonus panel first, because for such a player that panel opens by itself on
 * top of the menu. Whether settings persist is tested by restarting the game and reading the flags
 * back, not by reading stored values.
 */
using UnityEngine;
using Xunit;

// The main menu's jobs: settings, credits, the exit dialog, more games and the first-run gating.
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Call only while the bonus panel is showing, since the btnExit click is meant for that panel
    /// and would otherwise reach whatever btnExit is active.
    /// </summary>
    static void CloseSevenDayBonus()
    {
        Click("btnExit");
        Gone(UISevenDayLoad.instance);
    }

    /// <summary>
    /// Looked up by scene path on every access, so it finds the object in the current scene even
    /// after a restart.
    /// </summary>
    static AudioSource ButtonSound { get { return GameObject.Find("PlaySoundControl/UI_Button").GetComponent<AudioSource>(); } }

    [Fact]
    public void SettingsSwitchMusicSoundAndNotificationsAndKeepThemAfterARestart()
    {
        ReturningPlayer();
        StartGame(200);
        CloseSevenDayBonus();

        Click("btnSet");
        Alive(UISetting.instance);
        // An open settings panel disables the menu buttons under it, and closing it must enable
        // them again.
        Assert.False(UIMain.instance.btnRobotHouse.isEnabled);
        Click("btnMusic");
        Click("btnSound");
        Click("btnNotification");
        // One click on each of the three toggles is expected to turn all of them off, so they must
        // all start on for this player.
        Assert.False(GameData.isMusicOpen || GameData.isSoundOpen || GameData.isNotificationOpen);
        Assert.False(SingletonDontDestroy<PlayMusicControl>.Instance.uiMusic.isPlaying);
        Assert.Equal("Sound_Guan", UISetting.instance.btnSound.transform.FindChild("sound").GetComponent<UISprite>().spriteName);
        Click("btnExit");
        Assert.True(UIMain.instance.btnRobotHouse.isEnabled);

        Restart(200);
        // Checked before any menu is touched, so the off state must come from what the game reads
        // at startup.
        Assert.False(GameData.isMusicOpen || GameData.isSoundOpen || GameData.isNotificationOpen);
        CloseSevenDayBonus();
        // Stops any sound left from closing the bonus panel, so the next check sees only what the
        // btnSet click does; with sound off, that click must stay silent.
        ButtonSound.Stop();
        Click("btnSet");
        Assert.False(ButtonSound.isPlaying);
        Assert.Equal("Music_Guan", UISetting.instance.btnMusic.transform.FindChild("music").GetComponent<UISprite>().spriteName);
        // Sound is switched back on, so the btnExit click that follows has to play the button
        // sound.
        Click("btnSound");
        Click("btnExit");
        Assert.True(ButtonSound.isPlaying);
    }

    [Fact]
    public void CreditsOpenFromTheSettingsAndGiveThemBack()
    {
        ReturningPlayer();
        StartGame(200);
        CloseSevenDayBonus();
        Click("btnSet");

        Click("btnCredits");
        Alive(UICredits.Instance);
        // Credits disable the settings buttons beneath them until they close.
        Assert.False(UISetting.instance.btnMusic.isEnabled);
        Click("btnExit");
        Gone(UICredits.Instance);
        Assert.True(UISetting.instance.btnMusic.isEnabled);
    }

    [Fact]
    public void TheBackKeyOpensTheExitDialogWhoseButtonsCloseItOrQuit()
    {
        ReturningPlayer();
        StartGame(200);
        CloseSevenDayBonus();

        Key(KeyCode.Escape);
        Alive(UIExit.instance);
        Assert.False(UIMain.instance.btnSet.isEnabled);
        Click("btnBack");
        Gone(UIExit.instance);
        Assert.True(UIMain.instance.btnSet.isEnabled);

        // The first press opens the dialog and the second closes it again, without asking to quit.
        Key(KeyCode.Escape);
        Key(KeyCode.Escape);
        Gone(UIExit.instance);
        Assert.False(Engine.QuitRequested);
        Click("btnSet");
        Platform.Instance.HideFullScreenSmallFromAndroid(); // a full-screen ad closing later leaves the menu as it is
        Assert.False(UIMain.instance.btnRobotHouse.isEnabled);
        Click("btnExit");

        // Only the dialog's own btnExit asks the engine to quit.
        Key(KeyCode.Escape);
        Click("btnExit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MoreGamesHidesItsRemindMarkForGood()
    {
        ReturningPlayer();
        StartGame(200);
        CloseSevenDayBonus();
        // Clicking btnStartGame must hide the remind mark, and it must stay hidden after a
        // restart, so the hidden state is kept across runs.
        Alive(Scenes.FindActive("remind"));

        Click("btnStartGame");
        Gone(Scenes.FindActive("remind"));

        Restart(200);
        Gone(Scenes.FindActive("remind"));
    }

    [Fact]
    public void AFirstRunOffersOnlyThePlayButtonWhichStartsLevelOne()
    {
        // No ReturningPlayer call, so this start counts as a first run: settings disabled and the
        // hand hint shown.
        StartGame(200);
        Assert.False(UIMain.instance.btnSet.isEnabled);
        Alive(Scenes.FindActive("UIHandHint(Clone)"));

        // A click on the disabled settings button must not open the panel.
        Click("btnSet");
        Gone(UISetting.instance);

        Click("btnRobotHouse");
        Engine.RunFrames(100);
        // The loaded scene name is compared with level 1's map string, so the button loads that
        // level directly.
        Assert.Equal(LevelData.getLevelData(1).mapStr, Application.loadedLevelName);
    }

    [Fact]
    public void AReturningPlayerHasEveryButtonAndTodaysBonusOpensByItself()
    {
        ReturningPlayer();
        StartGame(200);
        // The bonus panel is alive without any click.
        Alive(UISevenDayLoad.instance);

        CloseSevenDayBonus();
        Assert.True(UIMain.instance.btnSet.isEnabled && UIMain.instance.btnStartGame.isEnabled
            && UIMain.instance.btnLoadSevenDay.isEnabled && UIMain.instance.btnRobotHouse.isEnabled);
        Gone(Scenes.FindActive("UIHandHint(Clone)"));
    }
}
