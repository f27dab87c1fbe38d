/*
 * Holds the player's state for eight chip groups: which chip of each group is current, its grade,
 * and whether it is locked, unlocked or equipped. Data comes from a saved text file when one
 * exists, otherwise from a bundled CSV resource that is parsed and saved right away. Purchases and
 * upgrades change a record and call the private saveData. Upgrades look up the next chip in
 * SpecialEquipData, so SpecialEquipData.init must have run as well.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;

public class PlayerSpecialEquipStruct
{
    public int groupID;                 //芯片组ID
    public int specialEquipID;          //芯片ID
    public int gradeID;                 //装备等级
    public int buyState;                //芯片是否被购买 ，0 棱锁， 1已解锁， 2已装备
}

public class PlayerSpecialEquipData : MonoBehaviour
{
    public static TextAsset playerSpecialEquipDataFile;
    public static string playerSpecialEquipOriginData;

    public static List<PlayerSpecialEquipStruct> DataPlayerSpecialEquip = new List<PlayerSpecialEquipStruct>();
    private static int nCount       = 8;
    private static string fileName  = "PlayerSpecialEquipData";

    public static void init()
    {
        if (File.Exists(PublicTools.getFileDataPathTxt(fileName)))
        {
            playerSpecialEquipOriginData = PublicTools.getFileData(fileName);

            loadData();
        }
        else
        {
            playerSpecialEquipDataFile = Resources.Load("GameData/PlayerSpecialEquipData") as TextAsset;
            playerSpecialEquipOriginData = playerSpecialEquipDataFile.text;
            Resources.UnloadAsset(playerSpecialEquipDataFile);
            playerSpecialEquipDataFile = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            loadData();
            saveData();
        }
    }

    public static void loadData()
    {
        DataPlayerSpecialEquip.Clear();

        for (int i = 0; i < nCount; i++)
        {
            PlayerSpecialEquipStruct pses = new PlayerSpecialEquipStruct();

            string line = playerSpecialEquipOriginData.Split('\n')[i + 1];

            // The group ID is the row position, so column 0 of the file is not read.
            pses.groupID          = i + 1;
            pses.specialEquipID   = int.Parse(line.Split(',')[1]);
            pses.gradeID          = int.Parse(line.Split(',')[2]);
            // buyState is 0 for locked, 1 for unlocked and 2 for equipped, as the struct notes.
            pses.buyState         = int.Parse(line.Split(',')[3]);

            DataPlayerSpecialEquip.Add(pses);
        }
    }

    public static PlayerSpecialEquipStruct getPlayerSpecialEquipData(int groupID)
    {
        // groupID is a 1-based position; values outside 1 to the list count return null.
        if (groupID < 1 || groupID > DataPlayerSpecialEquip.Count)
        {
            return null;
        }

        return DataPlayerSpecialEquip[groupID - 1];
    }

    public static List<PlayerSpecialEquipStruct> getPlayerSpecialEquip()
    {
        return DataPlayerSpecialEquip;
    }

    public static void setBuySpecialEquip(PlayerSpecialEquipStruct playerSpecialEquip)
    {
        // Only a locked chip can be bought. An unlocked or equipped chip is left alone and nothing
        // is saved.
        if (playerSpecialEquip.buyState != 0)
        {
            return;
        }

        playerSpecialEquip.buyState = 1;

        saveData();
    }

    public static void upgradeSpecialEquip(PlayerSpecialEquipStruct playerSpecialEquip)
    {
        int specialEquipID = 0;
        // findSpecialEquipID returns 0 when no chip exists for this group at the next grade, which
        // ends the upgrade below.
        specialEquipID = SpecialEquipData.findSpecialEquipID(playerSpecialEquip.groupID, playerSpecialEquip.gradeID + 1);

        if (specialEquipID <= 0)
        {
            return;
        }

        // The chip ID is replaced with the next grade's chip before the grade counter moves, so
        // the two stay in step. For example, group 2 at grade 1 takes the chip that
        // SpecialEquipData lists for group 2, grade 2.
        playerSpecialEquip.specialEquipID = specialEquipID;
        playerSpecialEquip.gradeID++;

        saveData();
    }


    private static void saveData()
    {
        playerSpecialEquipOriginData = string.Empty;
        // The header row keeps loadData's one-row offset aligned; the rows below are written in
        // the column order loadData reads.
        string line = "芯片组ID, 芯片ID,等级ID,是否购买";
        playerSpecialEquipOriginData += line + "\n";

        for (int i = 0; i < DataPlayerSpecialEquip.Count; i++)
        {
            line = DataPlayerSpecialEquip[i].groupID + "," +
                        DataPlayerSpecialEquip[i].specialEquipID + "," +
                        DataPlayerSpecialEquip[i].gradeID + "," +
                        DataPlayerSpecialEquip[i].buyState;

            playerSpecialEquipOriginData += line + "\n";
        }

        PublicTools.saveFileData(fileName, playerSpecialEquipOriginData);
    }
}
