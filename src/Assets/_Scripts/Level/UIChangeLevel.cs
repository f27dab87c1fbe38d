/*
 * Drives the chapter selection screen. It shows one chapter at a time, numbered 1 to
 * countChapterNum, and steps through them with Next and Front while saving the choice in GameData.
 * It also opens settings, the daily tasks or the robot room. Other panels reach it through the
 * static instance and use disableUIChangeLevel and enableUIChangeLevel as a pair to lock and
 * restore its buttons, optionally together with UILevelChapter. Start creates the player info
 * panel and, while a tutorial flag in GameData is still 0, starts a hand-pointer tutorial step.
 */
using UnityEngine;

public class UIChangeLevel : MonoBehaviour
{
    /// <summary>
    /// Highest chapter number; Start and OnNext disable Next once it is reached.
    /// </summary>
    public static int countChapterNum = 12;

    [HideInInspector]
    public int currentChapterNum = 1;

    public UIButton btnSetting;
    public UIButton btnBackMenu; //返回到机器人选择房间
    public UIButton btnNext;
    public UIButton btnFront;
    public UIButton btnTask;

    public GameObject taskOverHint; //任务完成的提示

    public static UIChangeLevel instance;

    public Vector3 handHintPosition;
    public Vector3 handHintEulerAngles;

    private GameObject handHint;//新手引导的 手


    public UIPlayerInfo uiPlayerInfo;

    /// <summary>
    /// Enabled states of Next and Front saved by disableUIChangeLevel, so that enableUIChangeLevel
    /// can restore them instead of turning both on.
    /// </summary>
    private bool currentBtnNext;
    private bool currentBtnFront;

