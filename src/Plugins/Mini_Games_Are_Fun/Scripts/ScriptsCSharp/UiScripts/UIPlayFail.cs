/*
 * Shows the level-failed screen. Awake wires the retry and back buttons, and each button also
 * plays the click sound. It then works out the played time, fills three objective labels from the
 * level's data and records the failure. The lose sound and the promotion or feature-view step are
 * deferred to the end of the frame. The static instance lets UISalePush find this screen and
 * re-enable its buttons, and OnDestroy clears it. While the beginner lead is unfinished, the back
 * button is disabled and a hand hint points at retry.
 */
using UnityEngine;
using System.Collections;
public class UIPlayFail : MonoBehaviour 
{
	public UIButton btnBackRobots;
	
	public UIButton btnReset;

	public UILabel evaluateInfo_01;
	public UILabel evaluateInfo_02;
	public UILabel evaluateInfo_03;

	public static UIPlayFail instance;
	
	public float playGameTime;
	
	public bool isShowFullScrenSmall;
	
	public bool isShowFeatureView;
	
	private GameObject uiShowFullScreenSmall;
	private void Awake() 
	{
		UIEventListener.Get(btnReset.gameObject).onClick += OnClickReset;
		UIEventListener.Get(btnBackRobots.gameObject).onClick += OnClickBackRobots;
		
		UIEventListener.Get(btnReset.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnBackRobots.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		
		instance = this;
		// Active play time: the controller's end time minus its start time, less the total real
		// time spent in the pause menu, which UIPlayPause sums in its static pauseTime.
		playGameTime = GameController.instance.endTime - GameController.instance.startTime;
		playGameTime -= UIPlayPause.pauseTime;
		
		// The coroutine waits for the end of the current frame before playing the lose sound.
		StartCoroutine(playSoundLose());
		
		init();
		
		if(GameData.isOverNewPlayerLeadEnterGame==0)
		{
			newPlayerLead();
		}
	}

	IEnumerator playSoundLose()
	{
		yield return new WaitForEndOfFrame();
		SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.UI_Lose, true);
	}
	
	private void OnDestroy()
	{
		instance = null;
	}
	
	private void init()
	{
		// Label 1 is fixed, and labels 2 and 3 take the text of the level's two objectives.
		// strInfo is overwritten by getEvaluateInfo and then prefixed. For example, a MinimumTime
		// objective of 60 yields "2:Complete the level in 60 seconds.", while an unknown type
		// leaves just "2:".
		LevelStruct currentLevelStruct=LevelData.getLevelData(GameData.currentPlayerLevel.levelID);

		string strInfo="1:Complete the level.";
		evaluateInfo_01.text=strInfo;
		getEvaluateInfo(ref strInfo, currentLevelStruct.evaluateOneType, currentLevelStruct.evaluateOneNum);

		strInfo="2:"+strInfo;
		evaluateInfo_02.text=strInfo;
		getEvaluateInfo(ref strInfo, currentLevelStruct.evaluateTwoType, currentLevelStruct.evaluateTwoNum);

		strInfo="3:"+strInfo;
		evaluateInfo_03.text=strInfo;

		StartCoroutine(showFullScreenSmall());
		
		GameData.setGameFail();
		
		FlurryRecordControl.FlurryRecord(FlurryTitleID.Level, (int)FlurryLevelNameID.Failure, GameData.currentPlayerLevel.levelID);
	}
	
