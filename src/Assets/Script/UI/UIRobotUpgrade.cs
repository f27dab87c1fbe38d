/*
 * Shows the current robot's stats next to those of its next grade as bar widths, prices the
 * upgrade, and buys it. Awake wires the buttons, fills the bars through init, and mounts a display
 * model of the robot at the GUI camera's robot position. One frame later it may start a tutorial
 * step. OnClickUpgrade checks the unlock grade and the currency, upgrades, then calls init again
 * so the bars, price and player info show the new grade. During the tutorial,
 * isNewPlayerLeadRobotChange keeps Exit disabled until a purchase succeeds. OnClickExit destroys
 * the model and the panel and hands control back to UIRobotsShow.
 */
using System.Collections;
using UnityEngine;

public class UIRobotUpgrade : MonoBehaviour
{
    public UIButton btnExit;
    public UIButton btnUpgrade;
    /// <summary>
    /// First UILabel under the upgrade button, found in Awake; it receives the centered price text.
    /// </summary>
    private UILabel btnUpgradeLabel;

    public PlayerRobotStruct playerRobot;

    /// <summary>
    /// Scratch value reused for each stat in turn; it stays between 0 and 1 because each stat is
    /// clamped to its maximum first.
    /// </summary>
    private float robotDataRatio;

    public UILabel currentRobotGrade;
    public UISprite currentRobotBlood;
    public UISprite currentRobotShield;
    public UISprite currentRobotShieldBackSpeed;
    public UISprite currentRobotWalkSpeed;

    public UILabel upgradeRobotGrade;
    public UISprite upgradeRobotBlood;
    public UISprite upgradeRobotShield;
    public UISprite upgradeRobotShieldBackSpeed;
    public UISprite upgradeRobotWalkSpeed;

    /// <summary>
    /// Bars for the next grade's stats, drawn slightly longer than the plain formula gives.
    /// </summary>
    public UISprite upgradeRobotBlood_01;
    public UISprite upgradeRobotShield_01;
    public UISprite upgradeRobotShieldBackSpeed_01;
    public UISprite upgradeRobotWalkSpeed_01;


    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static UIRobotUpgrade instance;

    /// <summary>
    /// Bar width is 14 + ratio * 84, so an empty stat gives 14 and a full one gives 98.
    /// </summary>
    private float maxRobotDataSpriteLength = 84;

    private GameObject robot;

    private GameObject hintHand;
    /// <summary>
    /// True only while the upgrade tutorial step started by newPlayerLeadRobotChange is active.
    /// </summary>
    private bool isNewPlayerLeadRobotChange;

    /// <summary>
    /// Target width passed to completionStringCenter when padding the price text.
    /// </summary>
    private static int UIBUTTONLABELLENGTH = 10;
    
    void Awake() {
        instance = this;
        UIEventListener.Get(btnUpgrade.gameObject).onClick += OnClickUpgrade;
        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;

        UIEventListener.Get(btnUpgrade.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        // init and OnClickUpgrade read this robot's groupID and gradeID to find the next grade's
        // record.
        playerRobot = GameData.currentPlayerRobot;

        // Must be found before init runs, because init writes the price into it.
        btnUpgradeLabel = btnUpgrade.transform.GetComponentInChildren<UILabel>();
        init();


        //机器人模型
        GameObject playerRobotTemp = SingletonDontDestroy<NewGameObject>.Instance.createPlayerShowRobot(GameData.currentPlayerRobot.groupID);
        Renderer[] playerRobotRendererList = playerRobotTemp.transform.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < playerRobotRendererList.Length; i++) {
            // Moves every renderer's object onto the layer named GUI, in line with the GUI camera
            // mount the model is parented to.
            playerRobotRendererList[i].gameObject.layer = LayerMask.NameToLayer("GUI");
        }

        // Called before the model is parented to currentRobotPostion below.
        SingletonDontDestroy<OnGUICameraControl>.Instance.setRobotUpgrade();
        playerRobotTemp.transform.parent = SingletonDontDestroy<OnGUICameraControl>.Instance.currentRobotPostion;
        playerRobotTemp.transform.localPosition = Vector3.zero;
        // Turning is switched off so the model stays at the fixed 210 degree yaw set next.
        playerRobotTemp.gameObject.GetComponent<TrunRobot>().enabled = false;
        playerRobotTemp.transform.localEulerAngles = new Vector3(0, 210, 0);
        // Kept so OnClickExit can destroy the model along with the panel.
        robot = playerRobotTemp;

        StartCoroutine(showNewPlayerLead());
    }

