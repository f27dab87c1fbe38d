/*
 * Startup scene script: logs the persistent data path, initialises game data, records a start
 * event and scene effects, then loads Main.
 */
using UnityEngine;
using System.Collections;

public class LoadingControl : MonoBehaviour {

	private void Start () 
    {       
        Debug.Log(Application.persistentDataPath);
        GameData.init();
	
		// 用于On line 统计游戏开始
		FlurryRecordControl.FlurryRecord(FlurryTitleID.Guide,0,0);
		
        SingletonDontDestroy<SenceEffectControl>.Instance.Init();

        StartCoroutine(loadMain());
	}

    private IEnumerator loadMain()
    {
        // Loads only at frame end, after Start's setup is done.
        yield return new WaitForEndOfFrame();
        Application.LoadLevel("Main");
    }

}
