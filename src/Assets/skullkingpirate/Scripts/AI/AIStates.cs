/*
 * Defines the value sets that classify AI units: attack and movement states, unit natures, trigger
 * kinds and behaviour types, with no logic attached.
 */
using UnityEngine;

/// <summary>
/// Members have no explicit values, so they run from HasAvoid = 0 to WaitWeaponReLoad = 5, and
/// default(AIAttackState) is HasAvoid.
/// </summary>
public enum AIAttackState
{
	HasAvoid,                                                    //躲避中
	ReadyAttack,                                                 //准备攻击
	CannotAttack,                                                //不能攻击
	Attacking,                                                   //攻击中
	WillAttacked,                                                //将被攻击
	WaitWeaponReLoad,                                            //武器攻击间隔中
}

public enum AIMoveState
{
	Stand,                                                         //站立
	Pathing,                                                       //路径中
	Elude,                                                         //追踪中
	AvoidAttack,                                                   //躲避攻击
}

/// <summary>
/// Numbering starts at 1, so zero or a default value matches no member.
/// </summary>
public enum AINature
{
	Robot = 1,
	flyNPC = 2,
	DefenceNPC = 3,
	BossNPC = 4,
	SnipeNPC = 5,
}

public enum AITriggerType
{
	TimeTrigger = 1,
	PointTrigger = 2,
	NormalTrigger = 3,
}

/// <summary>
/// Values 1 to 5 are explicit, and no member has the value 0.
/// </summary>
public enum AIType
{
	AccordMoveAttackRobot = 1,                                  //根据后面的追玩家
	AccordMoveAttackAimObject = 2,                              //根据后面的追目标物体
	AccordDefense = 3,                                          //防御塔(站位攻击)
	PassiveDefense = 4,                                         //被动防御
	MoveToAimObject = 5,                                        //飞船(寻找目标物体、寻路)
}
