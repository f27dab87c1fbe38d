/*
 * Boss animation states numbered 0 to 3, with Stand as the default value.
 */
using UnityEngine;

public enum BossAnimationState
{
	Stand = 0,
	Walk = 1,
	AttackOne = 2,
	AttackTwo = 3,
}
