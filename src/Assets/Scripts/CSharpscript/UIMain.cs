/*
 * Main menu screen. Awake wires the buttons and their click sound, hides the platform's fake
 * loading after the first frame, and lays out the buttons through SetInit. Start shows the
 * player's robot and then opens at most one pop-up: the new-player hint, a pending flash sale, the
 * seven-day reward or the running sale. Static flags persist across menu visits in a session, so
 * some pop-ups appear only on the first visit. disableUI and enableUI switch all five buttons
 * together while a pop-up is up, and enableUI also re-runs the layout.
 */
using UnityEngine;
using System.Collections;

public class UIMain : MonoBehaviour {
	
	public UIButton btnRobotHouse;
	public UIButton btnTaskDay;
	public UIButton btnLoadSevenDay;
	
	public UILabel timeShow;
	
	public UIButton btnSet;
	public UIButton btnStartGame;
	
	/// <summary>
	/// Child named "remind" under the more-games button, shown until that button has been clicked
	/// once.
	/// </summary>
	private Transform moreGameRemind;
	
	private GameObject robot=null;
	
	/// <summary>
	/// True while the small full-screen view created on first entry is waiting for the platform to
	/// close it.
	/// </summary>
	private bool isShowFullScrenSmall=false;
	
	private GameObject uiShowFullScreenSmall=null;
	
	public Vector3 handHintPosition;
	public Vector3 handHintEulerAngles;
	private GameObject handHint=null;
	

	/// <summary>
	/// Gates both the Escape handling and the sale countdown refresh in Update.
	/// </summary>
	private bool isEnableUI = true;
	
	public static UIMain instance=null;
	
	
	/// <summary>
	/// Static, so another script can ask the next main menu to open the sale on Start.
	/// </summary>
	public static bool isOpenFlashSale = false;
	
	/// <summary>
	/// Seven-day button position used while the sale button is visible; without the sale the button
	/// moves 90 units up into its slot.
	/// </summary>
	private Vector3 originPosSeven = new Vector3(327,90,0);
	/// <summary>
	/// Static, so it stays false after the first menu visit of a session once showFullScreenSmall
	/// has run.
	/// </summary>
	private static bool isFirstEnter=true;
	
	/// <summary>
	/// Keeps the seven-day reward from reopening automatically more than once per session.
	/// </summary>
	private static bool isShowSevenDayLoading = false;
	
	/// <summary>
	/// Read from the saved key, so the remind marker stays hidden on later runs.
	/// </summary>
	private static bool isOnClickMoreGame = false;
	
	private string hour;
    private string minute;
    private string seconds;
	
