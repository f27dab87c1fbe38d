/*
 * Looks up the player's equipped chip in SpecialEquipData, casts its group ID to an effect type,
 * and applies its number to one target picked by the switch: the player robot, the defense NPC,
 * the game's finish time, or the level-end experience and gold ratios. Several cases dereference
 * RobotControl.instance or GameController.instance, so init needs them to exist. Both
 * UIPlaySuccess ratios are zeroed first, so a chip of another type carries no bonus over from an
 * earlier level.
 */
using UnityEngine;

//特殊装备(芯片)控制：进入关卡时把已装备芯片的效果加到机器人、防守NPC和结算奖励上
//芯片组ID就是效果类型(SpecialEquipEffectType)，芯片的数值是效果的数值
public static class SpecialEquipControl {
	public static SpecialEquipEffectType currentSpecialEquipType;//当前芯片的效果
	public static float currentSpecialEquipNum = 0;//当前芯片的数值
	
	public static void init(){
		SpecialEquipStruct specialEquip = SpecialEquipData.getSpecialEquipData(GameData.currentPlayerSpecialEquip.specialEquipID);
		currentSpecialEquipType = (SpecialEquipEffectType)specialEquip.groupID;
		currentSpecialEquipNum = specialEquip.effectTypeNum;
		
		UIPlaySuccess.addLevelExperienceRatioNum = 0;
		UIPlaySuccess.addLevelRewardRatioNum = 0;
		
		switch(currentSpecialEquipType){
		// Only the static type and number set above are needed; no target is changed in this case.
		case SpecialEquipEffectType.AddBloodFromAISea://击落敌人回血，在GameController.OnSeaAI中加
			break;
		case SpecialEquipEffectType.AccordBackBlood://每秒回血
			RobotControl.instance.bloodBackSpeed = (int)currentSpecialEquipNum;
			break;
		case SpecialEquipEffectType.AddNPCDefenseBlood://防守的机器人加血
			if(GameController.instance.npcDefense){
				GameController.instance.npcDefense.setAddNPCDefenseBlood(currentSpecialEquipNum);
			}
			break;
		case SpecialEquipEffectType.AddMissileDamage://导弹加伤害
			RobotControl.instance.setAddMissileDamage(currentSpecialEquipNum);
			break;
		case SpecialEquipEffectType.AddLevelExperience://关卡经验加成
			// The cast truncates, so a chip value of 12.5 becomes a ratio of 12.
			UIPlaySuccess.addLevelExperienceRatioNum = (int)currentSpecialEquipNum;
			break;
		case SpecialEquipEffectType.AddLevelReward://关卡金币加成
			UIPlaySuccess.addLevelRewardRatioNum = (int)currentSpecialEquipNum;
			break;
		case SpecialEquipEffectType.RecudeAISpeedFromLaser://激光减速敌人
			RobotControl.instance.setRecudeAISpeedFromLaser(currentSpecialEquipNum);
			break;
		case SpecialEquipEffectType.AddGameTime://加游戏时间
			// This adds to the finish time rather than setting it, so calling init twice in one
			// level adds the bonus twice.
			GameController.instance.finishGameTime += currentSpecialEquipNum;
			break;
		case SpecialEquipEffectType.GunDoubleDamage://机枪双倍伤害
			RobotControl.instance.setGunDoubleDamage(currentSpecialEquipNum);
			break;
		}
	}
}
