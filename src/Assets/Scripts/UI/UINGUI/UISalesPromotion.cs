/*
 * Runs a chain of up to three timed discount packages and the panel that sells the current one.
 * The static Init loads purchase flags and window start times from PlayerPrefs and closes packages
 * 1 and 2 (zero-based) when the matching weapon or robot is already owned. Init enables the
 * promotion only when level data entry 4 is unlocked, and it sets currentGiftPackageIndex to the
 * first unbought package whose window contains the current time. The panel reads that index to
 * fill its widgets, refreshes a countdown every 20 frames, and re-runs Init when the window
 * closes. setOverGiftPackagePurchase records a purchase and pulls the next windows forward.
 */
using UnityEngine;

public class UISalesPromotion : MonoBehaviour {
	public UIButton btnPurchase;
	public UIButton btnExit;

	public UILabel nowPrice;

	public GameObject ADFree;

	public GameObject saleParent;
	public UISprite salePicture;
	public UILabel saleGoodsNum;
	public GameObject saleGoodsType;

	public UISprite giftPicture;
	public UILabel giftGoodsNum;
	public GameObject giftGoodsType;

	public GameObject saleRobotParent;
	public UILabel saleRobotGoodsNum;
	public GameObject saleRobotGoodsType;

	public UILabel timeShow;

	public static long startSaleServiceTime;
	
	private static UISalesPromotion instance;
	
	public static UISalesPromotion Instance 
	{
		get 
		{
			if(object.ReferenceEquals(instance, null))
			{
				return null;
			}
			return instance;
		}
	}

	//这次促销的礼包包数
	public static int currentGiftPackageIndex = 0;
	
	/// <summary>
	/// Static initializers run in textual order, so this field must stay above giftPackages; if it
	/// were moved below, every timeLimit would be computed with 0. As written, 48 hours is 172800
	/// seconds and 72 hours is 259200 seconds.
	/// </summary>
	private static int SECONDSOFHOUR = 3600;

	//玩家手枪的ID
	public static int playerMissileId = 20;
	
	//玩家机器人产品线的ID
	public static int playerRobotId = 6;
	
	//是否进行礼包促销功能的验证
	public static bool isStartSalePromotion = false;
	//所有礼包是否都买完
	public static bool isEndSalePromotion = false;
	
	/// <summary>
	/// Order matters: Init chains each start time onto the previous package's timeLimit, ties
	/// indices 1 and 2 to missile and robot ownership, and initAwake shows index 2 with the robot
	/// layout.
	/// </summary>
	public static GiftPackage[] giftPackages = new []
	{
		new GiftPackage()
		{
			offInfo = 70,
			nowPrice = (float)4.99,
			saleGoodsType = SellGoodsType.Diamond,
			saleGoodsNum = 400,
			giftGoodsType = SellGoodsType.Gold,
			giftGoodsNum = 5000,
			isADFree = true,
			timeLimit = 48 * SECONDSOFHOUR
		},
		new GiftPackage()
		{
			offInfo = 70,
			nowPrice = (float)19.99,
			saleGoodsType = SellGoodsType.Diamond,
			saleGoodsNum = 700,
			giftGoodsType = SellGoodsType.Missile,
			giftGoodsNum = 1000,
			isADFree = true,
			timeLimit = 48 * SECONDSOFHOUR
		},
		new GiftPackage()
		{
			offInfo = 70,
			nowPrice = (float)49.99,
			saleGoodsType = SellGoodsType.Robot,
			saleGoodsNum = 2000,
			giftGoodsType = SellGoodsType.Diamond,
			giftGoodsNum = 2200,
			isADFree = true,
			timeLimit =72 * SECONDSOFHOUR
		}
	};
	
	//三次促销礼包活动的活动起始时间
    public static long[] giftPackageStartTime = new long[4]; 
    //对应三次活动的购买状态，购买则为1
	public static int[] isOverGiftPackagePurchase = new int[4];

	//所有促销礼包的个数
	public static int giftPackageCount = 3;
	
	//图片控件引用的ui资源的名字
	private string[] salePictureSpriteName = new string[]
	{
		"diamond_03", 
		"diamond_06",
		"NULL"
	};
	
	/// <summary>
	/// Parallel to giftPackages: entry i is the gift sprite for package i, and
	/// salePictureSpriteName works the same way for the sale sprite.
	/// </summary>
	private string[] giftPictureSpriteName = new string[]
	{
		"gold3",
		"DD",
		"diamond_06"
	};
	
