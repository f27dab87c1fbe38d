/*
 * Base class for NPC components: the virtual getters return a zero vector and setHasLockedEmit
 * does nothing unless a subclass overrides them, and the public fields hold per-NPC flags.
 */
using UnityEngine;

public class NPCControl : MonoBehaviour {
	public Transform npcDamagePoint;
	public bool isVisible;
	public bool canAvoidMissile=true;
	public bool hasDeath=true;

	public virtual Vector2 getThisAiScreenPos()
	{
		return new Vector2(0f,0f);
	}
	public virtual Vector2 getThisAiScreenViewPos()
	{
		return new Vector2(0f,0f);
	}
	public virtual Vector2 getThisAiWidthAndHeight()
	{
		return new Vector2(0f,0f);
	}
	public virtual void setHasLockedEmit()
	{
		
	}
}