    private IEnumerator showNewPlayerLead()
    {
        // Waits until the end of the first frame, after Awake has finished building the panel.
        yield return new WaitForEndOfFrame();
        // The tutorial runs only if it has not been completed and player level 3 is unlocked.
        if (GameData.isOverNewPlayerLeadRobotUpgrade == 0)
        {
            PlayerLevelStruct playerLevel = PlayerLevelData.getPlayerLevelData(3);
            if (playerLevel.isUnlock == 1)
            {
                newPlayerLeadRobotChange();
            }
        }
    }

    void OnDestroy() {
        instance = null;
    }

    private void init() {

        PlayerStruct playerTemp = PlayerData.getPlayerData(GameData.currentPlayerRobot.playerID);
        float dataTemp = 0;
        if (playerTemp != null) {
            currentRobotGrade.text = "Grade  " + playerTemp.gradeID;
            dataTemp = playerTemp.bloodNum;
            // Relies on UIRobotsShow.instance for the maxima. For example, blood 50 with a maximum
            // of 200 gives ratio 0.25 and width 14 + 21 = 35.
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotBlood);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotBlood;
            currentRobotBlood.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);
            // The upgrade column's base bar also shows the current value; the _01 bar shows the
            // next grade's value.
            upgradeRobotBlood.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);

            dataTemp = playerTemp.shieldNum;
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotShield);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotShield;
            currentRobotShield.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);
            upgradeRobotShield.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);


            dataTemp = playerTemp.shieldBackSpeed;
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotShieldBackSpeed);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotShieldBackSpeed;
            currentRobotShieldBackSpeed.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);
            upgradeRobotShieldBackSpeed.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);

            dataTemp = playerTemp.walkSpeed;
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotWalkSpeed);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotWalkSpeed;
            currentRobotWalkSpeed.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);
            upgradeRobotWalkSpeed.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength);

        }

        // Looks up the record for the same group at one grade higher; if there is none, the
        // upgrade button is disabled.
        int playerID = PlayerData.findPlayerID(playerRobot.groupID, playerRobot.gradeID + 1);
        playerTemp = PlayerData.getPlayerData(playerID);
        if (playerTemp != null) {
            upgradeRobotGrade.text = "Grade  " + playerTemp.gradeID;
            dataTemp = playerTemp.bloodNum;
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotBlood);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotBlood;
            // Adds (int)(84 * 0.05) = 4 pixels, so a ratio of 0.25 gives 35 + 4 = 39.
            upgradeRobotBlood_01.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength) + (int)(maxRobotDataSpriteLength * 0.05f);

            dataTemp = playerTemp.shieldNum;
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotShield);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotShield;
            upgradeRobotShield_01.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength) + (int)(maxRobotDataSpriteLength * 0.05f);

            dataTemp = playerTemp.shieldBackSpeed;
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotShieldBackSpeed);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotShieldBackSpeed;
            upgradeRobotShieldBackSpeed_01.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength) + (int)(maxRobotDataSpriteLength * 0.05f);

            dataTemp = playerTemp.walkSpeed;
            dataTemp = Mathf.Clamp(dataTemp, 0, UIRobotsShow.instance.maxRobotWalkSpeed);
            robotDataRatio = dataTemp / UIRobotsShow.instance.maxRobotWalkSpeed;
            upgradeRobotWalkSpeed_01.width = (int)(14 + robotDataRatio * maxRobotDataSpriteLength) + (int)(maxRobotDataSpriteLength * 0.05f);


            UISprite moneyTypeSprite = btnUpgrade.transform.FindChild("LabelType").GetComponent<UISprite>();
            UILabel priceLabel = btnUpgrade.gameObject.GetComponentInChildren<UILabel>();
            priceLabel.text = " " + playerTemp.priceNum +"  ";
            // The stored int is cast to MoneyType; any value other than Gold shows the diamond
            // icon.
            if ((MoneyType)playerTemp.moneyType == MoneyType.Gold)
            {
                moneyTypeSprite.spriteName = "gold_Xiao";                
            }
            else
            {
                moneyTypeSprite.spriteName = "zuanShi_Xiao";
            }

            string strTemp = "  " + playerTemp.priceNum;
            // Pads the price text so it is centered in a width of 10.
            strTemp = PublicTools.completionStringCenter(strTemp, UIBUTTONLABELLENGTH);
            btnUpgradeLabel.text = strTemp;
        }
        else {
            btnUpgrade.isEnabled = false;
        }

        // Refreshes the player info panel so that, after a purchase, it reflects the reduced
        // currency.
        UIPlayerInfo.instance.init();

    }



    private void OnClickExit(GameObject button) {
        // Destroys the display model, then this panel, then re-enables the robot list if it still
        // exists.
        Destroy(robot.gameObject);
        Destroy(gameObject);
        if (UIRobotsShow.instance) {
            UIRobotsShow.instance.enableUI();
        }

        if (isNewPlayerLeadRobotChange)
        {
            // Reports the end of the tutorial only if this visit started it.
            UIRobotsShow.instance.overNewPlayerLeadRobotUpgrade();
        }
    }

    private void OnClickUpgrade(GameObject button) {
        // Looks up the next grade again, the same way init does.
        int playerID = PlayerData.findPlayerID(playerRobot.groupID, playerRobot.gradeID + 1);
        PlayerStruct playerTemp = PlayerData.getPlayerData(playerID);
        if (playerTemp != null) {
            
            // The player's grade must reach the record's unLockGrade first; otherwise a grade
            // prompt is shown.
            if (GameData.gradeNum >= playerTemp.unLockGrade) {
                if ((MoneyType)playerTemp.moneyType == MoneyType.Gold) {
                    if (GameData.goldNum >= playerTemp.priceNum) {
                        //升级
						GameData.setOverNewPlayerLeadRobotUpgrade();
                        PlayerRobotData.upgradeRobot(playerRobot);
                        GameData.ReduceGold(playerTemp.priceNum);
                    } else {
                        // When money is short, the shop's currency type is set and a prompt is
                        // shown; nothing is spent.
                        GameData.shopMoneyType = MoneyType.Gold;
                        UIPromptInfo.strInfo = UIControlLevel.strGoldInfo;
                        UIControlLevel.instance.createPromptInfo();
                    }
                } else {
                    if (GameData.diamondNum >= playerTemp.priceNum) {
						GameData.setOverNewPlayerLeadRobotUpgrade();
                        PlayerRobotData.upgradeRobot(playerRobot);
                        GameData.ReduceDiamond(playerTemp.priceNum);
                    } else {
                        GameData.shopMoneyType = MoneyType.Diamond;
                        UIPromptInfo.strInfo = UIControlLevel.strDiamond;
                        UIControlLevel.instance.createPromptInfo();
                    }
                }
                //更新
                init();
            } else {
                UIPromptInfo.strInfo = UIControlLevel.strGradeInfo;
                UIControlLevel.instance.createPromptInfo();
            }
        }

        // The flag becomes 1 only through a successful purchase above, so a failed attempt keeps
        // the tutorial lock in place.
        if (isNewPlayerLeadRobotChange && GameData.isOverNewPlayerLeadRobotUpgrade == 1)
        {
            overNewPlayerLeadRobotChange();                
        }
    }

    private void newPlayerLeadRobotChange()
    {
        isNewPlayerLeadRobotChange = true;

        // Exit is locked so the player must upgrade to leave the tutorial step.
        btnExit.isEnabled = false;

        GameObject handTemp = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
        handTemp.transform.parent = transform;
        handTemp.transform.localScale = Vector3.one;
        // The hand points at the upgrade button, offset by (80, -24).
        handTemp.transform.localPosition = btnUpgrade.transform.localPosition + new Vector3(80, -24, 0);
        handTemp.transform.localEulerAngles = Vector3.zero;
        hintHand = handTemp;

    }
    private void overNewPlayerLeadRobotChange()
    {
        // After the tutorial purchase, Upgrade is locked, Exit is unlocked, and the hand moves to
        // Exit at offset (40, -24).
        btnUpgrade.isEnabled = false;
        btnExit.isEnabled = true;

        if (null != hintHand)
        {
            hintHand.transform.localScale = Vector3.one;
            hintHand.transform.localPosition = btnExit.transform.localPosition + new Vector3(40, -24, 0);
            hintHand.transform.localEulerAngles = Vector3.zero;
        }

    }
}