	private IEnumerator showFullScreenSmall()
	{
		yield return new WaitForEndOfFrame();
		
		UISalesPromotion.Init();
		if(UISalesPromotion.isStartSalePromotion && UISalesPromotion.isEndSalePromotion==false)
		{
			// While a promotion is running, lastTimeGameResult alternates: 0 opens the sale window
			// and stores 1, and 1 just stores 0, so the window appears on every other failure.
			// UIPlaySuccess stores 1 on a win, so the first failure after a win skips it. The
			// disabled buttons come back when UISalePush is closed.
			if(0==GameData.lastTimeGameResult)
			{
				//创建一个手机销售推广窗口
				UIControlLevel.instance.createSalePush();
				//将游戏结果设置为1，代表该次游戏失败后，弹出过手机销售推广窗口。
				GameData.setLastTimeGameResult(1);
				//禁用按钮。
				disableUI();
			}	
			else
			{
				//将游戏结果设置为0，代表该游戏结束后直接显示大屏幕页面
				GameData.setLastTimeGameResult(0);
			}
		}
		else
		{
			//将游戏结果设置为0，代表该游戏结束后直接显示大屏幕页面
			GameData.setLastTimeGameResult(0);
		}
		
		if(Application.platform==RuntimePlatform.Android)
		{
			// Android only: adds the real time since GameData.startGameTime to the running total
			// that UIPlaySuccess compares with 60 seconds.
			float intervalTime=Time.realtimeSinceStartup-GameData.startGameTime;
			GameData.timeShowFullScreenSmall+=intervalTime;
			
			Platform.ShowFeatureView();
		}
	}
	
	private void Update()
	{
		// Once the platform reports the full-screen view gone, the buttons come back and the flag
		// is cleared, so this runs once per showing.
		if(Application.platform==RuntimePlatform.Android && isShowFullScrenSmall && !Platform.IsFullScreenSmallShowing())
		{
			enableUI();
			Destroy(uiShowFullScreenSmall.gameObject);
			isShowFullScrenSmall=false;
		}
	}
	
	/// <summary>
	/// Only builds the objective text and checks nothing, unlike the success screen's version.
	/// Unknown types give an empty string.
	/// </summary>
	private void getEvaluateInfo(ref string strInfo, int evaluateType, int evaluateNum)
	{
		switch((EvaluateType)evaluateType)
		{
			// 最短时间
		case EvaluateType.MinimumTime:
			strInfo="Complete the level in " + evaluateNum + " seconds.";
			break;
			
			//  base自身血量 
		case EvaluateType.SelfBlood:
			strInfo="The core robot has more than " + evaluateNum + "% health.";
			break;
			
			// 防守目标(防守Boss)完整度
		case EvaluateType.SelfBossBlood:
			strInfo="Has more than " + evaluateNum + " health.";
			break;
			
			// 海上敌人数量
		case EvaluateType.SeaNPCNum:
			strInfo="Destroy more than " + evaluateNum + " robots.";
			break;
			
		default:
			strInfo=string.Empty;
			break;
		}
	}
	
	/// <summary>
	/// Ends the game, sets the Robots screen as the target and reloads the Main scene.
	/// </summary>
	private void OnClickBackRobots(GameObject button)
	{
		Platform.HideFeatureView();
		
		GameData.gameUIName=UIName.Robots;
		Destroy(gameObject);
		GameController.instance.endGame();
		Application.LoadLevel("Main");
	}
	
	/// <summary>
	/// Retry: the controller resets the level and this screen removes itself.
	/// </summary>
	private void OnClickReset(GameObject button)
	{
		Platform.HideFeatureView();
		
		GameController.instance.reset();
		Destroy(gameObject);
	}
	
	public void disableUI()
	{
		btnBackRobots.isEnabled=false;
		
		btnReset.isEnabled=false;
	}
	
	public void enableUI()
	{
		btnBackRobots.isEnabled=true;
		
		btnReset.isEnabled=true;
	}
	
	#region 新手引导游戏天数
	
	private GameObject handHint;
	public void newPlayerLead()
	{
		// The hand hint is parented to this screen at an offset of (60, -24) from the retry
		// button. Back is disabled, so a new player can only retry.
		handHint=SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
		handHint.transform.parent=this.transform;
		handHint.transform.localScale=Vector3.one;
		handHint.transform.localPosition=btnReset.transform.localPosition+new Vector3(60, -24, 0);
		handHint.transform.localEulerAngles=Vector3.zero;
		
		btnBackRobots.isEnabled=false;
	}
	
	#endregion
}
