/*
 * Static game-wide settings: quality, level mode, current level, an 800x480 reference screen size
 * and weapon damage ratios.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour {
	public static Quality qualityLevel=Quality.High;

	public static LevelMode currentLevelMode=LevelMode.WipeOut;

	public const int STANDARD_SCREEN_WIDTH = 800;
	public const int STANDARD_SCREEN_HEIGHT = 480;
	
	public const int playerMaxLevel=10;

	//武器伤害增量比
	public const float WeaponSameTypeDamageRatio=1f;
	public const float WeaponDiffTypeDamageRatio=0.8f;
	
	public static LevelStruct currentLevel;

	public static void init(){
		qualityLevel = QualityManager.GetMemoryQuality();
		
		// Keeps the lower of the two QualityManager readings, by the order of the Quality enum.
		if(qualityLevel > QualityManager.GetGMemoryQuality()){
			qualityLevel = QualityManager.GetGMemoryQuality();
		}
	}
}
