/*
 * Flies one AIControl back and forth between two points while it keeps facing the RobotControl
 * instance. Start shows the air wall only when GameData.isOverNewPlayerLeadEnterGame is 0.
 * StartMove hides the wall, raises both points to a height of 20 and places the AI at the first
 * point, and Update then drives the motion.
 */
using UnityEngine;

public class NewPlayerLeadAIMove : Singleton<NewPlayerLeadAIMove> {
	public Transform newPlayerFlyNPCMovePoint1;
	public Transform newPlayerFlyNPCMovePoint2;
	public GameObject airWallNewPlayer;
	private AIControl aiControl;
	// Use this for initialization
	void Start () {
		if(GameData.isOverNewPlayerLeadEnterGame==0)
		{

			airWallNewPlayer.SetActiveRecursively(true);
		}
		else
		{
			airWallNewPlayer.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Phase of the trip: 0 to 1 moves from point 1 to point 2, and 1 to 2 moves back. At 0.6 per
	/// second, a round trip takes about 3.3 seconds.
	/// </summary>
	private float t;
	// Update is called once per frame
	void Update () {
		if(aiControl && !aiControl.hasDeath)
		{
			if(t<1f)
			{
				aiControl.transform.position=Vector3.Lerp(newPlayerFlyNPCMovePoint1.position,newPlayerFlyNPCMovePoint2.position,t);
			}
			else if(t<2f)
			{
				aiControl.transform.position=Vector3.Lerp(newPlayerFlyNPCMovePoint2.position,newPlayerFlyNPCMovePoint1.position,t-1f);
			}
			else
			{
				// This frame only resets the phase, so the AI does not move during it.
				t=0f;
			}
			
			
			t+=Time.deltaTime*0.6f;

			aiControl.transform.LookAt(RobotControl.instance.transform.position);
		}
	}

	public void StartMove(AIControl _aiControl)
	{
		if(null==_aiControl)
		{

			return ;
		}
		airWallNewPlayer.SetActiveRecursively(false);
		aiControl=_aiControl;
		Vector3 tempPos=Vector3.zero;
		tempPos=newPlayerFlyNPCMovePoint1.position;
		tempPos.y=20f;
		newPlayerFlyNPCMovePoint1.position=tempPos;
		tempPos=newPlayerFlyNPCMovePoint2.position;
		tempPos.y=20f;
		newPlayerFlyNPCMovePoint2.position=tempPos;
		aiControl.transform.position=newPlayerFlyNPCMovePoint1.position;
	}
}
