/*
 * Loads the boss weapon table from a text resource into a list of records that are looked up by a
 * 1-based ID. init reads the asset's text, unloads the asset, and then calls loadData. loadData
 * parses a fixed number of comma-separated rows after the header line. getBossWeaponData maps an
 * ID to a list index. Until init has run, the list is empty and every lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BossWeaponStruct 
{
    public int bossWeaponID;
    public int attackType;
    public float attackReadyTime;
    public float attackInterval;
    public float speed;
    public int magazineSize;
    public float cdTime;
    public float attackDistance;
    public float damageRadius;
    public float damageNum;
    public int spareNum;
}

public class BossWeaponData : MonoBehaviour 
{   
    public static TextAsset bossWeaponDataFile;
    public static string bossWeaponOriginData;
    
    public static List<BossWeaponStruct> DataBossWeapon = new List<BossWeaponStruct>();
    /// <summary>
    /// loadData reads exactly this many rows after the header line, so the file needs at least 28
    /// lines or the row indexing throws.
    /// </summary>
    private static int nCount = 27;
   
    public static void init()
    {
        //加读内存
        bossWeaponDataFile = Resources.Load("GameData/BossWeaponData") as TextAsset;
        bossWeaponOriginData = bossWeaponDataFile.text;
        Resources.UnloadAsset(bossWeaponDataFile);
        bossWeaponDataFile = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        loadData();
    }
    
    public static void loadData()
    {
        DataBossWeapon.Clear();
        for (int i = 0; i < nCount; i++)
        {
            BossWeaponStruct iDataBossWeapon = new BossWeaponStruct();
            string[] DataStr = bossWeaponOriginData.Split('\n')[i + 1].Split(',');

            iDataBossWeapon.bossWeaponID = i + 1;
            iDataBossWeapon.attackType = int.Parse(DataStr[1]);
            // InvariantCulture makes "0.5" parse the same on every device locale; the int.Parse
            // calls use the current culture.
            iDataBossWeapon.attackReadyTime = float.Parse(DataStr[2], CultureInfo.InvariantCulture);
            iDataBossWeapon.attackInterval = float.Parse(DataStr[3], CultureInfo.InvariantCulture);
            iDataBossWeapon.speed = float.Parse(DataStr[4], CultureInfo.InvariantCulture);
            iDataBossWeapon.magazineSize = int.Parse(DataStr[5]);
            iDataBossWeapon.cdTime = float.Parse(DataStr[6], CultureInfo.InvariantCulture);
            iDataBossWeapon.attackDistance = float.Parse(DataStr[7], CultureInfo.InvariantCulture);
            iDataBossWeapon.damageRadius = float.Parse(DataStr[8], CultureInfo.InvariantCulture);
            iDataBossWeapon.damageNum = int.Parse(DataStr[9]);
            iDataBossWeapon.spareNum = int.Parse(DataStr[10]);
            DataBossWeapon.Add(iDataBossWeapon);
        }
    }
    
    public static	BossWeaponStruct getBossWeaponData(int bossWeaponID)
    {
        // Valid IDs run from 1 to Count, and ID n maps to index n-1, so ID 27 gives index 26.
        if(bossWeaponID < 1 || bossWeaponID > DataBossWeapon.Count)
        {
            return null;
        }

        return DataBossWeapon[bossWeaponID - 1];
    }

}
