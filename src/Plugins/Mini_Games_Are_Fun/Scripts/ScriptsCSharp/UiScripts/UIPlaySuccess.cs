/*
 * Shows the level-cleared screen and settles the win. Before any animation, init grades the two
 * objectives, grants stars, gold and experience, unlocks the next level, and updates the task
 * counters and analytics. startWin then plays the win sound, starts any beginner lead and, if the
 * player's grade rose, plays a level-up sequence. It hands off to starGradeShow, which reveals the
 * stars and calls showFullScreenSmall to pick a rating prompt, sale window, full-screen view or
 * feature view. Update and the static instance let those overlays hand the buttons back.
 */
using UnityEngine;
using System.Collections;
public class UIPlaySuccess : MonoBehaviour  
{
	public UIButton btnBackRobots;
	
	public UIButton btnReset;
	
	public UIButton btnNextLevel;
	
	public UISprite[] starGrade;
	
	public UILabel[] labelPlayInfo;
	
	public UISprite[] evaluateState;
	
	public UISprite winTitle;
		
	public UILabel winTitleLabel;
	
	public UILabel goldLabel;
	
	public UILabel expLabel;
	
	public UISprite wingLeftSprite;
	public UISprite wingRightSprite;
		
	public static UIPlaySuccess instance;
	
	public float playGameTime;
	
	public float useBlood;
	
	public int seaAiNum;
	
	/// <summary>
	/// Percentage bonus on experience applied in init. For example, 20 turns 100 experience into
	/// 120.
	/// </summary>
	public static int addLevelExperienceRatioNum;
	
	/// <summary>
	/// Percentage bonus on gold, applied in init the same way.
	/// </summary>
	public static int addLevelRewardRatioNum;
	
	public bool isShowFullScrenSmall;
	
	public bool isShowFeatureView;
	
	private GameObject uiShowFullScreenSmall;
	
	public Vector3 handHintPosition;
	public Vector3 handHintEulerAngles;
	
	private GameObject handHint;

	/// <summary>
	/// Number of star slots. starGrade and the sprite loops in init assume at least this many
	/// entries.
	/// </summary>
	public static int STAR_NUMBER=3;
	
	/// <summary>
	/// The player's grade before this win's experience is added. startWin compares it with the new
	/// grade.
	/// </summary>
	private int currentGradeNum;
	/// <summary>
	/// Stars earned this time: one for clearing, plus one for each objective met now or earned
	/// before, so 1 to 3.
	/// </summary>
	private int nGrade=1;

	public bool isNewPlayerLead;
	private void Awake() 
	{
		instance=this;
		
		UIEventListener.Get(btnBackRobots.gameObject).onClick += OnClickBack;
		UIEventListener.Get(btnReset.gameObject).onClick += OnClickContinue;
		UIEventListener.Get(btnNextLevel.gameObject).onClick += OnClickNextLevel;
		
		UIEventListener.Get(btnBackRobots.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnReset.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnNextLevel.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		
		// Play time without pauses, used by the MinimumTime objective.
		playGameTime=GameController.instance.endTime-GameController.instance.startTime;
		playGameTime-=UIPlayPause.pauseTime;
		
		seaAiNum=GameController.instance.seaCount;
		
		init();
		
		StartCoroutine(startWin());
	}

	private IEnumerator startWin()
	{
		SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.UI_Win, true);
		
		// First clear of level 1 before the weapon-buy lead: the lead starts. If the rating prompt
		// is still unseen, all buttons stay off, because showFullScreenSmall opens that prompt in
		// this case.
		if(1==GameData.currentPlayerLevel.levelID && 0==GameData.isOverNewPlayerLeadWeaponBuy)
		{
			newPlayerLead();
			
			//隐藏评分界面
			if(0==GameData.isOverShowRate)
			{
				disableUI();
			}
		}
		
		//第一次通关关卡2，创建新手引导
		if(2==GameData.currentPlayerLevel.levelID && 0==GameData.isOverNewPlayerLeadRobotBuy)
		{
			newPlayerLead();
		}
		
		winTitleLabel.text=string.Empty;
		// Experience needed for the next grade, shown as a full bar during the level-up text.
		int upgradeExperienceNum=LevelExperience.getLevelExperienceData(GameData.gradeNum+1).experienceNum;
		
		int count=starGrade.Length;
		for(int i=0; i<count; i++)
		{
			starGrade[i].gameObject.SetActiveRecursively(false);
		}
		
		// When the grade rose, each text shows for about one second of summed deltaTime: first
		// EXP, then LEVEL UP, then LV with the new grade, about three seconds in all. The loop
		// yields once per frame.
		if(currentGradeNum<GameData.gradeNum)
		{
			winTitle.gameObject.SetActiveRecursively(false);
			float time=0;
			while(true)
			{
				if(time<1.0f)
				{
					winTitleLabel.text="EXP " + upgradeExperienceNum + "/" + upgradeExperienceNum;
				}
				else
					if(time<2.0f)
				{
					winTitleLabel.text="LEVEL UP";
				}
				else
					if(time<3.0f)
				{
					winTitleLabel.text="LV " + GameData.gradeNum;
				}
				else
				{
					break;
				}
				time+=Time.deltaTime;
				yield return new WaitForSeconds(0);
			}
			winTitleLabel.text=string.Empty;
			winTitleLabel.gameObject.SetActiveRecursively(false);
			winTitle.gameObject.SetActiveRecursively(true);
		}
		
		StartCoroutine(starGradeShow());
	}
	
