/*
 * Gathers shared enumerations for weapons, equipment, UI screens, sounds, levels, bosses, quality
 * settings and Flurry event titles and names, all as plain value sets with no behaviour. Many
 * start at 1, so their default value of 0 names no member. Others rely on implicit numbering from
 * 0, so their first member is the default.
 */
using UnityEngine;

/**************weapons**************/

public enum WeaponState
{
	/// <summary>
	/// EMITTING is 0, so default(WeaponState) is EMITTING, not READY.
	/// </summary>
	EMITTING = 0,
	RELOAD = 1,
	READY = 2,
}

public enum WeaponEmitterType
{
	GunEmitter = 1,
	LaserEmitter = 2,
	MissileEmitter = 3,
    NULLEmitter = 4,
}

/// <summary>
/// Implicit values make NoBuy 0 and IsBuy 1, so an unset value reads as NoBuy.
/// </summary>
public enum WeaponBuyState
{
	NoBuy,          //没买
	IsBuy,			//买了
}

public enum EquipmentState
{
	Lock = 1,  //锁定
	NoPurchase = 2, //没买
	NoAssembling = 3, //没装配
	Assembling = 4, //装配
	Highest = 5, //最高
}

public enum WeaponEquipmentID
{
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
}

public enum WeaponGrade
{
	D = 1,
	C = 2,
	B = 3,
	A = 4,
	S = 5,
}

public enum MissileEmitType
{
    AllEmit = 1,                                                   //发射所有发炮口
    StraightEmit = 2,                                              //直射（两边发射口的子弹直射出去）
    ShuntEmit = 3,                                                 //并射（所有发射口的子弹并射出去   左+右、顶-底）
    IntervalEmit = 4,                                              //间隔发射（ 左右边 上下边 交替发射）
    DoubleCurveEmit = 5,                                           //双曲线发射（两边发射口的导弹哈弧度）
    DoubleAllEmit = 6,                                             //双直射（两边发射口的导弹直飞）
}

public enum EmitterPosition
{
	Left = 1,
	Right = 2,
	Top = 3,
	NULLPosition = 4,
}

/****************UI******************/
public enum UIName
{
	Main = 0,
	Robots = 1,
	Levels = 2,
	Play = 3,
	Loading = 4,
	FlashSale = 5,
}

/// <summary>
/// Values run without gaps from 1 to 24 and are grouped by use: UI, boss movement, weapon fire,
/// robot actions, hits and effects.
/// </summary>
public enum SoundID
{
	UI_Button = 1,
	UI_Change = 2,
	UI_Getstar = 3,
	UI_Lose = 4,
	UI_Tag = 5,
	UI_Win = 6,
	
	BossMoveWheels = 7,
	BossMoveFly = 8,
	
	GunFire = 9,
	GunFireShell = 10,
	LaserFire = 11,
	MissileFire = 12,
	
	RobotDeath = 13,
	RobotWalk = 14,
	RobotFly = 15,
	RobotLand = 16,
	
	HitBullet = 17,
	HitLaser = 18,
	HitMissile = 19,
	HitFireMissile = 20,
	MineBoom = 21,
	Pushway = 22,
	FireBurn = 23,
	
	EngineerWalk = 24,
}

/*******************Level********************/

public enum LevelMode
{
	WipeOut = 1,
	Defense = 2,
	Snipe = 3,
	Boss = 4,
}

public enum SpecialEquipEffectType
{
	AddBloodFromAISea = 1,
	AccordBackBlood = 2,
	AddNPCDefenseBlood = 3,
	AddMissileDamage = 4,
	AddLevelExperience = 5,
	AddLevelReward = 6,
	RecudeAISpeedFromLaser = 7,
	AddGameTime = 8,
	GunDoubleDamage = 9,
}

public enum MoneyType
{
	Gold = 1,
	Diamond=2,
}

public enum NPC
{ 
	Enemy = 0, 
	Building = 1 
}

public enum EvaluateType
{
	MinimumTime = 1,
	SelfBlood = 2,
	SelfBossBlood = 3,
	SeaNPCNum = 4,
}

public enum TaskType
{
	KillNPC = 1,
	KillNPCRobot = 2,
	KillNPCFly = 3,
	OverLevel = 4,
	OverWipeOut = 5,
	OverDefense = 6,
	OverSnipe = 7,
	OverBoss = 8,
}

/*******************boss***************************/
public enum BossType
{
	Tank = 1,
	Engineer = 2,
	Ship = 3,
	Fire = 4,
}

public enum BossAttackType
{
    NormalMissile = 1,
    BarrageMissile = 2,
    CarpetMissile = 3,
    MineMissile = 4,
    FireMissile = 5,
    AirMissile = 6,
    LaserMissile = 7,
    CallRobot = 8,
    LockAttack = 9,
}

/******************setting enum*******************/
public enum MyGameQuality
{
    LOW  = 0,
    Medium = 1,
    High = 2
}


/// <summary>
/// Levels are spaced by 100, unlike MyGameQuality's 0 to 2, so casting MyGameQuality.Medium (1) to
/// Quality gives 1, not Quality.Medium (200).
/// </summary>
public enum Quality
{
		Worst = 0,
		Low = 100,
		Medium = 200,
		High = 300
}


/***********************FlurryA***************************/
public enum FlurryTitleID{
	Level,
	Stars,
	PlayerLevel,
	Charge,
	Store,
	LTO,
	View,
	Guide
}

/// <summary>
/// Pass, Failure and Pause are aliases that share the values of Level_Win (3), Level_Fail (4) and
/// Level_Pause (5). Because those values are equal, ToString() on such a value may return either
/// name.
/// </summary>
public enum FlurryLevelNameID{
	Level_Start,
	Level_FirstWin,
	Level_FirstPlay,
	Level_Win,
	Level_Fail,
	Level_Pause,
	Pass = Level_Win,
	Failure = Level_Fail,
	Pause = Level_Pause
}

public enum FlurryStarsNameID{
	Stars_One_Level,
	Stars_Two_Level,
	Stars_Three_Level
}

public enum FlurryPlayerLevelNameID{
	Player_Level
}

public enum FlurryChargeNameID{
	Coin_Buy,
	Diamond_Buy
}

public enum FlurryStoreNameID{
	Robot_Purchase,
	Gun_Purchase,
	Laser_Purchase,
	Missile_Purchase,
	SpecialEquip_Purchase
}

public enum FlurryLTONameID{
	LTO_Show,
	LTO_Buy,
	LTO_Success,
	LTO_Success_Level
}

public enum FlurryViewNameID{
	MoreGame_Click,
	Daily_Bonus,
    Ads_Show,
}

/// <summary>
/// Its values 0 to 2 match, by position, the implicit values of MoreGame_Click, Daily_Bonus and
/// Ads_Show in FlurryViewNameID.
/// </summary>
public enum FlurryViewID{
	MoreGame = 0,
	DailyBonus = 1,
	FullScreenSmall = 2
}

/// <summary>
/// Implicit values run from Enter_Game = 0 to Finish_Level_8 = 10, and only levels 1, 2, 3, 5 and 8
/// have entries.
/// </summary>
public enum FlurryGuideNameID{
	Enter_Game,
	Enter_Level_1,
	Finish_Level_1,
	Enter_Level_2,
	Finish_Level_2, 
	Enter_Level_3,  
	Finish_Level_3, 
	Enter_Level_5,
	Finish_Level_5,
	Enter_Level_8,
	Finish_Level_8
}

public enum NPCType{
    PlayerNPC = 1,
    AINPC = 2,
}
