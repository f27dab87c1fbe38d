/*
 * Shows one chapter's level buttons and its three star-reward buttons, chosen by the static
 * chapter number. Awake wires click handlers on every button and calls init. init fetches the
 * chapter's player-level records, sets each button's background from its level's map, draws its
 * stars and fills the star bar. A level click stores the chosen record and opens the start screen;
 * a reward click records which reward was chosen and opens the reward screen. Both lock this panel
 * and the chapter-change panel first, and enableUILevelChapter re-runs init to redraw them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 
/// 关卡章节UI脚本
/// </summary>
public class UILevelChapter : MonoBehaviour {
	
	/// <summary>
	/// Order matters: index i pairs with listPlayerLevels[i], and OnClickButton matches clicks by
	/// the name "btnLevel" + (i+1), so element 0 must be named btnLevel1.
	/// </summary>
	public UIButton[] btnLevels;
    public UIButton btnFiveStar;
    public UIButton btnTenStar;
    public UIButton btnFifteenStar;

    public UIButton btnStarReward_01;
    public UIButton btnStarReward_02;
    public UIButton btnStarReward_03;

    public UISprite starProcess;
    public UILabel titleLabel;
    /// <summary>
    /// Bar width in pixels when 15 stars are earned; 9 stars gives 9/15 * 600 = 360.
    /// </summary>
    public float maxStarProcessLength = 600f;

    /// <summary>
    /// Set from btnLevels.Length in Awake; init reads listPlayerLevels[i] up to this count, so the
    /// fetched list must be at least this long.
    /// </summary>
    private int nCount;

    public List<PlayerLevelStruct> listPlayerLevels = new List<PlayerLevelStruct>();
    public UIChangeLevel uiChangeLevel;

    /// <summary>
    /// Looked up by a level's map name; a map missing from this table leaves the button background
    /// with an empty sprite name.
    /// </summary>
    private Dictionary<string, string> myDictionaryLevelBackgrounds = new Dictionary<string, string>()
    {
        {"chengShi_Boss","ChengShi_YeWan"},
        {"chengShi_JianMie_01","ChengShi_YeWan"},
        {"chengShi_JianMie_02","ChengShi_BaiTian"},
        {"chengShi_ShouHu","ChengShi_BaiTian"},
        {"chengShi_ZuJi","ChengShi_BaiTian"},

        {"gongChang_Boss","GongChang_BaiTian"},
        {"gongChang_JianMie_01","GongChang_WanShang"},
        {"gongChang_JianMie_02","GongChang_WanShang"},
        {"gongChang_ShouHu","GongChang_BaiTian"},
        {"gongChang_ZuJi","GongChang_BaiTian"},

        {"huoShan_Boss","HuoShan_BaiTian"},
        {"huoShan_JianMie_01","HuoShan_WanShang"},
        {"huoShan_JianMie_02","HuoShan_WanShang"},
        {"huoShan_Shouhu","HuoShan_WanShang"},
        {"huoShan_ZuJi","HuoShan_BaiTian"},

        {"shaMo_Boss","ShaMo_BaiTian"},
        {"shaMo_JianMie_01","ShaMo_YeWan"},
        {"shaMo_JianMie_02","ShaMo_BaiTian"},
        {"shaMo_ShouHu","ShaMo_YeWan"},
        {"shaMo_ZuJi","ShaMo_YeWan"},
    };

    /// <summary>
    /// 1-based chapter number, read by init from Awake, so it must be set before this panel is
    /// created; chapter 1 gives reward indices 0..2 below.
    /// </summary>
    public static int nChapter;
    /// <summary>
    /// Set just before the reward screen is created: (nChapter - 1) * 3 + 1..3, so chapter 2's
    /// second reward gives 5.
    /// </summary>
    [HideInInspector]
    public int currentStarIndex;
    /// <summary>
    /// Cleared in OnDestroy; UILevelStart uses it to re-enable or destroy this panel.
    /// </summary>
    public static UILevelChapter instance = null;
    void Awake()
    {
        instance = this;
        nCount = btnLevels.Length;
        for(int i=0;i<btnLevels.Length;i++)
        {
            UIEventListener.Get(btnLevels[i].gameObject).onClick += OnClickButton;
            // Added after OnClickButton, so the click sound plays after the selection logic runs.
            UIEventListener.Get(btnLevels[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        }
        UIEventListener.Get(btnStarReward_01.gameObject).onClick += OnClickStarReward;
        UIEventListener.Get(btnStarReward_02.gameObject).onClick += OnClickStarReward;
        UIEventListener.Get(btnStarReward_03.gameObject).onClick += OnClickStarReward;
        UIEventListener.Get(btnStarReward_01.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnStarReward_02.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnStarReward_03.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        // Runs after the handlers are wired, so the first state drawn is already clickable.
        init();
    }
    void OnDestroy()
    {
        instance = null;
    }

    public void init()
    {
        titleLabel.text = "Chapter " + nChapter;
        // The loops below index this list by button, so a list shorter than nCount throws out of
        // range.
        listPlayerLevels = PlayerLevelData.getPlayerLevelChapter(nChapter, 0, 5);

        for (int i = 0; i < nCount; i++)
        {
            UISprite tempBackground = btnLevels[i].transform.FindChild("Background").GetComponent<UISprite>();
            LevelStruct tempLevelData = LevelData.getLevelData(listPlayerLevels[i].levelID);
            string tempBackgroundName = string.Empty;
            // Checked first so an unmapped map name gives an empty sprite name instead of a
            // KeyNotFoundException.
            if(myDictionaryLevelBackgrounds.ContainsKey(tempLevelData.mapStr))
            {
                tempBackgroundName = myDictionaryLevelBackgrounds[tempLevelData.mapStr];
            }
            tempBackground.spriteName = tempBackgroundName;
        }
        for(int i=0;i<nCount;i++)
        {
            // Runs after the backgrounds are set; this decides each button's enabled state and
            // stars.
            setButtonState(btnLevels[i],listPlayerLevels[i]);
        }
        // Needs listPlayerLevels already fetched, since the star total comes from it.
        setStarReward();
    }
    void OnClickButton(GameObject button)
    {
        // If no button name matches, the current level is left as it was, but the panel is still
        // locked and the start screen still opens.
        for (int i = 0; i < nCount; i++)
        {
            string tempButtonName = "btnLevel" + (i+1).ToString();   
            if(button.gameObject.name == tempButtonName)
            {
                GameData.setCurrentPlayerLevel(listPlayerLevels[i]);
                
                break;
            }
        }
        disableUILevelChapter();
        UIControlLevel.instance.createLevelStart();
    }
    void OnClickStarReward(GameObject button)
    {
        if(btnStarReward_01.gameObject == button.gameObject)
        {
            // Chapter 3, first reward: (3 - 1) * 3 + 1 = 7.
            currentStarIndex = (nChapter - 1)*3+1;
            disableUILevelChapter();
            UIControlLevel.instance.createChapterReward();
        }else if(btnStarReward_02.gameObject == button.gameObject)
        {
            currentStarIndex = (nChapter - 1)*3+2;
            disableUILevelChapter();
            UIControlLevel.instance.createChapterReward();

        }else if(btnStarReward_03.gameObject == button.gameObject)
        {
            currentStarIndex = (nChapter - 1)*3+3;
            disableUILevelChapter();
            UIControlLevel.instance.createChapterReward();
        }
    }
    /// <summary>
    /// A locked level disables its button and shows three empty stars; an unlocked one fills the
    /// first min(grade, 3) stars and empties the rest. Each of the three star children must exist.
    /// </summary>
    private void setButtonState(UIButton button,PlayerLevelStruct playerLevel)
    {
        UISprite[] stars = new UISprite[3];
        stars[0] = button.transform.FindChild("starOne").GetComponent<UISprite>();
        stars[1] = button.transform.FindChild("starTwo").GetComponent<UISprite>();
        stars[2] = button.transform.FindChild("starThree").GetComponent<UISprite>();
        if (playerLevel.isUnlock != 0)
        {
            button.isEnabled = true;
            if (playerLevel.grade == 0)
            {
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].spriteName = "Star_DiBan";
                    stars[i].MakePixelPerfect();
                }
            }
            else
            {
                // Declared outside the loop so the second loop carries on where the first stopped;
                // grade 2 fills stars 0 and 1 and empties star 2, and a negative grade empties all
                // three.
                int i=0;
                for (i = 0; i < playerLevel.grade && i < 3; i++)
                {
                    stars[i].spriteName = "Star";
                    stars[i].MakePixelPerfect();
                }
                for (; i < 3; i++)
                {
                    stars[i].spriteName = "Star_DiBan";
                    stars[i].MakePixelPerfect();
                }
            }
        }
        else
        {
            button.isEnabled = false;
            for(int i=0;i<stars.Length;i++)
            {
                stars[i].spriteName = "Star_DiBan";
                stars[i].MakePixelPerfect();
            }
        }

    }

    private void setStarReward()
    {
        int count = btnLevels.Length;
        int totalStars = 0;
        for(int i=0;i<count;i++)
        {
            int tempStar = listPlayerLevels[i].grade;
            // Each level adds at most 3 stars and never less than 0, so five levels total 0..15.
            tempStar = tempStar > 3 ? 3 : tempStar;
            tempStar = tempStar < 0 ? 0 : tempStar;
            totalStars+=tempStar;
        }
        // The 1.0f forces float division, and the cast truncates: 7 stars gives 7/15 * 600 = 280.
        starProcess.width = (int)((totalStars * 1.0f/15) *maxStarProcessLength);
        // 5, 10 and 15 stars unlock rewards one, two and three. Claim states are read at
        // zero-based (nChapter - 1) * 3 + 0..2, one less than currentStarIndex for the same
        // reward.
        if(totalStars < 5)
        {
            setBtnStarReward(btnStarReward_01, false, GameData.chapterRewardObtainState[(nChapter - 1) * 3]);
            setBtnStarReward(btnStarReward_02, false, GameData.chapterRewardObtainState[(nChapter - 1) * 3+1]);
            setBtnStarReward(btnStarReward_03, false, GameData.chapterRewardObtainState[(nChapter - 1) * 3+2]);
        }else if(totalStars < 10)
        {
            setBtnStarReward(btnStarReward_01, true, GameData.chapterRewardObtainState[(nChapter - 1) * 3]);
            setBtnStarReward(btnStarReward_02, false, GameData.chapterRewardObtainState[(nChapter - 1) * 3+1]);
            setBtnStarReward(btnStarReward_03, false, GameData.chapterRewardObtainState[(nChapter - 1) * 3+2]);
        }else if(totalStars < 15)
        {
            setBtnStarReward(btnStarReward_01, true, GameData.chapterRewardObtainState[(nChapter - 1) * 3]);
            setBtnStarReward(btnStarReward_02, true, GameData.chapterRewardObtainState[(nChapter - 1) * 3+1]);
            setBtnStarReward(btnStarReward_03, false, GameData.chapterRewardObtainState[(nChapter - 1) * 3+2]);
        }else
        {
            setBtnStarReward(btnStarReward_01, true, GameData.chapterRewardObtainState[(nChapter - 1) * 3]);
            setBtnStarReward(btnStarReward_02, true, GameData.chapterRewardObtainState[(nChapter - 1) * 3+1]);
            setBtnStarReward(btnStarReward_03, true, GameData.chapterRewardObtainState[(nChapter - 1) * 3+2]);
        }
    }
    /// <summary>
    /// Reached reward: enabled, with the unclaimed sprite when obtainState is 0 and the claimed
    /// sprite otherwise. Unreached: disabled with the claimed sprite. A null button is ignored.
    /// </summary>
    public void setBtnStarReward(UIButton button, bool isStarNumContent=false,int obtainState=0)
    {
        if (null == button)
        {
            return;
        }
        UISprite tempBackground = button.transform.FindChild("Background").transform.GetComponent<UISprite>();
        if(isStarNumContent)
        {
            button.isEnabled = true;
            if(obtainState == 0)
            {
                tempBackground.spriteName = "JiangLi_WeiLinQu";
            }else
                tempBackground.spriteName = "JiangLi_YiLinQu";
        }
        else
        {
            button.isEnabled = false;
            tempBackground.spriteName = "JiangLi_YiLinQu";
        }
        // Resizes the sprite to its new image.
        tempBackground.MakePixelPerfect();
    }
    /// <summary>
    /// Disables every level and reward button whether or not it was unlocked; with isSelf true the
    /// chapter-change panel is also disabled, with false passed on.
    /// </summary>
    public void disableUILevelChapter(bool isSelf=true)
    {
        for(int i=0;i<btnLevels.Length;i++)
        {
            btnLevels[i].isEnabled = false;
        }
        btnStarReward_01.isEnabled = false;
        btnStarReward_02.isEnabled = false;
        btnStarReward_03.isEnabled = false;
        if (isSelf)
        {
            UIChangeLevel.instance.disableUIChangeLevel(false);
        }
    }
    public void enableUILevelChapter(bool isSelf = true)
    {
        // Redraws through init instead of enabling everything, so locked levels and unreached
        // rewards stay disabled.
        init();
        if (isSelf)
        {
            UIChangeLevel.instance.enableUIChangeLevel(false);
        }
    }
    /// <summary>
    /// 新手引导，使其他按键不能用
    /// </summary>
    public void newPlayerLead()
    {
        // The tutorial lock applies only in chapter 1 and leaves only the first button in the
        // state init gave it.
        if (nChapter != 1)
            return;
        for (int i = 1; i < btnLevels.Length; i++)
        {
            btnLevels[i].isEnabled = false;
        }
    }
    public void newPlayerLeadEnterLevelTwo()
    {
        if (nChapter != 1)
            return;
        // Enables the second button even if it is locked; needs at least two buttons.
        for (int i = 0; i < btnLevels.Length;i++ )
            btnLevels[i].isEnabled = false;
        btnLevels[1].isEnabled = true;
        
    }
}
