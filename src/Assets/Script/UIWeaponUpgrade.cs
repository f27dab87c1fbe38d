/*
 * Shows the upgrade panel for the weapon in GameData.currentWeaponNature: current and next grade
 * stats, the next grade's price, and a 3D model of the weapon drawn through the GUI camera. Awake
 * builds the model by emitter type, may start the tutorial hint, then calls init. OnClickUpgrade
 * spends gold or diamonds, upgrades through PlayerWeaponData and calls init again to redraw.
 * Exiting destroys the model and the panel and hands control back to UIWeaponsShow.instance, which
 * init and the exit path both require to exist.
 */
using UnityEngine;

public class UIWeaponUpgrade : MonoBehaviour
{

    public UIButton btnExit;
    public UIButton btnUpgrade;
    public static UIWeaponUpgrade instance;

    public UISprite currentGrade;
    public UISprite upgradeGrade;

    public WeaponDataShow currentWeaponDataShow;
    public WeaponDataShow upgradeWeaponDataShow;

    /// <summary>
    /// 3D model created in Awake; disableUI, enableUI and the failed-purchase paths use it without
    /// a null check.
    /// </summary>
    GameObject weaponEquipment = null;

    GameObject handHint;

    /// <summary>
    /// True while the tutorial runs on this panel; it makes upgrade and exit finish the tutorial
    /// steps.
    /// </summary>
    bool isNewPlayerLeadChange = false;

    void Awake()
    {
        instance = this;

        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
        UIEventListener.Get(btnUpgrade.gameObject).onClick += OnClickUpgrade;

        UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnUpgrade.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        //将隐藏按钮放大
        SingletonDontDestroy<OnGUICameraControl>.Instance.OpenHideUpboxSmall();

        if (null == weaponEquipment)
        {
            // An emitter type outside the three cases leaves the model null, and the setup below
            // is skipped.
            switch (GameData.currentWeaponNature.weaponEmitterType)
            {
                case WeaponEmitterType.GunEmitter:
                    weaponEquipment = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentGun(GameData.currentWeaponNature.weaponEquipmentID);
                    break;
                case WeaponEmitterType.LaserEmitter:
                    weaponEquipment = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentLaser(GameData.currentWeaponNature.weaponEquipmentID);
                    break;
                case WeaponEmitterType.MissileEmitter:
                    weaponEquipment = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentMissile(GameData.currentWeaponNature.weaponEquipmentID);
                    break;
                default:
                    break;
            }
        }

        if (null != weaponEquipment)
        {
            {
                weaponEquipment.transform.parent = SingletonDontDestroy<OnGUICameraControl>.Instance.weaponEquipmentPosition;
                // Layer belongs to each GameObject separately, so every child holding a Renderer
                // is also moved to the GUI layer.
                weaponEquipment.gameObject.layer = LayerMask.NameToLayer("GUI");
                Renderer[] childrenRenderer = weaponEquipment.transform.GetComponentsInChildren<Renderer>();
                if (childrenRenderer != null)
                {
                    for (int i = 0; i < childrenRenderer.Length; i++)
                    {
                        childrenRenderer[i].gameObject.layer = LayerMask.NameToLayer("GUI");
                    }
                }
                weaponEquipment.transform.localPosition = Vector3.right;
                weaponEquipment.transform.eulerAngles = new Vector3(12, 250, 0);
            }

            SingletonDontDestroy<OnGUICameraControl>.Instance.setRobotWeaponUpgrade();
        }

        // The tutorial starts only when its flag is 0 and level data 2 is unlocked.
        if (0 == GameData.isOverNewPlayerLeadWeaponUpgrade)
        {
            PlayerLevelStruct playerlevelstruct = PlayerLevelData.getPlayerLevelData(2);
            if (playerlevelstruct.isUnlock == 1)
            {
                newPlayerLeadChange();
            }
        }

        init();
    }


    void init()
    {
        // Grade S disables upgrading; init never re-enables the button, only enableUI does.
        if (GameData.currentWeaponNature.weaponGrade == WeaponGrade.S)
        {
            btnUpgrade.isEnabled = false;
        }

        PlayerWeapon normalWeapon = GameData.currentWeaponNature;

        WeaponStruct curWeaponStruct = WeaponData.getWeaponData(normalWeapon.weaponID);

        currentGrade.spriteName = ("upgrade" + normalWeapon.weaponGrade);
        currentGrade.MakePixelPerfect();

        currentWeaponDataShow.setWeaponShow(curWeaponStruct);

        // The next grade ID is built from the nature ID and the grade plus one; a null result
        // disables the upgrade button instead of showing a next grade.
        curWeaponStruct = WeaponData.getWeaponData(WeaponData.getWeaponID(normalWeapon.weaponNatureID, ((int)normalWeapon.weaponGrade + 1)));

        if (curWeaponStruct != null)
        {
            WeaponGrade nextGrade = (WeaponGrade)((int)normalWeapon.weaponGrade + 1);
            upgradeGrade.spriteName = ("upgrade" + nextGrade);
            upgradeGrade.MakePixelPerfect();

            upgradeWeaponDataShow.setWeaponShow(curWeaponStruct);

            UISprite typePicture = btnUpgrade.transform.FindChild("LabelType").GetComponent<UISprite>();
            UILabel btnUpgradeLabel = btnUpgrade.gameObject.GetComponentInChildren<UILabel>();

            btnUpgradeLabel.text = " " + curWeaponStruct.price + "  ";

            // buyMoneyType 1 is gold, as in OnClickUpgrade; any other value shows the diamond
            // icon.
            if (curWeaponStruct.buyMoneyType == 1)
            {
                typePicture.spriteName = "gold_Xiao";
            }
            else
            {
                typePicture.spriteName = "zuanShi_Xiao";
            }
        }
        else
        {
            btnUpgrade.isEnabled = false;
        }

        // Refreshes the currency shown on the weapons screen after a purchase.
        UIWeaponsShow.instance.uiPlayerInfo.init();
    }

