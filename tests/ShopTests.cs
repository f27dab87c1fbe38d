/*
 * Opens the shop and the sale offer the way a player does, through the main menu and the hangar.
 * Each click that asks the store is kept separate from Platform.Instance.OnPurchaseSuccess, which
 * the tests call themselves to deliver the store's answer, so they can check that nothing is
 * granted before it. Saved values are seeded through PlayerPrefs before the game starts. The
 * offers need level 4 unlocked, which OffersOpen sets up and then restarts the game.
 */
using UnityEngine;
using Xunit;

// The shop's jobs: diamond packs, gold for diamonds, the limited-time offers and the sale push.
public class ShopTests : GameTest
{
    // A returning player in the hangar, the shop opened on the tab of that info-bar button.
    static void OpenShop(string infoBarButton)
    {
        ReturningPlayer();
        StartGame(200);
        // Closes the bonus panel that opens for a returning player, before the hangar.
        Click("btnExit");
        Click("btnRobotHouse");
        Click(infoBarButton);
        Alive(UIShop.instance);
    }

    // A returning player who has unlocked level 4, back on the main menu after today's bonus.
    void OffersOpen()
    {
        ReturningPlayer();
        StartGame(200);
        // The unlock is saved and the game restarted, so the menu is built again with level 4
        // open.
        PlayerLevelData.unLockLevel(PlayerLevelData.getPlayerLevelData(4));
        Restart(200);
        Click("btnExit");
    }

    /// <summary>
    /// Reads the text of a UILabel child of a named active object.
    /// </summary>
    static string Label(string button, string child) { return Scenes.FindActive(button).transform.FindChild(child).GetComponent<UILabel>().text; }

    [Fact]
    public void ADiamondPackAsksTheStoreAndOnlyItsAnswerAddsTheDiamonds()
    {
        OpenShop("btnShop");
        // Entry 2 of the price data matches the button btnShopDiamond_03 and the sku
        // Platform.coinSkus[2].
        PriceDiamondStruct pack = PriceDiamondData.getShopPriceData()[2];
        Assert.Equal("$ " + pack.price, Label("btnShopDiamond_03", "priceNum"));
        Assert.Equal(pack.getDiamondNum.ToString(), Label("btnShopDiamond_03", "obtainNum"));
        int diamonds = GameData.diamondNum;

        Click("btnShopDiamond_03");
        Engine.RunFrames(50);
        // The click only asks the store, so after 50 frames the diamonds are unchanged.
        Assert.Equal(diamonds, GameData.diamondNum);

        // Only this answer adds the pack's diamonds, and it does so at once.
        Platform.Instance.OnPurchaseSuccess(Platform.coinSkus[2]);
        Assert.Equal(diamonds + pack.getDiamondNum, GameData.diamondNum);
        Click("btnExit");
        Gone(UIShop.instance);
        // Once the shop is closed, the hangar's level button works again.
        Assert.True(UIRobotHouse.instance.btnChangeLevel.isEnabled);
    }

    [Fact]
    public void GoldIsBoughtWithDiamondsAndTooFewDiamondsOnlyShowTheShortage()
    {
        // The test expects 40 diamonds to pay for one purchase of the second gold pack but not for
        // a second one.
        PlayerPrefs.SetInt("DIAMONDNUM", 40);
        PlayerPrefs.SetInt("GOLDNUM", 0);
        OpenShop("btnShopGold");
        PriceGoldStruct pack = PriceGoldData.getPriceGoldDatas()[1];

        Click("btnShopGold_02");
        Assert.Equal(((int)pack.price).ToString(), UIPurchaseGold.instance.diamondNumInfo.text);
        Click("btnSure");
        Gone(UIPurchaseGold.instance);
        // The stored totals and the info bar labels must both be updated.
        Assert.Equal(40 - (int)pack.price, GameData.diamondNum);
        Assert.Equal(pack.getGoldNum, GameData.goldNum);
        Assert.Equal(pack.getGoldNum.ToString(), UIPlayerInfo.instance.labelGold.text);
        Assert.Equal((40 - (int)pack.price).ToString(), UIPlayerInfo.instance.labelDiamond.text);

        // The second attempt opens no confirm dialog; it shows the shortage prompt and leaves both
        // totals unchanged.
        Click("btnShopGold_02");
        Gone(UIPurchaseGold.instance);
        Assert.Equal(UIControlLevel.strDiamond, UIPromptInfo.instance.promptInfo.text);
        Assert.Equal(40 - (int)pack.price, GameData.diamondNum);
        Assert.Equal(pack.getGoldNum, GameData.goldNum);
        // btnShop on the prompt closes it and leaves the shop open.
        Click("btnShop");
        Gone(UIPromptInfo.instance);
        Alive(UIShop.instance);
    }