	public static void Init()
	{
		for(int i = 0; i < giftPackageCount; i++)
		{
			string allKey = string.Empty;
			// The purchase keys are numbered 1 to 3 while the array is zero-based, matching the
			// index - 1 used in setOverGiftPackagePurchase.
			allKey = "ISOVERGIFTPACKAGEPURCHASE" + (i + 1);
			
			if (PlayerPrefs.HasKey(allKey))
			{
				isOverGiftPackagePurchase[i] = PlayerPrefs.GetInt(allKey);
			}
			
			// Package 1 counts as bought once weapon playerMissileId (20) is owned, and the flag
			// is saved so this lookup is skipped on later runs.
			if(i == 1 && isOverGiftPackagePurchase[i] == 0)
			{
				PlayerWeapon playerWeaponStructL = PlayerWeaponData.getPlayerWeaponData(playerMissileId);
				if (playerWeaponStructL.weaponBuyState == WeaponBuyState.IsBuy) 
				{
					isOverGiftPackagePurchase[i] = 1;
					PlayerPrefs.SetInt(allKey, 1);
				}
			}
			
			// Package 2 likewise closes once robot playerRobotId (6) is owned.
			if(i == 2 && isOverGiftPackagePurchase[i] == 0)
			{
				PlayerRobotStruct recognitionData = PlayerRobotData.getPlayerRobotData(playerRobotId);
				if (recognitionData.buyState == WeaponBuyState.IsBuy) 
				{
					isOverGiftPackagePurchase[i] = 1;
					PlayerPrefs.SetInt(allKey, 1);
				}
			}
		}
		
		
		// The purchase flags above are loaded even when the promotion stays off.
		PlayerLevelStruct playerLevelStruct = PlayerLevelData.getPlayerLevelData(4);
		if(playerLevelStruct.isUnlock == 1)
		{
			isStartSalePromotion = true;
		}
		else
		{
			isStartSalePromotion = false;
		}
		
		//如果还没有打开礼包促销功能
		if(!isStartSalePromotion)
		{
			return;
		}

		// The bare key only marks that a schedule exists. Each start time is stored as a string
		// under GIFTPACKAGESTARTTIME0 to 2 because PlayerPrefs has no long type.
		if (PlayerPrefs.HasKey("GIFTPACKAGESTARTTIME"))
		{
			for(int i = 0; i < giftPackageCount; i++)
			{
				string allKey = string.Empty;
				string allValue = string.Empty;
				
				allKey = "GIFTPACKAGESTARTTIME" + i;
				
				if (PlayerPrefs.HasKey(allKey))
				{
					allValue = PlayerPrefs.GetString(allKey);
					
					giftPackageStartTime[i] = long.Parse(allValue);
				}
			}
			
		}
		else
		{
			// On first run the windows are chained back to back. For example, starting at T gives
			// package 1 at T+172800, package 2 at T+345600, and an end at T+604800.
			PlayerPrefs.SetInt("GIFTPACKAGESTARTTIME" , 1);
			string allValue = string.Empty;
			string allKey = string.Empty;
			
			giftPackageStartTime[0] = DateTimeControl.getNowTimeSeconds();
			
			allKey = "GIFTPACKAGESTARTTIME" + 0;
			allValue = giftPackageStartTime[0].ToString();
			PlayerPrefs.SetString(allKey, allValue);
			
			giftPackageStartTime[1] = giftPackageStartTime[0] + giftPackages[0].timeLimit;
			
			allKey = "GIFTPACKAGESTARTTIME" + 1;
			allValue = giftPackageStartTime[1].ToString();
			PlayerPrefs.SetString(allKey, allValue);
			
			giftPackageStartTime[2] = giftPackageStartTime[1] + giftPackages[1].timeLimit;
			
			allKey = "GIFTPACKAGESTARTTIME" + 2;
			allValue = giftPackageStartTime[2].ToString();
			PlayerPrefs.SetString(allKey, allValue);
		}

		long nowTime = DateTimeControl.getNowTimeSeconds();
		// -1 means no window is open. Both ends of a window count as inside it, and the first
		// match wins.
		currentGiftPackageIndex = -1;
		for(int i = 0; i < giftPackageCount; i++)
		{
			if(isOverGiftPackagePurchase[i] == 0 && 
				nowTime >= giftPackageStartTime[i] && nowTime <= giftPackageStartTime[i] + giftPackages[i].timeLimit)
			{
				currentGiftPackageIndex = i;
				break;
			}
		}
		
		// The promotion counts as ended whenever no window is open right now, whether all packages
		// were bought or all windows have passed.
		if(currentGiftPackageIndex == -1)
		{
			isEndSalePromotion = true;
		}
		else
		{
			isEndSalePromotion = false;
		}
	}