	private IEnumerator starGradeShow()
	{
		// The first star appears at once, the second after 0.5 s and the third after 1.0 s, and
		// the loop ends after 1.2 s. All three slots are shown; init has already chosen filled or
		// empty sprites for them.
		float starTime=0;
		starGrade[0].gameObject.SetActiveRecursively(true);
		SingletonDontDestroy<PlaySoundControl>.Instance.UIStarsPlaySound(nGrade);
		while(true)
		{
			if(starTime>0.5f)
			{
				starGrade[1].gameObject.SetActiveRecursively(true);
			}
			if(starTime>1.0f)
			{
				starGrade[2].gameObject.SetActiveRecursively(true);
			}
			if(starTime>1.2f)
			{
				break;
			}
			starTime+=Time.deltaTime;
			yield return new WaitForSeconds(0);
		}
		
		showFullScreenSmall();
	}
	
	public void showFullScreenSmall()
	{
		// The first clear of level 1, while the rating prompt is unseen, opens that prompt once
		// and disables the buttons.
		if(1==GameData.currentPlayerLevel.levelID && GameData.isOverShowRate==0)
		{
			//第一次打开显示评分
			UIControlLevel.instance.createRate();
			GameData.setOverShowRate();
			disableUI();
		}
		else
		{
			// Otherwise, the real time since GameData.startGameTime is added to a running total.
			float intervalTime=Time.realtimeSinceStartup-GameData.startGameTime;
			GameData.timeShowFullScreenSmall+=intervalTime;
			
			//游戏通关次数达到5次，显示手机销售推广窗口
			if(GameData.victorySuccessCount>=5)
			{
				UISalesPromotion.Init();
				if(false==UISalesPromotion.isEndSalePromotion && UISalesPromotion.isStartSalePromotion)
				{
					//创建一个手机销售推广窗口
					UIControlLevel.instance.createSalePush();
					//隐藏界面,设置为游戏失败，让手机销售推广提示界面可以点击。
					disableUI();
					GameData.setGameFail();
				}
			}
			else
				if(GameData.timeShowFullScreenSmall>=60.0f)
				{
					FlurryRecordControl.FlurryRecord(FlurryTitleID.View, (int)FlurryViewID.FullScreenSmall, 0);
					uiShowFullScreenSmall=SingletonDontDestroy<NewGameObject>.Instance.createUIShowFullScreenSmall();
					isShowFullScrenSmall=true;
					GameData.timeShowFullScreenSmall=0.0f;
				}
				else
				{
					Platform.ShowFeatureView();
					// Recorded so the button handlers hide the feature view only when it was
					// opened here.
					isShowFeatureView=true;
				}
		}
	}
	
