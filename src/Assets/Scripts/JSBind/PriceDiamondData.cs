/*
 * Turns the GameData/PriceDiamondData text asset into a static list of diamond price entries. init
 * keeps only the asset's text, unloads the asset, then calls loadData, which needs that text
 * already set. getShopPriceData returns the live list itself.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PriceDiamondStruct
{
	public int stuffID;			//道具ID 
	public float price;			//物品价格
	public int getDiamondNum;	//获得的钻石数
}

public static class PriceDiamondData 
{
	public static TextAsset shopPriceDataFile;
	public static string shopPriceOriginData;
	public static List<PriceDiamondStruct> DataPriceDiamond = new List<PriceDiamondStruct>();
	public static int nCount = 6;

	public static void init()
	{
		shopPriceDataFile = Resources.Load("GameData/PriceDiamondData") as TextAsset;
		shopPriceOriginData = shopPriceDataFile.text;
		Resources.UnloadAsset(shopPriceDataFile);
		shopPriceDataFile = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		loadData();
	}

	public static void loadData()
	{
		DataPriceDiamond.Clear();
		
		for( int i = 0; i < nCount; i++)
		{
			string line = shopPriceOriginData.Split('\n')[i + 1];

			PriceDiamondStruct data = new PriceDiamondStruct();
			data.stuffID = 			i + 1;
			data.price = 		float.Parse(line.Split(',')[1]);
			data.getDiamondNum = 		int.Parse(line.Split(',')[2]);

			DataPriceDiamond.Add(data);
		}
	}

	public static List<PriceDiamondStruct> getShopPriceData()
	{
		return DataPriceDiamond;
	}
}
