/*
 * Sizes three stat bars and sets their captions for one weapon, using gun, laser or missile rules
 * chosen by the weapon's type. Each bar width is baseWeaponSpriteLength + ratio ×
 * maxWeaponSpriteLength. The ratio is the stat clamped to a per-stat cap and divided by that cap,
 * or one minus that for reload times, so shorter waits draw longer bars. When isUpgradeInfo is
 * set, the WeaponStruct entry point first swaps the given weapon for the grade below it and draws
 * that on the main bars. Each type method then looks up one grade higher for the up bars, so the
 * up bars show the weapon that was passed in.
 */
using UnityEngine;

public class WeaponDataShow : MonoBehaviour
{
	/// <summary>
	/// Width at a ratio of zero; a full bar adds maxWeaponSpriteLength, giving 86 + 130 = 216 with
	/// these defaults.
	/// </summary>
	public float baseWeaponSpriteLength = 86;
	public float maxWeaponSpriteLength = 130;
	public UISprite weaponData_01;
	public UISprite weaponData_02;
	public UISprite weaponData_03;
	public UISprite weaponData_up_01;
	public UISprite weaponData_up_02;
	public UISprite weaponData_up_03;
	public UILabel weaponDataInfo_01;
	public UILabel weaponDataInfo_02;
	public UILabel weaponDataInfo_03;
	public UILabel distance;
	/// <summary>
	/// Rewritten by every bar computation; after a call it holds the ratio of the last bar drawn.
	/// </summary>
	public float weaponDataRatio;
	/// <summary>
	/// When false the up bars are never touched and keep whatever width they had.
	/// </summary>
	public bool isUpgradeInfo = false;
	
	//枪炮数据展示最大值
	private float maxPowerNum = 16000;			//伤害力
	/// <summary>
	/// Caps that map a stat to a full bar; larger values clamp to the cap and negatives to zero.
	/// Gun magazines use 1500 for most models and 30 for models 3, 5 and 7.
	/// </summary>
	private float maxGunMagazine_01 = 1500;		//枪炮弹药
	private float maxGunMagazine_02 = 30;
	private float maxGunCDTime = 25;			//枪炮冷却时间
	//激光炮数据展示最大值
	private float maxLaserDamage = 12000;		//伤害力
	private float maxLaserRecovery = 5;
	private float maxLaserEnergy = 8;			//激光炮弹药
	//导弹发射装置最大值
	private float maxMissileDamage = 10000;		//伤害力
	private float maxMissileCDTime = 16;		//发射间隔
	private float maxMissileMagazine = 12;		//弹匣容量
	
