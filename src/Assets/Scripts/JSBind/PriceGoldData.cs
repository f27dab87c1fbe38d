/*
 * Builds a private static list of gold price entries from the GameData/PriceGoldData text asset.
 * init reads the text, releases the asset and runs loadData, so the list stays empty until init is
 * called. Each entry takes its ID from its row position and its price and gold count from columns
 * 1 and 2.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PriceGoldStruct
{
	public int stuffID;			//道具ID 
	public float price;	//物品价格
	public int getGoldNum;    //获得的金币数
}

public class PriceGoldData 
{
	private static TextAsset priceGoldFile;
	private static string priceGoldOriginData;
	private static List<PriceGoldStruct> DataPriceGold = new List<PriceGoldStruct>();
	/// <summary>
	/// The text needs at least nCount + 1 lines, counting the header.
	/// </summary>
	public static int nCount = 6;

	public static void init()
	{
		priceGoldFile = Resources.Load("GameData/PriceGoldData") as TextAsset;
		priceGoldOriginData = priceGoldFile.text;
		Resources.UnloadAsset(priceGoldFile);
		priceGoldFile = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	
		loadData();
	}

	private static void loadData()
	{
		DataPriceGold.Clear();

		for( int i = 0; i < nCount; i++)
		{
			string line = priceGoldOriginData.Split('\n')[i + 1];

			PriceGoldStruct priceGoldData = new PriceGoldStruct();
			priceGoldData.stuffID = 	i + 1;
			// Prices must be whole numbers here, because int.Parse reads the column before the
			// value widens to float.
			priceGoldData.price = 		int.Parse(line.Split(',')[1]);
			priceGoldData.getGoldNum = 		int.Parse(line.Split(',')[2]);

			DataPriceGold.Add(priceGoldData);
		}
	}

	public static List<PriceGoldStruct> getPriceGoldDatas()
	{
		return DataPriceGold;
	}
}
