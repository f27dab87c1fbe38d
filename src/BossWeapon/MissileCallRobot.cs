using UnityEngine;

public class MissileCallRobot : BossMissile {
    /// <summary>
    /// 总的机器人种类个数
    /// </summary>
    int nCountAI = 26;
    /// <summary>
    /// 射击（实际上是用于生成一个敌人）
    /// </summary>
    /// <param name="aiID">机器人编号</param>
    public override void shoot(int aiID)
    {
        GameController.instance.createThisAI(aiID, transform.position);
        bossWeaponControl.recycle(this);
    }
}
