using UnityEngine;


public class PlayerLevelStruct
{
	public int levelID;
	public int isUnlock;
	public int grade;
	public int isGetStarSecond;
	public int isGetStarThird;
}
