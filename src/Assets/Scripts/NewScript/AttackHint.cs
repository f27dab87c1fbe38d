using UnityEngine;

/// <summary>
/// 攻击提示
/// </summary>
public class AttackHint : MonoBehaviour {

	public virtual void play(Vector3 playPos)
	{
	}
}
