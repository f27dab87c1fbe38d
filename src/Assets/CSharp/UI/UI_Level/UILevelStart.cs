/*
 * Builds the level-start dialog for GameData.currentPlayerLevel. Awake looks up its level data,
 * fills the title, goal text and three evaluation lines, and, if either tutorial flag is still 0,
 * disables Exit and places a hand hint near Start. Exit destroys the dialog and redraws the
 * chapter panel. Start logs an analytics event, sets the loading scene name to the level's map,
 * destroys the change-level, chapter and start panels, then asks for the loading screen.
 */
using UnityEngine;
/// <summary>
/// 关卡开始界面脚本
/// </summary>
public class UILevelStart : MonoBehaviour {

    public UIButton btnStart;
    public UIButton btnExit;

    public UILabel levelIntr;
    public UILabel levelTitle;
    public UILabel[] evaluateLabels;

    public static UILevelStart instance;

    private LevelStruct level;
    /// <summary>
    /// Indexed by currentLevelMode - 1, alongside strTitleInfos; mode 1 gives "Annihilate", and a
    /// mode outside 1..4 throws out of range.
    /// </summary>
    private string[] strTitleNames = new string[]
    {
        "Annihilate",
        "Defence",
        "Block",
        "Boss",
    };
    private string[] strTitleInfos = new string[]
    {
        "Destroy all the enemy robots",
        "Protect our core robot",
        "Destroy target robot before its escaping",
        "Destroy enemy's core robot",
    };
    void Awake()
    {
        UIEventListener.Get(btnStart.gameObject).onClick += OnClickStart;
        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;

        UIEventListener.Get(btnStart.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        instance = this;
        
        level = LevelData.getLevelData(GameData.currentPlayerLevel.levelID);
        string str = string.Empty;
        str = strTitleNames[(int)level.currentLevelMode - 1];
        levelTitle.text = str;
        str = strTitleInfos[(int)level.currentLevelMode - 1];
        str = PublicTools.completionStringCenter(str, 40);
        levelIntr.text = str;
       
        // The first goal is fixed; str is then reused as the buffer getEvaluateInfo overwrites
        // through ref before each prefix is added.
        str = "1:Complete the level.";
        evaluateLabels[0].text = str;
        getEvaluateInfo(ref str, level.evaluateOneType, level.evaluateOneNum);
        str = "2:" + str;
        evaluateLabels[1].text = str;
        getEvaluateInfo(ref str, level.evaluateTwoType, level.evaluateTwoNum);
        str = "3:" + str;
        evaluateLabels[2].text = str;

        // The hand hint appears if either tutorial step is unfinished.
        if(GameData.isOverNewPlayerLeadEnterGame == 0 || GameData.isOverNewPlayerLeadEnterLevelTwo == 0)
        newPlayerLead();

    }
    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// MinimumTime with 90 gives "Complete the level in 90 seconds."; an unknown type gives an
    /// empty string, so the label reads just "2:" or "3:".
    /// </summary>
    private void getEvaluateInfo(ref string strInfo, int evaluateType, int evaluateNum)
    {
        switch ((EvaluateType)evaluateType)
        {
            case EvaluateType.MinimumTime:
                strInfo = "Complete the level in " + evaluateNum + " seconds.";
                break;
            case EvaluateType.SelfBlood:
                strInfo = "The core robot has more than " + evaluateNum + "% health.";
                break;
            case EvaluateType.SelfBossBlood:
                strInfo = "Has more than " + evaluateNum + " health.";
                break;
            case EvaluateType.SeaNPCNum:
                strInfo = "Destroy more than " + evaluateNum + " robots.";
                break;
            default:
                strInfo = string.Empty;
                break;
        }
    }

    void OnClickExit(GameObject button)
    {
        // Unity's Destroy takes effect at the end of the frame, so the chapter panel is still
        // redrawn in this call.
        Destroy(gameObject);
        //回到关卡界面
        UILevelChapter.instance.enableUILevelChapter();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="button"></param>
    void OnClickStart(GameObject button)
    {
        FlurryRecordControl.FlurryRecord(FlurryTitleID.Level, 0, GameData.currentPlayerLevel.levelID);
        UILoading.strSenceName = level.mapStr;
        Platform.HideFeatureView();
        // Destroyed through their instance fields before the loading screen is created.
        Destroy(UIChangeLevel.instance.gameObject);
        Destroy(UILevelChapter.instance.gameObject);
        Destroy(gameObject);
        UIControlLevel.instance.createLoading();
    }
    public void newPlayerLead()
    {
        btnExit.isEnabled = false;
        GameObject objShowHand = SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
        objShowHand.transform.parent = transform;
        objShowHand.transform.localScale = Vector3.one;
        // Parented first so the offset (80, -24) from Start is in this dialog's local space.
        objShowHand.transform.localPosition = btnStart.transform.localPosition + new Vector3(80, -24, 0);
        objShowHand.transform.localEulerAngles = Vector3.zero;
    }
}
