/*
 * Base for weapon buttons: holds the button, its sprites and the emitter passed to
 * setWeaponEmitter, plus empty virtual hooks for subclasses.
 */
using UnityEngine;

public class WeaponSprite : MonoBehaviour
{
	public UIButton thisButton;
	public UISprite CurrentNumSprite;
	public UISprite LoadTimeSprite;
	protected WeaponEmitter weaponEmitter;

	public void setWeaponEmitter (WeaponEmitter _weaponEmitter)
	{
		weaponEmitter = _weaponEmitter;
	}

	public virtual void setBackground (string spriteName)
	{

	}

	public virtual void  isEnableMissileEmitter (bool flag = false)
	{
	}
}
