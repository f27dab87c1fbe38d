/*
 * Drives the special-equipment selection screen: a row of slot buttons, each paired by index with
 * an entry from PlayerSpecialEquipData, plus one action button whose meaning changes with the
 * selected entry. Awake wires the click handlers, takes the equipped entry from GameData as the
 * starting selection and calls init. init redraws every slot and then the action button through
 * setBtnDefenseState. That method stores an EquipmentState in currentEquipmentState, and
 * OnClickDefenseState later acts on that stored state, so the two must stay in step. Opening
 * another panel calls disableUI, and enableUI later redraws everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISpecialEquipsShow : MonoBehaviour
{
    /// <summary>
    /// Slot buttons; button i shows listplayerSpecialEquips[i], and Awake also indexes this array
    /// by groupID - 1, so button order must follow group IDs starting at 1.
    /// </summary>
    public UIButton[] btnDefenses;
    public UIButton btnDefenseState;

    public UIButton btnSetting;
    public UIButton btnBack;
    public UIButton btnNext;
    public UIButton btnFront;

    public UIScrollView scrollView;
    /// <summary>
    /// Width of one grid cell and a scroll limit of eight cells, both read in Awake and used as
    /// clamp bounds by the front and next scroll methods.
    /// </summary>
    private float scrollViewLength;
    private float scrollViewCellWidth;

    public UILabel labelSpecialEquipIntr;

    public UIPlayerInfo uiPlayerInfo;

    public static UISpecialEquipsShow instance;

    /// <summary>
    /// Entry selected on this screen; it can differ from GameData.currentPlayerSpecialEquip, which
    /// is the entry actually equipped.
    /// </summary>
    public PlayerSpecialEquipStruct currentPlayerSpecialEquip;

    /// <summary>
    /// Real time at which a delayed settle call was last scheduled; with intervalTime it limits how
    /// often OnClickFront and OnClickNext schedule one.
    /// </summary>
    private float oldOnClickTime = 0;
    /// <summary>
    /// Slot whose highlight sprite OnClickDefense clears when a different slot is pressed.
    /// </summary>
    private UIButton oldBtnDefense;
    private PlayerSpecialEquipStruct oldPlayerSpecialEquip;

    /// <summary>
    /// Written only by setBtnDefenseState and read by OnClickDefenseState to decide what the action
    /// button does.
    /// </summary>
    private EquipmentState currentEquipmentState = EquipmentState.Assembling;

    public List<PlayerSpecialEquipStruct> listplayerSpecialEquips = new List<PlayerSpecialEquipStruct>();

    float intervalTime = 0.2f;

    void Awake()
    {
        instance = this;

        for (int i = 0; i < btnDefenses.Length; i++)
        {
            UIEventListener.Get(btnDefenses[i].gameObject).onClick += OnClickDefense;
            // Handlers run in the order they were added, so the selection logic runs before the
            // click sound.
            UIEventListener.Get(btnDefenses[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnUITagPlaySound;
        }

        // Plain assignment replaces any handler already on these two listeners; the sound handler
        // is then appended with += further down.
        UIEventListener.Get(btnSetting.gameObject).onClick = OnClickSetting;
        UIEventListener.Get(btnBack.gameObject).onClick = OnClickBack;
        UIEventListener.Get(btnDefenseState.gameObject).onClick += OnClickDefenseState;
        UIEventListener.Get(btnFront.gameObject).onClick += OnClickFront;
        UIEventListener.Get(btnNext.gameObject).onClick += OnClickNext;


        UIEventListener.Get(btnSetting.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnBack.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnDefenseState.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnFront.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnNext.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        currentPlayerSpecialEquip = GameData.currentPlayerSpecialEquip;

        // Starts the highlight on the slot of the equipped group; a groupID of 0 or above the
        // button count would throw here.
        oldBtnDefense = btnDefenses[currentPlayerSpecialEquip.groupID - 1];
        oldPlayerSpecialEquip = currentPlayerSpecialEquip;

        // The list must hold at least btnDefenses.Length entries, because init and OnClickDefense
        // index it by button index.
        listplayerSpecialEquips = PlayerSpecialEquipData.getPlayerSpecialEquip();

        GameObject obPlayer = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayerInfo();

        // The player info is parented first, so the scale set next is relative to this panel.
        obPlayer.transform.parent = transform;
        obPlayer.transform.localScale = Vector3.one;

        uiPlayerInfo = obPlayer.transform.GetComponent<UIPlayerInfo>();

        scrollViewCellWidth = scrollView.GetComponentInChildren<UIGrid>().cellWidth;

        // Example: a cell width of 100 gives a length of 800, the bound OnClickNext clamps
        // against.
        scrollViewLength = scrollViewCellWidth * 8;

        // Runs last because init needs uiPlayerInfo and the list loaded above.
        init();
    }

    void OnDestroy() { instance = null; }

    void OnClickBack(GameObject button)
    {
        if (UIControlLevel.instance != null)
        {
            // Destroy takes effect at the end of the frame, so createRobotHouse still runs in this
            // call; with no UIControlLevel the click does nothing.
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
            // Locks this screen while the settings panel is open; enableUI restores it.
            disableUI();
        }
    }

    void OnClickFront(GameObject button)
    {
        // Moves the content 250 units right with a spring, clamping only once x passes
        // +scrollViewCellWidth, then schedules scrollViewFront to settle it. Example with cell
        // width 100: from -150 the target is 100, which is not above 100, so the panel springs to
        // 100 and 0.2 s later scrollViewFront springs it back to -100.
        UIPanel panel = scrollView.transform.GetComponent<UIPanel>();
        Vector3 addPosition = Vector3.zero;
        addPosition.x = 250;
        addPosition.y = 0;

        Vector3 PanelPosition = scrollView.transform.localPosition + addPosition;

        // Rounding keeps the clamp comparisons on whole units.
        PanelPosition.x = Mathf.Round(PanelPosition.x);
        PanelPosition.y = Mathf.Round(PanelPosition.y);

        PanelPosition.x = PanelPosition.x > scrollViewCellWidth ? -scrollViewCellWidth : PanelPosition.x;

        SpringPanel.Begin(panel.gameObject, PanelPosition, 13);

        // Only the delayed settle call is rate-limited; the spring above starts on every click.
        if (Time.realtimeSinceStartup - oldOnClickTime > intervalTime)
        {
            Invoke("scrollViewFront", 0.2f);
            oldOnClickTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Settles the panel so x is never right of -scrollViewCellWidth, the stop position for the
    /// first cell.
    /// </summary>
    void scrollViewFront()
    {
        UIPanel panel = scrollView.transform.GetComponent<UIPanel>();
        Vector3 PanelPosition = scrollView.transform.localPosition;

        PanelPosition.x = Mathf.Round(PanelPosition.x);
        PanelPosition.y = Mathf.Round(PanelPosition.y);

        PanelPosition.x = PanelPosition.x > -scrollViewCellWidth ? -scrollViewCellWidth : PanelPosition.x;

        SpringPanel.Begin(panel.gameObject, PanelPosition, 13);
    }

    void OnClickNext(GameObject button)
    {
        // Mirror of OnClickFront to the left. With cell width 100 and length 800: from -700 the
        // target -950 is below -800, so it becomes -800 + 200 = -600; from -500 the target -750
        // passes the check and scrollViewNext later pulls it to -600.
        UIPanel panel = scrollView.transform.GetComponent<UIPanel>();
        Vector3 addPosition = Vector3.zero;
        addPosition.x = -250;
        addPosition.y = 0;

        Vector3 PanelPosition = scrollView.transform.localPosition + addPosition;

        PanelPosition.x = Mathf.Round(PanelPosition.x);
        PanelPosition.y = Mathf.Round(PanelPosition.y);

        PanelPosition.x = PanelPosition.x < -scrollViewLength ? -scrollViewLength + 2 * scrollViewCellWidth : PanelPosition.x;

        SpringPanel.Begin(panel.gameObject, PanelPosition, 13);
        if (Time.realtimeSinceStartup - oldOnClickTime > intervalTime)
        {
            Invoke("scrollViewNext", 0.2f);
            oldOnClickTime = Time.realtimeSinceStartup;
        }

    }

    void scrollViewNext()
    {
        UIPanel panel = scrollView.transform.GetComponent<UIPanel>();
        Vector3 PanelPosition = scrollView.transform.localPosition;

        PanelPosition.x = Mathf.Round(PanelPosition.x);
        PanelPosition.y = Mathf.Round(PanelPosition.y);

        // The far-left stop is two cells short of scrollViewLength, -600 in the example above.
        PanelPosition.x = PanelPosition.x < -scrollViewLength + 2 * scrollViewCellWidth ? -scrollViewLength + 2 * scrollViewCellWidth : PanelPosition.x;

        SpringPanel.Begin(panel.gameObject, PanelPosition, 13);
    }

    void OnClickDefense(GameObject button)
    {
        // Finds the pressed button's index; if none matches, the previous selection is kept.
        for (int i = 0; i < btnDefenses.Length; i++)
        {
            if (button.gameObject == btnDefenses[i].gameObject)
            {
                currentPlayerSpecialEquip = listplayerSpecialEquips[i];
                break;
            }
        }

        UIButton pressBtn = button.transform.GetComponent<UIButton>();
        UISprite pressLockPicture = pressBtn.transform.FindChild("lockPicture").GetComponent<UISprite>();
        // This overwrites the marker setSpecialEquipState put on the same child sprite, until the
        // next init redraws it.
        pressLockPicture.spriteName = "ZhuangBeiCao_WQ_XuanZhong";

        // The null check covers the case where no slot has been highlighted yet.
        if (oldBtnDefense != pressBtn && oldBtnDefense != null)
        {
            UISprite oldLockPicture = oldBtnDefense.transform.FindChild("lockPicture").GetComponent<UISprite>();
            oldLockPicture.spriteName = "NULL";
        }
        oldBtnDefense = pressBtn;

        // Only the action button and description are refreshed here, not the other slots.
        setBtnDefenseState();
    }

    //组装
    void OnClickDefenseState(GameObject button)
    {
        // 改变按钮显示
        SpecialEquipStruct currentSpecialEquip = SpecialEquipData.getSpecialEquipData(currentPlayerSpecialEquip.specialEquipID);

        // Acts on the state computed by the last setBtnDefenseState call for the selected entry.
        // Paths that open another panel disable this screen and return before init; the others
        // fall through to init, which recomputes the state.
        switch (currentEquipmentState)
        {
            // Lock disables the action button in setBtnDefenseState, so this case only re-runs
            // init.
            case EquipmentState.Lock:       //由于privilege开启
                break;
            case EquipmentState.NoPurchase: //可购买，未购买
                SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound(null);

                // Example: player grade 7, unlockGrade 5, 300 gold and a price of 200: the entry
                // is bought and 100 gold remains.
                if (GameData.gradeNum >= currentSpecialEquip.unlockGrade)
                {
                    if (GameData.goldNum >= currentSpecialEquip.upgradePirce)
                    {
                        PlayerSpecialEquipData.setBuySpecialEquip(currentPlayerSpecialEquip);
                        GameData.ReduceGold(currentSpecialEquip.upgradePirce);
						// Logs a store event carrying the bought entry's group ID.
						FlurryRecordControl.FlurryRecord(FlurryTitleID.Store, 4, currentSpecialEquip.groupID);
                    }
                    else
                    {
                        UIPromptInfo.strInfo = UIControlLevel.strGoldInfo;
                        GameData.shopMoneyType = MoneyType.Gold;
                        UIControlLevel.instance.createPromptInfo();

                        disableUI();
                        // Returns so init does not run while the prompt is open.
                        return;
                    }
                }
                else
                {
                    UIPromptInfo.strInfo = UIControlLevel.strGradeInfo;
                    UIControlLevel.instance.createPromptInfo();

                    // This branch does not return, so init still runs after the UI is disabled.
                    disableUI();
                }
                break;

            case EquipmentState.NoAssembling://可装配
                SingletonDontDestroy<PlaySoundControl>.Instance.OnUIChangePlaySound(null);

                // Equipping changes GameData.currentPlayerSpecialEquip, so the init below moves
                // the equipped sprite and the state becomes Assembling or Highest.
                GameData.setCurrentPlayerSpecialEquip(currentPlayerSpecialEquip);
                break;

            case EquipmentState.Assembling: //已装配，可升级
                SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound(null);

                // The upgrade panel takes over; this screen is redrawn later through enableUI.
                UIControlLevel.instance.createSpecialEquipUpgrade();
                disableUI();
                return;

            case EquipmentState.Highest://已是最高等级
                break;

            default:
                break;
        }

        init();
    }

    /// <summary>
    /// Redraws every slot from the list, then the player info, then the action button; the action
    /// button goes last because its enabled flag comes from the state it computes.
    /// </summary>
    void init()
    {
        for (int i = 0; i < btnDefenses.Length; i++)
        {
            setSpecialEquipState(listplayerSpecialEquips[i], btnDefenses[i]);
        }

        uiPlayerInfo.init();
        setBtnDefenseState();
    }

    /// <summary>
    /// Sets three child sprites of one slot: a bought and equipped indicator, a grade sprite named
    /// after the WeaponGrade value of gradeID, and a marker on the selected entry. If a child name
    /// is missing, FindChild returns null and the call throws.
    /// </summary>
    void setSpecialEquipState(PlayerSpecialEquipStruct playerSpecialEquip, UIButton btnDefense)
    {
        UISprite assemblePicture = btnDefense.transform.FindChild("assemblePicture").GetComponent<UISprite>();
        UISprite gradePicture = btnDefense.transform.FindChild("gradePicture").GetComponent<UISprite>();
        UISprite lockPicture = btnDefense.transform.FindChild("lockPicture").GetComponent<UISprite>();

        //是否可装配
        if (playerSpecialEquip.buyState == 1)
        {
            // buyState 1 means bought; any other value draws the slot gray as not bought.
            btnDefense.defaultColor = Color.white;
            // Equipped status is judged against GameData's entry, while the marker below follows
            // this screen's selection.
            if (playerSpecialEquip != GameData.currentPlayerSpecialEquip)
                assemblePicture.spriteName = "wuQiCao_ZhuangTai_02";
            else
                assemblePicture.spriteName = "wuQiCao_ZhuangTai_01";
        }
        else
        {
            btnDefense.defaultColor = Color.gray;
            assemblePicture.spriteName = "wuQiCao_ZhuangTai_03";
        }

        //讲等级从天数转成可识别字符
        WeaponGrade grade = (WeaponGrade)(playerSpecialEquip.gradeID);
        // The enum member name is used as the sprite name, so renaming a WeaponGrade member
        // changes which sprite is looked up.
        gradePicture.spriteName = grade.ToString();


        //是否锁定
        if (playerSpecialEquip == currentPlayerSpecialEquip)
        {
            lockPicture.spriteName = "suoDingHolder";
        }
        else
        {
            lockPicture.spriteName = "ANULL";
        }
    }

    /// <summary>
    /// Chooses the state of the selected entry, writes the description, then styles the action
    /// button. Same group as the equipped entry gives Highest at gradeID 5 or more, else
    /// Assembling. Another group not yet bought gives Lock if its unlockGrade exceeds the player's
    /// grade, else NoPurchase. Another group already bought gives NoAssembling.
    /// </summary>
    void setBtnDefenseState()
    {
        //改变标签
        SpecialEquipStruct currentSpecialEquip = SpecialEquipData.getSpecialEquipData(currentPlayerSpecialEquip.specialEquipID);

        // Returns before any state change, so currentEquipmentState keeps its previous value.
        if (currentSpecialEquip == null)
        {
            Debug.LogWarning("读取SpecialEquipData出错");
            return;
        }

        //选中的同类物品是否相同//是否装配

        if (currentPlayerSpecialEquip.groupID == GameData.currentPlayerSpecialEquip.groupID)
        {
            // The comparison is by group, so any entry of the equipped group counts as equipped.
            if (currentPlayerSpecialEquip.gradeID >= 5)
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
            if (currentPlayerSpecialEquip.buyState == 0)
            {
                // Example: unlockGrade 10 with player grade 7 gives Lock, and the button reads Lv
                // 10.
                if (currentSpecialEquip.unlockGrade > GameData.gradeNum)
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


        //字符截取，过长，字符串过满在前端显示时会溢出背景面板
        string equipIntroduce = currentSpecialEquip.equipDescribe;
        string equipNameShow = currentSpecialEquip.equipName + ":";

        // Name and description are fitted to widths of 35 and 80 characters, joined by a newline.
        equipNameShow = PublicTools.completionString(equipNameShow, 35);
        equipNameShow += "\n";

        equipIntroduce = equipNameShow + PublicTools.completionString(equipIntroduce, 80);
        labelSpecialEquipIntr.text = equipIntroduce;

        // These child names must exist under the action button.
        UISprite typePicture = btnDefenseState.transform.FindChild("LabelType").GetComponent<UISprite>();
        UISprite backgroundPicture = btnDefenseState.transform.FindChild("Background").GetComponent<UISprite>();
        UILabel btnDefenseLabel = btnDefenseState.gameObject.GetComponentInChildren<UILabel>();

        switch (currentEquipmentState)
        {
            case EquipmentState.Lock:       //由于privilege开启
                backgroundPicture.spriteName = "TongYongAnNiu_Lvc";

                // Lock shows the required level instead of a price and disables the button.
                equipIntroduce = "Lv " + currentSpecialEquip.unlockGrade;
                equipIntroduce = PublicTools.completionStringCenter(equipIntroduce, 7);
                btnDefenseLabel.text = equipIntroduce;


                if (btnDefenseState.isEnabled)
                {
                    btnDefenseState.isEnabled = false;
                }

                typePicture.gameObject.SetActiveRecursively(false);
                break;

            case EquipmentState.NoPurchase: //可购买，未购买
                backgroundPicture.spriteName = "TongYongAnNiu_Lvc";

                //小图片显示
                equipIntroduce = "  " + currentSpecialEquip.upgradePirce;
                equipIntroduce = PublicTools.completionStringCenter(equipIntroduce, 7);
                btnDefenseLabel.text = equipIntroduce;

                if (!btnDefenseState.isEnabled)
                {
                    btnDefenseState.isEnabled = true;
                }

                // NoPurchase is the only state that turns the currency icon on.
                typePicture.gameObject.SetActiveRecursively(true);
                break;

            case EquipmentState.NoAssembling://可装配

                backgroundPicture.spriteName = "TongYongAnNiu_Lan";

                btnDefenseLabel.text = "  EQUIP  ";

                if (!btnDefenseState.isEnabled)
                {
                    btnDefenseState.isEnabled = true;
                }

                typePicture.gameObject.SetActiveRecursively(false);
                break;

            case EquipmentState.Assembling: //已装配，可升级
                backgroundPicture.spriteName = "TongYongAnNiu_JinSe";

                // Looks up the next grade of the same group; a result of 0 or less leaves label,
                // icon and enabled flag as an earlier call set them.
                int higherSpecialEquip = SpecialEquipData.findSpecialEquipID(currentPlayerSpecialEquip.groupID, currentPlayerSpecialEquip.gradeID + 1);
                if (higherSpecialEquip > 0)
                {
                    // From here currentSpecialEquip is the next grade, so its unlockGrade decides
                    // whether upgrading is allowed.
                    currentSpecialEquip = SpecialEquipData.getSpecialEquipData(higherSpecialEquip);
                    if (currentSpecialEquip.unlockGrade <= GameData.gradeNum)
                    {
                        btnDefenseLabel.text = "UPGRADE";

                        if (!btnDefenseState.isEnabled)
                        {
                            btnDefenseState.isEnabled = true;
                        }
                    }
                    else
                    {
                        if (btnDefenseState.isEnabled)
                        {
                            btnDefenseState.isEnabled = false;
                        }

                        // Example: the next grade unlocks at 12 and the player is grade 9, so the
                        // button is disabled and reads Lv 12.
                        btnDefenseLabel.text = "    Lv " + currentSpecialEquip.unlockGrade + "   ";
                    }
                    typePicture.gameObject.SetActiveRecursively(false);
                }
                break;

            case EquipmentState.Highest://已是最高等级
                backgroundPicture.spriteName = "TongYongAnNiu_JinSe";

                btnDefenseLabel.text = "HIGHEST";
                if (btnDefenseState.isEnabled)
                {
                    btnDefenseState.isEnabled = false;
                }

                typePicture.gameObject.SetActiveRecursively(false);
                break;
            default:
                Debug.LogWarning("什么东东");
                break;
        }
    }

    /// <summary>
    /// Disables the action, setting and back buttons, every slot and the player info; the front and
    /// next scroll buttons stay active.
    /// </summary>
    public void disableUI()
    {
        btnDefenseState.isEnabled = false;
        btnSetting.isEnabled = false;
        btnBack.isEnabled = false;

        for (int i = 0; i < btnDefenses.Length; i++)
        {
            btnDefenses[i].isEnabled = false;
        }
        uiPlayerInfo.disableUI();
    }

    public void enableUI()
    {
        // The action button is enabled unconditionally here; the init at the end disables it again
        // for Lock, Highest or an upgrade not yet unlocked.
        btnDefenseState.isEnabled = true;
        btnSetting.isEnabled = true;
        btnBack.isEnabled = true;

        for (int i = 0; i < btnDefenses.Length; i++)
        {
            btnDefenses[i].isEnabled = true;
        }

        uiPlayerInfo.enableUI();
        uiPlayerInfo.init();

        init();
    }
}
