/*
 * Loading screen that loads the scene named in strSenceName asynchronously while a bar fills over
 * a fixed five seconds. A coroutine raises isOverLoad once loading finishes. Update advances a
 * timer and draws the bar and percentage from it. Once both the five seconds are up and the load
 * has finished, it clears the static state, starts the game and destroys itself. The scene name
 * must be set before this panel starts, as UIMain does before createLoading.
 */
using UnityEngine;

public class UILoading : MonoBehaviour 
{

    public UILabel labelInfo;
    public UILabel labelProgress;
    public UISprite sprProgress;
	
	public static string strSenceName = System.String.Empty;
	
	private static string[] strTips = 
	{
		"The missile will be blocked by obstacles",
		"Please fire the lasers after full charged ",
		"The mechine guns can't hit distant enemies",
		"Move horizontally can help you avoid bullets",
		"You can aim your enemy by slide on fire button",
		"Please upgrade your equipments frequently",
		"Choose the right chip can help you a lot",
		"It's danger to fight with too many enemies"
	};
	
	private static float timeCount = 5.0f;
	private float maxProgress = 568f;
	private float baseProgress = 14f;
	private float sprProgressRatio;
	private static float time = 0.0f;
	
	public static UILoading instance;
	public AsyncOperation async = null;

    private bool isOverLoad = false;


    void Awake()
	{
		instance = this;
	}
	
	void Start () 
	{
		// The integer overload excludes the upper bound, so the index is 0 to 7, one for each of
		// the eight tips.
		int index = Random.Range(0,8);
		index = index < 0 ? 0: index;
		index = index > 7 ? 7: index;
		labelInfo.text = "Tips:" + strTips[index];
		
		StartCoroutine(loadSence());
		// The timer is static, so it is reset here for each new loading screen.
		time = 0.0f;
	}

	void OnDestroy(){
		instance = null;
		strSenceName = System.String.Empty;
	}
	
	
	void Update () 
	{
		time += Time.deltaTime;
		if(time >= timeCount)
		{
			// Clamped so the bar stops at full width while the load is still running.
			time = timeCount;
            if (isOverLoad)
            {
                instance = null;
                strSenceName = System.String.Empty;
                GameController.instance.startGame();
                Destroy(gameObject);
			}
		}
		// Example: after 2.5 seconds the bar is 2.5/5 × 568 = 284 wide and the label reads 50%.
		sprProgress.width=(int)((time / timeCount) * maxProgress);
		labelProgress.text = (int)((time / timeCount) * 100)+"%";
	}

    private System.Collections.IEnumerator loadSence()
    {
        isOverLoad = false;
        async = Application.LoadLevelAsync(strSenceName);
        yield return async;
        isOverLoad = true;
    }



}
