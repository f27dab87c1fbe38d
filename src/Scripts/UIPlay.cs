/*
 * Drives the in-game HUD every frame. It reads the joystick, places the lock frame and rocket-lock
 * frame around the enemy reported by LockAimDetect, and tints the sight bead after hits. It also
 * resizes shield and blood bars for the player, for a pool of enemy widgets, and for the defense,
 * snipe or boss target chosen by GameController's level mode. Targets off screen get an edge arrow
 * that is clamped to the screen and, in corner cases, slid along a line until it clears the rects
 * in rectIgnoreHorizontals. Awake wires buttons, caches sprites and builds the pool. init must
 * follow once RobotControl and GameController exist, since it builds weapon buttons, scales the
 * rects, starts the tutorial coroutine and picks the refresh rate Update uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// UI界面上显示游戏内信息的，保护玩家和npc的盾牌和血量、玩家可按得技能按钮等，且功能的相应操作（除单纯的显示之外的功能，参考GameController脚本来理解）。
/// </summary>
public class UIPlay : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Other scripts reach the HUD through this static, and
	/// setSightBeadHitInfoPoint also reads sightBead through it, so it only holds a value while
	/// this component is alive.
	/// </summary>
	public static UIPlay instance;
	
	/// <summary>
	/// 玩家控制机器人移动的摇杆功能
	/// </summary>
	public UIJoyStick directionJoy;
	/// <summary>
	/// 玩家通过摇杆控制的方向
	/// </summary>
	[HideInInspector]
	public Vector2 joyDirection;
	
	/// <summary>
	/// 手势识别功能
	/// </summary>
	public GestureRecognition gesture;
	
	/// <summary>
	/// 玩家控制机器人攀爬或飞行的功能
	/// </summary>
	public UIButton btFly;
	/// <summary>
	/// 玩家控制机器人开火的按钮
	/// </summary>
	public UIButton btFire;
	/// <summary>
	/// 玩家控制机器人快速移动的功能，相对应的是行走的功能。
	/// </summary>
	public UIButton btFastMove;
	
	/// <summary>
	/// 屏幕左下角的武器的功能按钮
	/// </summary>
	private UIButton btnWeaponLeft;
	/// <summary>
	/// 屏幕右下角的武器的功能按钮
	/// </summary>
	private UIButton btnWeaponRight;
	/// <summary>
	/// 屏幕上方的武器的功能按钮
	/// </summary>
	private UIButton btnWeaponTop;
	
	/// <summary>
	/// 暂停键
	/// </summary>
	public UIButton btnPause;
	
	/// <summary>
	/// 在屏幕上方显示的导弹准备所消耗的时间的提示图片
	/// </summary>
	private UISprite missileReloadTime;
	
	/// <summary>
	/// 玩家是否正在飞行，若是则为true
	/// </summary>
	[HideInInspector]
	public bool isJump = false;
	
	/// <summary>
	/// 游戏中类似准星的图片，代表射击的方向，功能是提示玩家射击的位置及是否击中
	/// </summary>
	public Transform sightBead;
	
	/// <summary>
	/// 瞄准线默认的图片
	/// </summary>
	private UISprite sightBeadSprite;
	
	/// <summary>
	/// 默认的瞄准线中间小的黑点
	/// </summary>
	private UISprite sightBeadSubsidiary;
	
	/// <summary>
	/// 点击后记录的时间
	/// </summary>
	private float downTime;
	/// <summary>
	/// 点击结束后记录的时间
	/// </summary>
	private float upTime;
	/// <summary>
	/// 两者的差值
	/// </summary>
	private float deltaTime;
	
	/// <summary>
	/// Filled by initBtnWeapon with one entry per weapon emitter that is not null, so it holds zero
	/// to three items. Update switches their missile state with the lock, and disableUI and
	/// enableUI toggle their enabled flag.
	/// </summary>
	private List<WeaponSprite> weaponSpriteList = new List<WeaponSprite>();
	
	/// <summary>
	/// 认为玩家点击屏幕执行相关操作的时间，低于此值即是点击操作，众多操作会用到这一判断。
	/// </summary>
    public float clickTimeIterval = 0.5f;
	
	/// <summary>
	/// 当判断射击瞄准线是否击中时若检测到射线直接返回击中，则通过此变量继续判断，防止瞄准线忽闪忽现
	/// </summary>
    [HideInInspector]
	public bool isHitAim = false;
	/// <summary>
	/// 记录射击瞄准线是否设置变为击中时的颜色
	/// </summary>
	private bool hasSetHitColor = false;
	/// <summary>
	/// 检测射击瞄准线是否击中经过的时间
	/// </summary>
	private float hasHitPassTime = 0.0f;
	/// <summary>
	/// 射击瞄准线初始的颜色
	/// </summary>
	public Color sightBeadNromalColor;
	/// <summary>
	/// 射击瞄准线击中时的颜色
	/// </summary>
	public Color sightBeadHitColor;
	/// <summary>
	/// 射击瞄准线从击中时的颜色恢复为初始颜色所需的时间
	/// </summary>
	public float sightBeadBecomeNormalTime = 0.5f;
	
	/// <summary>
	/// 当目标处于射击瞄准线上时，射击瞄准线靠近目标时的图片
	/// </summary>
	public UISprite lockSprite;
	
	/// <summary>
	/// 玩家的盾牌数量
	/// </summary>
    public UISprite shield;
	/// <summary>
	/// 玩家的血量
	/// </summary>
    public UISprite blood;
	/// <summary>
	/// 显示当前的游戏玩家达到的等级，仅供玩家知晓
	/// </summary>
    public UILabel levelInfo;
	/// <summary>
	/// 当前盾牌或血量所占的比例
	/// </summary>
    private float currentHealthRatio = 1;
	/// <summary>
	/// 玩家盾牌最大的量
	/// </summary>
    public float shieldMaxWidth;
	/// <summary>
	/// 玩家血量最大的量
	/// </summary>
    public float bloodMaxWidth;
	
	
	
	
	//ai Info
	/// <summary>
	/// 游戏中自动生成的敌人信息的模型（不包括npc）
	/// </summary>
	public GameObject thisAiInfo;
	/// <summary>
	/// 敌人信息的父节点，若游戏中存在npc，npc的信息则不添加在此父节点下
	/// </summary>
	public Transform aiInfoParent;
	/// <summary>
	/// 敌人盾牌达到的最大的量
	/// </summary>
	public float aiShieldMaxWidth;
	/// <summary>
	/// 敌人血量达到的最大的量
	/// </summary>
	public float aiBloodMaxWidth;
	/// <summary>
	/// 血条的信息完全显示出来时的长度
	/// </summary>
	public float baseBloodWidth = 18;
	
	private int aiLength;
	
	/// <summary>
	/// 游戏中自动生成的敌人标示直线的模型（不包括npc）
	/// </summary>
	public GameObject thisaiDirection;
	/// <summary>
	/// 敌人标示直线的父节点，若游戏中存在npc，直线不添加在此父节点下
	/// </summary>
	public Transform aiDirectionParent;

	
	//npcDefense Info
	[HideInInspector]
	public NPCDefense npcDefense;
	/// <summary>
	/// 游戏中自动生成的被保护npc信息的模型
	/// </summary>
	public GameObject defenseInfo;
	/// <summary>
	/// 被保护npc信息的父节点
	/// </summary>
	public Transform defenseBloodParent;	
	/// <summary>
	/// 被保护npc保护盾的UI
	/// </summary>
	private UISprite defenseShield;
	/// <summary>
	/// 被保护npc血量的UI
	/// </summary>
	private UISprite defenseBlood;
	/// <summary>
	/// 被保护npc保护的盾牌保护盾的最大量
	/// </summary>
	public float defenseShieldMaxWidth = 180;
	/// <summary>
	/// 被保护npc血量的最大值
	/// </summary>
	public float defenseBloodMaxWidth = 180;
	
	
	//snipe
	[HideInInspector]
	public NPCSnipe snipeControl;
	/// <summary>
	/// 游戏中自动生成的npc狙击信息的模型
	/// </summary>
	public GameObject snipeInfo;
	/// <summary>
	/// npc狙击信息的父节点
	/// </summary>
	public Transform snipeBloodParent;	
	/// <summary>
	/// npc狙击的盾牌的UI
	/// </summary>
	private UISprite snipeShield;
	/// <summary>
	/// npc狙击的血量的UI
	/// </summary>
	private UISprite snipeBlood;
	/// <summary>
	/// Cached in Awake as the first UILabel under snipeInfo. setSnipeHealthUI writes the rounded
	/// distance to the snipe target into it, followed by "m".
	/// </summary>
	private UILabel snipeDistance;
	/// <summary>
	/// npc狙击的盾牌的最大值
	/// </summary>
	public float snipeShieldMaxWidth = 60;
	/// <summary>
	/// npc狙击的血量的最大值
	/// </summary>
	public float snipeBloodMaxWidth = 80;
	
	//boss
	[HideInInspector]
	public BossControl bossControl;
	/// <summary>
	/// 游戏中自动生成的boss的信息的模型
	/// </summary>
	public GameObject bossInfo;
	/// <summary>
	/// boss信息的父节点
	/// </summary>
	public Transform bossBloodParent;	
	/// <summary>
	/// boss盾牌的UI
	/// </summary>
	private UISprite bossShield;
	/// <summary>
	/// boss血量的UI
	/// </summary>
	private UISprite bossBlood;
	/// <summary>
	/// boss盾牌量的最大值
	/// </summary>
	public float bossBloodMaxWidth = 300;
	
	
	//direction
	public Transform defenseDirection;
	/// <summary>
	/// Edge arrows for the snipe and boss targets, like defenseDirection. Each is shown only while
	/// its target exists, is active, alive and not visible, and the set*Direction methods place and
	/// rotate it in standard-screen units.
	/// </summary>
	public Transform snipeDirection;	
	public Transform bossDirection;
	
	//ai direction
	private List<Transform> aiDirection = new List<Transform>();
	
	/// <summary>
	/// 对于棱角位置，直线显示所处的直线与矩形的位置的偏移
	/// </summary>
	public float distanceOffsetToDefense = 5;
	/// <summary>
	/// 根据不同的直线的形态，检测是否在矩形内的偏移
	/// </summary>
    public float typeOffsetToDefense = 20;
	/// <summary>
	/// 边缘直线超出屏幕的偏移
	/// </summary>
    public float directionSpriteScreenOffsetDefense = 20;
	/// <summary>
	/// 血条所在的位置相对于其速度的向上的偏移
	/// </summary>
    private float bloodOffsetToDefense = 15;
	/// <summary>
	/// 导弹锁定目标时显示的锁定框
	/// </summary>
	public UISprite rocketLockSprite;
	/// <summary>
	/// 图片完全显示时距离屏幕边缘的量的偏移
	/// </summary>
    public float directionSpriteScreenOffset = 20;
	/// <summary>
	/// 移动型npc目标方位示意图的偏移
	/// </summary>
    public float directionSpriteScreenOffsetMoveNPC = 40;
	
	/// <summary>
	/// 敌人猎人信息，包括目标方位示意图偏移
	/// </summary>
	public float distanceOffsetToAi = 5;
	/// <summary>
	/// 根据不同的直线的形态，检测是否在矩形内的偏移
	/// </summary>
    public float typeOffsetToAi = 20;
	
	
	//BossInfo
	public GameObject warningSprite;
	private float bloodOffsetToBoss = 15;	
	/// <summary>
	/// Blink period of warningSprite in setWarning. hasPassTime is a field, so time left over when
	/// one setWarning run ends carries into the next run, and that run's first flip can come sooner
	/// than this period.
	/// </summary>
	private float intervalTime = 0.5f;
	private float hasPassTime;
	
	
	
	//weapon
	public Transform weaponSpriteParent;	
	[HideInInspector]
	public GameObject leftEmitterSprite;
	
	[HideInInspector]
	public GameObject rightEmitterSprite;
	
	[HideInInspector]
	public GameObject topEmitterSprite;
	
	
	//hint
	public GameObject hintWalk;
	/// <summary>
	/// Tutorial hint objects. init hides them, the newPlayerLead methods show them and the over
	/// methods hide them again, except hintWalk, which overNewPlayerLeadWalk destroys.
	/// </summary>
	public GameObject hintFire;
	public GameObject hintRotate;
	
	
	//progress
	public GameObject progressParent;
	/// <summary>
	/// Progress bar parts. setProgressSlider scales progress.width from maxProgressLength and
	/// writes progressLabel; initProgressSlider hides progressInfo in Snipe mode and progressParent
	/// in Boss mode.
	/// </summary>
	public UISprite progressInfo;
	public UISprite progress;
	public UILabel progressLabel;
	public int maxProgressLength;
	/// <summary>
	/// Target width handed to PublicTools.completionStringCenter. The two count-based modes pass
	/// two less (9), and the Snipe mode passes the full 11.
	/// </summary>
	static int MAXPROGRESSLABELLENGTH = 11;
	/// <summary>
	/// Copied from RobotControl.flyCDTime in init.
	/// </summary>
	float timeFlyReloadCD;
	
	
	GameObject hintObject;
	/// <summary>
	/// Entered in the Inspector as fractions of the screen; init scales each rect to
	/// standard-screen units in place. init must therefore run only once, or the rects are scaled a
	/// second time. The direction arrows treat these rects as areas they must be moved out of, and
	/// search them from the last rect to the first.
	/// </summary>
	public Rect[] rectIgnoreHorizontals;
	
	
	/// <summary>
	/// World point under the sight bead, refreshed by setSightBeadHitInfoPoint. It keeps its last
	/// value on frames where no ray is cast or the ray hits nothing.
	/// </summary>
	[HideInInspector]
	public Vector3 sightBeadHitInfoPoint;

	float timeFastMoveReloadCD = 3.0f;
	
	
	//矩形四个边0距离处所在的直线四条
	private float minLengthY, maxLengthY;
	/// <summary>
	/// Set in init. minLengthX is the smallest rect x, maxLengthX the standard width, minLengthY
	/// zero and maxLengthY the sum of all rect heights. An arrow clamped to the right margin with y
	/// strictly between the Y pair, or placed elsewhere with x strictly between the X pair,
	/// switches to the 45 degree corner placement.
	/// </summary>
	private float minLengthX, maxLengthX;
	
	

	private Vector2 aiPos;
	public float bloodOffsetToAi;	
	/// <summary>
	/// Scratch values for the raycast in setSightBeadHitInfoPoint.
	/// </summary>
	Vector3 screenPos;
	Ray ray;
	RaycastHit hitInfo;


	/// <summary>
	/// Shared scratch vectors. Each method that uses aimPos, tempPos, tempSize or aiPos assigns
	/// them before reading, so no value carries from one call to the next and the order of the set*
	/// calls does not matter.
	/// </summary>
	Vector2 aimPos;
	Vector2 tempPos;
	Vector2 tempSize;


	
	/// <summary>
	/// Runs before init. It binds the fire, pause, fast-move and fly callbacks and caches child
	/// sprites found by fixed names. sightBead needs a sightBeadSubsidiary child, and the boss,
	/// defense and snipe blood parents need shield and blood children; if FindChild finds nothing,
	/// GetComponent is called on null and throws.
	/// </summary>
	void Awake()
	{
		instance = this;
		
		UIEventListener.Get(btFire.gameObject).onPress = fire;
		UIEventListener.Get(btnPause.gameObject).onClick = OnClickPause;
		UIEventListener.Get(btFastMove.gameObject).onPress = OnFastMove;
		
		UIEventListener.Get(btFly.gameObject).onPress = fly;
		
		sightBeadSprite = sightBead.GetComponent<UISprite>();
		sightBeadSubsidiary = (sightBead.FindChild("sightBeadSubsidiary")).GetComponent<UISprite>();
		// Both sight bead layers start in the normal colour. Update switches them to the hit
		// colour and back.
		sightBeadSprite.color = sightBeadNromalColor;
		sightBeadSubsidiary.color = sightBeadNromalColor;
		
		// warningSprite starts active here, init hides it again, and setWarning later blinks it.
		warningSprite.SetActiveRecursively(true);
		lockSprite.spriteName = "ANULL";
		
		// The bar sprites are cached once. The set*HealthUI methods only change their width and
		// active state afterwards.
		bossShield = (bossBloodParent.FindChild("shield")).GetComponent<UISprite>();
		bossBlood = (bossBloodParent.FindChild("blood")).GetComponent<UISprite>();
		
		defenseShield = (defenseBloodParent.FindChild("shield")).GetComponent<UISprite>();
		defenseBlood = (defenseBloodParent.FindChild("blood")).GetComponent<UISprite>();
		
		snipeDistance = snipeInfo.GetComponentInChildren<UILabel>();
		snipeShield = (snipeBloodParent.FindChild("shield")).GetComponent<UISprite>();
		snipeBlood = (snipeBloodParent.FindChild("blood")).GetComponent<UISprite>();
		
		// Builds the enemy widget pool now, so the pooled lists are filled before the first Update
		// indexes them.
		createNewAIInfo();
	}
	
	/// <summary>
	/// Clears the static so other scripts stop reaching this HUD once it is destroyed.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
	}
	
	/// <summary>
	/// Adds 30 enemy info widgets and 30 direction arrows per call. All six pooled lists grow in
	/// step, so index i in aiInfo, aiDirection, aiBloodParent, aiShield, aiBlood and distance
	/// describes one slot. setAIHealthUI and setAiDirection drive slot i from aiCtrl[i], so aiCtrl
	/// must not hold more entries than the pool.
	/// </summary>
	public void createNewAIInfo()
	{
		for(int i = 0;i < 30;i++)
		{			
			GameObject newAiInfo = GameObject.Instantiate(thisAiInfo) as GameObject;
			GameObject newAiDir = GameObject.Instantiate(thisaiDirection) as GameObject;
			newAiInfo.transform.parent = aiInfoParent;
			newAiDir.transform.parent = aiDirectionParent;
			// Setting the parent keeps the world scale, so the local scale is reset to one to give
			// the widgets their prefab size under the HUD parents.
			newAiInfo.transform.localScale = Vector3.one;
			newAiDir.transform.localScale = Vector3.one;
			aiInfo.Add(newAiInfo);
			aiDirection.Add(newAiDir.transform);
			
			// Each info prefab needs a Blood child with shield, blood and distance children. The
			// Blood transform is the one setAIHealthUI moves above the enemy.
			Transform blood = newAiInfo.transform.FindChild("Blood");
			aiBloodParent.Add(blood);
			
			aiShield.Add((blood.FindChild("shield")).GetComponent<UISprite>());
			aiBlood.Add((blood.FindChild("blood")).GetComponent<UISprite>());
			
			distance.Add((blood.FindChild("distance")).GetComponent<UILabel>());
		}
	}

	/// <summary>
	/// Pooled lists filled by createNewAIInfo. They are declared after that method, but field
	/// initializers run before Awake, so they already exist when Awake calls it.
	/// </summary>
	private List<GameObject> aiInfo = new List<GameObject>();
	private List<Transform> aiBloodParent = new List<Transform>();
	
	private List<UILabel> distance = new List<UILabel>();
	private List<UISprite> aiShield = new List<UISprite>();
	private List<UISprite> aiBlood = new List<UISprite>();
	
	/// <summary>
	/// Replaced in init by the same list object GameController uses, so enemies added there later
	/// appear here without copying.
	/// </summary>
	[HideInInspector]
	public List<AIControl> aiCtrl = new List<AIControl>();
	
	
	
	/// <summary>
	/// 对游戏界面内的武器按钮、方位示意图、进度条和新手引导等进行初始化，在游戏加载完成时调用。
	/// </summary>
	public void init()
	{
		levelInfo.text  ="Lv "+GameData.gradeNum;
		
		warningSprite.gameObject.SetActiveRecursively(false);
		
		//init btnWeapon
		initBtnWeapon(ref btnWeaponLeft, RobotControl.instance.leftWeaponEmitter, new Vector3(234.78f, -152.77f, 0), Vector3.zero, "AnJian_DiBan_01");
		// Each weapon slot gets a button only when RobotControl has that emitter. Otherwise the
		// button field stays null, which disableUI and enableUI check for.
		initBtnWeapon(ref btnWeaponRight, RobotControl.instance.rightWeaponEmitter, new Vector3(351, -90, 0), Vector3.zero, "AnJian_DiBan_03");
		initBtnWeapon(ref btnWeaponTop, RobotControl.instance.topWeaponEmitter, new Vector3(271.89f, -89, 0), Vector3.zero, "AnJian_DiBan_02");
		
		// Without a top weapon, the last ignore rect is moved right by 0.1 of the screen width and
		// narrowed by 0.1. This runs while the rect is still a fraction, before the scaling loop
		// below.
		if(RobotControl.instance.topWeaponEmitter == null)
		{
			rectIgnoreHorizontals[rectIgnoreHorizontals.Length - 1].x += 0.1f;
			rectIgnoreHorizontals[rectIgnoreHorizontals.Length - 1].width -= 0.1f;
		}

		
		//用来表示目标方位的直线的在矩形上显示的最长最短的距离
		minLengthX = GlobalData.STANDARD_SCREEN_WIDTH;
		// Scales every rect from fractions to standard-screen units; for example, x 0.5 on a
		// standard width of 1000 would become 500. The same pass sums the heights into maxLengthY
		// and keeps the smallest x in minLengthX, which starts at the full width so that any rect
		// can lower it.
		for(int j = 0;j < rectIgnoreHorizontals.Length;j++)
		{
			rectIgnoreHorizontals[j].x *= GlobalData.STANDARD_SCREEN_WIDTH;
			rectIgnoreHorizontals[j].width *= GlobalData.STANDARD_SCREEN_WIDTH;
			rectIgnoreHorizontals[j].y *= GlobalData.STANDARD_SCREEN_HEIGHT;
			rectIgnoreHorizontals[j].height *= GlobalData.STANDARD_SCREEN_HEIGHT;
			
			maxLengthY += rectIgnoreHorizontals[j].height;
			minLengthX = rectIgnoreHorizontals[j].x < minLengthX ? rectIgnoreHorizontals[j].x : minLengthX;
		}
		minLengthY = 0;
		maxLengthX = GlobalData.STANDARD_SCREEN_WIDTH;

		
		// Sets the first visibility of the defense, snipe and boss widgets. This reads npcDefense,
		// snipeControl and bossControl, so those fields decide what shows before the first Update.
		initLevelMode();
		
		initProgressSlider();
		
		// The fire button background depends on whether the robot has a top weapon emitter.
		UISprite sprite = btFire.transform.FindChild("weapon").GetComponent<UISprite>();
		if(null != RobotControl.instance.topWeaponEmitter)
		{
			sprite.spriteName = "AnJian_3DiBan";
		}
		else
		{
			sprite.spriteName = "AnJian_2DiBan";
		}

		timeFlyReloadCD = RobotControl.instance.flyCDTime;

		aiCtrl = GameController.instance.aiCtrl;
		
		// Only the movement button matching the robot type stays: jump robots keep btFly, the
		// others keep btFastMove.
		if(RobotControl.instance.isJumpRobot)
		{
			btFastMove.gameObject.SetActiveRecursively(false);
		}
		else
		{
			btFly.gameObject.SetActiveRecursively(false);
		}
		
		hintWalk.SetActiveRecursively(false);
		hintFire.SetActiveRecursively(false);
		hintRotate.SetActiveRecursively(false);
		
		// StartCoroutine runs the coroutine up to its first yield. After that, the hint for the
		// first unfinished step is shown: walk first, then rotate. With both steps done, no hint
		// appears here.
		StartCoroutine(startNewPlayerLead());
		if(GameData.isOverNewPlayerLeadWalk == 0)
		{
			newPlayerLeadWalk();
		}
		else if(GameData.isOverNewPlayerLeadRotate == 0)
		{
			newPlayerLeadRotate();
		}
		
		
		// qualityRatio is the frame divisor in Update. Worst refreshes the enemy widgets every
		// third frame, Low every second frame, and Medium and High every frame. Any other quality
		// value keeps the previous ratio, which starts at 1.
		switch(GlobalData.qualityLevel)
		{
		case Quality.Worst:
			qualityRatio = 3;
			break;
		case Quality.Low:
			qualityRatio = 2;
			break;
		case Quality.Medium:
			qualityRatio = 1;
			break;
		case Quality.High:
			qualityRatio = 1;
			break;
		}
	}
	
	/// <summary>
	/// Only hides parts. Snipe mode hides progressInfo and Boss mode hides the whole progress
	/// parent; WipeOut and Defense leave the bar as placed in the scene.
	/// </summary>
	public void initProgressSlider()
	{
		switch(GameController.instance.currentLevelMode)
		{
		case LevelMode.WipeOut:
			
			break;
		case LevelMode.Defense:
			
			break;
		case LevelMode.Snipe:
			progressInfo.gameObject.SetActiveRecursively(false);
			break;
		case LevelMode.Boss:
			if(progressParent.gameObject.active)
			{
				progressParent.gameObject.SetActiveRecursively(false);
			}
			break;
		}
	}

	/// <summary>
	/// Builds one weapon button for an emitter. A null emitter sets the ref field to null and adds
	/// nothing, so weaponSpriteList only holds real buttons. The object comes from the
	/// NewGameObject singleton according to the gun, laser or missile emitter type, and its
	/// WeaponSprite receives the emitter and the background sprite name.
	/// </summary>
	void initBtnWeapon(ref UIButton btnWeapon, WeaponEmitter weaponEmitter, Vector3 localPosition, Vector3 localEulerAngles, string spriteName)
	{
		if(null == weaponEmitter)
		{
			btnWeapon = null;
			return;
		}
		GameObject obj = null;
		Transform newTransform = null;
		WeaponSprite weaponSprite = null;
		
		switch(weaponEmitter.m_weaponEmitterType)
		{
		case WeaponEmitterType.GunEmitter:
			obj = SingletonDontDestroy<NewGameObject>.Instance.createUIBtnWeaponBullet();
			newTransform = obj.gameObject.transform;
			break;
		case WeaponEmitterType.LaserEmitter:
			obj = SingletonDontDestroy<NewGameObject>.Instance.createUIBtnWeaponLaser();
			newTransform = obj.gameObject.transform;
			break;
		case WeaponEmitterType.MissileEmitter:
			obj = SingletonDontDestroy<NewGameObject>.Instance.createUIBtnWeaponMissile();
			newTransform = obj.gameObject.transform;
			break;
		}
		
		// Parenting keeps the world transform, so scale, position and angles are set locally
		// afterwards to put the button at its fixed HUD spot.
		newTransform.parent = this.transform;
		newTransform.localScale = Vector3.one;
		newTransform.localPosition = localPosition;
		newTransform.localEulerAngles = localEulerAngles;
		
		weaponSprite = newTransform.GetComponent<WeaponSprite>();
		btnWeapon = newTransform.GetComponent<UIButton>();
		weaponSprite.setWeaponEmitter(weaponEmitter);
		weaponSprite.setBackground(spriteName);
		weaponSpriteList.Add(weaponSprite);
	}
	

	/// <summary>
	/// 初始化被保护npc、狙击目标和boss的血条及方位示意图的显示状态
	/// </summary>
	void initLevelMode()
	{
		
		setDefenseHealthUI();
		setDefenseDirection();
		
		setSnipeDirection();
		setSnipeHealthUI();

		setBossDirection();
		setBossHealthUI();
	}
	

	
	/// <summary>
	/// Acts only on press. The robot switches to flying and the button stays disabled until
	/// enableFlyBt or enableUI turns it back on; release does nothing.
	/// </summary>
	void fly(GameObject button, bool press)
	{
		if(press)
		{
			RobotControl.instance.setWalkToFly();
			btFly.isEnabled = false;
		}
	}
	
	void fire(GameObject obj, bool press)
	{
		// Firing is ignored until GameData records both the walk and the rotate tutorial steps as
		// done.
		if(GameData.isOverNewPlayerLeadWalk == 0 || GameData.isOverNewPlayerLeadRotate == 0)
		{
			return;
		}
		// Press starts the emitter and release stops it, with isFireEmitter mirroring the held
		// state on RobotControl.
		if(press)
		{
			RobotControl.instance.isFireEmitter = true;
			RobotControl.instance.fireEmitter();
		}
		else
		{
			RobotControl.instance.isFireEmitter = false;
			RobotControl.instance.stopFireEmitter();
		}
	}

	#region weapon button
	/// <summary>
	/// Press-only, like fly. The robot switches to fast move and the button stays disabled until
	/// something enables it again.
	/// </summary>
	void OnFastMove(GameObject button, bool press)
	{
		if(press)
		{
			RobotControl.instance.setWalkToFastMove();
			btFastMove.isEnabled = false;
		}
	}
	#endregion




	/// <summary>
	/// Pauses the game, opens the pause panel through UIControlLevel, then disables HUD input.
	/// enableUI reverses the input changes.
	/// </summary>
	void OnClickPause(GameObject button)
	{
		GameController.instance.setPause();
		UIControlLevel.instance.createPlayPause();
		disableUI();
	}


	
	/// <summary>
	/// Restarts the hit-colour timer used in Update. Once the colour has reverted, hasHitPassTime
	/// stays above sightBeadBecomeNormalTime, so a new hit that sets isHitAim without calling this
	/// reverts in the same Update that applied the hit colour.
	/// </summary>
	public void setHasHitPassTimeZero()
	{
		hasHitPassTime = 0;
	}
	
	/// <summary>
	/// Tests only the horizontal axis: true when sightBead's local x lies strictly inside the lock
	/// frame's width. With the frame at x 100 and width 40, x must be between 80 and 120. Update
	/// moves sightBead only vertically, so its x stays where the scene placed it.
	/// </summary>
	public bool isSightBeadInLockSprite()
	{
		return sightBead.localPosition.x > lockSprite.transform.localPosition.x - lockSprite.width * 0.5f 
			&& sightBead.localPosition.x < lockSprite.transform.localPosition.x + lockSprite.width * 0.5f;
	}

	public void disableGunBt()
	{
		btFire.isEnabled = false;
	}

	public void enableGunBt()
	{
		btFire.isEnabled = true;
	}
	
	/// <summary>
	/// Besides disabling the button, clears the robot's isClickFly flag and returns the robot to
	/// walking.
	/// </summary>
	public void disableFlyBt()
	{
		btFly.isEnabled = false;
		RobotControl.instance.isClickFly = false;
		RobotControl.instance.setFlyTowalk();
	}

	public void enableFlyBt()
	{
		btFly.isEnabled = true;
	}

	/// <summary>
	/// Each width is the current/max ratio times the full width, truncated to int: a shield of 30
	/// out of 120 with shieldMaxWidth 200 gives 50. A value of zero or below skips the division and
	/// sets the width to 0; the bars stay active either way.
	/// </summary>
	void setPlayerHealthUI()
	{
		if(RobotControl.instance.currentShieldNum <= 0.0f)
		{
			shield.width = 0;
		}
		else
		{
			currentHealthRatio = RobotControl.instance.currentShieldNum / RobotControl.instance.maxShieldNum;
			shield.width = (int)(currentHealthRatio * shieldMaxWidth);
		}
		
		if(RobotControl.instance.currentBloodNum <= 0.0f)
		{
			blood.width = 0;
		}
		else
		{
			currentHealthRatio = RobotControl.instance.currentBloodNum / RobotControl.instance.maxBloodNum;
			blood.width = (int)(currentHealthRatio * bloodMaxWidth);
		}		
	}

	/// <summary>
	/// 显示被保护npc处于屏幕外时的方位示意图
	/// </summary>
	void setDefenseDirection()
	{
		// The arrow hides when there is no defended npc or it is inactive, dead or visible.
		// Otherwise its screen position is scaled to standard units and clamped inside a margin of
		// directionSpriteScreenOffsetDefense. x clamped to the left margin gives rotation 270, to
		// the right margin 90, and anything else 0.
		if(null == npcDefense || !npcDefense.gameObject.active || npcDefense.hasDeath || npcDefense.isVisible)
		{
			if(defenseDirection.gameObject.active)
			{
				defenseDirection.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			if(!defenseDirection.gameObject.active)
			{
				defenseDirection.gameObject.SetActiveRecursively(true);
			}			
			tempPos = npcDefense.getThisAiScreenPos();
			tempPos.x *= GlobalData.STANDARD_SCREEN_WIDTH;
			tempPos.y *= GlobalData.STANDARD_SCREEN_HEIGHT;
			tempPos.x = Mathf.Clamp(tempPos.x, directionSpriteScreenOffsetDefense, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffsetDefense);
			tempPos.y = Mathf.Clamp(tempPos.y, directionSpriteScreenOffsetDefense, GlobalData.STANDARD_SCREEN_HEIGHT - directionSpriteScreenOffsetDefense);
			
			// Clamp returns the bound itself, so comparing with the margin shows whether the
			// target lay beyond that side.
			if(PublicTools.isFloatEqual(tempPos.x, directionSpriteScreenOffsetDefense))
			{
				defenseDirection.localEulerAngles = Vector3.forward * 270;
			}
			else if(PublicTools.isFloatEqual(tempPos.x, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffsetDefense))
			{
				defenseDirection.localEulerAngles = Vector3.forward * 90;
				
				//指向目标的直线与右边界重合时
				if(tempPos.y > minLengthY && tempPos.y < maxLengthY)
				{
					// Corner placement. The arrow turns to 45 degrees and is moved along the line
					// from its clamped position to the fixed point (400, 240) until it sits beside
					// one of the ignore rects.
					defenseDirection.localEulerAngles = Vector3.forward * 45;
					
					// The corner gap is a fraction of the margin: a margin of 20 gives 14.4.
					float typeSpriteScreenDistance = directionSpriteScreenOffsetDefense * 0.72f;
					float x1 = tempPos.x, y1 = tempPos.y, x2 = 400f, y2 = 240f;
					
					//z为直线的斜率，v为y轴的偏移
					float z = (y1 - y2) / (x1 - x2);
					// The line is y = z * x + v. From (780, 100) toward (400, 240), z is about
					// -0.368 and v about 387.4, and both points satisfy the equation.
					float v = (y2 * x1 - y1 * x2) / (x1 - x2);
					
					//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
					float X, Xx, Xy, Yy;
					
					// Rects are searched from last to first. The top edge (y + height) is tested
					// first: if the crossing X is strictly inside the rect's x span, the arrow
					// goes there, raised by the gap. With the line above, a top at 150 gives X
					// near 645, so the arrow lands at (645, 164.4). Otherwise the left edge is
					// tested, and the arrow is put the gap to its left. The first match wins; with
					// no match, the clamped position stays.
					for(int j = rectIgnoreHorizontals.Length - 1; j >= 0; j--)
					{
						Yy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						X = (Yy - v) / z;
						Xx = rectIgnoreHorizontals[j].x;
						Xy = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
						
						if(X > Xx && X < Xy)
						{
							tempPos.x = X;
							tempPos.y = Yy + typeSpriteScreenDistance;
							break;
						}
						
						X = rectIgnoreHorizontals[j].x;
						Yy = z * X + v;
						Xx = rectIgnoreHorizontals[j].y;
						Xy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						
						if(Yy > Xx && Yy < Xy)
						{
							tempPos.x = X - typeSpriteScreenDistance;
							tempPos.y = Yy;
							break;
						}
					}
				}
			}
			else
			{
				// Not on a side margin, so the rotation is 0. When x is strictly between
				// minLengthX and maxLengthX, the same 45 degree search as above runs, here
				// including the last rect.
				defenseDirection.localEulerAngles = Vector3.forward * 0;
				
				//指向目标的直线与上边界重合时
				if(tempPos.x > minLengthX && tempPos.x < maxLengthX)
				{
					defenseDirection.localEulerAngles = Vector3.forward * 45;
					
					float typeSpriteScreenDistance = directionSpriteScreenOffsetDefense * 0.72f;
					float x1 = tempPos.x, y1 = tempPos.y, x2 = 400f, y2 = 240f;
					
					//z为直线的斜率，v为y轴的偏移
					float zz = (y1 - y2) / (x1 - x2);
					float vv = (y2 * x1 - y1 * x2) / (x1 - x2);
					
					//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
					float X1, X1x, X1y, Y1y;
					
					for(int j = rectIgnoreHorizontals.Length - 1; j >= 0; j--)
					{
						Y1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						X1 = (Y1y - vv) / zz;
						X1x = rectIgnoreHorizontals[j].x;
						X1y = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
						
						if(X1 > X1x && X1 < X1y)
						{
							tempPos.x = X1;
							tempPos.y = Y1y + typeSpriteScreenDistance;
							break;
						}
						
						X1 = rectIgnoreHorizontals[j].x;
						Y1y = zz * X1 + vv;
						X1x = rectIgnoreHorizontals[j].y;
						X1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						
						if(Y1y > X1x && Y1y < X1y)
						{
							tempPos.x = X1 - typeSpriteScreenDistance;
							tempPos.y = Y1y;
							break;
						}
					}
				}
			}
			
			defenseDirection.localPosition = new Vector3(tempPos.x, tempPos.y, defenseDirection.localPosition.z);
		}
		

	}
	
	/// <summary>
	/// Unlike the arrow, the defended npc's bars stay shown while it exists, is active and is
	/// alive, whether or not it is on screen. defenseInfo is never moved here.
	/// </summary>
	void setDefenseHealthUI()
	{
		if(null == npcDefense || !npcDefense.gameObject.active || npcDefense.hasDeath)
		{
			if(defenseInfo.gameObject.active)
			{
				defenseInfo.gameObject.SetActiveRecursively(false);
			}

		}
		else
		{
			if(!defenseInfo.gameObject.active)
			{
				defenseInfo.gameObject.SetActiveRecursively(true);
			}
			
			//检测护盾
			if(npcDefense.currentShieldNum <= 0.000001f)
			{
				if(defenseShield.gameObject.active)
				{
					defenseShield.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!defenseShield.gameObject.active)
				{
					defenseShield.gameObject.SetActiveRecursively(true);
				}
				
				currentHealthRatio = npcDefense.currentShieldNum / npcDefense.maxShieldNum;			
				// baseBloodWidth is added and then subtracted, so the result is the ratio times
				// defenseShieldMaxWidth up to truncation: ratio 0.5 with 180 gives 18 + 72 = 90.
				defenseShield.width = (int)baseBloodWidth + (int)((currentHealthRatio * defenseShieldMaxWidth) - baseBloodWidth);
			}
			
			//检测血量
			if(npcDefense.currentBloodNum <= 0.0f)
			{
				if(defenseBlood.gameObject.active)
				{
					defenseBlood.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!defenseBlood.gameObject.active)
				{
					defenseBlood.gameObject.SetActiveRecursively(true);
				}
				
				currentHealthRatio = npcDefense.currentBloodNum / npcDefense.maxBloodNum;
				// Blood keeps baseBloodWidth as a floor and scales only the rest: ratio 0.5, a
				// maximum of 180 and a base of 18 give 18 + 81 = 99. Any positive blood shows at
				// least 18.
				defenseBlood.width = (int)baseBloodWidth + (int)(currentHealthRatio * (defenseBloodMaxWidth - baseBloodWidth));
			}
		}	
	}

	/// <summary>
	/// 显示狙击模式中目标处于屏幕外时的方位示意图
	/// </summary>
	void setSnipeDirection()
	{
		// Same clamping, rotation and corner rules as setDefenseDirection, with the same margin,
		// applied to the snipe target.
		if(null == snipeControl || !snipeControl.gameObject.active || snipeControl.hasDeath || snipeControl.isVisible)
		{
			if(snipeDirection.gameObject.active)
			{
				snipeDirection.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			if(!snipeDirection.gameObject.active)
			{
				snipeDirection.gameObject.SetActiveRecursively(true);
			}
			
			tempPos = snipeControl.getThisAiScreenPos();
			tempPos.x *= GlobalData.STANDARD_SCREEN_WIDTH;
			tempPos.y *= GlobalData.STANDARD_SCREEN_HEIGHT;
			tempPos.x = Mathf.Clamp(tempPos.x, directionSpriteScreenOffsetDefense, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffsetDefense);
			tempPos.y = Mathf.Clamp(tempPos.y, directionSpriteScreenOffsetDefense, GlobalData.STANDARD_SCREEN_HEIGHT - directionSpriteScreenOffsetDefense);
			
			if(PublicTools.isFloatEqual(tempPos.x, directionSpriteScreenOffsetDefense))
			{
				snipeDirection.localEulerAngles = Vector3.forward * 270;
			}
			else if(PublicTools.isFloatEqual(tempPos.x, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffsetDefense))
			{
				snipeDirection.localEulerAngles = Vector3.forward * 90;				

				if(tempPos.y > minLengthY && tempPos.y < maxLengthY)
				{
					snipeDirection.localEulerAngles = Vector3.forward * 45;

					float typeSpriteScreenDistance = directionSpriteScreenOffsetDefense * 0.72f;
					float x1 = tempPos.x, y1 = tempPos.y, x2 = 400f, y2 = 240f;
					
					//z为直线的斜率，v为y轴的偏移
					float z = (y1 - y2) / (x1 - x2);
					float v = (y2 * x1 - y1 * x2) / (x1 - x2);
					
					//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
					float X, Xx, Xy, Yy;
					
					for(int j = rectIgnoreHorizontals.Length - 1; j >= 0; j--)
					{
						Yy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						X = (Yy - v) / z;
						Xx = rectIgnoreHorizontals[j].x;
						Xy = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
						
						if(X > Xx && X < Xy)
						{
							tempPos.x = X;
							tempPos.y = Yy + typeSpriteScreenDistance;
							break;
						}
						
						X = rectIgnoreHorizontals[j].x;
						Yy = z * X + v;
						Xx = rectIgnoreHorizontals[j].y;
						Xy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						
						if(Yy > Xx && Yy < Xy)
						{
							tempPos.x = X - typeSpriteScreenDistance;
							tempPos.y = Yy;
							break;
						}
					}
				}
			}
			else
			{
				snipeDirection.localEulerAngles = Vector3.forward * 0;
				
				if(tempPos.x > minLengthX && tempPos.x < maxLengthX)
				{
					snipeDirection.localEulerAngles = Vector3.forward * 45;

					float typeSpriteScreenDistance = directionSpriteScreenOffsetDefense * 0.72f;
					float x1 = tempPos.x, y1 = tempPos.y, x2 = 400f, y2 = 240f;
					
					//z为直线的斜率，v为y轴的偏移
					float zz = (y1 - y2) / (x1 - x2);
					float vv = (y2 * x1 - y1 * x2) / (x1 - x2);
					
					//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
					float X1, X1x, X1y, Y1y;
					
					// Unlike setDefenseDirection, this top-side search starts at Length - 2, so
					// the last rect is not tested here.
					for(int j = rectIgnoreHorizontals.Length - 2; j >= 0; j--)
					{
						Y1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						X1 = (Y1y - vv) / zz;
						X1x = rectIgnoreHorizontals[j].x;
						X1y = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
						
						if(X1 > X1x && X1 < X1y)
						{
							tempPos.x = X1;
							tempPos.y = Y1y + typeSpriteScreenDistance;
							break;
						}
						
						X1 = rectIgnoreHorizontals[j].x;
						Y1y = zz * X1 + vv;
						X1x = rectIgnoreHorizontals[j].y;
						X1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						
						if(Y1y > X1x && Y1y < X1y)
						{
							tempPos.x = X1 - typeSpriteScreenDistance;
							tempPos.y = Y1y;
							break;
						}
					}
				}
			}
			
			snipeDirection.localPosition = new Vector3(tempPos.x, tempPos.y, snipeDirection.localPosition.z);
		}
	}
	
	
	void setSnipeHealthUI()
	{
		// Shown only while the target is visible, the opposite test from setSnipeDirection. For a
		// live, active target, exactly one of the arrow and the info is shown.
		if(null == snipeControl || !snipeControl.gameObject.active || snipeControl.hasDeath || !snipeControl.isVisible)
		{
			if(snipeInfo.gameObject.active)
			{
				snipeInfo.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			if(!snipeInfo.gameObject.active)
			{
				snipeInfo.gameObject.SetActiveRecursively(true);
			}
			
			tempPos = snipeControl.getThisAiScreenViewPos();
			// View coordinates run from 0 to 1. Subtracting 0.5 and scaling gives HUD-centred
			// units: view x 0.75 on a standard width of 1000 would give 250. The bars then sit
			// half the target's screen height plus bloodOffsetToDefense above its centre.
			aiPos = new Vector2((tempPos.x - 0.5f) * GlobalData.STANDARD_SCREEN_WIDTH, (tempPos.y - 0.5f) * GlobalData.STANDARD_SCREEN_HEIGHT);
			
			tempSize = snipeControl.getThisAiWidthAndHeight();
			
			snipeBloodParent.localPosition = new Vector3(aiPos.x, aiPos.y + tempSize.y * 0.5f + bloodOffsetToDefense, snipeBloodParent.localPosition.z);
			
			// The "0" format rounds to a whole number, so 12.6 shows as "13m".
			snipeDistance.text = snipeControl.distanceToPlayer.ToString("0") +"m";
			//检测护盾
			if(snipeControl.currentShieldNum <= 0.0f)
			{
				if(snipeShield.gameObject.active)
				{
					snipeShield.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!snipeShield.gameObject.active)
				{
					snipeShield.gameObject.SetActiveRecursively(true);
				}
				
				currentHealthRatio = snipeControl.currentShieldNum / snipeControl.maxShieldNum;			
				// Snipe bars have no base width: ratio 0.5 with snipeShieldMaxWidth 60 gives 30.
				snipeShield.width = (int)(currentHealthRatio * snipeShieldMaxWidth);
			}
			
			//检测血量
			if(snipeControl.currentBloodNum <= 0.0f)
			{
				if(snipeBlood.gameObject.active)
				{
					snipeBlood.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!snipeBlood.gameObject.active)
				{
					snipeBlood.gameObject.SetActiveRecursively(true);
				}
				
				currentHealthRatio = snipeControl.currentBloodNum / snipeControl.maxBloodNum;
				snipeBlood.width = (int)(currentHealthRatio * snipeBloodMaxWidth);
			}
		}
	}
	
	/// <summary>
	/// 每一个敌人对应一个示意方位线，判断处于屏幕外的敌人的位置，并在相应的位置显示方位的直线。
	/// </summary>
	void setAiDirection()
	{
		int i = 0;
		for(i = 0; i < aiCtrl.Count; i++)
		{
			// Slot i follows aiCtrl[i]. The snipe target is skipped because setSnipeDirection
			// draws its own arrow. Enemy arrows use directionSpriteScreenOffset instead of the
			// defense margin.
			if(!aiCtrl[i].gameObject.active || aiCtrl[i].hasDeath || aiCtrl[i].isVisible || aiCtrl[i] == snipeControl)
			{
				if(aiDirection[i].gameObject.active)
				{
					aiDirection[i].gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!aiCtrl[i].hasDeath)
				{
					if(!aiDirection[i].gameObject.active)
					{
						aiDirection[i].gameObject.SetActiveRecursively(true);
					}	
				}	

				// Reads GameController.instance.aiCtrl, which is the same list assigned to aiCtrl
				// in init.
				tempPos = GameController.instance.aiCtrl[i].getThisAiScreenPos();
				tempPos.x *= GlobalData.STANDARD_SCREEN_WIDTH;
				tempPos.y *= GlobalData.STANDARD_SCREEN_HEIGHT;
				tempPos.x = Mathf.Clamp(tempPos.x, directionSpriteScreenOffset, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffset);
				tempPos.y = Mathf.Clamp(tempPos.y, directionSpriteScreenOffset, GlobalData.STANDARD_SCREEN_HEIGHT - directionSpriteScreenOffset);				
				
				if(PublicTools.isFloatEqual(tempPos.x, directionSpriteScreenOffset))
				{
					aiDirection[i].localEulerAngles = Vector3.forward * 270;
				}
				else if(PublicTools.isFloatEqual(tempPos.x, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffset))
				{
					aiDirection[i].localEulerAngles = Vector3.forward * 90;
					
					//指向目标的直线与右边界重合时
					if(tempPos.y > minLengthY && tempPos.y < maxLengthY)
					{
						aiDirection[i].localEulerAngles = Vector3.forward * 45;
						
						// For enemies, the line starts at the full screen width rather than the
						// clamped x, so the slope and the search start from the screen edge
						// itself.
						tempPos.x = GlobalData.STANDARD_SCREEN_WIDTH;
						
						float typeSpriteScreenDistance = directionSpriteScreenOffset * 0.72f;
						float x1 = tempPos.x, y1 = tempPos.y, x2 = 400f, y2 = 240f;
						
						//z为直线的斜率，v为y轴的偏移
						float z = (y1 - y2) / (x1 - x2);
						float v = (y2 * x1 - y1 * x2) / (x1 - x2);
						
						//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
						float X, Xx, Xy, Yy;
						
						for(int j = rectIgnoreHorizontals.Length - 1; j >= 0; j--)
						{
							Yy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
							X = (Yy - v) / z;
							Xx = rectIgnoreHorizontals[j].x;
							Xy = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
							
							if(X > Xx && X < Xy)
							{
								tempPos.x = X;
								tempPos.y = Yy + typeSpriteScreenDistance;
								break;
							}
							
							X = rectIgnoreHorizontals[j].x;
							Yy = z * X + v;
							Xx = rectIgnoreHorizontals[j].y;
							Xy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
							
							if(Yy > Xx && Yy < Xy)
							{
								tempPos.x = X - typeSpriteScreenDistance;
								tempPos.y = Yy;
								break;
							}
						}
					}
				}
				else
				{
					aiDirection[i].localEulerAngles = Vector3.forward * 0;
					
					//指向目标的直线与上边界重合时
					if(tempPos.x > minLengthX && tempPos.x < maxLengthX)
					{
						aiDirection[i].localEulerAngles = Vector3.forward * 45;
						
						// y is set to 0 before the line is built, so the corner search treats the
						// arrow as lying on y = 0 whichever vertical side it was clamped to.
						tempPos.y = 0;
						
						float typeSpriteScreenDistance = directionSpriteScreenOffset * 0.72f;
						float x1 = tempPos.x, y1 = tempPos.y, x2 = 400f, y2 = 240f;
						
						//z为直线的斜率，v为y轴的偏移
						float zz = (y1 - y2) / (x1 - x2);
						float vv = (y2 * x1 - y1 * x2) / (x1 - x2);
						
						//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
						float X1, X1x, X1y, Y1y;
						
						// Starts at Length - 2, like the snipe and boss arrows, so the last rect
						// is left out.
						for(int j = rectIgnoreHorizontals.Length - 2; j >= 0; j--)
						{
							Y1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
							X1 = (Y1y - vv) / zz;
							X1x = rectIgnoreHorizontals[j].x;
							X1y = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
							
							if(X1 > X1x && X1 < X1y)
							{
								tempPos.x = X1;
								tempPos.y = Y1y + typeSpriteScreenDistance;
								break;
							}
							
							X1 = rectIgnoreHorizontals[j].x;
							Y1y = zz * X1 + vv;
							X1x = rectIgnoreHorizontals[j].y;
							X1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
							
							if(Y1y > X1x && Y1y < X1y)
							{
								tempPos.x = X1 - typeSpriteScreenDistance;
								tempPos.y = Y1y;
								break;
							}
						}

					}
				}
				
				aiDirection[i].localPosition = new Vector3(tempPos.x, tempPos.y, aiDirection[i].localPosition.z);				
			}

		}
		
		// Pool slots past aiCtrl.Count are hidden, so enemies removed from the list leave no
		// arrows behind.
		for(; i < aiDirection.Count; i++)
		{
			if(aiDirection[i].gameObject.active)
			{
				aiDirection[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
		
	
	void setAIHealthUI()
	{
		int i = 0;
		for(i = 0; i < aiCtrl.Count; i++)
		{
			// Visible-only, the mirror of setAiDirection's test, so each live enemy shows either
			// bars or an arrow.
			if(!aiCtrl[i].gameObject.active || aiCtrl[i].hasDeath || !aiCtrl[i].isVisible || aiCtrl[i] == snipeControl)
			{
				if(aiInfo[i].gameObject.active)
				{
					aiInfo[i].gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!aiInfo[i].active)
				{
					aiInfo[i].SetActiveRecursively(true);
				}
				
				tempPos = aiCtrl[i].getThisAiScreenViewPos();
				
				aiPos = new Vector2((tempPos.x - 0.5f) * GlobalData.STANDARD_SCREEN_WIDTH, (tempPos.y - 0.5f) * GlobalData.STANDARD_SCREEN_HEIGHT);
				
				tempSize = aiCtrl[i].getThisAiWidthAndHeight();
				// The bars sit half the target's screen height above its centre, with no extra
				// offset.
				aiBloodParent[i].localPosition = new Vector3(aiPos.x, aiPos.y + tempSize.y * 0.5f, aiBloodParent[i].localPosition.z);
				
				// The distance label is rounded to whole units the same way as the snipe label.
				distance[i].text = aiCtrl[i].distanceToPlayer.ToString("0") +"m";
				
				//检测护盾
				if(GameController.instance.aiCtrl[i].currentShieldNum <= 0.5f)
				{
					if(aiShield[i].gameObject.active)
					{
						aiShield[i].gameObject.SetActiveRecursively(false);
					}
				}
				else
				{
					if(!aiShield[i].gameObject.active)
					{
						aiShield[i].gameObject.SetActiveRecursively(true);
					}
					
					currentHealthRatio = GameController.instance.aiCtrl[i].currentShieldNum / GameController.instance.aiCtrl[i].maxShieldNum;			
					// Plain ratio scaling: a shield of 40 out of 100 with aiShieldMaxWidth 50
					// gives 20.
					aiShield[i].width = (int)(currentHealthRatio * aiShieldMaxWidth);
				}
				
				//检测血量
				if(GameController.instance.aiCtrl[i].currentBloodNum <= 0.5f)
				{
					if(aiBlood[i].gameObject.active)
					{
						aiBlood[i].gameObject.SetActiveRecursively(false);
					}
				}
				else
				{
					if(!aiBlood[i].gameObject.active)
					{
						aiBlood[i].gameObject.SetActiveRecursively(true);
					}
					
					currentHealthRatio = GameController.instance.aiCtrl[i].currentBloodNum / GameController.instance.aiCtrl[i].maxBloodNum;
					aiBlood[i].width = (int)(currentHealthRatio * aiBloodMaxWidth);
				}
			}

		}
		
		// Hides info widgets for pool slots past aiCtrl.Count, as setAiDirection does for arrows.
		for(; i < aiInfo.Count; i++)
		{
			if(aiInfo[i].gameObject.active)
			{
				aiInfo[i].gameObject.SetActiveRecursively(false);
			}
		}
	}

	void setBossDirection()
	{
		//direction
		if(null == bossControl || !bossControl.gameObject.active || bossControl.hasDeath || bossControl.isVisible)
		{
			if(bossDirection.gameObject.active)
			{
				bossDirection.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			if(!bossDirection.gameObject.active)
			{
				bossDirection.gameObject.SetActiveRecursively(true);
			}
			
			tempPos = GameController.instance.bossControl.getThisAiScreenPos();
			tempPos.x *= GlobalData.STANDARD_SCREEN_WIDTH;
			tempPos.y *= GlobalData.STANDARD_SCREEN_HEIGHT;
			tempPos.x = Mathf.Clamp(tempPos.x, directionSpriteScreenOffsetDefense, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffsetDefense);
			tempPos.y = Mathf.Clamp(tempPos.y, directionSpriteScreenOffsetDefense, GlobalData.STANDARD_SCREEN_HEIGHT - directionSpriteScreenOffsetDefense);
			
			if(PublicTools.isFloatEqual(tempPos.x, directionSpriteScreenOffsetDefense))
			{
				bossDirection.localEulerAngles = Vector3.forward * 270;
			}
			else if(PublicTools.isFloatEqual(tempPos.x, GlobalData.STANDARD_SCREEN_WIDTH - directionSpriteScreenOffsetDefense))
			{
				bossDirection.localEulerAngles = Vector3.forward * 90;

				//指向目标的直线与右边界重合时
				if(tempPos.y > minLengthY && tempPos.y < maxLengthY)
				{
					bossDirection.localEulerAngles = Vector3.forward * 45;
					
					float typeSpriteScreenDistance = directionSpriteScreenOffsetDefense * 0.72f;
					float x1 = tempPos.x, y1 = tempPos.y, x2 = 400, y2 = 240;
					
					//z为直线的斜率，v为y轴的偏移
					float z = (y1 - y2) / (x1 - x2);
					float v = (y2 * x1 - y1 * x2) / (x1 - x2);
					
					//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
					float X, Xx, Xy, Yy;
					
					for(int j = rectIgnoreHorizontals.Length - 1; j >= 0; j--)
					{
						Yy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						X = (Yy - v) / z;
						Xx = rectIgnoreHorizontals[j].x;
						Xy = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
						
						if(X > Xx && X < Xy)
						{
							tempPos.x = X;
							tempPos.y = Yy + typeSpriteScreenDistance;
							break;
						}
						
						X = rectIgnoreHorizontals[j].x;
						Yy = z * X + v;
						Xx = rectIgnoreHorizontals[j].y;
						Xy = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						
						if(Yy > Xx && Yy < Xy)
						{
							tempPos.x = X - typeSpriteScreenDistance;
							tempPos.y = Yy;
							break;
						}
					}
				}
			}
			else
			{
				bossDirection.localEulerAngles = Vector3.forward * 0;
				
				//指向目标的直线与上边界重合时
				if(tempPos.x > minLengthX && tempPos.x < maxLengthX)
				{
					bossDirection.localEulerAngles = Vector3.forward * 45;
					
					float typeSpriteScreenDistance = directionSpriteScreenOffsetDefense * 0.72f;
					float x1 = tempPos.x, y1 = tempPos.y, x2 = 400, y2 = 240;
					
					//z为直线的斜率，v为y轴的偏移
					float zz = (y1 - y2) / (x1 - x2);
					float vv = (y2 * x1 - y1 * x2) / (x1 - x2);
					
					//X为目标处于的位置，Xx为X的左右范围，Yy的含义同理
					float X1, X1x, X1y, Y1y;
					
					// Starts at Length - 2, so the last rect is not tested on this side.
					for(int j = rectIgnoreHorizontals.Length - 2; j >= 0; j--)
					{
						Y1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						X1 = (Y1y - vv) / zz;
						X1x = rectIgnoreHorizontals[j].x;
						X1y = rectIgnoreHorizontals[j].x + rectIgnoreHorizontals[j].width;
						
						if(X1 > X1x && X1 < X1y)
						{
							tempPos.x = X1;
							tempPos.y = Y1y + typeSpriteScreenDistance;
							break;
						}
						
						X1 = rectIgnoreHorizontals[j].x;
						Y1y = zz * X1 + vv;
						X1x = rectIgnoreHorizontals[j].y;
						X1y = rectIgnoreHorizontals[j].y + rectIgnoreHorizontals[j].height;
						
						if(Y1y > X1x && Y1y < X1y)
						{
							tempPos.x = X1 - typeSpriteScreenDistance;
							tempPos.y = Y1y;
							break;
						}
					}
				}
			}
			
			bossDirection.localPosition = new Vector3(tempPos.x, tempPos.y, bossDirection.localPosition.z);
		}
	
	}
	
	/// <summary>
	/// The boss bars show whenever the boss exists and is active, with no death or visibility test.
	/// Shield and blood both scale against bossBloodMaxWidth.
	/// </summary>
	void setBossHealthUI()
	{
		if(null == bossControl || !bossControl.gameObject.active)
		{
			if(bossInfo.gameObject.active)
			{
				bossInfo.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			if(!bossInfo.gameObject.active)
			{
				bossInfo.gameObject.SetActiveRecursively(true);
			}
			
			//检测护盾
			if(GameController.instance.bossControl.currentShieldNum <= 0.000001f)
			{
				if(bossShield.gameObject.active)
				{
					bossShield.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!bossShield.gameObject.active)
				{
					bossShield.gameObject.SetActiveRecursively(true);
				}
				
				currentHealthRatio = GameController.instance.bossControl.currentShieldNum / GameController.instance.bossControl.maxShieldNum;			
				bossShield.width = (int)(currentHealthRatio * bossBloodMaxWidth);
			}
			
			//检测血量
			if(GameController.instance.bossControl.currentBloodNum <= 0.000001f)
			{
				if(bossBlood.gameObject.active)
				{
					bossBlood.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				if(!bossBlood.gameObject.active)
				{
					bossBlood.gameObject.SetActiveRecursively(true);
				}
				
				currentHealthRatio = GameController.instance.bossControl.currentBloodNum / GameController.instance.bossControl.maxBloodNum;
				bossBlood.width = (int)(currentHealthRatio * bossBloodMaxWidth);
			}
		}
	
	}
	
	
	/// <summary>
	/// Coroutine that lasts about three seconds of frame time. Each time hasPassTime passes
	/// intervalTime, the warning flips on or off, around six flips at 0.5 s, and it always ends
	/// hidden. WaitForSeconds(0) resumes on a later frame.
	/// </summary>
	public IEnumerator setWarning()
	{
		float time = 0;
		
		while(time < 3.0f)
		{
			time += Time.deltaTime;
			hasPassTime += Time.deltaTime;
			
			if(hasPassTime > intervalTime)
			{
				hasPassTime = 0;
				if(warningSprite.active)
				{
					warningSprite.SetActiveRecursively(false);
				}
				else
				{
					warningSprite.SetActiveRecursively(true);
				}
			}
			
			yield return new WaitForSeconds(0);
		}
		
		if(warningSprite.active)
		{
			warningSprite.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Shows the walk hint through UIHintPanel unless GameData already marks the walk step as done.
	/// </summary>
	public void newPlayerLeadWalk()
	{
		if(GameData.isOverNewPlayerLeadWalk == 1)
		{
			return;
		}
		
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.RobotWalk);
		hintWalk.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Guarded because startNewPlayerLead may schedule this through Invoke on many frames. The
	/// first call records the step, destroys hintWalk, shows the rotate hint and asks
	/// GameController to create enemies; later calls return at once once GameData reports the step
	/// as done.
	/// </summary>
	public void overNewPlayerLeadWalk()
	{
		if(GameData.isOverNewPlayerLeadWalk == 1)
		{
			return;
		}
		
		UIHintPanel.setDestroy();
		GameData.setOverNewPlayerLeadWalk();
		
		Destroy(hintWalk.gameObject);
		newPlayerLeadRotate();
		GameController.instance.createNewAI();
	}
	
	/// <summary>
	/// The active check keeps the hint panel from being set again while the fire hint is already
	/// showing.
	/// </summary>
	public void newPlayerLeadFire()
	{
		if(GameData.isOverNewPlayerLeadFire == 1)
		{
			return;
		}
		
		if(!hintFire.active)
		{	
			hintFire.SetActiveRecursively(true);
			UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.FireControl);
		}
	}
	
	/// <summary>
	/// Closes the hint panel, hides the fire hint and records the fire step in GameData.
	/// </summary>
	public void overNewPlayerLeadFire()
	{
		if(GameData.isOverNewPlayerLeadFire == 1)
		{
			return;
		}
		
		UIHintPanel.setDestroy();
		hintFire.SetActiveRecursively(false);
		GameData.setOverNewPlayerLeadFire();
	}
	
	public void newPlayerLeadRotate()
	{
		if(GameData.isOverNewPlayerLeadRotate == 1)
		{
			return;
		}
		UIHintPanel.Instance.setHintInfo(UIHintPanel.PlayHintType.RobotRotate);
		hintRotate.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Records the rotate step, hides its hint and closes the hint panel; startNewPlayerLead also
	/// calls it after its four second wait.
	/// </summary>
	public void overNewPlayerLeadRotate()
	{
		if(GameData.isOverNewPlayerLeadRotate == 1)
		{
			return;
		}
		GameData.setOverNewPlayerLeadRotate();
		hintRotate.SetActiveRecursively(false);
		UIHintPanel.setDestroy();
	}
	
	/// <summary>
	/// 新手引导的流程：先行走，再旋转，最后开火
	/// </summary>
	IEnumerator startNewPlayerLead()
	{
		// Step one: on every frame the joystick is off centre, overNewPlayerLeadWalk is scheduled
		// two seconds later. Several calls can pile up, and the guard in that method makes the
		// extra ones do nothing.
		while(GameData.isOverNewPlayerLeadWalk == 0)
		{
			if(joyDirection != Vector2.zero)
			{
				Invoke("overNewPlayerLeadWalk", 2.0f);
			}
			yield return null;
		}
		
		// Step two: the rotate step ends by itself after four seconds of waiting, unless something
		// else finished it first.
		float time = 0;
		while(GameData.isOverNewPlayerLeadRotate == 0)
		{
			time += Time.deltaTime;
			if(time > 4.0f)
			{
				overNewPlayerLeadRotate();
				break;
			}
			yield return null;
		}
		
		// Step three: once the missile step is marked done, the fire hint is scheduled once, three
		// seconds later. The loop ends when GameController's aiFireLead exists and is dead,
		// closing the fire step two seconds after that; until then it keeps running every frame.
		bool isOver = false;
		while(true)
		{
			if(GameData.isOverNewPlayerLeadMissile == 1 && !isOver)
			{
				isOver = true;
				Invoke("newPlayerLeadFire", 3.0f);
			}
			
			if(null != GameController.instance.aiFireLead && GameController.instance.aiFireLead.hasDeath)
			{
				Invoke("overNewPlayerLeadFire", 2.0f);
				break;
			}
			yield return null;
		}
		yield return null;
	}
	
	public Vector3 startPosRocketLockSprite = new Vector3(0.0f, 50.0f, 0.0f);
	
	/// <summary>
	/// Raised while no enemy is locked. The first frame with a lock again clears it and restarts
	/// the lock frame's shrink from maxRadius.
	/// </summary>
	private bool loseLockAI = false;
	
	public int minLockWidth;
	public int minLockHeight;
	
	/// <summary>
	/// Size caps for the lock frame; a larger target is shown at this size.
	/// </summary>
	public int maxLockWidth = 50;
	public int maxLockHeight = 50;
	
	/// <summary>
	/// Start size of both lock frames on a new lock, and the size cap for the rocket frame.
	/// </summary>
	public int maxRadius = 200;//the  lockSprite's radius
	
	/// <summary>
	/// Lerp progress from 0 to 1. With lockSperiteLerpSpeed at 1, it reaches 1 after one second of
	/// frames, and from then on the sizes snap to the target.
	/// </summary>
	private float lockSpriteT = 0.0f;
	private float rocketLockSpriteT = 0.0f;
	
	public float lockSperiteLerpSpeed = 1.0f;
	
	/// <summary>
	/// Raised while no enemy is locked. The first locked frame uses it to reset the rocket frame to
	/// maxRadius and its progress to 0, and the later lock block in Update then clears it.
	/// </summary>
	bool startRocketLock = false;

	
	void Update()
	{
		// Read first each frame; startNewPlayerLead watches this value to finish the walk step.
		joyDirection = new Vector2(directionJoy.joyStickPosX, directionJoy.joyStickPosY);
		
		//目标对准屏幕中心
		if(SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI == null)
		{
			// With no locked enemy, the sight bead and lock frame are hidden, and loseLockAI and
			// startRocketLock are raised on the first such frame.
			if(sightBead.gameObject.active)
			{
				sightBead.gameObject.SetActiveRecursively(false);
				lockSprite.gameObject.SetActiveRecursively(false);
			}

			if(loseLockAI == false)
			{
				loseLockAI = true;
				startRocketLock = true;
				
			}
		}
		else
		{
			if(loseLockAI == true)
			{
				loseLockAI = false;
				lockSpriteT = 0.0f;
				lockSprite.width = maxRadius;
				lockSprite.height = maxRadius;
			}
			
			if(startRocketLock == true)
			{
				startRocketLock = false;
				rocketLockSpriteT = 0.0f;
				rocketLockSprite.width = maxRadius;
				rocketLockSprite.height = maxRadius;
			}
			
			
			if(!sightBead.gameObject.active)
			{
				sightBead.gameObject.SetActiveRecursively(true);
				lockSprite.gameObject.SetActiveRecursively(true);
			}
			
			tempPos = SingletonDontDestroy<LockAimDetect>.Instance.getLockedAiScreenPos();

			aimPos = new Vector2((tempPos.x - 0.5f) * GlobalData.STANDARD_SCREEN_WIDTH, (tempPos.y - 0.5f) * GlobalData.STANDARD_SCREEN_HEIGHT);

			// The sight bead follows the target only vertically, while the lock and rocket frames
			// follow it on both axes.
			sightBead.localPosition = new Vector3(sightBead.localPosition.x, aimPos.y, sightBead.localPosition.z);
			lockSprite.transform.localPosition = new Vector3(aimPos.x, aimPos.y, lockSprite.transform.localPosition.z);
			
			//switch to current targe's orientation for missile
			rocketLockSprite.transform.localPosition = new Vector3(aimPos.x, aimPos.y, rocketLockSprite.transform.localPosition.z);
			
			tempSize = SingletonDontDestroy<LockAimDetect>.Instance.getLockedAiWidthAndHeight();

			// The lock frame takes the target's screen size, capped at maxLockWidth and
			// maxLockHeight.
			int lockWidth = (int)(tempSize.x);
			int lockHeight = (int)(tempSize.y);
						
			lockWidth = lockWidth > maxLockWidth ? maxLockWidth : lockWidth;
			lockHeight = lockHeight > maxLockHeight ? maxLockHeight : lockHeight;
			
			// The rocket frame is square: the larger of width and height, capped at maxRadius. A
			// target of 80 by 30 gives 80.
			int rocketRadius = ((int)(tempSize.x) > (int)(tempSize.y)) ? (int)(tempSize.x) : (int)(tempSize.y);
			rocketRadius = rocketRadius > maxRadius ? maxRadius : rocketRadius;

			if(lockSpriteT < 1.0f)
			{
				lockSpriteT += Time.deltaTime * lockSperiteLerpSpeed;
				
				// Each frame lerps from the current width with a growing t, so the size closes in
				// faster than linear. From 200 toward 50 at 30 fps and speed 1, the first frame
				// gives t near 0.033 and a width of 195.
				lockSprite.width = (int)Mathf.Lerp(lockSprite.width, lockWidth, lockSpriteT);
				lockSprite.height = (int)Mathf.Lerp(lockSprite.height, lockHeight, lockSpriteT);
			}
			else
			{
				lockSprite.width = lockWidth;
				lockSprite.height = lockHeight;
			}	
			
			if(rocketLockSpriteT < 1.0f)
			{
				rocketLockSpriteT += Time.deltaTime * lockSperiteLerpSpeed;
				
				rocketLockSprite.width = (int)Mathf.Lerp(rocketLockSprite.width, rocketRadius, rocketLockSpriteT);
				rocketLockSprite.height = (int)Mathf.Lerp(rocketLockSprite.height, rocketRadius, rocketLockSpriteT);
			}
			else
			{
				rocketLockSprite.width = rocketRadius;
				rocketLockSprite.height = rocketRadius;
			}
		}
		
		// isHitAim is set from outside. The hit colour is applied once; after hasHitPassTime
		// exceeds sightBeadBecomeNormalTime, both sprites return to normal and isHitAim clears.
		if(isHitAim)
		{
			if(!hasSetHitColor)
			{
				sightBeadSprite.color = sightBeadHitColor;
				sightBeadSubsidiary.color = sightBeadHitColor;
				hasSetHitColor = true;
			}
			hasHitPassTime += Time.deltaTime;
			if(hasHitPassTime > sightBeadBecomeNormalTime)
			{
				isHitAim = false;
				sightBeadSprite.color = sightBeadNromalColor;
				sightBeadSubsidiary.color = sightBeadNromalColor;
				hasSetHitColor = false;
			}
		}
		
		if(SingletonDontDestroy<LockAimDetect>.Instance.currentLockedAI == null)
		{
			// The rocket frame and the missile state of every weapon sprite follow the lock on
			// every frame. In the locked case, startRocketLock is cleared here after the reset
			// above has used it.
			rocketLockSprite.gameObject.SetActiveRecursively(false);
			startRocketLock = true;
			for(int i=0;i<weaponSpriteList.Count;i++)
			{
				weaponSpriteList[i].isEnableMissileEmitter(false);
			}
		}
		else
		{
			rocketLockSprite.gameObject.SetActiveRecursively(true);
			startRocketLock = false;
			for(int i=0;i<weaponSpriteList.Count;i++)
			{
				weaponSpriteList[i].isEnableMissileEmitter(true);
			}
		}
		
		//玩家血量
		setPlayerHealthUI();
		
		// The heavier refresh runs only on frames divisible by qualityRatio. The raycast also
		// needs Low quality or better and passes its own nIntveralframeCount test, so with ratio 2
		// and interval 5 it runs on frames divisible by 10.
		if(Time.frameCount % qualityRatio == 0)
		{
			setAIHealthUI();
			setAiDirection();
			
			if(GlobalData.qualityLevel >= Quality.Low)
			{
				setSightBeadHitInfoPoint();
			}
			
			// Mode-specific widgets. Boss mode has no progress refresh because its bar is hidden.
			switch(GameController.instance.currentLevelMode)
			{
			case LevelMode.WipeOut:
				setProgressSlider();
				break;
			case LevelMode.Defense:
				setDefenseHealthUI();
				setDefenseDirection();
				setProgressSlider();
				break;
			case LevelMode.Snipe:
				setSnipeDirection();
				setSnipeHealthUI();
				setProgressSlider();
				break;
			case LevelMode.Boss:
				setBossDirection();
				setBossHealthUI();
				break;
			}	
		}	
	}
	
	/// <summary>
	/// Frame period of the sight bead raycast in setSightBeadHitInfoPoint.
	/// </summary>
	[HideInInspector]
	public int nIntveralframeCount = 5;
	int qualityRatio = 1;
	/// <summary>
	/// Turns off the joystick script, gesture movement, the pause, fire, fly and fast-move buttons
	/// and every weapon sprite. The three weapon buttons are checked first because init leaves them
	/// null when the robot lacks that emitter.
	/// </summary>
	public void disableUI()
	{
		gesture.isMove = false;
		directionJoy.enabled = false;

		btnPause.isEnabled = false;
		
		btFire.isEnabled = false;
		
		btFly.isEnabled = false;
		btFastMove.isEnabled = false;
		
		for(int i=0;i<weaponSpriteList.Count;i++)
		{
			weaponSpriteList[i].enabled = false;
		}
		
		if(btnWeaponLeft)
		{
			btnWeaponLeft.isEnabled = false;
		}
		if(btnWeaponRight)
		{
			btnWeaponRight.isEnabled = false;
		}
		if(btnWeaponTop)
		{
			btnWeaponTop.isEnabled = false;
		}				
	}
	
	/// <summary>
	/// Turns the joystick, gestures, pause, fire, fly and weapon buttons back on, with the same
	/// null checks as disableUI.
	/// </summary>
	public void enableUI()
	{
		gesture.isMove = true;
		directionJoy.enabled = true;

		btnPause.isEnabled = true;
		
		btFire.isEnabled = true;
		btFly.isEnabled = true;
		btFastMove.isEnabled = false;
		for(int i=0;i<weaponSpriteList.Count;i++)
		{
			weaponSpriteList[i].enabled = true;
		}
		
		if(btnWeaponLeft)
		{
			btnWeaponLeft.isEnabled = true;
		}
		if(btnWeaponRight)
		{
			btnWeaponRight.isEnabled = true;
		}
		if(btnWeaponTop)
		{
			btnWeaponTop.isEnabled = true;
		}				
	}

	
	public void setProgressSlider()
	{
		string text = string.Empty;
		float distance1;
		float distance2;
		switch(GameController.instance.currentLevelMode)
		{
		case LevelMode.WipeOut:
			// WipeOut: the bar shrinks as seaCount grows against AILevelData.m_aiCount. With
			// m_aiCount 10 and seaCount 4, the width is 0.6 of maxProgressLength and the label is
			// "6/10" plus two spaces, centred to 9 characters.
			progress.width = (int)(maxProgressLength * (1.0f - (float)GameController.instance.seaCount / (float)AILevelData.m_aiCount));
			text = (AILevelData.m_aiCount - GameController.instance.seaCount).ToString() + "/" + AILevelData.m_aiCount + "  ";
			text = PublicTools.completionStringCenter(text, MAXPROGRESSLABELLENGTH - 2);
			progressLabel.text = text;
			break;
		case LevelMode.Defense:
			// Defense mode counts one less than m_aiCount: m_aiCount 11 and seaCount 4 give 0.6 of
			// the bar and "6/10".
			progress.width = (int)(maxProgressLength * (1.0f - (float)GameController.instance.seaCount / (float)(AILevelData.m_aiCount - 1)));
			text = (AILevelData.m_aiCount - GameController.instance.seaCount - 1).ToString() + "/" + (AILevelData.m_aiCount - 1) + "  ";
			text = PublicTools.completionStringCenter(text, MAXPROGRESSLABELLENGTH - 2);
			progressLabel.text = text;
			break;
		case LevelMode.Snipe:
			// Snipe: the bar shows the path still to go. Having walked 30 of 120 gives 0.75 of the
			// bar and "90/120 m", centred to 11 characters.
			distance1 = GameController.instance.snipeControl.currentWalkPathLength;
			distance2 = GameController.instance.snipeControl.snipePathLength;
			progress.width = (int)(maxProgressLength * (1.0f - distance1 / distance2));
			text = ((int)(distance2 - distance1)).ToString() + "/" + ((int)distance2).ToString() + " m";
			text = PublicTools.completionStringCenter(text, MAXPROGRESSLABELLENGTH);
			progressLabel.text = text;
			break;
		case LevelMode.Boss:
			if(progressParent.gameObject.active)
			{
				progressParent.gameObject.SetActiveRecursively(false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets the sight bead hit info point.<br />
	/// 设置射击瞄准线位置的方法。<br />
	/// </summary>
	void setSightBeadHitInfoPoint()
	{
		if (Time.frameCount % nIntveralframeCount == 0 &&instance.sightBead.gameObject.active)
		{
			// Maps the sight bead's world position to pixels as the screen centre plus position
			// times half the screen, so position x 0.5 on a 1280 pixel wide screen gives 960. A
			// main-camera ray through that pixel stores the first hit point.
			screenPos = new Vector2 (Screen.width * 0.5f + (instance.sightBead.position.x) * Screen.width * 0.5f, Screen.height * 0.5f + (instance.sightBead.position.y) * Screen.height * 0.5f);
			ray = Camera.mainCamera.ScreenPointToRay(screenPos);
			if (Physics.Raycast(ray, out hitInfo))
			{
				sightBeadHitInfoPoint = hitInfo.point;
				// When the ray hits the player's own robot layer, the point is replaced by a spot
				// 200 units ahead of the robot's head.
				if (LayerMask.NameToLayer("PlayerRobot") == hitInfo.transform.gameObject.layer)
				{
					sightBeadHitInfoPoint = RobotControl.instance.head.position + RobotControl.instance.head.forward * 200;
				}
			}
		}
	}

}
