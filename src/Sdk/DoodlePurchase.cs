/*
 * Credits the player for a completed in-app purchase, found by its SKU. Platform.coinSkus is read
 * as two ranges: its first entries pair by index with diamondNums, and the entries after them are
 * gift packages counted from zero. A diamond match adds diamonds and logs a charge. A gift match
 * marks the package bought, then grants its sale goods and its gift goods. An unknown SKU changes
 * nothing.
 */
using UnityEngine;

public class DoodlePurchase : MonoBehaviour
{
    /// <summary>
    /// Diamond amounts for SKU indexes 0 to 5; the array's length also marks where gift SKUs begin
    /// in coinSkus.
    /// </summary>
    static int[] diamondNums = {50, 130, 300, 650, 1700, 3500};

    public static void Purchase(string skuId)
    {
        int len = Platform.coinSkus.Length;

        int diamondNumLen = diamondNums.Length;

        // Bounded by both lengths, so a short coinSkus is never indexed past its end.
        for (int i = 0; i < diamondNumLen && i < len; i++)
        {
            if (Platform.coinSkus[i].Equals(skuId))
            {
                GameData.AddDiamond(diamondNums[i]);
                FlurryRecordControl.FlurryRecord(FlurryTitleID.Charge, 1, 0);
                break;
            }
        }

        int giftNo = -1;

        // Starts after the diamond range, so an SKU at index 7 gives giftNo 1. The loop runs even
        // after a diamond match, but it finds something only if the same SKU appears again later.
        for (int i = diamondNumLen; i < len; i++)
        {
            if (Platform.coinSkus[i].Equals(skuId))
            {
                giftNo = i - diamondNumLen;
                break;
            }
        }


        if (giftNo != -1)
        {

            // Only the first three gift packages are handled; a later gift SKU returns without a
            // grant.
            if (giftNo > 2 || giftNo < 0)
            {
                return;
            }

            FlurryRecordControl.FlurryRecord(FlurryTitleID.LTO, 2, 0);

            // Takes a one-based package number, so giftNo 0 passes 1.
            UISalesPromotion.setOverGiftPackagePurchase(giftNo + 1);

            // Missile and Robot grants use the shared playerMissileId and playerRobotId rather
            // than an amount.
            switch (UISalesPromotion.giftPackages[giftNo].saleGoodsType)
            {
                case UISalesPromotion.SellGoodsType.Gold:
                    {
                        GameData.AddGold(
                            UISalesPromotion.giftPackages[giftNo].saleGoodsNum
                            );
                        break;
                    }
                case UISalesPromotion.SellGoodsType.Diamond:
                    {
                        GameData.AddDiamond(
                            UISalesPromotion.giftPackages[giftNo].saleGoodsNum
                            );
                        break;
                    }
                case UISalesPromotion.SellGoodsType.Missile:
                    {
                        PlayerWeaponData.setBuyWeapon(PlayerWeaponData.getPlayerWeaponData(UISalesPromotion.playerMissileId));						
                        break;
                    }
                case UISalesPromotion.SellGoodsType.Robot:
                    {
                        PlayerRobotData.setBuyState(PlayerRobotData.getPlayerRobotData(UISalesPromotion.playerRobotId));
                        break;
                    }
            }

            // Grants the package's bonus goods, using giftGoodsNum in place of saleGoodsNum.
            switch (UISalesPromotion.giftPackages[giftNo].giftGoodsType)
            {
                case UISalesPromotion.SellGoodsType.Gold:
                    {
                        GameData.AddGold(
                            UISalesPromotion.giftPackages[giftNo].giftGoodsNum
                            );
                        break;
                    }
                case UISalesPromotion.SellGoodsType.Diamond:
                    {
                        GameData.AddDiamond(
                            UISalesPromotion.giftPackages[giftNo].giftGoodsNum
                            );
                        break;
                    }
                case UISalesPromotion.SellGoodsType.Missile:
                    {
                        PlayerWeaponData.setBuyWeapon(PlayerWeaponData.getPlayerWeaponData(UISalesPromotion.playerMissileId));						
                        break;
                    }
                case UISalesPromotion.SellGoodsType.Robot:
                    {
                        PlayerRobotData.setBuyState(PlayerRobotData.getPlayerRobotData(UISalesPromotion.playerRobotId));
                        break;
                    }
            }
        }
    }
}
