/*
 * Shows the current special equipment's grade and text next to those of the next grade, and
 * upgrades it for gold. Awake wires the buttons, opens the camera's small upbox and calls init.
 * init reads GameData.currentPlayerSpecialEquip, looks up the entry one grade higher, and shows
 * either its price or HIGHEST. UISpecialEquipsShow.instance must exist, because init refreshes its
 * player info and exit hands control back to it.
 */
using UnityEngine;

public class UISpecialEquipUpgrade : MonoBehaviour
{
    public UIButton btnExit;
    public UIButton btnUpgrade;
    public static UISpecialEquipUpgrade instance;

    public UISprite currentGrade;
    public UISprite upgradeGrade;

    public UILabel currentSpecialEquipInfo;
    public UILabel upgradeSpecialEquipInfo;

    void Awake()
    {
        instance = this;

        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
        UIEventListener.Get(btnUpgrade.gameObject).onClick += OnClickUpgrade;

        UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnUpgrade.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        //将隐藏按钮放大
        SingletonDontDestroy<OnGUICameraControl>.Instance.OpenHideUpboxSmall();

        init();
    }

    void OnDestroy()
    {
        instance = null;
    }

    void init()
    {
        PlayerSpecialEquipStruct playerSpecialEquip = GameData.currentPlayerSpecialEquip;

        SpecialEquipStruct curSpecialEquip = SpecialEquipData.getSpecialEquipData(playerSpecialEquip.specialEquipID);

        // The sprite name is "upgrade" followed by the WeaponGrade member name for gradeID.
        currentGrade.spriteName = ("upgrade" + (WeaponGrade)playerSpecialEquip.gradeID);
        currentGrade.MakePixelPerfect();

        currentSpecialEquipInfo.text = curSpecialEquip.equipName + "\n" + curSpecialEquip.equipDescribe;

        // The next grade is found by groupID and gradeID + 1; a null result means there is no
        // higher grade.
        curSpecialEquip = SpecialEquipData.getSpecialEquipData(SpecialEquipData.findSpecialEquipID(playerSpecialEquip.groupID, playerSpecialEquip.gradeID + 1));

        if (curSpecialEquip != null)
        {
            upgradeGrade.spriteName = ("upgrade" + (WeaponGrade)curSpecialEquip.gradeID);
            upgradeGrade.MakePixelPerfect();

            upgradeSpecialEquipInfo.text = curSpecialEquip.equipName + "\n" + curSpecialEquip.equipDescribe;

            //芯片只用金币升级
            UISprite typePicture = btnUpgrade.transform.FindChild("LabelType").GetComponent<UISprite>();
            UILabel btnUpgradeLabel = btnUpgrade.gameObject.GetComponentInChildren<UILabel>();

            btnUpgradeLabel.text = " " + curSpecialEquip.upgradePirce + "  ";
            typePicture.spriteName = "gold_Xiao";
        }
        else
        {
            //已是最高等级
            upgradeGrade.spriteName = "NULL";
            upgradeSpecialEquipInfo.text = "HIGHEST";
            // With no next grade the button is disabled; OnClickUpgrade also checks for null on
            // its own.
            btnUpgrade.isEnabled = false;
        }

        // Redraws the money shown on the equipment screen's player info.
        UISpecialEquipsShow.instance.uiPlayerInfo.init();
    }

    //返回
    void OnClickExit(GameObject button)
    {
        //将隐藏按钮还原
        SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();

        Destroy(gameObject);

        // enableUI gives the equipment screen back its buttons after this panel is gone.
        UISpecialEquipsShow.instance.enableUI();
    }

    //升级
    void OnClickUpgrade(GameObject button)
    {
        // Checks run in order: the next grade must exist, gradeNum must reach unlockGrade, and
        // gold must cover the price. For example, with unlockGrade 10 and gradeNum 9 the grade
        // prompt shows and gold is never checked.
        int specialEquipIDThis = SpecialEquipData.findSpecialEquipID(GameData.currentPlayerSpecialEquip.groupID, GameData.currentPlayerSpecialEquip.gradeID + 1);

        SpecialEquipStruct specialEquipThis = SpecialEquipData.getSpecialEquipData(specialEquipIDThis);

        if (specialEquipThis != null)
        {
            if (GameData.gradeNum >= specialEquipThis.unlockGrade)
            {
                if (GameData.goldNum >= specialEquipThis.upgradePirce)
                {
                    // The equipment is upgraded before the gold is taken.
                    PlayerSpecialEquipData.upgradeSpecialEquip(GameData.currentPlayerSpecialEquip);

                    GameData.ReduceGold(specialEquipThis.upgradePirce);
                }
                else
                {
                    UIPromptInfo.strInfo = UIControlLevel.strGoldInfo;
                    GameData.shopMoneyType = MoneyType.Gold;
                    UIControlLevel.instance.createPromptInfo();
                }
            }
            else
            {
                UIPromptInfo.strInfo = UIControlLevel.strGradeInfo;
                UIControlLevel.instance.createPromptInfo();
            }
        }

        // init runs on every click, including failed ones, to redraw from GameData.
        init();
    }
}
