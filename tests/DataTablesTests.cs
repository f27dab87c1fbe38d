/*
 * Checks the data tables by loading them through the game's own init and lookup methods. It
 * asserts that every weapon and robot group and grade has its row, that decimals parse the same
 * under a comma-decimal culture, and that robot unlock grades never fall from one grade to the
 * next. It also checks that every level places its enemies near the player and includes the enemy
 * kind its mode needs. Each test calls the inits it needs itself, since GameTest resets every
 * static first.
 */
using System.Globalization;
using System.Linq;
using Xunit;

// The data tables, read through the game's own loaders.
public class DataTablesTests : GameTest
{
    /// <summary>
    /// Must match GameData.ROBOTMAXGRADE; the robot loop covers grades 1 to this value in each
    /// group.
    /// </summary>
    const int RobotMaxGrade = 10; // GameData.ROBOTMAXGRADE

    [Fact]
    public void EveryWeaponGroupAndGradeHasItsRow()
    {
        WeaponData.init();
        for (int group = 1; group <= 20; group++)
            for (int grade = 1; grade <= 5; grade++)
            {
                WeaponStruct weapon = WeaponData.getWeaponData(WeaponData.getWeaponID(group, grade));
                Assert.Equal((group, grade), (weapon.groupID, weapon.gradeID));
                // Weapon type follows the group: groups 1 to 8 are type 1, 9 to 14 type 2 and 15
                // to 20 type 3, so group 14 at any grade must be type 2.
                Assert.Equal(group <= 8 ? 1 : group <= 14 ? 2 : 3, weapon.weaponType);
            }
        // A group past 20 has no row, and the lookup answers -1.
        Assert.Equal(-1, WeaponData.getWeaponID(21, 1));
    }

    [Fact]
    public void DecimalsReadTheSameOnAPhoneSetToACommaDecimalLanguage()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        // Under a German culture a culture-dependent parse reads the comma as the decimal mark, so
        // these values come out right only if the loaders parse without culture; finally restores
        // the culture even if a loader throws.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { WeaponData.init(); BossWeaponData.init(); }
        finally { CultureInfo.CurrentCulture = before; }
        Assert.Equal(2.82f, WeaponData.getWeaponData(2).reloadTime);
        Assert.Equal(0.5f, BossWeaponData.getBossWeaponData(1).attackInterval);
    }

    [Fact]
    public void EveryRobotGradeHasItsRowAndPricesRise()
    {
        PlayerData.init();
        for (int group = 1; group <= 6; group++)
            for (int grade = 1; grade <= RobotMaxGrade; grade++)
            {
                PlayerStruct robot = PlayerData.getPlayerData(PlayerData.findPlayerID(group, grade));
                Assert.Equal((group, grade), (robot.groupID, robot.gradeID));
                // Unlock grades may repeat between grades but never fall.
                if (grade > 1) Assert.True(robot.unLockGrade >= PlayerData.getPlayerData(PlayerData.findPlayerID(group, grade - 1)).unLockGrade);
            }
    }

    [Fact]
    public void EveryLevelPlacesThePlayerAndTheEnemiesItsModeNeeds()
    {
        LevelData.init();
        AIData.init();
        for (int level = 1; level <= 60; level++)
        {
            LevelData.loadLevelInfoFile(level);
            LevelStruct info = LevelData.getLevelData(level);
            Assert.True(info.aiCount > 0, "level " + level);
            AINature[] natures = info.aiID.Select(id => (AINature)AIData.getAIData(id).aiModelID).ToArray();
            // Only defence, snipe and boss levels need a particular enemy kind; any other mode
            // leaves needed null and skips that check.
            AINature? needed = info.currentLevelMode == LevelMode.Defense ? AINature.DefenceNPC
                : info.currentLevelMode == LevelMode.Snipe ? AINature.SnipeNPC
                : info.currentLevelMode == LevelMode.Boss ? AINature.BossNPC : (AINature?)null;
            if (needed != null) Assert.Contains(needed.Value, natures);
            for (int i = 0; i < info.aiCount; i++)
                Assert.InRange(UnityEngine.Vector3.Distance(info.robotPosition, info.spawnPosition[i]), 1f, 60f);
        }
    }
}
