/*
 * Seven-day login reward panel. init asks Platform for the current bonus index and uses
 * setSevenLoadButton to paint each of the seven buttons as claimed, claimable or locked. Clicking
 * the claimable button grants its gold or diamonds and marks it claimed. It then tells Platform to
 * record the claim and sets bonusIndex to -1, so further clicks are ignored. The static bonusIndex
 * is shared by lookIsGetReward, init and the click handler.
 */
using UnityEngine;

public class UISevenDayLoad : MonoBehaviour 
{
	private enum BonusState
	{
		Yesterday=1,
		Today=2,
		Tomorrow=3
	}

	/// <summary>
	/// Both bonus counters are reduced modulo this value to a button index, so btnSevenLoad needs
	/// at least seven entries.
	/// </summary>
	private const int BONUS_ITEM_COUNT = 7;		//计算为转,用于计算连续第几天登陆

	public UIButton btnExit;					//退出按钮
	public UIButton[] btnSevenLoad;				//七日物品的按钮

	private static int bonusIndex;				//计算出的按钮团体中的按钮的下标

	public static UISevenDayLoad instance = null;

    /// <summary>
    /// 是否或领取奖励
    /// </summary>
    /// <returns></returns>
    public static bool lookIsGetReward()
    {
        // Returns true only when Platform reports -1, and leaves that value in the static
        // bonusIndex as a side effect.
        bonusIndex = Platform.GetBonusCount();
        if (bonusIndex == -1)
        {
            return true;
        }
        return false;
    }
	private void Awake()
	{
		instance = this;
		// 按钮事件绑定
		UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
		UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

		for (int i=0; i<btnSevenLoad.Length; i++)
		{
			UIEventListener.Get(btnSevenLoad[i].gameObject).onClick += OnClickSevenLoad;
			UIEventListener.Get(btnSevenLoad[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		}
		init();

	}

	private void init()
	{
        bonusIndex = Platform.GetBonusCount();

        if (bonusIndex == -1) //每周都过了奖励时间
		{
            int tempCount = Platform.GetBonusAlreadyGot();
            Debug.Log(" Platform.GetBonusAlreadyGot() = " + Platform.GetBonusAlreadyGot());
			// Example: 9 already got gives 9 % 7 = 2, so buttons 0, 1 and 2 show as claimed and 3
			// to 6 as locked.
			tempCount %= BONUS_ITEM_COUNT;
			for (int i=0;i<BONUS_ITEM_COUNT; i++)
			{
				if(i<=tempCount) //设置灰掉的按钮
				{
					setSevenLoadButton(btnSevenLoad[i], BonusState.Yesterday, i);
				}
				else //清除其他按钮
				{
					setSevenLoadButton(btnSevenLoad[i], BonusState.Tomorrow, i);
				}
			}
		}
		else //设置上亮起来的按钮
		{
			// A count of 8 wraps to index 1: button 1 is claimable, button 0 claimed, buttons 2 to
			// 6 locked; the loop skips the equal index because it was set just above.
			bonusIndex %= BONUS_ITEM_COUNT;
			setSevenLoadButton(btnSevenLoad[bonusIndex], BonusState.Today, bonusIndex);
			for (int i=0; i<BONUS_ITEM_COUNT; i++)
			{
				if(i < bonusIndex)
				{
					setSevenLoadButton(btnSevenLoad[i], BonusState.Yesterday, i);
				}
				if (i > bonusIndex)
				{
					setSevenLoadButton(btnSevenLoad[i], BonusState.Tomorrow, i);
				}
			}
		}
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void OnClickExit (GameObject button)
	{
		// Destroy takes effect later in the frame; the main UI is re-enabled straight away.
		Destroy (gameObject);
		UIMain.instance.enableUI ();
	}
	/// <summary>
	/// 不让补领 判断是否领取
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnClickSevenLoad(GameObject button)
	{
		int tempIndex = -1;
		for (int i=0; i < BONUS_ITEM_COUNT; i++)
		{
			if(ReferenceEquals(btnSevenLoad[i].gameObject, button.gameObject))
			{
				tempIndex = i;
				break;
			}
		}

		// Only the button at bonusIndex reacts; once a claim sets bonusIndex to -1 no button
		// matches, so a reward cannot be taken twice from this panel.
		if(tempIndex == -1 || tempIndex != bonusIndex)
		{
			return;
		}

		//获得领取的物品
		SevenDayStruct tempStruct = SevenDayData.getSevenDayData(bonusIndex + 1);
		// rewardType 1 adds gold; any other value adds diamonds.
		if (tempStruct.rewardType == 1)//金币
		{
			GameData.AddGold(tempStruct.rewardNum);
		}
		else//钻石
		{
			GameData.AddDiamond(tempStruct.rewardNum);
		}
		 
		//设置昨天状态
		setSevenLoadButton(button.transform.GetComponent<UIButton>(), BonusState.Yesterday, bonusIndex);

		FlurryRecordControl.FlurryRecord(FlurryTitleID.View,1,bonusIndex + 1);

		//记录领取奖励日期和总奖励天数
		Platform.SetBonusCount();
		bonusIndex = -1;
	}

	/// <summary>
	/// 设置按钮状态
	/// </summary>
	/// <param name="btn">UIButton.</param>
	/// <param name="bonusState">BonusState.</param>
	/// <param name="i">The index.</param>
	private void setSevenLoadButton(UIButton btn, BonusState bonusState, int i)
	{
		// The reward table is read one-based, so button 0 reads day 1.
		SevenDayStruct tempStruct = SevenDayData.getSevenDayData(i + 1);

		UILabel tempGoldLabel = btn.transform.FindChild("Label").GetComponent<UILabel>();
		UISprite tempGoldSprite = btn.transform.FindChild("gold").GetComponent<UISprite>();
		UISprite tempBackgroundSprite = btn.transform.FindChild("Background").GetComponent<UISprite>();
		Transform tempStateTransform = btn.transform.FindChild("state");
		Transform tempStateLabelTransform = btn.transform.FindChild("stateLabel");
		Transform tempShadeTransform = btn.transform.FindChild("shade");		


		// Index 0 is raised to 1 for the sprite suffix only, so the first two days share an icon:
		// a gold reward gives "gold1", otherwise "diamond_01".
		if (i == 0)
		{
			i = 1;
		}
		string tempName;
		if (tempStruct.rewardType == 1) //是金币
		{
			tempName = "gold" + i;
			tempGoldSprite.spriteName = tempName;
		}
		else
		{
			tempName = "diamond" + "_0"  + i;
			tempGoldSprite.spriteName = tempName;
		}
		tempName = "" + tempStruct.rewardNum;
		tempGoldLabel.text = tempName;
		
		// Claimed shows the "state" child and keeps the button enabled; Today shows "stateLabel"
		// and raises the background to depth 3; Tomorrow shows "stateLabel" and the shade and
		// disables the button so it cannot be clicked.
		switch (bonusState) {

			case BonusState.Yesterday:
			tempStateLabelTransform.gameObject.SetActiveRecursively(false);
			tempStateTransform.gameObject.SetActiveRecursively(true);
			tempShadeTransform.gameObject.SetActiveRecursively(false);

			btn.isEnabled = true;
			break;
			
		case BonusState.Today:
			tempStateLabelTransform.gameObject.SetActiveRecursively(true);
			tempStateTransform.gameObject.SetActiveRecursively(false);
			tempShadeTransform.gameObject.SetActiveRecursively(false);

			btn.isEnabled = true;
			tempBackgroundSprite.depth = 3;
			break;
			
		case BonusState.Tomorrow:
			tempStateLabelTransform.gameObject.SetActiveRecursively(true);
			tempStateTransform.gameObject.SetActiveRecursively(false);
			tempShadeTransform.gameObject.SetActiveRecursively(true);
			btn.isEnabled = false;
			break;
		}
	}
}
