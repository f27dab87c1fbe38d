/*
 * Handles Unity's pause, focus and quit callbacks. Losing focus, regaining focus after a pause,
 * and quitting each run closeProcess, which schedules notifications through
 * Platform.SetNotificationAlarm. Regaining focus without a prior pause only logs.
 */
using UnityEngine;

//不同情况下游戏状态的处理
public class GameEventListening:SingletonDontDestroy<GameEventListening>{
	
	private bool isPause=false;//表示游戏处理暂停状态 

	private void OnEnable(){
		isPause=false;
	}

	private void OnApplicationPause(bool pauseStatus){
		Debug.Log("OnApplicationPause  "+isPause);
		isPause=pauseStatus;
	}

	private void OnApplicationFocus(bool focusStatus){//游戏暂停状态恢复游戏

		Debug.Log("OnApplicationFocus  "+isPause);

		// The flag is cleared here so that the next focus gain without a pause takes the open
		// branch.
		if(isPause || !focusStatus){
			closeProcess();
			isPause=false;
		}else{
			openProcess();
		}
	}

	private void OnApplicationQuit(){
		closeProcess();
	}

	private void openProcess(){
		Debug.Log("Process Open");
	}

	private void closeProcess(){
		Debug.Log("Process Close");
		Platform.SetNotificationAlarm();
	}
}
