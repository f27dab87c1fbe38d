/*
 * Holds the player's progress, currency, equipment choices, settings and tutorial flags as static
 * fields, with PlayerPrefs as the backing store. init must run first: it initialises the data
 * tables, then replaces a field's default only where a saved key exists, and finally turns the
 * saved level, robot and special-equip IDs into table entries. After that, the setter and
 * Add/Reduce methods change a field and, for most of them, write the new value back to PlayerPrefs
 * at once, so saved state stays in step with memory. Each key is read back under the same string
 * it is written with, so renaming a key leaves earlier saved data unread.
 */
using UnityEngine;

public static class GameData {
	//玩家选择的武器种类
	public static EmitterPosition currentEmitterPosition;
	public static PlayerWeapon currentWeaponNature=null;
	
	//使用装备时间（天）
	public static int nDay = 3;

	//游戏界面标记
	public static UIName gameUIName = UIName.Main;
	
	///新的数据设计
	public static int unLocklevelNum = 1;//已经解锁的关卡个数
	public static int currentLevelID = 1;//当前关卡ID
	
	public static int experienceNum = 0;
	public static int gradeNum = 1;//玩家等级
	/// <summary>
	/// Gold and diamond start at these amounts only when no GOLDNUM or DIAMONDNUM key exists;
	/// otherwise init replaces them with the saved values.
	/// </summary>
	public static int goldNum = 99936;
	public static int diamondNum = 99936;
	
	//章节通关状态,玩家章节通关情况
	public static int nChapterCount = 12;//共计12章
	/// <summary>
	/// setCurrentChapterNum keeps this in 1..nChapterCount, while init loads the saved value
	/// without that check.
	/// </summary>
	public static int currentChapterNum = 1;//当前单人模式进度所达到章节
	
	public static PlayerLevelStruct currentPlayerLevel = null;
	public static int playerLevelID = 1; //当前选择或已领用的机器人等级
	
	/// <summary>
	/// Private, so other code sees the robot through currentPlayerRobot; setCurrentPlayerRobot
	/// keeps the two in step.
	/// </summary>
	private static int playerRobotID = 1; //当前选择或已领用的机器人ID
	public static PlayerRobotStruct currentPlayerRobot=null;
	
	public static PlayerSpecialEquipStruct currentPlayerSpecialEquip = null;
	public static int playerSpecialEquipGroupID = 1;
	
	/// <summary>
	/// One saved weapon ID per emitter, loaded in init and updated by setCurrentWeaponNature
	/// according to currentEmitterPosition.
	/// </summary>
	public static int leftWeaponNatureID = 1;//左部发射器当前武器ID
	public static int rightWeaponNatureID = 15; //右部发射器当前武器ID
	public static int topWeaponNatureID = 1; //顶部发射器当前武器ID
	
	//游戏当前货币种类
	public static MoneyType shopMoneyType=MoneyType.Gold;
	
	//声音设置部分
	public static bool  isMusicOpen = true;
	public static bool isSoundOpen=true;
	public static bool isNotificationOpen=true;
	//商店界面促销按钮是否需要显示
	public static bool isShowShopSalePush=false;
	public static float screenSensitivityRatio=0.5f;//游戏内控制部分灵敏度调节
	
	
	
	//新手教导结束指针
	public static int isOverShowRate = 0;
	/// <summary>
	/// Tutorial flags use 0 for not done and 1 for done. RobotUpgrade and WeaponUpgrade start at 1,
	/// so those steps count as finished unless a saved 0 says otherwise.
	/// </summary>
	public static  int isOverNewPlayerLeadEnterGame=0;
	public static int isOverNewPlayerLeadEnterLevelTwo = 0;
	public static int isOverNewPlayerLeadEnterLevelThree = 0;
	public static int isOverNewPlayerLeadWalk = 0;
	public static int isOverNewPlayerLeadGun = 0;
	public static int isOverNewPlayerLeadMissile = 0;
	public static int isOverNewPlayerLeadFire = 0;
	public static int isOverNewPlayerLeadRotate = 0;
	public static int isOverNewPlayerLeadLaser=0;
	public static int isOverNewPlayerLeadRobotBuy = 0;
	public static int isOverNewPlayerLeadRobotUpgrade=1;
	public static int isOverNewPlayerLeadWeaponBuy =0;
	public static int isOverNewPlayerLeadWeaponUpgrade=1;
	public static int numNewPlayerLeadWeaponChange=2000;
	
