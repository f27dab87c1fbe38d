/*
 * Shows the reward for the star milestone selected in UILevelChapter and lets the player claim it.
 * The reward is read in Awake and shown as gold when its money type is 1 and as diamonds
 * otherwise. Claiming adds the amount to GameData, records the claim and closes the panel, handing
 * control back to the chapter panel.
 */
using UnityEngine;

public class UIChapterReward : MonoBehaviour
{

    public UIButton btnExit; //退出奖励界面
    public UIButton btnObtain; //获取奖励

    public UISprite moneyType; //奖励的金币的类型
    public UILabel moneyNum; //奖励的金币数量

    public static UIChapterReward instance;

    public StarAwardStruct currentStarAward; //当前的星级奖励信息

    void Awake()
    {
        instance = this;

        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
        UIEventListener.Get(btnObtain.gameObject).onClick += OnClickObtain;
        UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnObtain.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        // Requires UILevelChapter.instance to exist, with currentStarIndex already set, before
        // this panel wakes.
        currentStarAward = StarAwardData.getStarAwardData(UILevelChapter.instance.currentStarIndex);

        init();
    }

    void init()
    {
        if (currentStarAward != null)
        {
            // Without a reward entry, the amount and icon keep the values they had in the prefab.
            moneyNum.text = "" + currentStarAward.moneyNum;
            if (currentStarAward.moneyType == 1)
            {
                moneyType.spriteName = "gold3";
            }
            else
            {
                moneyType.spriteName = "diamond_03";
            }
        }

        // The saved claim states are read at currentStarIndex - 1, so star 1 reads entry 0. The
        // setter in OnClickObtain is passed the star index unchanged.
        if (GameData.chapterRewardObtainState[UILevelChapter.instance.currentStarIndex - 1] == 1)//表示已领取
        {
            UILabel label = btnObtain.transform.GetComponentInChildren<UILabel>();
            label.text = "OBTAINED";
            btnObtain.isEnabled = false;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnClickExit(GameObject button)
    {
        // instance is cleared right away because Destroy takes effect later in the frame, before
        // OnDestroy runs.
        instance = null;
        Destroy(this.gameObject);

        UILevelChapter.instance.enableUILevelChapter();
    }

    void OnClickObtain(GameObject button)
    {
        if (currentStarAward.moneyType == 1)
        {
            GameData.AddGold(currentStarAward.moneyNum);
        }
        else
        {
            GameData.AddDiamond(currentStarAward.moneyNum);
        }
        // Marks this star's reward as claimed, so init shows OBTAINED and disables the button the
        // next time the panel opens.
        GameData.setChapterRewardObtainState(UILevelChapter.instance.currentStarIndex, 1);

        instance = null;
        Destroy(this.gameObject);

        UILevelChapter.instance.enableUILevelChapter();
    }
}
