/*
 * Runs the robot hangar screen, which has a row of robot buttons, a stats and description area,
 * one action button and a 3D model drawn by the GUI camera. The action button locks, buys, equips
 * or upgrades, depending on the chosen robot. Awake wires the buttons, pairs btnRobots[i] with
 * listPlayerRobots[i] and builds the player info panel, then calls init, which redraws every
 * button, the stats and the action button. Child panels such as setting, prompt and upgrade open
 * only after disableUI, and enableUI brings the screen back and runs init again. GameData holds
 * the equipped robot and the money, so every buy or equip is followed by init to redraw from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRobotsShow : MonoBehaviour
{
    public UIButton[] btnRobots;
    public UIButton btnRobotState;

    public UIButton btnSetting;
    public UIButton btnBack;

    public UILabel labelRobotIntr;
    public UILabel labelRobotGrade;

    public UISprite robotBlood;
    public UISprite robotShield;
    public UISprite robotShieldBackSpeed;
    public UISprite robotWalkSpeed;

    //属性条的最大值
    public float maxRobotBlood;
    public float maxRobotShield;
    public float maxRobotShieldBackSpeed;
    public float maxRobotWalkSpeed;

    //显示机器人模型的中心
    public Transform robotCenter;

    [HideInInspector]
    public UIPlayerInfo uiPlayerInfo;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever this screen does not exist.
    /// </summary>
    public static UIRobotsShow instance;

    /// <summary>
    /// The selected robot, whose stats and action button are shown; it differs from
    /// GameData.currentPlayerRobot, the equipped one, until EQUIP is pressed.
    /// </summary>
    private PlayerRobotStruct currentPlayerRobot;
    private List<PlayerRobotStruct> listPlayerRobots = new List<PlayerRobotStruct>();
    /// <summary>
    /// The button that carries the selection mark, kept so the next click can clear that mark.
    /// </summary>
    private UIButton oldBtnRobot;

    /// <summary>
    /// Recomputed by setBtnRobotState and read by OnClickRobotState to decide what the action
    /// button does.
    /// </summary>
    private EquipmentState currentEquipmentState = EquipmentState.Assembling;

    /// <summary>
    /// Pixel length added on top of each stat bar's 14-pixel base when the stat reaches its
    /// maximum.
    /// </summary>
    private float maxRobotDataSpriteLength = 84;

    /// <summary>
    /// The shown model is parented under the GUI camera rig and not under this object, so it must
    /// be destroyed by hand.
    /// </summary>
    private GameObject robot;
    /// <summary>
    /// Tutorial hand pointer; it is set only while a tutorial step points at a button here.
    /// </summary>
    private GameObject handHint;

    void Awake()
    {
        instance = this;

        for (int i = 0; i < btnRobots.Length; i++)
        {
            UIEventListener.Get(btnRobots[i].gameObject).onClick += OnClickRobot;
            UIEventListener.Get(btnRobots[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
        }

        UIEventListener.Get(btnSetting.gameObject).onClick += OnClickSetting;
        UIEventListener.Get(btnBack.gameObject).onClick += OnClickBack;
        // The action button gets no sound here, because OnClickRobotState plays its own sound per
        // state and stays silent for Lock and Highest.
        UIEventListener.Get(btnRobotState.gameObject).onClick += OnClickRobotState;

        UIEventListener.Get(btnSetting.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnBack.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        // The list and the selected robot must be set before oldBtnRobot and init, which both
        // index by them.
        listPlayerRobots = PlayerRobotData.getPlayerRobot();
        currentPlayerRobot = GameData.currentPlayerRobot;
        // groupID is 1-based: groupID 2 marks btnRobots[1] as selected.
        oldBtnRobot = btnRobots[currentPlayerRobot.groupID - 1];

        // The player info panel has to exist before init, which calls uiPlayerInfo.init.
        GameObject obPlayer = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayerInfo();
        obPlayer.transform.parent = transform;
        obPlayer.transform.localScale = Vector3.one;
        uiPlayerInfo = obPlayer.transform.GetComponent<UIPlayerInfo>();

        init();
    }

    void Start()
    {
        // The robot-change tutorial starts only while the robot-buy tutorial flag is still 0 and
        // the entry from getPlayerLevelData(3) is unlocked.
        showRobot();

        //新手引导：从机库的换机器人按钮进来
        if (GameData.isOverNewPlayerLeadRobotBuy == 0)
        {
            PlayerLevelStruct playerLevel = PlayerLevelData.getPlayerLevelData(3);
            if (playerLevel.isUnlock == 1)
            {
                newPlayerLeadRobotChange();
            }
        }
    }

    void Update()
    {
        // The Android back key acts like btnBack; disableUI turns this component off, so the key
        // is ignored while a child panel is open.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickBack(null);
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnClickBack(GameObject button)
    {
        // Nothing happens without UIControlLevel, because it builds the hangar screen that
        // replaces this one.
        if (UIControlLevel.instance)
        {
            // The model hangs under the GUI camera, so destroying this object alone would leave
            // the model on screen.
            Destroy(robot);
            Destroy(gameObject);
            UIControlLevel.instance.createRobotHouse();
        }
    }

    //设置
    void OnClickSetting(GameObject button)
    {
        if (UIControlLevel.instance)
        {
            UIControlLevel.instance.createSetting();
            disableUI();
        }
    }

    void OnClickRobot(GameObject button)
    {
        // Buttons and list entries are matched by index; a sender that is not in btnRobots leaves
        // currentPlayerRobot unchanged.
        for (int i = 0; i < btnRobots.Length; i++)
        {
            if (button.gameObject == btnRobots[i].gameObject)
            {
                currentPlayerRobot = listPlayerRobots[i];
                break;
            }
        }

        UIButton pressBtn = button.transform.GetComponent<UIButton>();
        UISprite pressLockPicture = pressBtn.transform.FindChild("lockPicture").GetComponent<UISprite>();
        // The pressed button gets the selection mark and the previous one loses it, so the mark
        // follows the selection.
        pressLockPicture.spriteName = "ZhuangBeiCao_WQ_XuanZhong";

        if (oldBtnRobot != pressBtn && oldBtnRobot != null)
        {
            UISprite oldLockPicture = oldBtnRobot.transform.FindChild("lockPicture").GetComponent<UISprite>();
            oldLockPicture.spriteName = "NULL";
        }
        oldBtnRobot = pressBtn;

        // Only the model, the stats and the action button are refreshed; the other buttons' bought
        // and equipped marks do not depend on the selection.
        Destroy(robot);
        showRobot();
        setRobotInfo();
        setBtnRobotState();
    }

    //购买、装配、升级
    void OnClickRobotState(GameObject button)
    {
        // Price and currency come from the selected robot's player entry.
        PlayerStruct player = PlayerData.getPlayerData(currentPlayerRobot.playerID);

        // Lock and Highest do nothing; setBtnRobotState also disables the button in those states.
        switch (currentEquipmentState)
        {
            case EquipmentState.Lock:
                break;

            case EquipmentState.NoPurchase: //可购买，未购买
                SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound(null);

                if ((MoneyType)player.moneyType == MoneyType.Gold)
                {
                    // The robot is marked bought before the money is taken, and then init redraws
                    // the buttons, the money and the action button from the updated data.
                    if (GameData.goldNum >= player.priceNum)
                    {
                        buyRobot();
                        GameData.ReduceGold(player.priceNum);
                        init();
                    }
                    else
                    {
                        // Without enough money, the prompt is told which currency to point to, and
                        // this screen is disabled behind it.
                        UIPromptInfo.strInfo = UIControlLevel.strGoldInfo;
                        GameData.shopMoneyType = MoneyType.Gold;
                        UIControlLevel.instance.createPromptInfo();

                        disableUI();
                    }
                }
                else
                {
                    if (GameData.diamondNum >= player.priceNum)
                    {
                        buyRobot();
                        GameData.ReduceDiamond(player.priceNum);
                        init();
                    }
                    else
                    {
                        UIPromptInfo.strInfo = UIControlLevel.strDiamond;
                        GameData.shopMoneyType = MoneyType.Diamond;
                        UIControlLevel.instance.createPromptInfo();

                        disableUI();
                    }
                }
                break;

            case EquipmentState.NoAssembling: //可装配
                SingletonDontDestroy<PlaySoundControl>.Instance.OnUIChangePlaySound(null);

                // Equipping writes the selected robot into GameData; init then redraws the equip
                // marks and the action button from it.
                GameData.setCurrentPlayerRobot(currentPlayerRobot);
                init();
                break;

            case EquipmentState.Assembling: //已装配，可升级
                SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound(null);

                // The tutorial pointer and its hint panel end once the player follows them into
                // the upgrade panel.
                if (handHint)
                {
                    Destroy(handHint);
                    UIHintPanel.setDestroy();
                }

                UIControlLevel.instance.createRobotUpgrade();
                disableUI();
                break;

            case EquipmentState.Highest:
                break;

            default:
                break;
        }
    }

    void buyRobot()
    {
        // Marks the robot bought, logs a store event with its groupID and closes the robot-buy
        // tutorial.
        PlayerRobotData.setBuyState(currentPlayerRobot);
        FlurryRecordControl.FlurryRecord(FlurryTitleID.Store, 0, currentPlayerRobot.groupID);
        GameData.setOverNewPlayerLeadRobotBuy();
    }

    void init()
    {
        // listPlayerRobots needs at least btnRobots.Length entries.
        for (int i = 0; i < btnRobots.Length; i++)
        {
            setRobotState(listPlayerRobots[i], btnRobots[i]);
        }

        uiPlayerInfo.init();
        setRobotInfo();
        setBtnRobotState();
    }

    /// <summary>
    /// Bought robots show white with one mark for equipped and another for not equipped; unbought
    /// robots show gray with a third mark. UpdateColor applies the new default color at once.
    /// </summary>
    void setRobotState(PlayerRobotStruct playerRobot, UIButton btnRobot)
    {
        UISprite assemblePicture = btnRobot.transform.FindChild("assemblePicture").GetComponent<UISprite>();
        UISprite lockPicture = btnRobot.transform.FindChild("lockPicture").GetComponent<UISprite>();

        //是否已购买，是否已装配
        if (playerRobot.buyState == WeaponBuyState.IsBuy)
        {
            btnRobot.defaultColor = Color.white;
            if (playerRobot.groupID == GameData.currentPlayerRobot.groupID)
                assemblePicture.spriteName = "wuQiCao_ZhuangTai_01";
            else
                assemblePicture.spriteName = "wuQiCao_ZhuangTai_02";
        }
        else
        {
            btnRobot.defaultColor = Color.gray;
            assemblePicture.spriteName = "wuQiCao_ZhuangTai_03";
        }
        btnRobot.UpdateColor(true, true);

        //是否选中
        if (btnRobot == oldBtnRobot)
        {
            lockPicture.spriteName = "ZhuangBeiCao_WQ_XuanZhong";
        }
        else
        {
            lockPicture.spriteName = "NULL";
        }
    }

    //选中机器人的介绍和属性条
    void setRobotInfo()
    {
        PlayerStruct player = PlayerData.getPlayerData(currentPlayerRobot.playerID);

        labelRobotGrade.text = "Grade  " + player.gradeID;
        labelRobotIntr.text = player.playerDecribe;

        // Each bar's width comes from getRobotDataWidth, which compares the stat with its
        // inspector maximum.
        robotBlood.width = getRobotDataWidth(player.bloodNum, maxRobotBlood);
        robotShield.width = getRobotDataWidth(player.shieldNum, maxRobotShield);
        robotShieldBackSpeed.width = getRobotDataWidth(player.shieldBackSpeed, maxRobotShieldBackSpeed);
        robotWalkSpeed.width = getRobotDataWidth(player.walkSpeed, maxRobotWalkSpeed);
    }

    /// <summary>
    /// The value is clamped to 0..max and the width is 14 + ratio * 84, so it stays between 14 and
    /// 98. For example, bloodNum 50 against a maximum of 100 gives a ratio of 0.5 and a width of 14
    /// + 42 = 56, and any value above the maximum draws 98.
    /// </summary>
    int getRobotDataWidth(float dataNum, float maxDataNum)
    {
        float robotDataRatio = Mathf.Clamp(dataNum, 0, maxDataNum) / maxDataNum;
        return (int)(14 + robotDataRatio * maxRobotDataSpriteLength);
    }

    void setBtnRobotState()
    {
        PlayerStruct player = PlayerData.getPlayerData(currentPlayerRobot.playerID);

        // The equipped robot is Highest at ROBOTMAXGRADE or above, otherwise Assembling. Any other
        // robot is Lock while unbought with unLockGrade above the player grade, NoPurchase while
        // unbought and unlocked, and NoAssembling once bought. For example, unLockGrade 5 with
        // gradeNum 4 gives Lock, and gradeNum 5 gives NoPurchase.
        if (currentPlayerRobot.groupID == GameData.currentPlayerRobot.groupID)
        {
            if (currentPlayerRobot.gradeID >= GameData.ROBOTMAXGRADE)
            {
                currentEquipmentState = EquipmentState.Highest;
            }
            else
            {
                currentEquipmentState = EquipmentState.Assembling;
            }
        }
        else
        {
            if (currentPlayerRobot.buyState == WeaponBuyState.NoBuy)
            {
                if (player.unLockGrade > GameData.gradeNum)
                {
                    currentEquipmentState = EquipmentState.Lock;
                }
                else
                {
                    currentEquipmentState = EquipmentState.NoPurchase;
                }
            }
            else
            {
                currentEquipmentState = EquipmentState.NoAssembling;
            }
        }

        UISprite typePicture = btnRobotState.transform.FindChild("LabelType").GetComponent<UISprite>();
        UISprite backgroundPicture = btnRobotState.transform.FindChild("Background").GetComponent<UISprite>();
        UILabel btnRobotLabel = btnRobotState.gameObject.GetComponentInChildren<UILabel>();

        switch (currentEquipmentState)
        {
            case EquipmentState.Lock:
                backgroundPicture.spriteName = "TongYongAnNiu_Lvc";
                // "Lv 5" is centred in 7 characters as " Lv 5  ".
                btnRobotLabel.text = PublicTools.completionStringCenter("Lv " + player.unLockGrade, 7);
                // The button is disabled only for Lock and Highest, which are exactly the states
                // OnClickRobotState ignores.
                btnRobotState.isEnabled = false;
                typePicture.gameObject.SetActiveRecursively(false);
                break;

            case EquipmentState.NoPurchase:
                backgroundPicture.spriteName = "TongYongAnNiu_Lvc";
                btnRobotLabel.text = PublicTools.completionStringCenter("  " + player.priceNum, 7);
                btnRobotState.isEnabled = true;
                typePicture.gameObject.SetActiveRecursively(true);
                if ((MoneyType)player.moneyType == MoneyType.Gold)
                {
                    typePicture.spriteName = "gold_Xiao";
                }
                else
                {
                    typePicture.spriteName = "zuanShi_Xiao";
                }
                break;

            case EquipmentState.NoAssembling:
                backgroundPicture.spriteName = "TongYongAnNiu_Lan";
                btnRobotLabel.text = "  EQUIP  ";
                btnRobotState.isEnabled = true;
                typePicture.gameObject.SetActiveRecursively(false);
                break;

            case EquipmentState.Assembling:
                backgroundPicture.spriteName = "TongYongAnNiu_JinSe";
                btnRobotLabel.text = "UPGRADE";
                btnRobotState.isEnabled = true;
                typePicture.gameObject.SetActiveRecursively(false);
                break;

            case EquipmentState.Highest:
                backgroundPicture.spriteName = "TongYongAnNiu_JinSe";
                btnRobotLabel.text = "HIGHEST";
                btnRobotState.isEnabled = false;
                typePicture.gameObject.SetActiveRecursively(false);
                break;

            default:
                break;
        }
    }

    //机器人模型，画在GUI相机里
    void showRobot()
    {
        // Any previous model must already be destroyed, as OnClickRobot does first. Moving every
        // renderer onto the GUI layer lets the GUI camera draw the model, which is set at the
        // rig's robot position with zero offset and a fixed 210-degree turn.
        robot = SingletonDontDestroy<NewGameObject>.Instance.createPlayerShowRobot(currentPlayerRobot.groupID);
        Renderer[] robotRendererList = robot.transform.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < robotRendererList.Length; i++)
        {
            robotRendererList[i].gameObject.layer = LayerMask.NameToLayer("GUI");
        }

        SingletonDontDestroy<OnGUICameraControl>.Instance.setRobotUpgrade();
        robot.transform.parent = SingletonDontDestroy<OnGUICameraControl>.Instance.currentRobotPostion;
        robot.transform.localPosition = Vector3.zero;
        robot.transform.localEulerAngles = new Vector3(0, 210, 0);
    }

    /// <summary>
    /// Called before a child panel opens; turning this component off stops Update until enableUI
    /// runs.
    /// </summary>
    public void disableUI()
    {
        btnRobotState.isEnabled = false;
        btnSetting.isEnabled = false;
        btnBack.isEnabled = false;

        for (int i = 0; i < btnRobots.Length; i++)
        {
            btnRobots[i].isEnabled = false;
        }
        uiPlayerInfo.disableUI();

        //升级界面显示自己的机器人
        robot.SetActiveRecursively(false);
        enabled = false;
    }

    /// <summary>
    /// btnRobotState is not re-enabled here: init calls setBtnRobotState, which enables it by
    /// state, so Lock and Highest stay disabled.
    /// </summary>
    public void enableUI()
    {
        btnSetting.isEnabled = true;
        btnBack.isEnabled = true;

        for (int i = 0; i < btnRobots.Length; i++)
        {
            btnRobots[i].isEnabled = true;
        }
        uiPlayerInfo.enableUI();

        robot.SetActiveRecursively(true);

        SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();
        SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxBig();
        enabled = true;

        init();
    }

    //////////////////////////// new player lead    //////////////////////////////////////

    public void newPlayerLeadRobotChange()
    {
        // Sets the tutorial flag first so the step does not start again, then shows the hint and
        // places the hand at (80, -24) from the action button.
        GameData.setOverNewPlayerLeadRobotBuy();
        UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.LetTryUpgradeRobot);

        handHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
        handHint.transform.parent = transform;
        handHint.transform.localScale = Vector3.one;
        handHint.transform.localPosition = btnRobotState.transform.localPosition + new Vector3(80, -24, 0);
        handHint.transform.localEulerAngles = Vector3.zero;
    }

    //升级界面的新手引导结束，提示返回
    public void overNewPlayerLeadRobotUpgrade()
    {
        GameData.setOverNewPlayerLeadRobotUpgrade();

        GameObject handTemp = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
        handTemp.transform.parent = transform;
        handTemp.transform.localScale = Vector3.one;
        // The hand goes to (60, -10) from the back button and is kept in handHint, so the
        // Assembling case can remove it.
        handTemp.transform.localPosition = btnBack.transform.localPosition + new Vector3(60, -10, 0);
        handTemp.transform.localEulerAngles = Vector3.zero;
        handHint = handTemp;
    }
}
