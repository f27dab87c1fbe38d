/*
 * Shop panel with three tabs: diamond packs bought through Platform.Billing, gold packs paid for
 * in diamonds, and an advertisement tab. Awake wires every button, loads both price lists, builds
 * the view with initButtonShop, opens the large top box and starts showSalePush. Tab state lives
 * in isOpenAdvertisement and the static currentType; initButtonShop turns these into the visible
 * container, the enabled tab buttons and the tab sprites. disableUI and enableUI lock and unlock
 * the panel while a popup sits above it, and closing re-enables the UIControlLevel UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIShop :  MonoBehaviour
{
	/// <summary>
	/// The gold buy loop, disableUI and enableUI all run to this count, so both button arrays and
	/// priceGolds need at least six entries.
	/// </summary>
	private const int COMMODITY_QUANTITY = 6;//商品数量
	
	public UIButton btnExit; //退出按钮
	public UIButton btnDiamond;
	public UIButton btnGold;	
	public UIButton btnAdvertisement; //广告按钮
	public UIButton[] btnShopDiamonds; //商店钻石商品按键
	public UIButton[] btnShopGolds; //购买金币按键
	public GameObject  btnDiamondControl;//钻石容器
	public GameObject  btnGoldControl;//金币容器
	
	/// <summary>
	/// Holds the gold pack picked in OnClickButtonGlods; it is set before the purchase panel is
	/// created.
	/// </summary>
	[HideInInspector]
	public PriceGoldStruct currentPriceGold;
	
	public static UIShop instance;

	/// <summary>
	/// Static, so the last chosen currency tab survives closing and reopening the shop; it starts
	/// at Diamond.
	/// </summary>
	public static MoneyType currentType = MoneyType.Diamond;
	
	public bool isOpenAdvertisement;// 切换广子
	
	private List<PriceDiamondStruct> priceDiamonds;
	
	private List<PriceGoldStruct> priceGolds;
	private void Awake()
	{
		instance = this;
		
		// 按钮事件绑定
		UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
		UIEventListener.Get(btnGold.gameObject).onClick += OnClickGold;
		UIEventListener.Get(btnDiamond.gameObject).onClick += OnClickDiamond;
		UIEventListener.Get(btnAdvertisement.gameObject).onClick += OnClickAdvertisement;
		UIEventListener.Get (btnAdvertisement.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get (btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get (btnGold.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		UIEventListener.Get (btnDiamond.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		
		for (int i = 0; i < btnShopDiamonds.Length; i++)
		{
			UIEventListener.Get (btnShopDiamonds[i].gameObject).onClick += OnClickButtonDiamonds;
			UIEventListener.Get(btnShopDiamonds[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		}
		
		for (int i = 0; i < btnShopGolds.Length; i++)
		{
			UIEventListener.Get (btnShopGolds[i].gameObject).onClick += OnClickButtonGlods;
			UIEventListener.Get (btnShopGolds[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
		}
		
		// Each opening starts off the advertisement tab, while currentType is kept from before.
		isOpenAdvertisement = false;
		
		priceDiamonds = PriceDiamondData.getShopPriceData();
		priceGolds = PriceGoldData.getPriceGoldDatas();
		
		initButtonShop ();
		
		SingletonDontDestroy<OnGUICameraControl>.Instance.OpenHideUpboxBig();
		
		Platform.HideFeatureView();
		
		// The advertisement tab button is made inactive right after wiring, so that tab cannot be
		// picked while it stays hidden.
		NGUITools.SetActive (btnAdvertisement.gameObject, false);
		
		StartCoroutine(showSalePush());
	}
	
	private IEnumerator showSalePush()
	{
		// Waiting for frame end lets Awake finish and the shop render before the promotion panel
		// opens over it.
		yield return new WaitForEndOfFrame();
		if(GameData.isShowShopSalePush)
		{
	
			// Init is called before its isEndSalePromotion and isStartSalePromotion flags are
			// read.
			UISalesPromotion.Init();
			if(!UISalesPromotion.isEndSalePromotion && UISalesPromotion.isStartSalePromotion)
			{
				UIControlLevel.instance.createSalesPromotion();
				// Clears the push flag, then locks the shop buttons beneath the promotion panel.
				GameData.setCloseShowShopSalePush();
				disableUI();
			}

			
		}
	}
	
	
	private void OnDestroy()
	{
		instance = null;
		// Runs on any destruction, including after OnClickExit's Destroy; it hides the top box and
		// re-enables the UIControlLevel UI if that still exists.
		SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxBig();
		
		if (UIControlLevel.instance)
		{
			UIControlLevel.instance.enableUI();
		}
	}
	
	private void OnClickExit (GameObject button)
	{
		instance = null;
		SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxBig();
		Destroy (gameObject);
		
		
		
		if (UIControlLevel.instance)
		{
			UIControlLevel.instance.enableUI();
		}
	}
	
	/// <summary>
	/// Raises the click gold event.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnClickGold (GameObject button)
	{
		isOpenAdvertisement = false;
		currentType = MoneyType.Gold;
		initButtonShop ();
	}
	
	/// <summary>
	/// Raises the click diamond event.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnClickDiamond (GameObject button)
	{
		isOpenAdvertisement = false;
		currentType = MoneyType.Diamond;
		initButtonShop ();
	}
	
	/// <summary>
	/// Raises the click advertisement event.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnClickAdvertisement (GameObject button)
	{
		isOpenAdvertisement = true;
		initButtonShop ();
	}
	
	/// <summary>
	/// Raises the click button Glods event.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnClickButtonGlods (GameObject button)
	{
		for (int i = 0; i < COMMODITY_QUANTITY; i++)
		{
			if(ReferenceEquals(button.gameObject, btnShopGolds[i].gameObject))
			{
				// Gold is paid in diamonds, so the price is compared with GameData.diamondNum; a
				// pack priced 50 with 40 diamonds takes the prompt branch and shows the diamond
				// message instead of opening the purchase panel.
				if(priceGolds[i].price <= GameData.diamondNum)
				{
					disableUI();
					currentPriceGold = priceGolds[i];
					UIControlLevel.instance.createPurchaseGold();					
					FlurryRecordControl.FlurryRecord(FlurryTitleID.Charge, 0, i + 1);
				}
				else {
					UIPromptInfo.strInfo = UIControlLevel.strDiamond;
					UIControlLevel.instance.createPromptInfo();
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Raises the click button diamonds event.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnClickButtonDiamonds (GameObject button)
	{	
		// The button's index picks the SKU from Platform.coinSkus, so btnShopDiamonds must be
		// ordered like that list.
		for (int i = 0; i < btnShopDiamonds.Length; i++)
		{
			if(button.gameObject == btnShopDiamonds[i].gameObject)
			{
				FlurryRecordControl.FlurryRecord(FlurryTitleID.LTO, 1, i + 1);
				Platform.Billing(Platform.coinSkus[i]);
				break;
			}
		}
	}
	
/// <summary>
/// Inits the button shop.
/// </summary>
	private void initButtonShop()
	{
		// The advertisement tab hides both goods containers and enables both currency tabs;
		// otherwise the chosen currency's container shows and its own tab button is disabled to
		// mark it as current.
		if (isOpenAdvertisement)
		{
			btnGoldControl.gameObject.SetActiveRecursively(false);
			btnDiamondControl.gameObject.SetActiveRecursively(false);
			
			btnAdvertisement.isEnabled = false;
			btnGold.isEnabled = true;
			btnDiamond.isEnabled = true;
		}
		else
		{
			if (currentType == MoneyType.Diamond)
			{
				btnGoldControl.gameObject.SetActiveRecursively(false);
				btnDiamondControl.gameObject.SetActiveRecursively(true);
				btnDiamond.isEnabled = false;
				btnGold.isEnabled = true;
				btnAdvertisement.isEnabled = true;
			}
			else
			{
				btnGoldControl.gameObject.SetActiveRecursively(true);
				btnDiamondControl.gameObject.SetActiveRecursively(false);
				btnGold.isEnabled = false;
				btnDiamond.isEnabled = true;
				btnAdvertisement.isEnabled = true;
			}
		}	
		
		// A disabled tab is the selected one, so it gets the "_XuanZhong" sprite.
		UISprite tempSprite = btnDiamond.transform.FindChild("Background").transform.GetComponent<UISprite>();
		
		if (btnDiamond.isEnabled)
		{
			tempSprite.spriteName = "ZuanShi";
		}
		else
		{
			tempSprite.spriteName = "ZuanShi_XuanZhong";
		}	
		
		tempSprite = btnGold.transform.FindChild("Background").transform.GetComponent<UISprite>();
		if (btnGold.isEnabled)
		{
			tempSprite.spriteName = "Gold";
		}
		else
		{
			tempSprite.spriteName = "Gold_XuanZhong";
		}
		
		tempSprite = btnAdvertisement.transform.FindChild("Background").transform.GetComponent<UISprite>();
		
		string strContent = string.Empty;
		
		UILabel tempLabel = null;
		
		UILabel priceLabel = null;
		
		Transform tempTransform = null;
		
		// 改钻石标签
		for (int i = 0; i < btnShopDiamonds.Length; i++)
		{
			tempTransform = btnShopDiamonds[i].transform.FindChild("priceNum");
			if(null != tempTransform)
			{
				// Diamond packs show their price after a "$ " prefix, taken from the list entry at
				// the button's index; a button lacking the child is skipped.
				strContent = "$ " + priceDiamonds[i].price;
				priceLabel = tempTransform.GetComponent<UILabel>();
				priceLabel.text = strContent;
				strContent = string.Empty;
				tempTransform = null;
			}

			tempTransform = btnShopDiamonds[i].transform.FindChild("obtainNum");
			if(null != tempTransform)
			{
				strContent = string.Empty + priceDiamonds[i].getDiamondNum;
				tempLabel = tempTransform.GetComponent<UILabel>();
				tempLabel.text = strContent;
				strContent = string.Empty;
				tempTransform = null;
			}
		}
		
		// 改金币标签
		for (int i = 0; i < btnShopGolds.Length; i++)
		{
			tempTransform = btnShopGolds[i].transform.FindChild("priceNum");
			if(null != tempTransform)
			{
				// Gold prices show as a bare number, the diamond cost checked in
				// OnClickButtonGlods.
				strContent = string.Empty + priceGolds[i].price;
				priceLabel = tempTransform.GetComponent<UILabel>();
				priceLabel.text = strContent;
				strContent = string.Empty;
				tempTransform = null;
			}

			tempTransform = btnShopGolds[i].transform.FindChild("obtainNum");
			if(null != tempTransform)
			{
				strContent = string.Empty + priceGolds[i].getGoldNum;
				tempLabel = tempTransform.GetComponent<UILabel>();
				tempLabel.text = strContent;
				strContent = string.Empty;
				tempTransform = null;
			}
		}		
	}
	/// <summary>
	/// Disables the button.
	/// </summary>
	public void disableUI()
	{
		btnExit.isEnabled = false;
		btnDiamond.isEnabled = false;
		btnGold.isEnabled = false;
		btnAdvertisement.isEnabled = false;
		// Also disables the current tab button, so every control is locked.
		for (int i = 0; i < COMMODITY_QUANTITY; i++)
		{
			btnShopDiamonds[i].isEnabled = false;
			btnShopGolds[i].isEnabled = false;
		}
	}
	/// <summary>
	/// Enables the button.
	/// </summary>
	public void enableUI()
	{
		btnExit.isEnabled = true;
		// initButtonShop re-enables the tab buttons while keeping the selected tab disabled; then
		// all six goods buttons of each kind are enabled again.
		initButtonShop();
		for (int i = 0; i < COMMODITY_QUANTITY; i++)
		{
			btnShopDiamonds[i].isEnabled = true;
			btnShopGolds[i].isEnabled = true;
		}
	}
}