	void Awake()
	{
		instance = this;
		UIEventListener.Get(btnRobotHouse.gameObject).onClick+=OnClickRobotHouse;
		
		UIEventListener.Get(btnSet.gameObject).onClick+=OnClickSetting;
		UIEventListener.Get(btnStartGame.gameObject).onClick+=OnClickMoreGame;
		UIEventListener.Get(btnTaskDay.gameObject).onClick+=OnClickSales;
		UIEventListener.Get(btnLoadSevenDay.gameObject).onClick +=OnClickLoadSevenDay;
		
		UIEventListener.Get(btnRobotHouse.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnSet.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnStartGame.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnTaskDay.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnLoadSevenDay.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		
		if(PlayerPrefs.HasKey("ISONCLICKMOREGAME"))
		{
			isOnClickMoreGame = true;
		}		
		
		moreGameRemind = btnStartGame.transform.FindChild("remind");
		
		StartCoroutine(closeLoading());
		
		SetInit();
		
	}
	
	void SetInit()
	{
		UISalesPromotion.Init();
		
		// A running sale shows the sale button and leaves the seven-day button at its base
		// position; otherwise the sale button is hidden and disabled.
		if(!UISalesPromotion.isEndSalePromotion && UISalesPromotion.isStartSalePromotion)
		{
			btnLoadSevenDay.transform.localPosition = originPosSeven;
			
			NGUITools.SetActive(btnTaskDay.gameObject,true);
			btnTaskDay.isEnabled = true;
		}
		else
		{
			NGUITools.SetActive(btnTaskDay.gameObject,false);
			btnTaskDay.isEnabled = false;
			
			Vector3 pos = originPosSeven;
			pos.y += 90;
			btnLoadSevenDay.transform.localPosition = pos;
		}
		
		UISprite sevenLoginBg = btnLoadSevenDay.transform.FindChild("Background").GetComponent<UISprite>();
		if(UISevenDayLoad.lookIsGetReward()){
			sevenLoginBg.spriteName = "7Days_02";
		}
		else
		{
			sevenLoginBg.spriteName = "7Days_01";
		}
		
		// The marker is shown until the more-games button has been clicked.
		if(!isOnClickMoreGame){
			moreGameRemind.gameObject.SetActiveRecursively(true);
		}else{
			moreGameRemind.gameObject.SetActiveRecursively(false);	
		}	
		
		
		
		
	}
	
	// Use this for initialization
	void Start () 
	{
		// Pop-up priority: the new-player hint comes first, then a pending flash sale, then on
		// first entry the uncollected seven-day reward or else a running sale. On later visits the
		// seven-day reward opens only if it is still uncollected and has not been shown this
		// session.
		robot = SingletonDontDestroy<NewGameObject>.Instance.createPlayerShowRobot(GameData.currentPlayerRobot.groupID);
		robot.GetComponent<RobotLoadWeaponEquipment>().initWeaponEquipment();
			robot.transform.position=new Vector3(0,0.8f,2);
			robot.transform.eulerAngles = Vector3.zero;
			Singleton<HouseSenceControl>.Instance.setBackOriginPosition();
		if(GameData.isOverNewPlayerLeadEnterGame == 0)
		{
			newPlayerLead();
		}
		else if(isOpenFlashSale)
		{
			OnClickSales(null);
			isOpenFlashSale = false;
		}
		else if(isFirstEnter)
		{
			if(!UISevenDayLoad.lookIsGetReward())
			{
				isShowSevenDayLoading = true;
				OnClickLoadSevenDay(null);
			}
			else if(!UISalesPromotion.isEndSalePromotion && UISalesPromotion.isStartSalePromotion)
			{
				OnClickSales(null);
				isOpenFlashSale = false;
			}
		}
		else if(!UISevenDayLoad.lookIsGetReward() &&!isShowSevenDayLoading)
		{
			isShowSevenDayLoading = true;
			OnClickLoadSevenDay(null);
		}
		
		StartCoroutine(showFullScreenSmall());
	}		
	
	private IEnumerator closeLoading()
	{
		// Waits until the frame has rendered before hiding the platform's fake loading screen.
		yield return new WaitForEndOfFrame();
		Platform.HideFakeLoading();
	}
	
	private IEnumerator showFullScreenSmall()
	{
		yield return new WaitForEndOfFrame();
		// Only on the first menu visit of a session; the buttons are disabled only when the
		// new-player hint is done, since during the hint they are already restricted.
		if(isFirstEnter)
			{
				FlurryRecordControl.FlurryRecord(FlurryTitleID.View, 2);
				uiShowFullScreenSmall = SingletonDontDestroy<NewGameObject>.Instance.createUIShowFullScreenSmall();
				isShowFullScrenSmall = true;
				if(GameData.isOverNewPlayerLeadEnterGame == 1)
				{
					disableUI();
				}
			}
		isFirstEnter = false;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	// Update is called once per frame
	void Update () 
	{
		{
			// Once the platform reports the small view closed, its holder is destroyed. Buttons
			// come back only if the hint is done and neither the sale nor the seven-day pop-up is
			// open, which otherwise re-enable them on close.
			if(isShowFullScrenSmall && !Platform.IsFullScreenSmallShowing())
			{
            	Destroy(uiShowFullScreenSmall.gameObject);
            	isShowFullScrenSmall = false;

				if(GameData.isOverNewPlayerLeadEnterGame == 1 && null == UISalesPromotion.Instance && null == UISevenDayLoad.instance)
				{
					enableUI();
				}
			}
		}
		// Disabling the UI right away stops a second Escape from reaching this branch while the
		// exit panel is open.
		if(Input.GetKeyDown(KeyCode.Escape) && isEnableUI)
		{
			UIControlLevel.instance.createExit();
			disableUI(); 
		}
		
		if(isEnableUI)
		{
			setSaleTime();
		}
	}
	
	
	private void setSaleTime()
	{			
			// Refreshes at most once every 20 frames, and only for a valid package index while the
			// sale button is visible.
			if(!UISalesPromotion.isEndSalePromotion && UISalesPromotion.isStartSalePromotion && btnTaskDay.gameObject.active
				&& ((Time.frameCount % 20 == 0) && UISalesPromotion.currentGiftPackageIndex >= 0 && UISalesPromotion.currentGiftPackageIndex < UISalesPromotion.giftPackageCount)){
			
				long currentTime = DateTimeControl.getNowTimeSeconds();
				long giftPackageTime = currentTime - UISalesPromotion.giftPackageStartTime[UISalesPromotion.currentGiftPackageIndex];
			
				// The countdown is shown only while the current package is unbought and inside its
				// time window; otherwise SetInit re-lays the buttons, which hides the sale button
				// once the sale has ended.
				if(UISalesPromotion.isOverGiftPackagePurchase[UISalesPromotion.currentGiftPackageIndex] == 0 
					&& currentTime >= UISalesPromotion.giftPackageStartTime[UISalesPromotion.currentGiftPackageIndex] 
					&& currentTime <= UISalesPromotion.giftPackageStartTime[UISalesPromotion.currentGiftPackageIndex] 
					+UISalesPromotion.giftPackages[UISalesPromotion.currentGiftPackageIndex].timeLimit)
				{
				
					// Example: timeLimit 7200 and 3725 seconds elapsed give 3475 left, so h = 0, m
					// = 57, s = 55 and the label reads 00:57:55.
					float temp = UISalesPromotion.giftPackages[UISalesPromotion.currentGiftPackageIndex].timeLimit - giftPackageTime;
                	int h = (((int)temp) / 3600);
                	hour = h > 9 ? (string.Empty+h) : ("0" + h);
                
                	int m = (((int)temp) - (h * 3600)) / 60;
                	minute = m > 9 ? (string.Empty+m): ("0"+m);
                
                	int s =  ((int)temp)-(h * 3600)-(m * 60);
                	seconds = s > 9 ? (string.Empty+s) : ("0"+s);
                
                	timeShow.text = hour + ":" + minute + ":" + seconds;
				}
				else
				{
					SetInit();
				}
			}
	}
	
	private void OnClickMoreGame(GameObject button)
	{
		isOnClickMoreGame = true;
		
		// Saved so that the remind marker stays hidden after a restart.
		PlayerPrefs.SetInt("ISONCLICKMOREGAME",1);
		moreGameRemind.gameObject.SetActiveRecursively(false);
		
		FlurryRecordControl.FlurryRecord(FlurryTitleID.View, 0);
		Platform.ShowMoreGames();
	}
	
	private void OnClickRobotHouse(GameObject button)
	{	
		Platform.HideFullScreenSmall();
		// Cleared before the deferred Destroy, so other code sees no main menu from this point.
		instance = null;
		// While the new-player hint is active, this button skips the robot house and loads the
		// current level's map instead.
		if(GameData.isOverNewPlayerLeadEnterGame == 0)
		{
			LevelStruct level = LevelData.getLevelData(GameData.currentPlayerLevel.levelID);
			FlurryRecordControl.FlurryRecord(FlurryTitleID.Level,0,GameData.currentPlayerLevel.levelID);
			// Must be set before createLoading, because the loading panel reads it in Start.
			UILoading.strSenceName = level.mapStr;
			Destroy(gameObject);
			UIControlLevel.instance.createLoading();
		}
		else
		{
			Destroy(gameObject);
			Destroy(robot.gameObject);
			
			UIControlLevel.instance.createRobotHouse();
		}
	}
	
	private void OnClickSetting(GameObject button)
	{
		if(UIControlLevel.instance)
		{
			UIControlLevel.instance.createSetting();
			disableUI();
		}
	}
	
	private void OnClickSales(GameObject button)
	{
		// Init refreshes the sale state before the current package's purchase flag is read; the
		// panel opens only when that flag is 0.
		UISalesPromotion.Init();
		if(UISalesPromotion.isOverGiftPackagePurchase[UISalesPromotion.currentGiftPackageIndex] == 0)
		{
			UIControlLevel.instance.createSalesPromotion();
			disableUI();	
		}
	}
	
	private void OnClickLoadSevenDay(GameObject button)
	{
		UIControlLevel.instance.createSevenDayLoad();
		disableUI();
	}

	
	public void disableUI()
	{
		btnRobotHouse.isEnabled=false;
		btnSet.isEnabled=false;
		btnStartGame.isEnabled=false;
		btnTaskDay.isEnabled=false;
		btnLoadSevenDay.isEnabled=false;
		isEnableUI = false;
	}
	
	public void enableUI()
	{
		btnRobotHouse.isEnabled=true;
		btnSet.isEnabled=true;
		btnStartGame.isEnabled=true;
		btnTaskDay.isEnabled=true;
		btnLoadSevenDay.isEnabled=true;
		
		isEnableUI = true;
		
		// Re-running the layout makes the sale button match the sale's current state after a
		// pop-up closes.
		SetInit();
	}
	
	public void newPlayerLead()
	{
		// Places the hint hand and disables every button except the robot house button, leaving
		// that as the only way forward. isEnableUI is left unchanged, so Escape still works.
		handHint=SingletonDontDestroy<NewGameObject>.Instance.createUIHandHint();
		handHint.transform.parent=transform;
		handHint.transform.localScale=Vector3.one;
		handHint.transform.localPosition=handHintPosition;
		handHint.transform.localEulerAngles=handHintEulerAngles;
		
		btnSet.isEnabled=false;
		btnTaskDay.isEnabled=false;
		btnLoadSevenDay.isEnabled = false;
		btnStartGame.isEnabled=false;
	}
}