	public void setWeaponShow(PlayerWeapon weapon)
	{
		// Resolves the owned weapon's ID to its full data record and draws it through the overload
		// below.
		WeaponStruct data = WeaponData.getWeaponData(weapon.weaponID);
		setWeaponShow(data);
	}
	/// <summary>
	/// 制造工坊、升级工坊展示枪炮属性
	/// </summary>
	/// <param name="weapon">Weapon.</param>
	public void setWeaponShow (WeaponStruct weapon)
	{		
		// Steps back one grade so the type method's grade + 1 lookup lands on the passed weapon;
		// e.g. passing grade 3 draws grade 2 on the main bars and grade 3 on the up bars.
		if(isUpgradeInfo) {
			int id = WeaponData.getWeaponID(weapon.groupID,weapon.gradeID-1);
			weapon = WeaponData.getWeaponData(id);
		}

		if(distance) {
			distance.text = weapon.distanceAlive+" m";
		}

		// Other weapon types leave labels and bars unchanged; only the distance label is updated.
		switch((WeaponEmitterType)weapon.weaponType) {
		case WeaponEmitterType.GunEmitter:		//枪炮发射装置
			setGunDataShow(weapon);
			break;
		case WeaponEmitterType.LaserEmitter:	//激光炮发射装置
			setLaserDataShow(weapon);
			break;
		case WeaponEmitterType.MissileEmitter:	//导弹发射装置
			setMissileDataShow(weapon);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 设置枪炮武器的显示
	/// </summary>
	/// <returns><c>true</c>, if gun data show was set, <c>false</c> otherwise.</returns>
	/// <param name="weapon">Weapon.</param>
	public bool setGunDataShow(WeaponStruct weapon)
	{
		// Returns false before touching any label or bar.
		if(weapon == null) {
			return false;
		}
		
		weaponDataInfo_01.text = "Power";		//伤害力，射速
		weaponDataInfo_02.text = "ColdDown";	//装弹间隔
		weaponDataInfo_03.text = "Magazine";	//弹药数量
		

		int totalDamage = weapon.weaponDamage;
		// Damage is doubled for model IDs 5 and above before forming the power product.
		if(weapon.weaponModelID >= 5) {			//双枪
			totalDamage += totalDamage;
		}
		float num = 0;
		// Power is damage × shootSpeed; e.g. damage 400 doubled to 800 at shootSpeed 10 gives
		// 8000, ratio 0.5 and width (int)(86 + 65) = 151.
		num = totalDamage * weapon.shootSpeed;				//show power
		num = Mathf.Clamp(num, 0, maxPowerNum);
		weaponDataRatio = num / maxPowerNum;

		weaponData_01.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		num = weapon.reloadTime;
		num = Mathf.Clamp(num, 0, maxGunCDTime);
		// Inverted so shorter reloads draw longer bars: reloadTime 5 gives 1 − 5/25 = 0.8 and
		// width 86 + 104 = 190, while 25 or more gives the base width 86.
		weaponDataRatio = 1 - num / maxGunCDTime;
		weaponData_02.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		// Models 3, 5 and 7 are measured against the 30-round cap, all others against 1500.
		if(weapon.weaponModelID == 3 || weapon.weaponModelID == 5 || weapon.weaponModelID == 7) {			//散弹
			num = weapon.magazineSize;
			num = Mathf.Clamp(num, 0, maxGunMagazine_02);
			weaponDataRatio = num / maxGunMagazine_02;
		} else {
			num = weapon.magazineSize;
			num = Mathf.Clamp(num, 0, maxGunMagazine_01);
			weaponDataRatio = num / maxGunMagazine_01;
		}
		weaponData_03.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);


		//Up数据
		if(isUpgradeInfo) {
			// Next grade of the same group; the up bars use the same formulas plus (int)(130 ×
			// 0.05) = 6 pixels, so an unchanged stat still draws its up bar slightly longer.
			int id = WeaponData.getWeaponID(weapon.groupID,weapon.gradeID+1);
			weapon = WeaponData.getWeaponData(id);

			totalDamage = weapon.weaponDamage;
			if (weapon.weaponModelID >= 5) {			//双枪
				totalDamage += totalDamage;
			}

			num = totalDamage*weapon.shootSpeed;		//伤害力指数
			num = Mathf.Clamp(num, 0, maxPowerNum);
			weaponDataRatio = num / maxPowerNum;
			weaponData_up_01.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
			
			num = weapon.reloadTime;
			num = Mathf.Clamp(num, 0, maxGunCDTime);
			weaponDataRatio = 1 - num / maxGunCDTime;
			weaponData_up_02.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
			
			if(weapon.weaponModelID == 3 || weapon.weaponModelID == 5 || weapon.weaponModelID == 7) {			//散弹
				num = weapon.magazineSize;
				num = Mathf.Clamp(num, 0, maxGunMagazine_02);
				weaponDataRatio = num/maxGunMagazine_02;
			} else {
				num = weapon.magazineSize;
				num = Mathf.Clamp(num, 0, maxGunMagazine_01);
				weaponDataRatio = num/maxGunMagazine_01;
			}
			weaponData_up_03.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
		}		
		return true;
	}
	
	/// <summary>
	/// 设置激光炮武器的显示
	/// </summary>
	/// <returns><c>true</c>, if laser data show was set, <c>false</c> otherwise.</returns>
	/// <param name="weapon">Weapon.</param>
	public bool setLaserDataShow(WeaponStruct weapon)
	{
		if(weapon == null) {
			return false;
		}
		
		weaponDataInfo_01.text = "Damage";
		weaponDataInfo_02.text = "Recovery";
		weaponDataInfo_03.text = "Energy";
		
		float num = 0;
		num = weapon.weaponDamage;							//伤害
		num = Mathf.Clamp(num, 0, maxLaserDamage);
		weaponDataRatio = num / maxLaserDamage;
		weaponData_01.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		// Recovery comes from shootSpeed and is not inverted, so a higher value draws a longer
		// bar; e.g. 2.5 against the cap of 5 gives ratio 0.5.
		num = weapon.shootSpeed;
		num = Mathf.Clamp(num, 0, maxLaserRecovery);
		weaponDataRatio = num / maxLaserRecovery;
		weaponData_02.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		// Energy is the magazine size against a cap of 8.
		num = weapon.magazineSize;
		num = Mathf.Clamp(num, 0, maxLaserEnergy);
		weaponDataRatio = num / maxLaserEnergy;
		weaponData_03.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		if(isUpgradeInfo) {
			int id = WeaponData.getWeaponID(weapon.groupID,weapon.gradeID+1);
			weapon = WeaponData.getWeaponData(id);

			num = weapon.weaponDamage;				//伤害力指数
			num = Mathf.Clamp(num, 0, maxLaserDamage);
			weaponDataRatio = num / maxLaserDamage;
			weaponData_up_01.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
			
			num = weapon.shootSpeed;
			num = Mathf.Clamp(num, 0, maxLaserRecovery);
			weaponDataRatio = num / maxLaserRecovery;
			weaponData_up_02.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
			
			num = weapon.magazineSize;
			num = Mathf.Clamp(num, 0, maxLaserEnergy);
			weaponDataRatio = num / maxLaserEnergy;
			weaponData_up_03.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
		}		
		return true;
	}
	
	
	/// <summary>
	/// Same layout as the gun bars without damage doubling or per-model caps: damage against 10000,
	/// reload inverted against 16, magazine against 12.
	/// </summary>
	public bool setMissileDataShow(WeaponStruct weapon)
	{
		if(weapon == null) {
			return false;
		}
		
		weaponDataInfo_01.text = "Damage";
		weaponDataInfo_02.text = "CDTime";
		weaponDataInfo_03.text = "Magazine";

		float num = 0;
		num = weapon.weaponDamage;							//伤害
		num = Mathf.Clamp(num, 0, maxMissileDamage);
		weaponDataRatio = num / maxMissileDamage;
		weaponData_01.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		num = weapon.reloadTime;
		num = Mathf.Clamp(num, 0, maxMissileCDTime);
		// e.g. reloadTime 4 gives 1 − 4/16 = 0.75 and width (int)(86 + 97.5) = 183.
		weaponDataRatio = 1 - num / maxMissileCDTime;
		weaponData_02.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		num = weapon.magazineSize;
		num = Mathf.Clamp(num, 0, maxMissileMagazine);
		weaponDataRatio = num / maxMissileMagazine;
		weaponData_03.width = (int)(baseWeaponSpriteLength + weaponDataRatio * maxWeaponSpriteLength);
		
		if(isUpgradeInfo) {
			// Up bars follow the same caps with the extra 6 pixels.
			int id = WeaponData.getWeaponID(weapon.groupID,weapon.gradeID+1);
			weapon = WeaponData.getWeaponData(id);
			
			num = weapon.weaponDamage;				//伤害力指数
			num = Mathf.Clamp(num, 0, maxMissileDamage);
			weaponDataRatio = num / maxMissileDamage;
			weaponData_up_01.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
			
			num = weapon.reloadTime;
			num = Mathf.Clamp(num, 0, maxMissileCDTime);
			weaponDataRatio = 1 - num / maxMissileCDTime;
			weaponData_up_02.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
			
			num = weapon.magazineSize;
			num = Mathf.Clamp(num, 0, maxMissileMagazine);
			weaponDataRatio = num / maxMissileMagazine;
			weaponData_up_03.width = (int)(baseWeaponSpriteLength + weaponDataRatio*maxWeaponSpriteLength) + (int)(maxWeaponSpriteLength*0.05f);
		}		
		return true;
	}
}