	private void init()
	{
		string strInfo=string.Empty;
		LevelStruct currentLevelStruct=LevelData.getLevelData(GameData.currentPlayerLevel.levelID);

		// Marks the entry leads as done on the first clear of level 1 or level 2.
		if(GameData.currentPlayerLevel.levelID==1 && GameData.isOverNewPlayerLeadEnterGame==0)
		{
			GameData.setOverNewPlayerLeadEnterGame();
		}
		if(GameData.currentPlayerLevel.levelID==2 && GameData.isOverNewPlayerLeadEnterLevelTwo==0)
		{
			GameData.setOverNewPlayerLeadEnterLevelTwo();
		}
		
		strInfo="1:Complete the level";
		labelPlayInfo[0].text=strInfo;
		bool isSuccess=false;
		
		// Objective one decides star two, and is saved the first time it is met. If that star was
		// earned in an earlier run, isSuccess is forced true so it still counts.
		isSuccess=getEvaluateInfo(ref strInfo, currentLevelStruct.evaluateOneType, currentLevelStruct.evaluateOneNum);
		//如果未获得1颗星，设置获得一颗星
		if(GameData.currentPlayerLevel.isGetStarSecond==0)
		{
			if( isSuccess==true)
			{
				PlayerLevelData.gainStarSecond(GameData.currentPlayerLevel);
			}
		}
		else
		{
			//强行设置为获得红色星，是为了未完成1颗星条件时，让红色星显示出来。
			isSuccess=true;
		}
		
		strInfo="2:"+strInfo;
		labelPlayInfo[1].text=strInfo;
		// For example, with objective one met now and star three earned before, nGrade goes 1, 2,
		// 3. An unmet objective blanks its evaluateState mark.
		if(isSuccess)
		{
			nGrade++;
		}
		else
		{
			evaluateState[1].spriteName="NULL";
		}
		
		isSuccess=getEvaluateInfo(ref strInfo, currentLevelStruct.evaluateTwoType, currentLevelStruct.evaluateTwoNum);
		//如果未获得2颗星，设置获得2颗星
		if(GameData.currentPlayerLevel.isGetStarThird==0)
		{
			if( isSuccess==true)
			{
				PlayerLevelData.gainStarThird(GameData.currentPlayerLevel);
			}
		}
		else
		{
			//强行设置为获得红色星，是为了未完成2颗星条件时，让红色星显示出来。
			isSuccess=true;
		}
		
		strInfo="3:"+strInfo;
		labelPlayInfo[2].text=strInfo;
		if(isSuccess)
		{
			nGrade++;
		}
		else
		{
			evaluateState[2].spriteName="NULL";
		}
		
		// Reward scaled by the percentage bonus and truncated. For example, 150 gold with a 10
		// bonus gives 165.
		int goldNum=(int)(currentLevelStruct.rewardGoldNum*(1.0f+addLevelRewardRatioNum*0.01f));
		GameData.AddGold(goldNum);
		goldLabel.text=string.Empty+goldNum;
		
		int experienceNum=(int)(currentLevelStruct.baseExperienceNum*(1.0f+addLevelExperienceRatioNum*0.01f));
		// Captured before AddExperience so startWin can detect a grade rise.
		currentGradeNum=GameData.gradeNum;
		GameData.AddExperience(experienceNum);
		expLabel.text=string.Empty+experienceNum;
		
		PlayerLevelData.AddGrade(GameData.currentPlayerLevel, nGrade);
		
		int count=0;
		// The first nGrade slots get filled sprites and the rest get empty ones, with slot 2 using
		// the large variants. For example, nGrade 2 gives small, small, then large empty.
		for(count=0; count<nGrade; count++)
		{
			if(count==2)
			{
				starGrade[count].spriteName="Star_Da";
			}
			else
			{
				starGrade[count].spriteName="Star_Xiao";
			}
		}
		for(; count<STAR_NUMBER; count++)
		{
			if(count==2)
			{
				starGrade[count].spriteName="Star_Da_DiBan";
			}
			else
			{
				starGrade[count].spriteName="Star_Xiao_DiaBan";
			}
		}
		
		// Unlocks the next level when data exists for it. After the last level the lookup returns
		// null and nothing is unlocked.
		PlayerLevelStruct nextPlayerLevel=PlayerLevelData.getPlayerLevelData(GameData.currentPlayerLevel.levelID+1);
		if(nextPlayerLevel!=null)
		{
			PlayerLevelData.unLockLevel(nextPlayerLevel, 1);
		}
		
		TaskControl.setOverLevelNum(TaskControl.overLevelNum+1);
		
		// Counts the clear under its mode. Other modes are counted only in overLevelNum.
		switch(GameController.instance.currentLevelMode)
		{
		case LevelMode.WipeOut:
			TaskControl.setOverWipeOutNum(TaskControl.overWipeOutNum+1);
			break;
		case LevelMode.Defense:
			TaskControl.setOverDefenseNum(TaskControl.overDefenseNum+1);
			break;
		case LevelMode.Snipe:
			TaskControl.setOverSnipeNum(TaskControl.overSnipeNum+1);
			break;
		case LevelMode.Boss:
			TaskControl.setOverBossNum(TaskControl.overBossNum+1);
			break;
		}

		// Stores 1 so the next failure skips the sale window in UIPlayFail.
		GameData.setLastTimeGameResult(1);
		
		GameData.setGameSuccess();
		
		FlurryRecordControl.FlurryRecord(FlurryTitleID.Level, (int)FlurryLevelNameID.Pass, GameData.currentPlayerLevel.levelID);
		
		FlurryRecordControl.FlurryRecord(FlurryTitleID.PlayerLevel, 0, GameData.gradeNum);
		
		// nGrade 1 to 3 maps to star id 0 to 2.
		FlurryStarsNameID flurryStarID=(FlurryStarsNameID)(nGrade-1);
		FlurryRecordControl.FlurryRecord(FlurryTitleID.Stars, (int)flurryStarID, GameData.currentPlayerLevel.levelID);
	}

