/*
 * Keeps the player's 20 weapon records, each tied to a fixed weapon group by its position. Each
 * record holds the current weapon ID, emitter type, equipment ID, grade and buy state. Loading
 * uses a saved text file if present, otherwise a bundled CSV that is parsed and saved. Fixed index
 * ranges split the list into guns, lasers and missiles. Upgrades look up the new weapon ID in
 * WeaponData, so WeaponData.init must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;

public class PlayerWeapon
{
	public int weaponNatureID;			//武器类型
	public int weaponID;      			//武器ID
	public WeaponEmitterType weaponEmitterType;		    //武器类型
	public int weaponEquipmentID;       //炮类型装备ID
	public WeaponGrade weaponGrade;          		//武器等级
	public WeaponBuyState weaponBuyState;	 	//武器是否被购买
}

public class PlayerWeaponData : MonoBehaviour 
{
	public static TextAsset playerWeaponDataFile;
	public static string playerWeaponOriginData;
	public static List<PlayerWeapon> DataPlayerWeapon = new List<PlayerWeapon>();
	
	public static string fileName = "PlayerWeaponData";

	public static void init()
	{
		if (File.Exists(PublicTools.getFileDataPathTxt(fileName)))
		{
			playerWeaponOriginData = PublicTools.getFileData(fileName);

			loadData();
        }
		else
		{
			playerWeaponDataFile = Resources.Load("GameData/PlayerWeaponData") as TextAsset;
			playerWeaponOriginData = playerWeaponDataFile.text;	
			Resources.UnloadAsset(playerWeaponDataFile);
			playerWeaponDataFile = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();

			loadData();

			setSaveData();
		}
	}

	public static void loadData()
	{
		DataPlayerWeapon.Clear();

		// The row count is fixed at 20, and the range getters below rely on exactly these indices.
		for (int i = 0; i < 20; i++)
		{
			PlayerWeapon playerWeaponData = new PlayerWeapon();
			
			// The group ID comes from the row position, so column 0 of the file is ignored.
			playerWeaponData.weaponNatureID       	    = i + 1;

			// Row i+1 skips the header; a missing row or a non-numeric field makes loading throw.
			string line = playerWeaponOriginData.Split('\n')[i + 1];
			
			playerWeaponData.weaponID             	    = int.Parse(line.Split(',')[1]);
			playerWeaponData.weaponEmitterType          = (WeaponEmitterType)(int.Parse(line.Split(',')[2]));
			playerWeaponData.weaponEquipmentID          = int.Parse(line.Split(',')[3]);
			playerWeaponData.weaponGrade              	= (WeaponGrade)(int.Parse(line.Split(',')[4]));
			playerWeaponData.weaponBuyState          	= (WeaponBuyState)(int.Parse(line.Split(',')[5]));    
			
			DataPlayerWeapon.Add(playerWeaponData);
		}
	}

    public static PlayerWeapon getPlayerWeaponData(int weaponNatureID)
    {
        if (weaponNatureID < 1 || weaponNatureID > DataPlayerWeapon.Count)
        {
            return null;
        }

        return DataPlayerWeapon[weaponNatureID-1];
    }

	public static List<PlayerWeapon> getPlayerGunData()
	{
		List<PlayerWeapon> pwl = new List<PlayerWeapon>(); 

		// Indices 0 to 7 are guns, 8 to 13 lasers and 14 to 19 missiles, giving 8, 6 and 6
		// entries. The lists are new, but the records in them are the shared ones.
		for (int i = 0; i < 8; i++)
		{
			pwl.Add(DataPlayerWeapon[i]);
		}

		return pwl;
	}

	public static List<PlayerWeapon> getPlayerLaserData()
	{
		List<PlayerWeapon> pwl = new List<PlayerWeapon>(); 

		for (int i = 8; i < 14; i++)
		{
			pwl.Add(DataPlayerWeapon[i]);
		}
		
		return pwl;
	}

	public static List<PlayerWeapon> getPlayerMissileData()
	{
		List<PlayerWeapon> pwl = new List<PlayerWeapon>(); 

		for (int i = 14; i < 20; i++)
		{
			pwl.Add(DataPlayerWeapon[i]);
		}
		
		return pwl;
	}

	public static void setBuyWeapon(PlayerWeapon playerWeapon)
	{
		// Buying is one-way: an already bought weapon returns without saving.
		if(playerWeapon.weaponBuyState == WeaponBuyState.IsBuy)
		{
			return;
		}

		playerWeapon.weaponBuyState = WeaponBuyState.IsBuy;
		setSaveData();
	}

	public static void upgradeWeapon(PlayerWeapon playerWeapon)
	{
		// S is treated as the top grade, so upgrading stops there.
		if(playerWeapon.weaponGrade == WeaponGrade.S)
		{
			return;
		}

		playerWeapon.weaponGrade = (WeaponGrade)((int)playerWeapon.weaponGrade + 1);

		// The new weapon ID is the WeaponData row matching this group and the new grade's numeric
		// value. getWeaponID returns -1 when no row matches, and that value is stored as returned.
		playerWeapon.weaponID = WeaponData.getWeaponID(playerWeapon.weaponNatureID, (int)playerWeapon.weaponGrade);

		setSaveData();
	}
	
	private static void setSaveData()
	{
		playerWeaponOriginData = string.Empty;
		// The header row keeps loadData's one-row offset aligned; enum fields are written as their
		// integer values so loadData can cast them back.
		string line = "武器组别ID, 武器ID, 武器类型, 武器装备ID,武器等级,是否购买";
		playerWeaponOriginData += line + "\n";
		
		for(int i = 0; i < DataPlayerWeapon.Count; i++)
		{
			line = DataPlayerWeapon[i].weaponNatureID + "," + 
						DataPlayerWeapon[i].weaponID + "," +
						(int)DataPlayerWeapon[i].weaponEmitterType + "," +
						DataPlayerWeapon[i].weaponEquipmentID + "," +
						 (int)DataPlayerWeapon[i].weaponGrade + "," +
						 (int)DataPlayerWeapon[i].weaponBuyState;
			
			playerWeaponOriginData += line + "\n";
		}
		
		PublicTools.saveFileData(fileName, playerWeaponOriginData);
	}
}
