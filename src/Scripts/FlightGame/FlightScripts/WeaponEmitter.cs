/*
 * Base for weapon emitters: it holds shared weapon settings and state, and its virtual methods do
 * nothing or return 0 or false unless a subclass overrides them.
 */
using UnityEngine;
public class WeaponEmitter : MonoBehaviour {
	public WeaponStruct m_weapon;
	public int weaponID;
	public AIControl thisAICtrl;
	public WeaponEmitterType m_weaponEmitterType;
	public float m_bloodBase = 20;
	[HideInInspector]
	public Transform missileLockObject;
	public bool isAI = true;
	public WeaponState currentState = WeaponState.READY;
	[HideInInspector]
	public int currentMagazineCount	=	100;	//弹匣内的子弹数量
	public EmitterPosition weaponEmitterPosition = EmitterPosition.NULLPosition;
	public virtual void init(){}
	public virtual void reset(){}
	public virtual void setLayerMask (NPCType npcType) {}
	public virtual void changeState (WeaponState newState) {}	
	public virtual void addDamage(float _addDamageRatio){}
	public virtual void gunDoubleDamage(float gunDoubleDamageRatioNum){}
	public virtual void reduceAISpeedFromLaser(float reduceAISpeedFromLaserRatioNum){}
	public virtual float getCurrentMagazineCountRatio(){return 0;}
	public virtual float getCurrentReloadRatio(){return 0;}
	public virtual bool isLaserFullRecovery(){return false;}
}