    [Fact]
    public void TheOffersComeOneAfterTheOtherEachDeliveredOnlyByTheStoresAnswer()
    {
        // The first offer started 3630 seconds ago, and the three start times are 48 hours apart,
        // so 48:00:00 - 1:00:30 leaves 46:59:30 on the timer.
        long started = DateTimeControl.getNowTimeSeconds() - 3630;
        PlayerPrefs.SetInt("GIFTPACKAGESTARTTIME", 1);
        for (int i = 0; i < 3; i++) PlayerPrefs.SetString("GIFTPACKAGESTARTTIME" + i, (started + i * 48 * 3600).ToString());
        OffersOpen();
        Click("btnTaskDay");
        Alive(UISalesPromotion.Instance);
        Engine.RunFrames(20);
        Assert.StartsWith("46:59:", UISalesPromotion.Instance.timeShow.text);
        Assert.Equal("70% off Only 4.99$", UISalesPromotion.Instance.nowPrice.text);
        int diamonds = GameData.diamondNum, gold = GameData.goldNum;

        Click("btnPurchase");
        Engine.RunFrames(20);
        Assert.Equal(diamonds, GameData.diamondNum);
        // The purchase flag for the first offer stays 0 until the store answers.
        Assert.Equal(0, UISalesPromotion.isOverGiftPackagePurchase[0]);

        // The first answer grants 400 diamonds and 5000 gold and moves on to the next offer.
        Platform.Instance.OnPurchaseSuccess("sale_1");
        Assert.Equal(diamonds + 400, GameData.diamondNum);
        Assert.Equal(gold + 5000, GameData.goldNum);
        Engine.RunFrames(20);
        Assert.Equal("70% off Only 19.99$", UISalesPromotion.Instance.nowPrice.text);

        Platform.Instance.OnPurchaseSuccess("sale_2");
        Assert.Equal(WeaponBuyState.IsBuy, PlayerWeaponData.getPlayerWeaponData(UISalesPromotion.playerMissileId).weaponBuyState);
        Engine.RunFrames(20);
        Platform.Instance.OnPurchaseSuccess("sale_3");
        Assert.Equal(WeaponBuyState.IsBuy, PlayerRobotData.getPlayerRobotData(UISalesPromotion.playerRobotId).buyState);
        // The second and third answers add 700 and 2200 diamonds on top of the missile and the
        // robot.
        Assert.Equal(diamonds + 400 + 700 + 2200, GameData.diamondNum);
        Engine.RunFrames(20);
        // After the last offer the panel closes, the menu is enabled and the offer button is gone.
        Gone(UISalesPromotion.Instance);
        Assert.True(UIMain.instance.btnSet.isEnabled);
        Gone(Scenes.FindActive("btnTaskDay"));

        Restart(200);
        // The third offer's purchase flag is read back after a restart.
        Assert.Equal(1, UISalesPromotion.isOverGiftPackagePurchase[2]);
    }

    [Fact]
    public void NoOfferBeforeLevelFourIsUnlocked()
    {
        // The push is on, but with level 4 locked neither the menu nor the shop may show the
        // offer.
        PlayerPrefs.SetInt("ISSHOWSHOPSALEPUSH", 1);
        ReturningPlayer();
        StartGame(200);
        Click("btnExit");
        Gone(Scenes.FindActive("btnTaskDay"));
        Click("btnRobotHouse");
        Click("btnShop");
        Engine.RunFrames(2);
        Gone(UISalesPromotion.Instance);
    }

    [Fact]
    public void TheShopOpensTheOfferOnceWhenThePushIsOn()
    {
        PlayerPrefs.SetInt("ISSHOWSHOPSALEPUSH", 1);
        OffersOpen();
        Click("btnRobotHouse");
        Click("btnShop");
        Alive(UISalesPromotion.Instance);
        // While the offer is up, the shop's exit button is disabled; the first btnExit closes the
        // offer and the second closes the shop.
        Assert.False(UIShop.instance.btnExit.isEnabled);
        Click("btnExit");
        Gone(UISalesPromotion.Instance);
        Assert.True(UIShop.instance.btnExit.isEnabled);

        Click("btnExit");
        // A second visit to the shop must not open the offer again.
        Click("btnShop");
        Engine.RunFrames(2);
        Gone(UISalesPromotion.Instance);
    }

    [Fact]
    public void TheSalePushOnAResultScreenTakesThePlayerToTheOfferOnTheMainMenu()
    {
        PlayerPrefs.SetInt("LASTTIMEGAMERESULT", 0);
        OffersOpen();
        Click("btnRobotHouse");
        Click("btnChangeLevel");
        Click("btnLevel2");
        Click("btnStart");
        // Without any input, waits up to 20000 frames for the level to be lost.
        for (int i = 0; i < 20000 && UIPlayFail.instance == null; i += 10) Engine.RunFrames(10);
        Alive(UIPlayFail.instance);

        // btnSale loads the Main scene and opens the offer over a disabled menu.
        Click("btnSale");
        Engine.RunFrames(200);
        Assert.Equal("Main", Application.loadedLevelName);
        Alive(UISalesPromotion.Instance);
        Assert.False(UIMain.instance.btnRobotHouse.isEnabled);
    }
}