    /// <summary>
    /// Destroys the model along with the panel, tells the camera control the upgrade view is closed
    /// and clears the singleton.
    /// </summary>
    void OnDestroy()
    {
        Destroy(weaponEquipment);
        Destroy(gameObject);

        SingletonDontDestroy<OnGUICameraControl>.Instance.setCloseRobotWeaponUpgrade();

        instance = null;
    }

    //返回
    void OnClickExit(GameObject button)
    {
        //将隐藏按钮还原
        SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();

        // Destroy is deferred to the end of the frame, so the calls below still run.
        Destroy(weaponEquipment.gameObject);
        Destroy(gameObject);

        SingletonDontDestroy<OnGUICameraControl>.Instance.setCloseRobotWeaponUpgrade();
        UIWeaponsShow.instance.enableUI();

        if (isNewPlayerLeadChange)
        {
            // When the tutorial ran here, the weapons screen is told that this step has ended.
            UIWeaponsShow.instance.overPlayerLeadWeaponUpgrade();
        }
    }

    //升级
    void OnClickUpgrade(GameObject button)
    {
        // Computes the next grade ID the same way init does.
        int weaponIDThis = WeaponData.getWeaponID(GameData.currentWeaponNature.weaponNatureID, ((int)GameData.currentWeaponNature.weaponGrade + 1));

        WeaponStruct weaponStructThis = WeaponData.getWeaponData(weaponIDThis);

        Debug.Log(weaponIDThis);

        if (weaponStructThis != null)
        {
            if (GameData.gradeNum >= weaponStructThis.unlockGrade)
            {
                if (weaponStructThis.buyMoneyType == 1)
                {

                    // Example: a price of 500 gold with 800 owned upgrades and leaves 300; with
                    // 400 owned the prompt opens and the model is hidden.
                    if (GameData.goldNum >= weaponStructThis.price)
                    {
                        PlayerWeaponData.upgradeWeapon(GameData.currentWeaponNature);

                        GameData.ReduceGold(weaponStructThis.price);
                    }
                    else
                    {
                        UIPromptInfo.strInfo = UIControlLevel.strGoldInfo;
                        GameData.shopMoneyType = MoneyType.Gold;
                        UIControlLevel.instance.createPromptInfo();

                        // Hides the model while the prompt shows; enableUI makes it visible again.
                        weaponEquipment.gameObject.SetActiveRecursively(false);
                    }
                }
                else
                {
                    if (GameData.diamondNum >= weaponStructThis.price)
                    {
                        PlayerWeaponData.upgradeWeapon(GameData.currentWeaponNature);
                        GameData.ReduceDiamond(weaponStructThis.price);
                    }
                    else
                    {
                        UIPromptInfo.strInfo = UIControlLevel.strDiamond;
                        GameData.shopMoneyType = MoneyType.Diamond;
                        UIControlLevel.instance.createPromptInfo();

                        weaponEquipment.gameObject.SetActiveRecursively(false);
                    }
                }
            }
            else
            {
                // The grade prompt leaves the model visible and the buttons enabled.
                UIPromptInfo.strInfo = UIControlLevel.strGradeInfo;
                UIControlLevel.instance.createPromptInfo();
            }
        }

        // The tutorial flag is set on every click, whatever the purchase outcome.
        GameData.setOverNewPlayerLeadWeaponUpgrade();
        if (isNewPlayerLeadChange)
        {
            overPlayerLeadChange();
        }

        // Redraws stats and price for the new grade.
        init();
    }

    public void enableUI()
    {
        btnExit.isEnabled = true;
        btnUpgrade.isEnabled = true;

        weaponEquipment.SetActiveRecursively(true);
    }

    public void disableUI()
    {
        btnExit.isEnabled = false;
        btnUpgrade.isEnabled = false;

        weaponEquipment.SetActiveRecursively(false);
    }

    //////////////////////////// new player lead    //////////////////////////////////////

    public void newPlayerLeadChange()
    {
        isNewPlayerLeadChange = true;

        // With exit disabled, upgrade is the only usable button during the tutorial.
        btnExit.isEnabled = false;

        GameObject obHandHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
        if (null != obHandHint)
        {
            obHandHint.transform.parent = transform;
            obHandHint.transform.localScale = Vector3.one;
            // The hand hint sits at a fixed offset from the upgrade button.
            obHandHint.transform.localPosition = btnUpgrade.transform.localPosition + new Vector3(80, -24, 0);
            obHandHint.transform.localEulerAngles = Vector3.zero;

            handHint = obHandHint;
        }
    }

    public void overPlayerLeadChange()
    {
        // disableUI also hides the model; exit is then re-enabled alone, so leaving is the only
        // action left, and the hand moves to point at it.
        disableUI();

        btnExit.isEnabled = true;

        if (handHint != null)
        {
            handHint.transform.localScale = Vector3.one;
            handHint.transform.localPosition = btnExit.transform.localPosition + new Vector3(40, -24, 0);
            handHint.transform.localEulerAngles = Vector3.zero;
        }
    }
}