	void Awake()
	{
		UIEventListener.Get(btnPurchase.gameObject).onClick += OnClickPurchase;
		UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;

		UIEventListener.Get(btnPurchase.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		
		// The LTO event is logged with 0 when the panel opens and with 1 on a purchase click.
		FlurryRecordControl.FlurryRecord (FlurryTitleID.LTO, 0, 0);
		
		instance = this;
		initAwake();
	}

	void initAwake()
	{
		// The bounds check skips filling the widgets when Init left the index at -1.
		if(currentGiftPackageIndex >= 0 && currentGiftPackageIndex < giftPackageCount)
		{
			// For package 0 the text reads "70% off Only 4.99$"; the cast drops any fraction of
			// offInfo.
			nowPrice.text = (int)giftPackages[currentGiftPackageIndex].offInfo + "% off Only " + giftPackages[currentGiftPackageIndex].nowPrice + "$";

			ADFree.gameObject.SetActiveRecursively(giftPackages[currentGiftPackageIndex].isADFree);

			// Package index 2 uses the saleRobot widgets and hides the picture group; the other
			// packages use the sale widgets with a sprite from salePictureSpriteName.
			if(currentGiftPackageIndex != 2)
			{
				saleParent.gameObject.SetActiveRecursively(true);
				saleRobotParent.gameObject.SetActiveRecursively(false);

				salePicture.spriteName = salePictureSpriteName[currentGiftPackageIndex];
				salePicture.MakePixelPerfect();

				saleGoodsNum.text = string.Empty + giftPackages[currentGiftPackageIndex].saleGoodsNum;
				// The goods type marker is hidden for currency and shown for weapon or robot
				// goods.
				if(giftPackages[currentGiftPackageIndex].saleGoodsType == SellGoodsType.Gold
						|| giftPackages[currentGiftPackageIndex].saleGoodsType == SellGoodsType.Diamond)
				{
					saleGoodsType.gameObject.SetActiveRecursively(false);
				}
				else
				{//武器或机器人
					saleGoodsType.gameObject.SetActiveRecursively(true);
				}
			}
			else
			{
				saleParent.gameObject.SetActiveRecursively(false);
				saleRobotParent.gameObject.SetActiveRecursively(true);

				saleRobotGoodsNum.text = string.Empty + giftPackages[currentGiftPackageIndex].saleGoodsNum;
				if(giftPackages[currentGiftPackageIndex].saleGoodsType == SellGoodsType.Gold
						|| giftPackages[currentGiftPackageIndex].saleGoodsType == SellGoodsType.Diamond)
				{
					saleRobotGoodsType.gameObject.SetActiveRecursively(false);
				}
				else
				{//武器或机器人
					saleRobotGoodsType.gameObject.SetActiveRecursively(true);
				}
			}



			giftPicture.spriteName = giftPictureSpriteName[currentGiftPackageIndex];
			giftPicture.MakePixelPerfect();

			giftGoodsNum.text = string.Empty + giftPackages[currentGiftPackageIndex].giftGoodsNum;

			if(giftPackages[currentGiftPackageIndex].giftGoodsType == SellGoodsType.Gold
					|| giftPackages[currentGiftPackageIndex].giftGoodsType == SellGoodsType.Diamond)
			{
				giftGoodsType.gameObject.SetActiveRecursively(false);
			}
			else
			{//武器或机器人
				giftGoodsType.gameObject.SetActiveRecursively(true);
			}
		}
	}

	void OnDestroy()
	{
		if(null != instance)
		{
			instance = null;
		}
	}

	void Update()
	{
		setTime();
	}

	//设置倒计时
	private void setTime()
	{
		// The countdown is refreshed only on every 20th frame, and only while the index is valid.
		if(Time.frameCount % 20 == 0 && currentGiftPackageIndex >= 0 && currentGiftPackageIndex < giftPackageCount)
		{
			long nowTime = DateTimeControl.getNowTimeSeconds ();
			
			long passTime = nowTime - giftPackageStartTime [currentGiftPackageIndex];			
			
			if(isOverGiftPackagePurchase[currentGiftPackageIndex] == 0 
			               			&& nowTime >= giftPackageStartTime[currentGiftPackageIndex] 
			               			&& nowTime <= giftPackageStartTime[currentGiftPackageIndex] + giftPackages[currentGiftPackageIndex].timeLimit)
			{
				
				// For example, a timeLimit of 172800 with 100000 seconds passed leaves 72800
				// seconds: 20 hours, then 800 seconds give 13 minutes and 20 seconds, shown as
				// "20:13:20".
				float remnanTime = giftPackages[currentGiftPackageIndex].timeLimit - passTime;
				
				int tempHour = (int)remnanTime / 3600;
				
				hour = tempHour > 9 ? (string.Empty + tempHour) : ("0" + tempHour);
	
				int tempMinute = ((int)remnanTime - tempHour * 3600) / 60;
				
				minute = tempMinute > 9 ? (string.Empty + tempMinute) : ("0" + tempMinute);
	
				int tempSeconds = (int) remnanTime - tempHour * 3600 - tempMinute * 60;
				
				seconds = tempSeconds > 9 ? (string.Empty + tempSeconds) : ("0" + tempSeconds);
	
				timeShow.text = hour + ":" + minute + ":" + seconds;
			}
			else
			{
				// Once the window has closed or been bought, Init picks the next open package to
				// show; if none is open, the panel closes through OnClickExit, which ignores its
				// argument.
				Init();//如果出现免费时间到了的情况，重新初始化
				
				if(!isEndSalePromotion && isStartSalePromotion)
				{
					initAwake();
				}
				else
				{
					this.OnClickExit(null);
				}
			}
		}
	}
	private string hour;
	private string minute;
	private string seconds;
		
	void OnClickPurchase( GameObject button )
	{
		FlurryRecordControl.FlurryRecord (FlurryTitleID.LTO, 1, 0);
		if(currentGiftPackageIndex >= 0 && currentGiftPackageIndex < giftPackageCount)
		{
			// The SKU slot is offset by 6, so packages 0 to 2 use coinSkus[6] to coinSkus[8].
			Platform.Billing (Platform.coinSkus[6 + currentGiftPackageIndex]);
		}
	}
	
	void OnClickExit( GameObject button )
	{
		instance = null;
		Destroy(gameObject);
		// Main and shop UIs are re-enabled whenever they exist, since the panel may have been
		// opened from either.
		if(UIMain.instance)
		{
			UIMain.instance.enableUI();
		}
		if(UIShop.instance)
		{
			UIShop.instance.enableUI();
		}
	}
	
	public static void setOverGiftPackagePurchase(int index)
	{
		// The index is one-based (1 to 3); any other value is ignored.
		if(index < 1 || index > 3)
		{
			return;
		}
		isOverGiftPackagePurchase[index - 1] = 1;
		
		string allKey = "ISOVERGIFTPACKAGEPURCHASE" + index;
		
		PlayerPrefs.SetInt(allKey, isOverGiftPackagePurchase[index - 1]);
		

		string allValue = string.Empty;
		// Buying package 1 opens the next window immediately and restarts the third after it. For
		// example, buying at N gives [1] = N and [2] = N+172800. Buying package 2 opens the third
		// at once, and buying package 3 moves no times.
		if(index == 1)
		{
			giftPackageStartTime[1] = DateTimeControl.getNowTimeSeconds();
			
			allKey = "GIFTPACKAGESTARTTIME" + 1;
			allValue = giftPackageStartTime[1].ToString();
			PlayerPrefs.SetString(allKey, allValue);
		
			giftPackageStartTime[2] = giftPackageStartTime[1] + giftPackages[1].timeLimit;
		
			allKey = "GIFTPACKAGESTARTTIME" + 2;
			allValue = giftPackageStartTime[2].ToString();
			PlayerPrefs.SetString(allKey, allValue);
		}
		else if(index == 2)
		{
			giftPackageStartTime[2] = DateTimeControl.getNowTimeSeconds();
			allKey = "GIFTPACKAGESTARTTIME" + 2;
			allValue = giftPackageStartTime[2].ToString();
			PlayerPrefs.SetString(allKey, allValue);
		}
		else
		{
		}
	}


	//销售类型
	public enum SellGoodsType
	{
		Diamond = 1,
		Gold = 2,
		Robot = 3,
		Missile = 4
	}
	
	
	//这个结构类型用于记录每一次促销活动中，售物石和礼品的类型，折扣以及现价
	public class GiftPackage
	{
		public float offInfo;
		public float nowPrice;
		
		public SellGoodsType saleGoodsType;
		public int saleGoodsNum;

		public SellGoodsType giftGoodsType;
		public int giftGoodsNum;
		
		public bool isADFree;
		
		public long timeLimit;
	}
}
