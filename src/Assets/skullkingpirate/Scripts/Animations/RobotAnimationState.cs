using UnityEngine;

public enum RobotAnimationState
{
	Stand = 0,
	Walk = 1,
	ChongCi = 2,
	Jump = 3,
}
