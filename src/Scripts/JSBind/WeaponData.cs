/*
 * Loads the read-only weapon table of 100 rows from a bundled CSV resource into a static list,
 * where each weapon's ID is its row position. Besides lookup by ID, it maps a group and grade to a
 * weapon ID, which PlayerWeaponData uses when upgrading. It also returns a weapon's type or
 * equipment ID, giving -1 for out-of-range IDs. init must run before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

// 武器属性
public class WeaponStruct
{
    public int weaponID;                   //sid
    public int weaponModelID;               //武器装备ID
    public string weaponName;              //武器名
    public string weaponDescription;       //武器描述
    public int groupID;					   //同系列
    public int gradeID;					   //等级
    public int weaponType;                 //武器类型 1： 子弹，2:大炮，3：导弹，4：水雷
    public int weaponDamageType;           //伤害元素类型（冰1，火2，基3）
    public int weaponDamage;               //伤害
    public float speed;                    //移动速度
    public int shootSpeed;                 //攻击范围
    public int magazineSize;               //攻击频率
    public float reloadTime;               //换弹时间
    public int distanceAlive;              //存活距离
    public int energyConsume;              //能源消耗或子弹或导弹消耗数
    public int unlockGrade;                //解锁等级
    public int buyMoneyType;               //购买货币类型
    public int price;                      //价格
    public int missileEmitType;            //发射类型
}

public class WeaponData : MonoBehaviour 
{
	public static TextAsset weaponDataFile;
	public static string weaponOriginData;

    public static List<WeaponStruct> DataWeapon = new List<WeaponStruct>();
    private static int nCount = 100;

	public static void init()
	{
        weaponDataFile = Resources.Load("GameData/WeaponData") as TextAsset;
        weaponOriginData = weaponDataFile.text;
		Resources.UnloadAsset(weaponDataFile);
		weaponDataFile = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		loadData();
	}

	public static void loadData()
	{
        DataWeapon.Clear();

		// Row i+1 skips the header. A text with fewer than 101 lines, or a non-numeric field,
		// makes loading throw.
		for (int i = 0; i < nCount; i++)
		{
            WeaponStruct tempData   = new WeaponStruct();

			string line = weaponOriginData.Split('\n')[i + 1];
            // The weapon ID comes from the row position; column 0 is not read.
            tempData.weaponID           = i + 1;
            tempData.weaponModelID      = int.Parse(line.Split(',')[1]);
            tempData.weaponName         = line.Split(',')[2];
            tempData.weaponDescription  = line.Split(',')[3];
            tempData.groupID            = int.Parse(line.Split(',')[4]);    //同系列
            tempData.gradeID            = int.Parse(line.Split(',')[5]);    //等级
            tempData.weaponType         = int.Parse(line.Split(',')[6]);
            tempData.weaponDamageType   = int.Parse(line.Split(',')[7]);
            tempData.weaponDamage       = int.Parse(line.Split(',')[8]);
            // speed is parsed as an integer and widened to float, so a decimal value in this
            // column would fail to parse.
            tempData.speed              = int.Parse(line.Split(',')[9]);
            tempData.shootSpeed         = int.Parse(line.Split(',')[10]);
            tempData.magazineSize       = int.Parse(line.Split(',')[11]);
            // Column 12 is skipped. reloadTime is read from column 13 with the invariant culture,
            // and the fields after it keep their own column numbers.
            tempData.reloadTime         = float.Parse(line.Split(',')[13], CultureInfo.InvariantCulture);
            tempData.distanceAlive      = int.Parse(line.Split(',')[14]);
            tempData.energyConsume      = int.Parse(line.Split(',')[15]);
            tempData.unlockGrade        = int.Parse(line.Split(',')[16]);
            tempData.buyMoneyType       = int.Parse(line.Split(',')[17]);
            tempData.price              = int.Parse(line.Split(',')[18]);
            tempData.missileEmitType    = int.Parse(line.Split(',')[19]);
            
            DataWeapon.Add(tempData);
		}
	}

    public static WeaponStruct getWeaponData(int weaponID)
    {
        if(weaponID < 1 || weaponID > DataWeapon.Count)
        {
            return null;
        }

        return DataWeapon[weaponID - 1];
    }

    public static int getWeaponID(int groupID, int gradeID)
    {
        // Scans in row order and returns the first weapon whose group and grade both match, or -1
        // if none does. For example, group 4 and grade 2 give the ID of the first such row.
        for (int i = 0; i < DataWeapon.Count; i++)
        {
            if (DataWeapon[i].groupID == groupID && DataWeapon[i].gradeID == gradeID)
            {
                return DataWeapon[i].weaponID;
            }
        }

        return -1;
    }

    public static int getWeaponType(int weaponID)
    {
        // Uses the same 1-based range check as getWeaponData, but signals failure with -1 instead
        // of null.
        if (weaponID < 1 || weaponID > DataWeapon.Count)
        {
            return -1;
        }

        return DataWeapon[weaponID - 1].weaponType;
    }

    public static int getWeaponEquipmentID(int weaponID)
    {
        if (weaponID < 1 || weaponID > DataWeapon.Count)
        {
            return -1;
        }
        
        // Returns weaponModelID, the value read from column 1.
        return DataWeapon[weaponID - 1].weaponModelID;
    }
}