	//玩家章节奖励领取情况
	//初始为0，代表所有章节奖励均不能领取
	public static int[] chapterRewardObtainState = new int[36];

	//机器人最高等级
	public static int ROBOTMAXGRADE = 10;
	
	public static float timeShowFullScreenSmall = 0;
	//游戏开始时间
	public static float startGameTime=0;
	
	/// <summary>
	/// setLastTimeGameResult accepts only 0 or 1.
	/// </summary>
	public static int lastTimeGameResult=1;//上一次游戏结果，1为胜
	/// <summary>
	/// Counts consecutive wins: setGameSuccess adds one and setGameFail resets it to 0.
	/// </summary>
	public static int victorySuccessCount=0;//胜利计数
	
	/// <summary>
	/// The table inits come first because the lookups at the end read PlayerLevelData,
	/// PlayerRobotData, PlayerWeaponData and PlayerSpecialEquipData using IDs loaded in between.
	/// </summary>
	public static void init(){
		PlayerData.init ();
		WeaponData.init ();
		LevelData.init ();
		SevenDayData.init ();
		SpecialEquipData.init ();
		LevelExperience.init ();
		AIData.init ();
		BossWeaponData.init ();
		PriceDiamondData.init ();
		PriceGoldData.init ();
		TaskData.init ();
		StarAwardData.init ();
		DateTimeControl.init ();
		TaskControl.init ();
		PlayerWeaponData.init ();
		PlayerRobotData.init ();
		PlayerLevelData.init ();
		PlayerSpecialEquipData.init ();
		FlurryRecordControl.init ();
		GlobalData.init ();

		// A saved 1 means on and any other saved value means off; with no key the field keeps its
		// initial true. Sound below follows the same rule.
		if(PlayerPrefs.HasKey("ISMUSICOPEN")){
			if(PlayerPrefs.GetInt("ISMUSICOPEN")==1){
				isMusicOpen=true;
			}else{
				isMusicOpen=false;
			}
		}
		
		if(PlayerPrefs.HasKey("ISSOUNDOPEN")){
			if(PlayerPrefs.GetInt("ISSOUNDOPEN")==1){
				isSoundOpen=true;
			}else{
				isSoundOpen=false;
			}
		}
		
		// Unlike music and sound, notification state is passed to Platform on every path,
		// including the first launch, where it defaults to on.
		if(PlayerPrefs.HasKey("ISNOTIFICATIONOPEN")){
			if(PlayerPrefs.GetInt("ISNOTIFICATIONOPEN")==1){
				isNotificationOpen=true;
				Platform.SetNotificationStatus(isNotificationOpen);
			}else{
				isNotificationOpen=false;
				Platform.SetNotificationStatus(isNotificationOpen);
			}
		}else{
			//如果是第一次进入游戏，那么默认打开通知
			isNotificationOpen=true;
			PlayerPrefs.GetInt("ISNOTIFICATIONOPEN",1);
			Platform.SetNotificationStatus(isNotificationOpen);
		}
		
		// Here the polarity is reversed from music: 0 means off and any other value means on.
		if(PlayerPrefs.HasKey("ISSHOWSHOPSALEPUSH")){
			if(PlayerPrefs.GetInt("ISSHOWSHOPSALEPUSH") == 0){
				isShowShopSalePush=false;
			}else{
				isShowShopSalePush=true;
			}
		}
		
		if(PlayerPrefs.HasKey("SCREENSENSITIVITYRATIO")){
			screenSensitivityRatio=PlayerPrefs.GetFloat("SCREENSENSITIVITYRATIO");
		}

				
		if(PlayerPrefs.HasKey("GOLDNUM")){
			goldNum=PlayerPrefs.GetInt("GOLDNUM");
		}
		
		if(PlayerPrefs.HasKey("DIAMONDNUM")){
			diamondNum=PlayerPrefs.GetInt("DIAMONDNUM");
		}
		
		if(PlayerPrefs.HasKey("GRADENUM")){
			gradeNum=PlayerPrefs.GetInt("GRADENUM");
		}

		if(PlayerPrefs.HasKey("EXPERIENCENUM")){
			experienceNum=PlayerPrefs.GetInt("EXPERIENCENUM");
		}
		
		if(PlayerPrefs.HasKey("PLAYERSPECIALEQUIPGROUPID")){
			playerSpecialEquipGroupID=PlayerPrefs.GetInt("PLAYERSPECIALEQUIPGROUPID");
		}
		
		if(PlayerPrefs.HasKey("PLAYERROBOTID")){
			playerRobotID=PlayerPrefs.GetInt("PLAYERROBOTID");
		}

		if(PlayerPrefs.HasKey("CURRENTCHAPTERNUM")){
			currentChapterNum=PlayerPrefs.GetInt("CURRENTCHAPTERNUM");
		}
		
		if(PlayerPrefs.HasKey("PLAYERLEVELID")){
			playerLevelID=PlayerPrefs.GetInt("PLAYERLEVELID");
		}
		
		// The bare key marks that the 36 per-chapter keys exist; array slot i is stored under the
		// key with suffix i+1, so slot 0 uses CHAPTERREWARDOBTAINSTATE1.
		if(PlayerPrefs.HasKey("CHAPTERREWARDOBTAINSTATE")){
			int len=chapterRewardObtainState.Length;
			string key=string.Empty;
			for(int i=0;i<len;i++){
				key="CHAPTERREWARDOBTAINSTATE"+(i+1);
				chapterRewardObtainState[i]=PlayerPrefs.GetInt(key);
			}
		}else{
			// On first launch every slot is set to 0, meaning no reward is claimable, and written
			// out together with the marker, so later launches take the read branch.
			PlayerPrefs.SetInt("CHAPTERREWARDOBTAINSTATE",1);
			int len=chapterRewardObtainState.Length;
			string key=string.Empty;
			for(int i=0;i<len;i++){
				chapterRewardObtainState[i]=0;
				key="CHAPTERREWARDOBTAINSTATE"+(i+1);
				PlayerPrefs.SetInt(key,0);
			}
		}
		if(PlayerPrefs.HasKey("VICTORYSUCCESSCOUNT")){
			victorySuccessCount=PlayerPrefs.GetInt("VICTORYSUCCESSCOUNT");
		}
		
		if(PlayerPrefs.HasKey("LASTTIMEGAMERESULT")){
			lastTimeGameResult=PlayerPrefs.GetInt("LASTTIMEGAMERESULT");
		}
		
		
		if(PlayerPrefs.HasKey("LEFTWEAPONNATUREID")){
			leftWeaponNatureID=PlayerPrefs.GetInt("LEFTWEAPONNATUREID");
		}
		
		if(PlayerPrefs.HasKey("RIGHTWEAPONNATUREID")){
			rightWeaponNatureID=PlayerPrefs.GetInt("RIGHTWEAPONNATUREID");
		}
		
		if(PlayerPrefs.HasKey("TOPWEAPONNATUREID")){
			topWeaponNatureID=PlayerPrefs.GetInt("TOPWEAPONNATUREID");
		}

		if(PlayerPrefs.HasKey("ISOVERSHOWRATE")){
			isOverShowRate=PlayerPrefs.GetInt("ISOVERSHOWRATE");
		}
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADENTERGAME")){
			isOverNewPlayerLeadEnterGame=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADENTERGAME");
		}
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADWALK")){
			isOverNewPlayerLeadWalk=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADWALK");
		}
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADFIRE")){
			isOverNewPlayerLeadFire=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADFIRE");
		}
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADROTATE")){
			isOverNewPlayerLeadRotate=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADROTATE");
		}
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADGUN")){
			isOverNewPlayerLeadGun=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADGUN");
		}
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADLASER")){
			isOverNewPlayerLeadLaser=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADLASER");
		}
		
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADMISSILE")){
			isOverNewPlayerLeadMissile=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADMISSILE");
		}

		


		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADROBOTBUY")){
			isOverNewPlayerLeadRobotBuy=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADROBOTBUY");
		}
		
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADROBOTUPGRADE")){
			isOverNewPlayerLeadRobotUpgrade=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADROBOTUPGRADE");
		}

		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADWEAPONBUY")){
			isOverNewPlayerLeadWeaponBuy=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADWEAPONBUY");
		}
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADWEAPONUPGRADE")){
			isOverNewPlayerLeadWeaponUpgrade=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADWEAPONUPGRADE");
		}
		
		if(PlayerPrefs.HasKey("ISOVERNEWPLAYERLEADENTERLEVELTWO")){
			isOverNewPlayerLeadEnterLevelTwo=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADENTERLEVELTWO");
		}
		
		
		// GetInt with a default of 0 gives the same result as the HasKey pattern used above.
		isOverNewPlayerLeadEnterLevelThree=PlayerPrefs.GetInt("ISOVERNEWPLAYERLEADENTERLEVELTHREE",0);

		currentPlayerLevel = PlayerLevelData.getPlayerLevelData (playerLevelID);
		currentPlayerRobot=PlayerRobotData.getPlayerRobotData(playerRobotID);
		currentWeaponNature = PlayerWeaponData.getPlayerWeaponData(currentPlayerRobot.weaponGroupID1);
		currentPlayerSpecialEquip=PlayerSpecialEquipData.getPlayerSpecialEquipData(playerSpecialEquipGroupID);
		
		timeShowFullScreenSmall=0;
	}
	
	/// <summary>
	/// The music methods also start or stop playback through the PlayMusicControl singleton, while
	/// the sound methods only store the flag.
	/// </summary>
	public static void OpenMusic(){
		isMusicOpen=true;
		PlayerPrefs.SetInt("ISMUSICOPEN",1);
		SingletonDontDestroy<PlayMusicControl>.Instance.PlayMusic();
	}
	
	public static void CloseMusic(){
		isMusicOpen=false;
		PlayerPrefs.SetInt("ISMUSICOPEN",0);
		SingletonDontDestroy<PlayMusicControl>.Instance.stopMusic();
	}
	
	public static void OpenSound(){
		isSoundOpen=true;
		PlayerPrefs.SetInt("ISSOUNDOPEN",1);
	}
	
	public static void CloseSound(){
		isSoundOpen=false;
		PlayerPrefs.SetInt("ISSOUNDOPEN",0);
	}
	
	/// <summary>
	/// The notification methods pass the status to Platform and then save it.
	/// </summary>
	public static void OpenNotification(){
		isNotificationOpen=true;
		Platform.SetNotificationStatus(true);
		PlayerPrefs.SetInt("ISNOTIFICATIONOPEN",1);
	}
	
	public static void CloseNotification(){
		isNotificationOpen=false;
		Platform.SetNotificationStatus(false);
		PlayerPrefs.SetInt("ISNOTIFICATIONOPEN",0);
	}
	
	public static void setOpenShowShopSalePush(){
		isShowShopSalePush=true;
		PlayerPrefs.SetInt("ISSHOWSHOPSALEPUSH",1);
	}
	
	public static void setCloseShowShopSalePush(){
		isShowShopSalePush=false;
		PlayerPrefs.SetInt("ISSHOWSHOPSALEPUSH",0);
	}
	
	public static void setScreenSensitivityRatio(float _screenSensitivityRatio){
		screenSensitivityRatio=_screenSensitivityRatio;
		PlayerPrefs.SetFloat("SCREENSENSITIVITYRATIO",screenSensitivityRatio);
	}
	
	/// <summary>
	/// Grade is capped at 40 after adding, apart from ROBOTMAXGRADE; for example, grade 38 plus 5
	/// gives 40.
	/// </summary>
	public static void AddGrade(int addGradeNum){
		gradeNum+=addGradeNum;
		if(gradeNum>40){
			gradeNum=40;
		}
		PlayerPrefs.SetInt("GRADENUM",gradeNum);
	}
	
	public static void ReduceGrade(int reduceGradeNum){
		gradeNum-=reduceGradeNum;
		PlayerPrefs.SetInt("GRADENUM",gradeNum);
	}

	/// <summary>
	/// Gold and diamond methods apply the given amount unchanged and write the result to GOLDNUM or
	/// DIAMONDNUM straight away.
	/// </summary>
	public static void AddGold(int addGoldNum){
		goldNum+=addGoldNum;
		PlayerPrefs.SetInt("GOLDNUM",goldNum);
	}
	
	public static void ReduceGold(int reduceGoldNum){
		goldNum-=reduceGoldNum;

		PlayerPrefs.SetInt("GOLDNUM",goldNum);
	}
	
	public static void AddDiamond(int addDiamondNum){
		diamondNum+=addDiamondNum;
		PlayerPrefs.SetInt("DIAMONDNUM",diamondNum);
	}
	
	public static void ReduceDiamond(int reduceDiamondNum){
		diamondNum-=reduceDiamondNum;
		PlayerPrefs.SetInt("DIAMONDNUM",diamondNum);
	}

	/// <summary>
	/// Amounts of zero or less are ignored. Surplus experience is turned into grades one at a time,
	/// and only the remainder is kept.
	/// </summary>
	public static void AddExperience(int addExperienceNum){
		if(addExperienceNum>0){
			experienceNum+=addExperienceNum;
			// Each pass pays the cost stored for grade gradeNum+1, raises the grade through
			// AddGrade, which also saves GRADENUM, and looks up the next cost. Example with costs
			// of 100, then 150, then 200: experience 30 plus 250 gives 280, which becomes 180 and
			// then 30 as two grades are gained; 30 is below 200, so the loop stops and 30 is
			// saved.
			int upgradeExperienceNum=LevelExperience.getLevelExperienceData(gradeNum+1).experienceNum;
			while(experienceNum>=upgradeExperienceNum){
			 	experienceNum-=upgradeExperienceNum;
				AddGrade(1);
				upgradeExperienceNum=LevelExperience.getLevelExperienceData(gradeNum+1).experienceNum;
			}
			PlayerPrefs.SetInt("EXPERIENCENUM",experienceNum);
		}
	}
	
	public static void ReduceExperience(int reduceExperienceNum){
		// Subtracts only when enough experience is held; otherwise nothing changes, and the grade
		// never drops here.
		if(experienceNum>=reduceExperienceNum){
			experienceNum-=reduceExperienceNum;
			PlayerPrefs.SetInt("EXPERIENCENUM",experienceNum);
		}
	}

	/// <summary>
	/// The struct is cached and its ID saved so init can resolve the same entry on the next launch;
	/// the argument must not be null because its ID is read.
	/// </summary>
	public static void setCurrentPlayerLevel(PlayerLevelStruct playerLevel){
		currentPlayerLevel=playerLevel;
		playerLevelID=currentPlayerLevel.levelID;
		PlayerPrefs.SetInt("PLAYERLEVELID",playerLevelID);
	}
	
	public static void setCurrentPlayerRobot(PlayerRobotStruct playerRobot){
		currentPlayerRobot=playerRobot;
		playerRobotID=currentPlayerRobot.groupID;
		PlayerPrefs.SetInt("PLAYERROBOTID",playerRobotID);
	}
	
	public static void setCurrentEmitterPosition(EmitterPosition _emitterPosition){
		currentEmitterPosition=_emitterPosition;
	}
	
	/// <summary>
	/// currentWeaponNature is always replaced, but an ID is stored only for the Left, Right or Top
	/// position, so setCurrentEmitterPosition must be called first. With NULLPosition nothing is
	/// saved.
	/// </summary>
	public static void setCurrentWeaponNature(PlayerWeapon weaponNature){
		currentWeaponNature=weaponNature;
		if(currentEmitterPosition==EmitterPosition.NULLPosition){
			return;
		}
		if(currentEmitterPosition==EmitterPosition.Left){
			leftWeaponNatureID=weaponNature.weaponNatureID;
			PlayerPrefs.SetInt("LEFTWEAPONNATUREID",leftWeaponNatureID);
		}else if(currentEmitterPosition==EmitterPosition.Right){
			rightWeaponNatureID=weaponNature.weaponNatureID;
			PlayerPrefs.SetInt("RIGHTWEAPONNATUREID",rightWeaponNatureID);
		}else if(currentEmitterPosition==EmitterPosition.Top){
			topWeaponNatureID=weaponNature.weaponNatureID;
			PlayerPrefs.SetInt("TOPWEAPONNATUREID",topWeaponNatureID);
		}
	}
	
	public static void setCurrentPlayerSpecialEquip(PlayerSpecialEquipStruct playerSpecialEquip){
		currentPlayerSpecialEquip=playerSpecialEquip;
		playerSpecialEquipGroupID=currentPlayerSpecialEquip.groupID;
		PlayerPrefs.SetInt("PLAYERSPECIALEQUIPGROUPID",playerSpecialEquipGroupID);
	}
	
	/// <summary>
	/// Chapters outside 1..nChapterCount (12) are ignored without any change.
	/// </summary>
	public static void setCurrentChapterNum(int _currentChapterNum){
		if(_currentChapterNum>0 && _currentChapterNum<=nChapterCount){
			currentChapterNum=_currentChapterNum;
			PlayerPrefs.SetInt("CURRENTCHAPTERNUM",currentChapterNum);
		}
	}
	
	/// <summary>
	/// index is 1-based: index 3 writes slot 2 and key CHAPTERREWARDOBTAINSTATE3. Out-of-range
	/// indexes are ignored. The marker key is set so that init reads the per-chapter keys.
	/// </summary>
	public static void setChapterRewardObtainState(int index=1,int obtain=1){
		int len=chapterRewardObtainState.Length;
		if(index<1 || index>len){
			return;
		}
		chapterRewardObtainState[index-1]=obtain;
		PlayerPrefs.SetInt("CHAPTERREWARDOBTAINSTATE",1);
		string key="CHAPTERREWARDOBTAINSTATE"+index;
		PlayerPrefs.SetInt(key,obtain);
	}
	
	public static void setLastTimeGameResult(int gameResult){
		if(gameResult==0 || gameResult==1){
			lastTimeGameResult=gameResult;
			PlayerPrefs.SetInt("LASTTIMEGAMERESULT",lastTimeGameResult);
		}
	}
	
	public static void setGameSuccess(){
		victorySuccessCount++;
		PlayerPrefs.SetInt("VICTORYSUCCESSCOUNT",victorySuccessCount);
	}
	
	public static void setGameFail(){
		victorySuccessCount=0;
		PlayerPrefs.SetInt("VICTORYSUCCESSCOUNT",victorySuccessCount);
	}
	
	public static void setOverShowRate(){
		isOverShowRate=1;
		PlayerPrefs.SetInt("ISOVERSHOWRATE",1);
	}
	
	/// <summary>
	/// Writes the saved keys for walk, fire, rotate, gun and missile as well, so after a restart
	/// those steps load as done even though only the enter-game flag changes in memory here.
	/// </summary>
	public static void setOverNewPlayerLeadEnterGame(){
		isOverNewPlayerLeadEnterGame=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADENTERGAME",1);
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADWALK",1);
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADFIRE",1);
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADROTATE",1);
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADGUN",1);
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADMISSILE",1);
	}
	
	/// <summary>
	/// The walk, fire, rotate, gun and missile setters change memory only; their saved keys are
	/// written by setOverNewPlayerLeadEnterGame.
	/// </summary>
	public static void setOverNewPlayerLeadWalk(){
		isOverNewPlayerLeadWalk=1;
	}
	
	public static void setOverNewPlayerLeadFire(){
		isOverNewPlayerLeadFire=1;
	}
	
	public static void setOverNewPlayerLeadRotate(){
		isOverNewPlayerLeadRotate=1;
	}
	
	public static void setOverNewPlayerLeadGun(){
		isOverNewPlayerLeadGun=1;
	}
	
	public static void setOverNewPlayerLeadMissile(){
		isOverNewPlayerLeadMissile=1;
	}
	
	/// <summary>
	/// This setter and the ones after it save their flag at once.
	/// </summary>
	public static void setOverNewPlayerLeadLaser(){
		isOverNewPlayerLeadLaser=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADLASER",1);
	}
	
	public static void setOverNewPlayerLeadWeaponBuy(){
		isOverNewPlayerLeadWeaponBuy=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADWEAPONBUY",isOverNewPlayerLeadWeaponBuy);
	}
	
	public static void setOverNewPlayerLeadWeaponUpgrade(){
		isOverNewPlayerLeadWeaponUpgrade=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADWEAPONUPGRADE",isOverNewPlayerLeadWeaponUpgrade);
	}
	
	public static void setOverNewPlayerLeadRobotBuy(){
		isOverNewPlayerLeadRobotBuy=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADROBOTBUY",isOverNewPlayerLeadRobotBuy);
	}
	
	public static void setOverNewPlayerLeadRobotUpgrade(){
		isOverNewPlayerLeadRobotUpgrade=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADROBOTUPGRADE",isOverNewPlayerLeadRobotUpgrade);
	}
	
	public static void setOverNewPlayerLeadEnterLevelTwo(){
		isOverNewPlayerLeadEnterLevelTwo=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADENTERLEVELTWO",isOverNewPlayerLeadEnterLevelTwo);
	}
	
	public static void setOverNewPlayerLeadEnterLevelThree(){
		isOverNewPlayerLeadEnterLevelThree=1;
		PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADENTERLEVELTHREE",isOverNewPlayerLeadEnterLevelThree);
	}
}
