/*
 * Plays the hangar through real clicks on a returning player's save. It checks that buying,
 * equipping and upgrading robots, weapons and chips take the right gold, refresh the info bar and
 * survive a restart on the same save folder. OpenHangar writes grade and gold to PlayerPrefs
 * before the program starts, so the game reads them as saved values. Prices are looked up in the
 * data tables rather than written into the tests. A state button buys an item on its first click
 * and equips it on the second; for an owned item it opens the upgrade dialog.
 */
using UnityEngine;
using Xunit;

// The hangar's jobs: robots, weapons and chips bought, equipped and upgraded, and the info bar.
public class HangarTests : GameTest
{
    // A returning player of grade 10 in the hangar.
    static void OpenHangar(int grade = 10, int gold = -1)
    {
        ReturningPlayer();
        PlayerPrefs.SetInt("GRADENUM", grade);
        // A gold of -1 leaves the saved gold untouched, so the game's own starting amount applies;
        // the grade is always written.
        if (gold >= 0) PlayerPrefs.SetInt("GOLDNUM", gold);
        StartGame(200);
        Click("btnExit");
        Click("btnRobotHouse");
        Alive(UIRobotHouse.instance);
    }

    /// <summary>
    /// Text of the first label under the named button, trimmed, read to see what a state button
    /// shows.
    /// </summary>
    static string State(string button) { return Scenes.FindActive(button).GetComponentInChildren<UILabel>().text.Trim(); }

    static void AssertInfoBarShowsTheBalance()
    {
        // Compared with the values the game holds, so the bar must be refreshed after each
        // purchase.
        Assert.Equal(GameData.goldNum.ToString(), UIPlayerInfo.instance.labelGold.text.Trim());
        Assert.Equal(GameData.diamondNum.ToString(), UIPlayerInfo.instance.labelDiamond.text.Trim());
    }

    [Fact]
    public void ARobotIsBoughtEquippedAndStillThereAfterARestart()
    {
        OpenHangar();
        int gold = GameData.goldNum;
        PlayerStruct robot = PlayerData.getPlayerData(PlayerData.findPlayerID(3, 1));
        Click("btnChange");
        Click("btnRobot_03");
        // The first click buys robot 3 at its grade-1 price; the second equips it.
        Click("btnRobotState");
        Assert.Equal(gold - robot.priceNum, GameData.goldNum);
        AssertInfoBarShowsTheBalance();
        Click("btnRobotState");
        Assert.Equal(3, GameData.currentPlayerRobot.groupID);
        Click("btnBack");
        Alive(Scenes.FindActive("btnWeaponTop"));

        Restart(200);
        Assert.Equal(3, GameData.currentPlayerRobot.groupID);
        Assert.Equal(WeaponBuyState.IsBuy, PlayerRobotData.getPlayerRobotData(3).buyState);
        Assert.Equal(gold - robot.priceNum, GameData.goldNum);
    }

    [Fact]
    public void ARobotUpgradeTakesTheNextGradesPriceAndStopsAtTheTopGrade()
    {
        OpenHangar(grade: 40);
        int gold = GameData.goldNum;
        // An upgrade from grade 1 to 2 costs the price of the grade-2 row.
        PlayerStruct next = PlayerData.getPlayerData(PlayerData.findPlayerID(1, 2));
        Click("btnChange");
        Click("btnRobotState");
        Alive(UIRobotUpgrade.instance);
        Click("btnUpgrade");
        Assert.Equal(2, PlayerRobotData.getPlayerRobotData(1).gradeID);
        Assert.Equal(gold - next.priceNum, GameData.goldNum);

        // Upgrades through to ROBOTMAXGRADE; one more click at the top must change neither the
        // grade nor the gold.
        for (int grade = 3; grade <= GameData.ROBOTMAXGRADE; grade++) Click("btnUpgrade");
        int goldAtTop = GameData.goldNum;
        Click("btnUpgrade");
        Assert.Equal(GameData.ROBOTMAXGRADE, PlayerRobotData.getPlayerRobotData(1).gradeID);
        Assert.Equal(goldAtTop, GameData.goldNum);

        Restart(200);
        Assert.Equal(GameData.ROBOTMAXGRADE, PlayerRobotData.getPlayerRobotData(1).gradeID);
    }

