/*
 * Loads the read-only chip definition table of 40 rows from a bundled CSV resource into a static
 * list. There is no saved copy and no write path. Each chip's ID is its row position.
 * findSpecialEquipID maps a group and grade to that ID, which PlayerSpecialEquipData uses for
 * upgrades.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

public class SpecialEquipStruct
{
    public int specialEquipID;                 //芯片ID
    public string equipName;                   //装备名
    public string equipDescribe;               //装备描述
    public int gradeID;                        //装备等级
    public int groupID;                        //装备组
    public float effectTypeNum;                //效果类型数值
    public int unlockGrade;                    //解锁等级
    public int upgradePirce;                   //升级价格
}

public class SpecialEquipData : MonoBehaviour
{
    public static TextAsset specialEquipDataFile;
    public static string specialEquipOriginData;

    public static List<SpecialEquipStruct> DataSpecialEquip = new List<SpecialEquipStruct>();

    private static int nCount = 40;

    public static void init()
    {
        specialEquipDataFile = Resources.Load("GameData/SpecialEquipData") as TextAsset;
        specialEquipOriginData = specialEquipDataFile.text;
        Resources.UnloadAsset(specialEquipDataFile);
        specialEquipDataFile = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        loadData();
    }

    public static void loadData()
    {
        DataSpecialEquip.Clear();

        for (int i = 0; i < nCount; i++)
        {
            SpecialEquipStruct pses = new SpecialEquipStruct();
            // The ID is the row position: the first row after the header becomes chip 1 at index
            // 0.
            pses.specialEquipID = i + 1;

            string line = specialEquipOriginData.Split('\n')[i + 1];
            // Text fields come from a plain comma split, so a name or description containing a
            // comma shifts every later column.
            pses.equipName = line.Split(',')[1];
            pses.equipDescribe = line.Split(',')[2];
            pses.gradeID = int.Parse(line.Split(',')[3]);
            pses.groupID = int.Parse(line.Split(',')[4]);
            // The invariant culture makes a value such as 0.5 parse the same way on any device
            // locale.
            pses.effectTypeNum = float.Parse(line.Split(',')[5], CultureInfo.InvariantCulture);
            pses.unlockGrade = int.Parse(line.Split(',')[6]);
            pses.upgradePirce = int.Parse(line.Split(',')[7]);

            DataSpecialEquip.Add(pses);
        }
    }

    public static SpecialEquipStruct getSpecialEquipData(int specialEquipID)
    {
        if (specialEquipID < 1 || specialEquipID > DataSpecialEquip.Count)
        {
            return null;
        }

        return DataSpecialEquip[specialEquipID - 1];
    }

    public static int findSpecialEquipID(int groupID, int gradeID)
    {
        int specialEquipID = 0;
        // A linear scan that returns the first match, or 0 when none matches, which callers treat
        // as not found. For example, group 3 and grade 2 give the ID of the first row with both
        // values.
        for (int i = 0; i < DataSpecialEquip.Count; i++)
        {
            if (DataSpecialEquip[i].groupID == groupID && DataSpecialEquip[i].gradeID == gradeID)
            {
                specialEquipID = DataSpecialEquip[i].specialEquipID;
                break;
            }
        }

        return specialEquipID;
    }
}