    void Awake()
    {
        instance = this;

        // Each button gets its action handler plus the shared click-sound handler.
        UIEventListener.Get(btnSetting.gameObject).onClick += OnSetting;
        UIEventListener.Get(btnBackMenu.gameObject).onClick += OnBackMenu;
        UIEventListener.Get(btnNext.gameObject).onClick += OnNext;
        UIEventListener.Get(btnFront.gameObject).onClick += OnFront;
        UIEventListener.Get(btnTask.gameObject).onClick += OnTask;
        UIEventListener.Get(btnSetting.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnBackMenu.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnNext.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnFront.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnTask.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        DateTimeControl.init();
    }

    void Start()
    {
        currentChapterNum = GameData.currentChapterNum;
        UIControlLevel.instance.createLevelChapter(currentChapterNum);
        UIControlLevel.instance.closeHouseSence();
        // Chapter 1 has no previous chapter and the last chapter has no next one, so the matching
        // button starts disabled.
        if (currentChapterNum == 1)
        {
            btnFront.isEnabled = false;
        }

        if (currentChapterNum == countChapterNum)
        {
            btnNext.isEnabled = false;
        }

        GameObject g = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayerInfo();
        g.transform.parent = this.transform;
        g.transform.localScale = Vector3.one;
        uiPlayerInfo = g.transform.GetComponent<UIPlayerInfo>();

        // Tutorial steps run in order: the first-level lead until its flag is set, then the
        // level-two lead. Once both flags are nonzero, neither runs.
        if (GameData.isOverNewPlayerLeadEnterGame == 0)
        {
            newPlayerLead();
        }
        else if (GameData.isOverNewPlayerLeadEnterLevelTwo == 0)
        {
            newPlayerLeadEnterLevelTwo();
        }

        //每日任务筹码
        if (UIEveryDayTask.hasTaskOver)
        {
            taskOverHint.gameObject.SetActiveRecursively(true);
        }
        else
        {
            taskOverHint.gameObject.SetActiveRecursively(false);
        }

        Platform.ShowFeatureView();
    }

    void Update()
    {

        // On Android the back key acts like the back-to-menu button.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackMenu(null);
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnBackMenu(GameObject button)
    {
        // Tears down and switches to the robot room only when UIControlLevel exists; the feature
        // view is hidden either way.
        if (UIControlLevel.instance)
        {
            Destroy(uiPlayerInfo.gameObject);
            Destroy(this.gameObject);

            UIControlLevel.instance.createRobotHouse();

        }

        Platform.HideFeatureView();
    }

    void OnSetting(GameObject button)
    {
        UIControlLevel.instance.createSetting();
        disableUIChangeLevel();
    }

    void OnNext(GameObject button)
    {
        // The new number is saved before the clamp. Example: going from 11 to 12 saves 12,
        // disables Next and re-enables Front.
        currentChapterNum++;
        GameData.setCurrentChapterNum(currentChapterNum);
        if (currentChapterNum >= countChapterNum)
        {
            currentChapterNum = countChapterNum;
            btnNext.isEnabled = false;
        }
        btnFront.isEnabled = true;

        UIControlLevel.instance.createLevelChapter(currentChapterNum);

    }

    void OnFront(GameObject button)
    {
        // Mirror of OnNext. Example: going from 2 to 1 saves 1, disables Front and re-enables
        // Next.
        currentChapterNum--;
        GameData.setCurrentChapterNum(currentChapterNum);
        if (currentChapterNum <= 1)
        {
            currentChapterNum = 1;
            btnFront.isEnabled = false;
        }
        btnNext.isEnabled = true;

        UIControlLevel.instance.createLevelChapter(currentChapterNum);

    }

    void OnTask(GameObject button)
    {
        disableUIChangeLevel();

        UIControlLevel.instance.createEveryDayTask();
    }


    void OnClickOverGame(GameObject button)
    {
        // Unlocks only the first level whose isUnlock is 0, gives it grade 3, refreshes the
        // chapter view and stops.
        for (int i = 0; i < UILevelChapter.instance.listPlayerLevels.Count; i++)
        {
            if (UILevelChapter.instance.listPlayerLevels[i].isUnlock == 0)
            {
                PlayerLevelData.unLockLevel(UILevelChapter.instance.listPlayerLevels[i], 1);
                PlayerLevelData.AddGrade(UILevelChapter.instance.listPlayerLevels[i], 3);

                UILevelChapter.instance.init();
                break;
            }
        }
    }

    public void disableUIChangeLevel(bool isSelf = true)
    {
        btnSetting.isEnabled = false;
        btnBackMenu.isEnabled = false;
        btnTask.isEnabled = false;
        // Next and Front are captured before being forced off. If enable runs without an earlier
        // disable, both are restored to false, the default of the saved fields.
        currentBtnNext = btnNext.isEnabled;
        currentBtnFront = btnFront.isEnabled;
        btnNext.isEnabled = false;
        btnFront.isEnabled = false;

        uiPlayerInfo.disableUI();
        // Disabling the component also stops Update, so the Android back key is ignored until
        // enableUIChangeLevel runs.
        this.enabled = false;
        // With isSelf false the chapter panel is not touched here, as in both tutorial entry
        // points.
        if (isSelf)
            UILevelChapter.instance.disableUILevelChapter(false);
    }

    public void enableUIChangeLevel(bool isSelf = true)
    {
        btnSetting.isEnabled = true;
        btnBackMenu.isEnabled = true;
        btnTask.isEnabled = true;
        btnNext.isEnabled = currentBtnNext;
        btnFront.isEnabled = currentBtnFront;
        uiPlayerInfo.enableUI();
        // init runs again on return, so the player info panel is rebuilt after being re-enabled.
        uiPlayerInfo.init();

        //每日任务筹码
        if (UIEveryDayTask.hasTaskOver)
        {
            taskOverHint.gameObject.SetActiveRecursively(true);
        }
        else
        {
            taskOverHint.gameObject.SetActiveRecursively(false);
        }
        this.enabled = true;

        Platform.ShowFeatureView();

        if (isSelf)
            UILevelChapter.instance.enableUILevelChapter(false);

    }

    //新手教程
    public void newPlayerLead()
    {
        disableUIChangeLevel(false);
        handHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
        handHint.transform.parent = this.transform;
        handHint.transform.localScale = Vector3.one;
        // The hand sits at a fixed (40, -24) offset from the first level button and takes its
        // rotation from handHintEulerAngles. The level-two variant points at the second button
        // with zero rotation.
        handHint.transform.localPosition = UILevelChapter.instance.btnLevels[0].transform.localPosition + new Vector3(40, -24, 0);
        handHint.transform.localEulerAngles = handHintEulerAngles;

        UILevelChapter.instance.newPlayerLead();
    }

    public void newPlayerLeadEnterLevelTwo()
    {
        disableUIChangeLevel(false);
        handHint = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
        handHint.transform.parent = this.transform;
        handHint.transform.localScale = Vector3.one;
        handHint.transform.localPosition = UILevelChapter.instance.btnLevels[1].transform.localPosition + new Vector3(40, -24, 0);
        handHint.transform.localEulerAngles = Vector3.zero;

        UILevelChapter.instance.newPlayerLeadEnterLevelTwo();
    }
}