    [Fact]
    public void AWeaponIsBoughtAndEquippedOnTheSlotChosen()
    {
        OpenHangar();
        int gold = GameData.goldNum;
        // On the right slot's list the second weapon is group 16 at grade 1; buying and equipping
        // it must leave the left slot at group 1.
        Click("btnWeaponRight");
        Click("btnWeapon_02");
        Click("btnWeaponState");
        Assert.Equal(gold - WeaponData.getWeaponData(WeaponData.getWeaponID(16, 1)).price, GameData.goldNum);
        AssertInfoBarShowsTheBalance();
        Click("btnWeaponState");
        Assert.Equal(16, GameData.rightWeaponNatureID);
        Assert.Equal(1, GameData.leftWeaponNatureID);

        Restart(200);
        // After the restart the right slot is read straight from PlayerPrefs, showing that it was
        // saved.
        Assert.Equal(16, PlayerPrefs.GetInt("RIGHTWEAPONNATUREID"));
        Assert.Equal(WeaponBuyState.IsBuy, PlayerWeaponData.getPlayerWeaponData(16).weaponBuyState);
    }

    [Fact]
    public void ALockedWeaponShowsItsGradeAndCannotBeBought()
    {
        OpenHangar(grade: 1);
        Click("btnWeaponLeft");
        Click("btnWeapon_08");
        // At grade 1 the eighth weapon on the left list is locked: its state button is disabled
        // and reads "Lv " followed by the unlock grade of group 8's grade-1 row.
        Assert.False(UIWeaponsShow.instance.btnWeaponState.isEnabled);
        Assert.Equal("Lv " + WeaponData.getWeaponData(WeaponData.getWeaponID(8, 1)).unlockGrade, State("btnWeaponState"));
    }

    [Fact]
    public void AWeaponUpgradeMovesTheSaveToTheNextGradesRow()
    {
        OpenHangar();
        int gold = GameData.goldNum;
        Click("btnWeaponLeft");
        // Weapon 1 is already owned, so its state button opens the upgrade dialog.
        Click("btnWeaponState");
        Alive(UIWeaponUpgrade.instance);
        Click("btnUpgrade");
        PlayerWeapon gun = PlayerWeaponData.getPlayerWeaponData(1);
        // One upgrade moves the gun to grade C and its saved ID to group 1's grade-2 row; the gold
        // taken is that new row's price.
        Assert.Equal(WeaponGrade.C, gun.weaponGrade);
        Assert.Equal(WeaponData.getWeaponID(1, 2), gun.weaponID);
        Assert.Equal(gold - WeaponData.getWeaponData(gun.weaponID).price, GameData.goldNum);

        Restart(200);
        Assert.Equal(WeaponGrade.C, PlayerWeaponData.getPlayerWeaponData(1).weaponGrade);
    }

    [Fact]
    public void AChipIsBoughtEquippedAndUpgradedToGradeFive()
    {
        OpenHangar(grade: 40);
        int gold = GameData.goldNum;
        Click("btnSpecialEquip");
        Click("btnDefense_02");
        // Before buying, chip 2's state button must show the gold sprite, matching the gold price
        // taken below.
        Assert.Equal("gold_Xiao", UISpecialEquipsShow.instance.btnDefenseState.transform.FindChild("LabelType").GetComponent<UISprite>().spriteName);
        Click("btnDefenseState");
        Assert.Equal(gold - SpecialEquipData.getSpecialEquipData(SpecialEquipData.findSpecialEquipID(2, 1)).upgradePirce, GameData.goldNum);
        Click("btnDefenseState");
        Assert.Equal(2, GameData.currentPlayerSpecialEquip.groupID);
        // Four rounds of opening the dialog, upgrading and closing it take the chip from grade 2
        // to 5.
        for (int grade = 2; grade <= 5; grade++)
        {
            Click("btnDefenseState");
            Alive(UISpecialEquipUpgrade.instance);
            Click("btnUpgrade");
            Click("btnExit");
        }
        Assert.Equal(5, PlayerSpecialEquipData.getPlayerSpecialEquipData(2).gradeID);

        Restart(200);
        Assert.Equal(2, PlayerPrefs.GetInt("PLAYERSPECIALEQUIPGROUPID"));
        Assert.Equal(5, PlayerSpecialEquipData.getPlayerSpecialEquipData(2).gradeID);
    }

    [Fact]
    public void WithoutEnoughGoldThePromptShowsNothingIsTakenAndItsShopButtonOpensTheShop()
    {
        // 100 gold must fall short of the second left-list weapon's price.
        OpenHangar(gold: 100);
        Click("btnWeaponLeft");
        Click("btnWeapon_02");
        Click("btnWeaponState");
        Alive(UIPromptInfo.instance);
        // The not-enough-gold text is shown, and neither the gold nor the weapon's buy state
        // changes.
        Assert.Equal(UIControlLevel.strGoldInfo, UIPromptInfo.instance.promptInfo.text);
        Assert.Equal(100, GameData.goldNum);
        Assert.Equal(WeaponBuyState.NoBuy, PlayerWeaponData.getPlayerWeaponData(2).weaponBuyState);

        // The prompt's shop button opens the shop on its gold page.
        Click("btnShop");
        Alive(UIShop.instance);
        Assert.True(UIShop.instance.btnGoldControl.activeInHierarchy);
    }
}