	private void Update()
	{
		// When the platform hides the full-screen view, the overlay is removed. Then either the
		// beginner lead is restored or all buttons come back.
		if(isShowFullScrenSmall && !Platform.IsFullScreenSmallShowing())
		{
			Destroy(uiShowFullScreenSmall.gameObject);
			isShowFullScrenSmall=false;
			
			if(isNewPlayerLead)
			{
				newPlayerLead();
			}
			else
			{
				enableUI();	
			}
		}
	}
	
	/// <summary>
	/// 判定相应条件，返回真则满足，返回假则没有满足
	/// </summary>
	/// <returns>
	/// The evaluate info.
	/// </returns>
	/// <param name='evaluateType'>
	/// Evaluate type.
	/// </param>
	private bool getEvaluateInfo(ref string strInfo, int evaluateType, int evaluateNum)
	{
		// Sets strInfo to the objective text and returns whether the objective was met.
		// MinimumTime passes when, say, 45 s of play meets a limit of 60. The health types compare
		// the current-to-max ratio with evaluateNum percent, e.g. 0.8 > 0.5 for 50. SeaNPCNum
		// passes when seaCount reaches evaluateNum. Unknown types give empty text and false.
		bool isSuccess=false;
		
		switch((EvaluateType)evaluateType)
		{
			// 最短时间
		case EvaluateType.MinimumTime:
			strInfo="Complete the level in " + evaluateNum + " seconds.";
			if(playGameTime<=evaluateNum)
			{
				isSuccess=true;
			}
			break;
			
			//  base自身血量 
		case EvaluateType.SelfBlood:
			strInfo="The core robot has more than " + evaluateNum + "% health.";
			if(RobotControl.instance.currentBloodNum/RobotControl.instance.maxBloodNum>evaluateNum*0.01f)
			{
				isSuccess=true;
			}
			break;
			
			// 防守目标(防守Boss)完整度
		case EvaluateType.SelfBossBlood:
			strInfo="Has more than " + evaluateNum + " health.";
			if(GameController.instance.npcDefense.currentBloodNum/GameController.instance.npcDefense.maxBloodNum>evaluateNum*0.01f)
			{
				isSuccess=true;
			}
			break;
			
			// 海上敌人数量
		case EvaluateType.SeaNPCNum:
			strInfo="Destroy more than " + evaluateNum + " robots.";
			if(seaAiNum>=evaluateNum)
			{
				isSuccess=true;
			}
			break;
			
		default:
			strInfo=string.Empty;
			break;
		}
		
		return isSuccess;
	}
	
	private void Destroy()
	{
		// Resets both bonus percentages to zero and clears the static instance.
		addLevelExperienceRatioNum=0;
		addLevelRewardRatioNum=0;
		
		instance=null;
	}
	
	private void OnClickBack(GameObject button)
	{		
		// Hides the feature view only if showFullScreenSmall opened it. It then ends the game and
		// reloads Main with the Robots screen as the target.
		if(isShowFeatureView)
		{
			Platform.HideFeatureView();
		}
		GameData.gameUIName=UIName.Robots;
		Destroy(gameObject);
		GameController.instance.endGame();
		Application.LoadLevel("Main");
	}
	
	private void OnClickContinue(GameObject button)
	{
		if(isShowFeatureView)
		{
			Platform.HideFeatureView();
		}
		// The button named reset is wired to this handler: the controller restarts the level.
		GameController.instance.reset();
		Destroy(gameObject);
	}
	
	private void OnClickNextLevel(GameObject button)
	{
		if(isShowFeatureView)
		{
			Platform.HideFeatureView();
		}
		
		// The next-level button returns to the Levels screen through Main.
		GameData.gameUIName=UIName.Levels;
		Destroy(gameObject);
		GameController.instance.endGame();
		Application.LoadLevel("Main");
	}

	#region 新手引导游戏天数

	public void newPlayerLead()
	{
		// isNewPlayerLead makes Update restore this state, rather than enable all buttons, after
		// the full-screen view closes. Only back stays usable. The hint is created once, placed at
		// an offset of (60, -24) from the back button and rotated by handHintEulerAngles.
		isNewPlayerLead=true;
		disableUI();
		btnBackRobots.isEnabled=true;

		if(null==handHint)
		{			
			handHint=SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
			handHint.transform.parent=this.transform;
			handHint.transform.localScale=Vector3.one;
			handHint.transform.localPosition=btnBackRobots.transform.localPosition+new Vector3(60, -24, 0);
			handHint.transform.localEulerAngles=handHintEulerAngles;
		}
	}
	
	#endregion
	
	public void disableUI()
	{
		btnBackRobots.isEnabled=false;
		
		btnReset.isEnabled=false;
		
		btnNextLevel.isEnabled=false;
	}
	
	public void enableUI()
	{
		btnBackRobots.isEnabled=true;
		
		btnReset.isEnabled=true;
		
		btnNextLevel.isEnabled=true;
	}

}
