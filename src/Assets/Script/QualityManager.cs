/*
 * Maps system RAM and graphics memory, in megabytes, to a Quality level using fixed thresholds. A
 * size the platform can't report (zero or less) counts as High.
 */
using UnityEngine;

//画质管理：按设备内存和显存大小决定画质等级
public static class QualityManager {
	//内存(MB)
	public static Quality GetMemoryQuality(){
		return getQuality(SystemInfo.systemMemorySize, 512, 1024, 2048);
	}

	//显存(MB)
	public static Quality GetGMemoryQuality(){
		return getQuality(SystemInfo.graphicsMemorySize, 64, 128, 256);
	}

	//小于low为Worst，小于medium为Low，小于high为Medium，否则为High；取不到(<=0)时不限制
	private static Quality getQuality(int size, int low, int medium, int high){
		// Example: 1500 MB of RAM is below 2048 but at least 1024, so it gives Medium.
		if(size <= 0 || size >= high){
			return Quality.High;
		}
		if(size >= medium){
			return Quality.Medium;
		}
		if(size >= low){
			return Quality.Low;
		}
		return Quality.Worst;
	}
}
