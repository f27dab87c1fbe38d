/*
 * Confirms trading diamonds for gold at the price in UIShop.instance.currentPriceGold, so the shop
 * must be alive. Awake shows the price cast to int. Sure deducts diamonds, adds gold, refreshes
 * player info, closes and re-enables the shop; Exit only closes and re-enables it.
 */
using UnityEngine;
/// <summary>
/// 购买钻石界面
/// </summary>
public class UIPurchaseGold : MonoBehaviour  {
    public UIButton btnExit;
    /// <summary>
    /// 确定购买
    /// </summary>
    public UIButton btnSure;
    public UILabel diamondNumInfo;
    public static UIPurchaseGold instance;

    void Awake()
    {
        instance = this;
        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
        UIEventListener.Get(btnSure.gameObject).onClick += OnClickSure;
        diamondNumInfo.text = string.Empty + (int)UIShop.instance.currentPriceGold.price;
    }
    void OnDestroy()
    {
        if(null!=instance)
        {
            instance = null;
        }
    }
    void OnClickExit(GameObject button)
    {
        instance = null;
        UIShop.instance.enableUI(); 
        Destroy(gameObject);
    }
    void OnClickSure(GameObject button)
    {
        // Uses the same int cast as the label, so the amount deducted matches the amount shown.
        GameData.ReduceDiamond((int)UIShop.instance.currentPriceGold.price);
        GameData.AddGold(UIShop.instance.currentPriceGold.getGoldNum);
        UIPlayerInfo.instance.init();
        instance = null;
        Destroy(gameObject);
        UIShop.instance.enableUI();
    }
}
