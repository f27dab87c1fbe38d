/*
 * Runs one level of the game: Start builds the player robot, the level data and the first AI wave,
 * then pauses at the end of the first frame until startGame resumes play. Spawned enemies move
 * between three lists: waitTriggerAiCtrl holds hidden AIs until AiTriggerTime or AiTriggerPoint
 * activates them, aiCtrl holds live ones, and bossCreateAI holds AIs added by createThisAI (these
 * are also in aiCtrl). OnSeaAI is the kill path: it updates counters, checks the win rule for the
 * level mode through SuccessOrLose and may spawn the next wave. Play time is measured with real
 * time minus the total time spent paused. reset, setFinishGame and endGame tear the objects down
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
	public float flySpeedTimes = 5f;
	public int levelID = 1;
	/// <summary>
	/// Set from GameData.currentPlayerLevel in Start, so the inspector value is overwritten at
	/// runtime.
	/// </summary>
	public int currentLevelID = 4;
	public int rateStar = 1;
	public Transform[] snipePath;
	public LevelMode currentLevelMode;

	/// <summary>
	/// Real time at which setComplete ran.
	/// </summary>
	[HideInInspector]
	public float endTime;
	/// <summary>
	/// Health plus shield lost during the level, computed in setComplete; for example 100 blood and
	/// 50 shield at full, ending at 60 and 20, gives 70.
	/// </summary>
	[HideInInspector]
	public float useBlood;
	[HideInInspector]
	public Camera mainCamera;								// 主相机cs
	[HideInInspector]
	public SmoothFollowPlayer cameraFollow;					// 跟随玩家相机
	[HideInInspector]
	public List<AIControl> aiCtrl = new List<AIControl>();	// 当前所有AI
	[HideInInspector]
	public List<AIControl> waitTriggerAiCtrl = new List<AIControl>();	//等待触发的ai
	[HideInInspector]
	public List<AIControl> bossCreateAI = new List<AIControl>();
	[HideInInspector]
	public NPCDefense npcDefense;
	[HideInInspector]
	public BossControl bossControl;
	[HideInInspector]
	public NPCSnipe snipeControl;
	
	[HideInInspector]
	public AIControl aiGunLead;
	[HideInInspector]
	public AIControl aiMissileLead;
	[HideInInspector]	
	public AIControl aiFireLead;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before Awake and after this object is
	/// destroyed.
	/// </summary>
	public static GameController instance;
	
	// 当前关出现的AI数量：击落可以不重复击落同一架AI
	public int aiCount;
	// 进入天界的AI数量
	public int seaCount;
	// 被击落的AI数量
	public int hasClearAiCount;
	// 游戏关卡是否胜利
	public bool hasComplete;
	// 游戏是否成功结束
	[HideInInspector]
	public bool isSuccess = false;
	// 游戏是否正常结束
	[HideInInspector]
	public bool isSetComplete = false;
	[HideInInspector]
	public int hasDestroyBuildNum = 0;
	

	//游戏区域长宽
	public float mapWidth;
	public float mapLength;	
	
	//游戏时间计时
	[HideInInspector]
	public float gameTime;
	[HideInInspector]
	public float startTime;
	/// <summary>
	/// Total real seconds spent paused, accumulated by setContinue and subtracted from gameTime.
	/// </summary>
	[HideInInspector]
	public float pauseTime;

	
	//暂停开始
	[HideInInspector]
	public float startPauseTime;

	[HideInInspector]
	public float finishGameTime;
	
	/// <summary>
	/// True while setComplete has been deferred because the pause panel was open; it lets a second
	/// setComplete call get past the early-return guard.
	/// </summary>
	bool isWaitPause = false;
	
	void Awake()
	{
		instance = this;
		
		// Start lowers this to 20 on the Worst quality level.
		Application.targetFrameRate = 45;// model render fps 45
	}
	
	void OnDestroy()
	{
		instance = null;
	}	
	
	// Use this for initialization
	void Start()
	{
		// The Worst quality level drops lightmaps, light probes and the skybox, uses flat white
		// ambient light and shortens the camera's far clip.
		if (GlobalData.qualityLevel == Quality.Worst)
		{
			Application.targetFrameRate = 20;
			LightmapSettings.lightProbes = null;			// lighting probes
			LightmapSettings.lightmaps = new LightmapData[0];
			RenderSettings.ambientLight = Color.white;
			RenderSettings.skybox = null;
			
			SenceControl.Instance.HideWorstHideObject();

			Camera.main.farClipPlane = 250f;
		}

		SingletonDontDestroy<SenceEffectControl>.Instance.setMatMobileDiffuse();
		
		SingletonDontDestroy<OnGUICameraControl>.Instance.gameObject.SetActiveRecursively(false);

		//显示UI界面
		UIControlLevel.instance.createPlay();
		
		GameData.startGameTime = Time.realtimeSinceStartup;

		mainCamera = Camera.main;
		cameraFollow = mainCamera.GetComponent<SmoothFollowPlayer>();
		cameraFollow.enabled = true;

		// Level and AI data must be initialised before currentLevelMode is read and before
		// createNewAI indexes LeveLControl.m_level.
		currentLevelID = GameData.currentPlayerLevel.levelID;
		SingletonDontDestroy<PlayMusicControl>.Instance.PlayMusic();
		
		LeveLControl.init();
		AILevelData.init();
		currentLevelMode = LeveLControl.m_level.currentLevelMode;
		
		GameObject robot = SingletonDontDestroy<NewGameObject>.Instance.createPlayerRobot(GameData.currentPlayerRobot.groupID);
		
		// The camera anchors are children of the freshly created robot, so this must follow
		// createPlayerRobot.
		lockCamera(robot);
		
		RobotControl.instance.init();
		UIPlay.instance.init();

		// On level 1, while the walking tutorial is unfinished, no AI is spawned here.
		if (GameData.currentPlayerLevel.levelID == 1 && GameData.isOverNewPlayerLeadWalk == 0)
		{

		}
		else
		{		
			createNewAI();
		}

		if (GameData.currentPlayerLevel.levelID == 3
			|| GameData.currentPlayerLevel.levelID == 5
			|| GameData.currentPlayerLevel.levelID == 8)
		{
			if(GameData.currentPlayerLevel.levelID == 3)
				UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.DefenseLevel);
			else if(GameData.currentPlayerLevel.levelID == 5)
				UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.BossLevel);
			else
				UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.SnipeLevel);
		}
		
		// npcDefense and bossControl are only assigned by createNewAI, so they are null when that
		// call was skipped or the level has no such NPC; the checks guard that case.
		if (currentLevelMode == LevelMode.Boss)
		{
			if (npcDefense)
			{
				npcDefense.gameObject.SetActiveRecursively(false);
			}
		}
		else if (currentLevelMode == LevelMode.Defense)
		{
			if (bossControl)
			{
				bossControl.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			if (npcDefense)
			{
				npcDefense.gameObject.SetActiveRecursively(false);
			}
			if (bossControl)
			{
				bossControl.gameObject.SetActiveRecursively(false);
			}
		}

		//游戏总时间 
		finishGameTime = 240f;
		
		//初始化游戏时间
		startTime = Time.realtimeSinceStartup;	
		
		// 特殊装备
		SpecialEquipControl.init();

		// The game starts paused; startGame later calls setContinue, which adds this opening pause
		// to pauseTime.
		StartCoroutine(StartGamePause());
	}
	
	//刚开始就暂停(因为要执行 SmoothFollowPlayer的Start)
	IEnumerator StartGamePause()
	{
		// Waits one frame so the component Start methods, including SmoothFollowPlayer's, run
		// before everything is frozen.
		yield return new WaitForEndOfFrame();
		
		setPause();
	}
	
	//在update中每帧更新
	public void updatePlayer()
	{
		// Elapsed real time minus paused time. For example, a start at 10 s, a pause from 30 s to
		// 40 s and a check at 50 s give 40 − 10 = 30 s of play.
		gameTime = Time.realtimeSinceStartup - startTime;
		gameTime  =gameTime  - pauseTime;
		
		if (GameData.currentPlayerLevel.levelID == 1 && aiMissileLead && !aiMissileLead.hasDeath)
		{
			Vector3 vDir = Vector3.zero;
			aiMissileLead.transform.position += Time.deltaTime * vDir;
		}		
        
        // 触发所有时间点可开始巡查的npc
        if ((int)gameTime % 10 == 0)
        {
            // The integer test holds for the whole second, so at 45 fps this runs about 45 times
            // while gameTime is in the range 0–0.99, 10–10.99, and so on; AiTriggerTime tolerates
            // the repeats because it removes each AI it activates.
            AiTriggerTime(gameTime);
        }

	}

	//设置摄像机跟随位置
	void lockCamera(GameObject robot)
	{
		GameObject obj;
		
		// Each path must resolve to a child of the robot's shangShen node; if it does not, Find
		// returns null and the transform access throws.
		obj = GameObject.Find(robot.name + "/shangShen/cameraNormalPos");
		cameraFollow.cameraNormalPos = obj.transform;
		
		obj = GameObject.Find(robot.name + "/shangShen/cameraFlyPos");
		cameraFollow.cameraFlyPos = obj.transform;
			
		obj = GameObject.Find(robot.name + "/shangShen/cameraDir");
		cameraFollow.cameraDir = obj.transform;
		
		obj = GameObject.Find(robot.name + "/shangShen/cameraDirToPlayer");
		cameraFollow.cameraDirToPlayer = obj.transform;
		
		cameraFollow.init();
	}
	
	//重置
	public void reset()
	{
		// Waiting AIs are destroyed here, and createNewAI below destroys the live aiCtrl entries
		// itself.
		for (var i = 0; i < waitTriggerAiCtrl.Count; i++)
		{
			Destroy(waitTriggerAiCtrl[i].gameObject);
		}
		
		waitTriggerAiCtrl.Clear();
		
		if (null != bossControl)
		{
			Destroy(bossControl.gameObject);
		}
		
		if (null != npcDefense)
		{
			Destroy(npcDefense.gameObject);
		}
		
		if (null != snipeControl)
		{
			Destroy(snipeControl.gameObject);
		}
		
		bossCreateAI.Clear();
		
		// AILevelData must be reset before createNewAI reads m_appearGroup for the first wave
		// again.
		AILevelData.reset();

		if (GameData.currentPlayerLevel.levelID == 1 && GameData.isOverNewPlayerLeadWalk == 0)
		{
		}
		else
		{
			createNewAI();
		}

		// The robot may have been deactivated when the last attempt ended, so it is reactivated
		// before its own reset runs.
		if (!RobotControl.instance.gameObject.active)
		{
			RobotControl.instance.gameObject.SetActiveRecursively(true);
		}
		
		RobotControl.instance.reset();
		RobotControl.instance.enabled = true;
		UIPlay.instance.enableUI();
		UIPlay.instance.enabled = true;
		SingletonDontDestroy<LockAimDetect>.Instance.init();
		cameraFollow.enabled = true;
		cameraFollow.StopAllCoroutines();
		// Stopping the camera's coroutines first prevents an earlier InitCameraPosition from
		// running alongside the new one.
		cameraFollow.StartCoroutine(cameraFollow.InitCameraPosition());
		
		isSuccess = false;
		hasDestroyBuildNum = 0;
		seaCount = 0;
		isSetComplete = false;
		
		//初始化游戏时间
		startTime = Time.realtimeSinceStartup;
		// Both the local and the static pause totals are cleared so that gameTime restarts from
		// zero.
		pauseTime = 0f;
		UIPlayPause.pauseTime = 0f;
	}
	
	//暂停游戏
	public void setPause()
	{
		// setContinue later subtracts this timestamp to find how long the pause lasted.
		startPauseTime = Time.realtimeSinceStartup;
		
		for (var i = 0; i < aiCtrl.Count; i++)
		{
			aiCtrl[i].setPause();
		}

		// The boss and defense NPCs are paused only while active, because Start may have
		// deactivated the one the level mode does not use.
		if (bossControl && bossControl.gameObject.active)
		{
			bossControl.setPause();
		}
		
		if (npcDefense && npcDefense.gameObject.active)
		{
			npcDefense.setPause();
		}
		
		if (snipeControl)
		{
			snipeControl.setPause();
		}
		RobotControl.instance.setPause();
		RobotControl.instance.enabled = false;
		UIPlay.instance.disableUI();
		UIPlay.instance.enabled = false;
	}

	//恢复游戏
	public void setContinue()
	{
		// Once the level has ended, resuming is refused so that the result screen stays frozen.
		if (isSetComplete)
		{
			return;
		}
		
		pauseTime += Time.realtimeSinceStartup - startPauseTime;
		
		for (var i = 0; i < aiCtrl.Count; i++)
		{
			aiCtrl[i].enabled = true;
			aiCtrl[i].setContinue();
		}

		if (bossControl && bossControl.gameObject.active)
		{
			bossControl.enabled = true; 
			bossControl.setContinue();
		}
		
		if (npcDefense && npcDefense.gameObject.active)
		{
			npcDefense.enabled = true; 
			npcDefense.setContinue();
		}
		
		if (snipeControl)
		{
			snipeControl.enabled = true; 
			snipeControl.setContinue();
		}
		RobotControl.instance.enabled = true;
		RobotControl.instance.setContinue();
		UIPlay.instance.enableUI();
		UIPlay.instance.enabled = true;
	}
	
	//播放游戏
	public void setComplete()
	{
		// Repeated calls after completion are ignored unless an earlier call was deferred by the
		// pause panel.
		if (isSetComplete && !isWaitPause)
		{
			return;
		}

		isSetComplete = true;
		// With the pause panel open the result screen is postponed; isSetComplete is already true
		// so setContinue will not resume play, and a later call completes the work.
		if (null != UIPlayPause.instance)
		{
			isWaitPause = true;
			return;
		}
		isWaitPause = false;
		
		useBlood = RobotControl.instance.m_player.bloodNum + RobotControl.instance.m_player.shieldNum 
		  			- (RobotControl.instance.currentBloodNum + RobotControl.instance.currentShieldNum);

		endTime = Time.realtimeSinceStartup;
		// Stops this object's coroutines, which includes StartGamePause if it is still pending.
		StopAllCoroutines();
		RobotControl.instance.isFireEmitter = false;
		RobotControl.instance.stopFireEmitter();
		RobotControl.instance.enabled = false;
		SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySound(SoundID.RobotWalk);
		cameraFollow.enabled = false;
		UIPlay.instance.disableUI();

		// isSuccess is set by SuccessOrLose before it calls this method, and that value picks the
		// success or fail screen.
		if (isSuccess)
		{
			UIControlLevel.instance.createPlaySuccess();
		}
		else
		{
			UIControlLevel.instance.createPlayFail();
		}
	}
	
	//游戏彻底结束
	public void setFinishGame()
	{
		var nAiCount = aiCtrl.Count;
		var i = 0;
		for (; i < nAiCount; i++)
		{
			Destroy(aiCtrl[i].gameObject);
		}
		
		nAiCount = waitTriggerAiCtrl.Count;
		for (i = 0; i < nAiCount; i++)
		{
			Destroy(waitTriggerAiCtrl[i].gameObject);
		}

		nAiCount = bossCreateAI.Count;
		for (i = 0; i < nAiCount; i++)
		{
			Destroy(bossCreateAI[i].gameObject);
		}
	}
	
	
	/// <summary>
    /// 击落的AI进入天界
    /// </summary>
    public void OnSeaAI(AIControl aiControl)
    {
        // 击落NPC统计
        if (aiControl.m_AiNature == AINature.Robot)
        {
            // Only Robot and flyNPC kills count toward the task totals; other AI natures change
            // none of them.
            TaskControl.setKillNPCNum(TaskControl.killNPCNum + 1);
            TaskControl.setKillNPCRobotNum(TaskControl.killNPCRobotNum + 1);
        }
        else if (aiControl.m_AiNature == AINature.flyNPC)
        {
            TaskControl.setKillNPCNum(TaskControl.killNPCNum + 1);
            TaskControl.setKillNPCFlyNum(TaskControl.killNPCFlyNum + 1);
        }
        
        // The counter is raised before the win check, since SuccessOrLose compares seaCount
        // against the level's AI count.
        seaCount++;
        SuccessOrLose();
        
        if (SpecialEquipControl.currentSpecialEquipType == SpecialEquipEffectType.AddBloodFromAISea)
        {
            // The equipment number acts as a percentage of the dead AI's blood: bloodNum 200 with
            // a value of 10 heals 200 × 10 × 0.01 = 20.
            RobotControl.instance.setAddBloodFromAISea(aiControl.m_ai.bloodNum * SpecialEquipControl.currentSpecialEquipNum * 0.01f);
        }
        //boss关的门不进入海里
        for (int i = 0; i < bossCreateAI.Count; i++)
        {
            // AIs spawned by createThisAI stop here, so they never report to AILevelData and never
            // start a new wave.
            if (bossCreateAI[i] == aiControl)
            {
                return;
            }
        }
        
        // AILevelData.OnSeaAI returns true when the next wave should appear; the warning coroutine
        // runs on UIPlay because StopAllCoroutines in setComplete would otherwise cancel it.
        if (!isSuccess && AILevelData.OnSeaAI(aiControl.m_levelAiID))
        {
            UIPlay.instance.StartCoroutine(UIPlay.instance.setWarning());
            
            if (GameData.isOverNewPlayerLeadMissile == 0)
            {
                createNewAI();
            }
            else
            {
                // Invoke calls createNewAI by name two seconds later, so the string must keep
                // matching the method name.
                Invoke("createNewAI", 2f);
            }
        }
    }

	//实例化AI类
	public void createNewAI()
	{
		int i = 0;
		int aiIndex = 0;
		
		i = 0;
		for (; i < aiCtrl.Count; i++)
		{
			// Every current live AI is destroyed before the next wave is built.
			Destroy(aiCtrl[i].gameObject);
		}
		
		aiCtrl.Clear();

		i = 0;
		for (; i < AILevelData.m_appearGroup.Count; i++)
		{
			// m_appearGroup holds 1-based positions in the level arrays: an entry of 3 reads aiID,
			// spawnPosition and the other arrays at index 2.
			aiIndex = AILevelData.m_appearGroup[i] - 1;
			
			AIStruct ai = AIData.getAIData(LeveLControl.m_level.aiID[aiIndex]);

			// aiModelID selects the AI nature, and aiModelPath is parsed as an integer id passed
			// to the spawner; a non-numeric path makes int.Parse throw.
			AINature AiNature = (AINature)ai.aiModelID;
			
			//实例化类
			GameObject go = null;
			
			switch (AiNature)
			{
				case AINature.Robot:
					go = SingletonDontDestroy<NewGameObject>.Instance.createAIRobots(int.Parse(ai.aiModelPath));
					break;
				case AINature.flyNPC:
					go = SingletonDontDestroy<NewGameObject>.Instance.createFlyNPC(int.Parse(ai.aiModelPath));
					break;
				case AINature.DefenceNPC:
					go = SingletonDontDestroy<NewGameObject>.Instance.createNPCDefense(int.Parse(ai.aiModelPath));
					// Defense, boss and snipe NPCs are kept in their own fields and initialise
					// themselves; they never enter aiCtrl or the wait list.
					npcDefense = go.transform.GetComponent<NPCDefense>();
					npcDefense.m_aiID = LeveLControl.m_level.aiID[aiIndex];
					npcDefense.originPosition = LeveLControl.m_level.spawnPosition[aiIndex];
					npcDefense.originEulerAngles = LeveLControl.m_level.spawnRotation[aiIndex];
					npcDefense.init();
					break;
				case AINature.BossNPC:
					Debug.Log(int.Parse(ai.aiModelPath));
					go = SingletonDontDestroy<NewGameObject>.Instance.createNPCBoss(int.Parse(ai.aiModelPath));
					bossControl = go.transform.GetComponent<BossControl>();
					bossControl.m_aiID = LeveLControl.m_level.aiID[aiIndex];
					bossControl.originPosition = LeveLControl.m_level.spawnPosition[aiIndex];
					bossControl.originEulerAngles = LeveLControl.m_level.spawnRotation[aiIndex];
					bossControl.init();
					break;
				case AINature.SnipeNPC:
					go = SingletonDontDestroy<NewGameObject>.Instance.createNpcSnipe(int.Parse(ai.aiModelPath));
					snipeControl = go.transform.GetComponent<NPCSnipe>();
					snipeControl.m_aiID = LeveLControl.m_level.aiID[aiIndex];
					snipeControl.originPosition = LeveLControl.m_level.spawnPosition[aiIndex];
					snipeControl.originEulerAngles = LeveLControl.m_level.spawnRotation[aiIndex];
					snipeControl.init();
					break;
			}
	
			//修改初始化AI对象信息和位置等信息
			if (AiNature == AINature.Robot || AiNature == AINature.flyNPC)
			{
				if (null != go)
				{
					var AI = go.transform.GetComponent<AIControl>();
					AI.aiIdInData = LeveLControl.m_level.aiID[aiIndex];
					AI.originPosition = LeveLControl.m_level.spawnPosition[aiIndex];
					AI.originEluerAngles = LeveLControl.m_level.spawnRotation[aiIndex];
					AI.m_levelAiID = LeveLControl.m_level.levelAiID[aiIndex];

					// 游戏开始就出现的AI
					if (LeveLControl.m_level.selfGroup[aiIndex] == 0)
					{
						// 等待出现的AI
						AI.currentTriggerType = (AITriggerType)LeveLControl.m_level.waitSeaGroup[aiIndex];
						// For point triggers this field holds the map point id instead of a time,
						// which is how AiTriggerPoint matches it.
						AI.triggerTime = LeveLControl.m_level.triggerTime[aiIndex];
						AI.enabled = false;
						AI.gameObject.SetActiveRecursively(false);
						waitTriggerAiCtrl.Add(AI);
					}
					else
					{
						aiCtrl.Add(AI);
						AI.init();
					}

				}
			}
		}


		//是否关闭Lead关卡武器
		if (GameData.isOverNewPlayerLeadGun == 0 || GameData.isOverNewPlayerLeadMissile == 0
			|| GameData.isOverNewPlayerLeadFire == 0)
		{
			i = 0;
			for (; i < aiCtrl.Count; i++)
			{
				// While any tutorial flag is 0, every live AI is lowered to height 1 and disabled;
				// the gun tutorial takes precedence over missile, then fire, and each lead field
				// ends up pointing at the last AI in the list.
				Vector3 pos = aiCtrl[i].transform.position;
				pos.y = 1;
				aiCtrl[i].transform.position = pos;
				aiCtrl[i].enabled = false;
				if (GameData.isOverNewPlayerLeadGun == 0)
				{
					aiGunLead = aiCtrl[i];
					// The gun-tutorial target starts at 40% health with no shield.
					aiGunLead.currentBloodNum = 0.4f * aiGunLead.maxBloodNum;
					aiGunLead.currentShieldNum = 0f;
				}
				else if (GameData.isOverNewPlayerLeadMissile == 0)
				{
					aiMissileLead = aiCtrl[i];
					if(Singleton<NewPlayerLeadAIMove>.Instance)
						Singleton<NewPlayerLeadAIMove>.Instance.StartMove(aiMissileLead);
				}
				else
				{
					// Only the fire-tutorial AIs are re-enabled, so they keep acting.
					aiCtrl[i].enabled = true;
					aiFireLead = aiCtrl[i];	
				}
			}
		}
		// UIPlay receives the current references, which can be null if this wave had no such NPC.
		UIPlay.instance.bossControl = bossControl;
		UIPlay.instance.npcDefense = npcDefense;
		UIPlay.instance.snipeControl = snipeControl;
		SingletonDontDestroy<LockAimDetect>.Instance.init();
	}
	
	//创建某一个NPC
	public void createThisAI(int aiID, Vector3 originPos)
	{
		int targetNum = 0;
		//针对飞机，删除已经死掉或者多余的飞机
		for (int i = 0; i < aiCtrl.Count; i++)
		{
			// Dead or inactive entries are removed and destroyed; i-- keeps the next entry from
			// being skipped after Remove shifts the list.
			if (aiCtrl[i].gameObject.active && !aiCtrl[i].hasDeath)
			{
				targetNum++;
				continue;
			}
			else
			{
				AIControl temp = aiCtrl[i];
				aiCtrl.Remove(temp);
				bossCreateAI.Remove(temp);
				Destroy(temp.gameObject);
				i--;
			}
		}
		// The cap on living AIs is 1 on Worst, 4 on Medium or High, and 3 otherwise; when the
		// count has reached it, nothing is spawned.
		int maxLimitNum = 3;
		switch (GlobalData.qualityLevel)
		{
			case Quality.Worst:
				maxLimitNum = 1;
				break;
			case Quality.Low:
				maxLimitNum = 3;
				break;
			case Quality.Medium:
			case Quality.High:
				maxLimitNum = 4;
				break;
		}

		if (targetNum >= maxLimitNum)
			return;
		
		AIStruct ai = AIData.getAIData(aiID);
		if (ai == null)
		{
			Debug.Log("createThisAI aiID null");
			return;
		}
		AINature AiNature = (AINature)ai.aiModelID;
		
		//实例化类
		GameObject go = null;
		
		// Only Robot and flyNPC natures can be spawned this way; any other nature leaves go null
		// and nothing is added.
		switch (AiNature)
		{
			case AINature.Robot:
				go = SingletonDontDestroy<NewGameObject>.Instance.createAIRobots(int.Parse(ai.aiModelPath));
				break;
			case AINature.flyNPC:
				go = SingletonDontDestroy<NewGameObject>.Instance.createFlyNPC(int.Parse(ai.aiModelPath));
				break;
			default:
				break;
		}

		if(null != go)
		{
		    var AI = go.transform.GetComponent<AIControl>();
			AI.aiIdInData = aiID;
			AI.originPosition = originPos;
			AI.init();
			
			aiCtrl.Add(AI);
			bossCreateAI.Add(AI);
		}
		
		SingletonDontDestroy<LockAimDetect>.Instance.init();
	}
	
	public void SuccessOrLose()
	{
		switch (currentLevelMode)
		{
			case LevelMode.WipeOut:
				if (RobotControl.instance.hasDeath)
				{
					//游戏失败
					isSuccess = false;
					setComplete();
				}
				// WipeOut is won when the number of AIs that reached the sea equals
				// AILevelData.m_aiCount; both checks can run in one call, and the isSetComplete
				// guard in setComplete ignores the second call.
				if (seaCount == AILevelData.m_aiCount)
				{
					// 游戏胜利
					isSuccess = true;
					setComplete();
				}
				break;
			case LevelMode.Defense:
				if (RobotControl.instance.hasDeath || npcDefense.hasDeath)
				{
					//游戏失败
					isSuccess = false;
					setComplete();
				}
				// Defense is won one kill earlier, at m_aiCount − 1; with 6 counted AIs the fifth
				// kill wins.
				if (seaCount == AILevelData.m_aiCount - 1)
				{
					// 游戏胜利
					isSuccess = true;
					setComplete();
				}
				break;
			case LevelMode.Snipe:
				if (RobotControl.instance.hasDeath)
				{
					//游戏失败
					isSuccess = false;
					setComplete();
				}
				
				// A dead sniper that has disappeared counts as a loss, while a dead sniper that
				// has not disappeared is a win.
				if (snipeControl.hasDeath && snipeControl.hasDisappear)
				{
					isSuccess = false;
					setComplete();
				}
				if (snipeControl.hasDeath && !snipeControl.hasDisappear)
				{
					// 游戏胜利
					isSuccess = true;
					setComplete();
				}
				break;
			case LevelMode.Boss:
				if (RobotControl.instance.hasDeath)
				{
					//游戏失败
					isSuccess = false;
					setComplete();
				}
				// The boss level ends in victory as soon as bossControl reports death.
				if (bossControl.hasDeath)
				{
					// 游戏胜利
					isSuccess = true;
					setComplete();
				}
				break;
		}
	}
	
	private float aiTriggerDistance = 20;
	// 所有地图点有资格被触发并且已触发的AI都从数组里删掉
	public void AiTriggerPoint(int triggerPointID)
	{
		// On the Worst quality level, point-triggered AIs are never activated.
		if (GlobalData.qualityLevel == Quality.Worst)
			return;

		for (int i = 0; i < waitTriggerAiCtrl.Count; i++)
		{
			   
			// Activation needs the AI hidden and alive, set to PointTrigger and carrying the
			// matching point id in triggerTime; activated AIs move to aiCtrl and i-- makes up for
			// the RemoveAt.
			if(!waitTriggerAiCtrl[i].gameObject.active
				&& !waitTriggerAiCtrl[i].hasDeath
				&& waitTriggerAiCtrl[i].currentTriggerType == AITriggerType.PointTrigger
				&& waitTriggerAiCtrl[i].triggerTime == triggerPointID)
			{
				waitTriggerAiCtrl[i].gameObject.SetActiveRecursively(true);
				waitTriggerAiCtrl[i].enabled = true;
				waitTriggerAiCtrl[i].init();
				aiCtrl.Add(waitTriggerAiCtrl[i]);
				waitTriggerAiCtrl.RemoveAt(i);
				i--;
			}
		}
	
		SingletonDontDestroy<LockAimDetect>.Instance.init();
	}

	public void AiTriggerTime(float triggerTime)
	{
		int targetNum = 0;
		int aiCtrlCount = aiCtrl.Count;
		
		for (int j = 0; j < aiCtrlCount; j++)
		{
			// Counts active live AIs toward the cap of 3 on Worst, 5 on Medium or High and 4
			// otherwise.
			if (aiCtrl[j].gameObject.active)
			{
				targetNum++;
			}
		}

		int maxLimitNum = 3;
		switch (GlobalData.qualityLevel)
		{
			case Quality.Worst:
				maxLimitNum = 3;
				break;
			case Quality.Low:
				maxLimitNum = 4;
				break;
			case Quality.Medium:
			case Quality.High:
				maxLimitNum = 5;
				break;
		}

		for (int i = 0; i < waitTriggerAiCtrl.Count; i++)
		{
			if (targetNum >= maxLimitNum)
			{
				break;
			}

			// An AI becomes due once its triggerTime is strictly below the current play time; with
			// a cap of 4 and 3 active, only the first due AI in list order is released.
			if (waitTriggerAiCtrl[i].currentTriggerType == AITriggerType.TimeTrigger 
				  && waitTriggerAiCtrl[i].triggerTime < triggerTime)
			{
				waitTriggerAiCtrl[i].gameObject.SetActiveRecursively(true);
				waitTriggerAiCtrl[i].enabled = true;
				waitTriggerAiCtrl[i].init();
				aiCtrl.Add(waitTriggerAiCtrl[i]);
				waitTriggerAiCtrl.RemoveAt(i);
				i--;
				targetNum++;
			}
		}
		
		// The lock-on detector is re-initialised after each change to the set of live AIs.
		SingletonDontDestroy<LockAimDetect>.Instance.init();
	}

	public void startGame()
	{
		// Places the camera and then resumes from the opening pause that Start applied.
		cameraFollow.StartCoroutine(cameraFollow.InitCameraPosition());
		setContinue();
	}
	
	public void endGame()
	{
		cameraFollow.enabled = false;
		
		SingletonDontDestroy<WeaponRecycleAll>.Instance.DestroyAll();
		SingletonDontDestroy<SenceEffectControl>.Instance.recycleAll();

		UIPlay.instance.enabled = false;

		// bossCreateAI is only cleared here because its members are also in aiCtrl and get
		// destroyed there.
		bossCreateAI.Clear();
		for (var i = 0; i < aiCtrl.Count; i++)
		{
			Destroy(aiCtrl[i].gameObject);
		}
		aiCtrl.Clear();
		
		for (var i = 0; i < waitTriggerAiCtrl.Count; i++)
		{
			Destroy(waitTriggerAiCtrl[i].gameObject);
		}
		waitTriggerAiCtrl.Clear();
		
		if (null != bossControl)
		{
			Destroy(bossControl.gameObject);
		}
		
		if (null != npcDefense)
		{
			Destroy(npcDefense.gameObject);
		}
		
		if (null != snipeControl)
		{
			Destroy(snipeControl.gameObject);
		}		
		
		RobotControl.instance.enabled = false;
		SingletonDontDestroy<PlaySoundControl>.Instance.StopPlaySoundAll();
		
		// The robot and play UI are destroyed last, after AI, weapons and effects are gone and all
		// sounds have stopped.
		Destroy(RobotControl.instance.gameObject);
		Destroy(UIPlay.instance.gameObject);
		
	}
}
