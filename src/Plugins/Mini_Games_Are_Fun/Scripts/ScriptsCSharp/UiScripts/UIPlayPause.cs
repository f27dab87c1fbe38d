/*
 * Runs the pause menu. Awake wires every button both to its handler and to the click sound, and
 * notes the real time at which the pause began. It loads the screen-sensitivity slider and the
 * sound icons from GameData, shows the feature view and records the pause. Each way out (continue,
 * finish, reset) saves the slider value and hides the feature view before the menu destroys
 * itself. The static pauseTime sums the real paused seconds so the result screens can subtract
 * them from the play time.
 */
using UnityEngine;

public class UIPlayPause : MonoBehaviour  
{
	public UIButton btnContinue;
	
	public UIButton btnFinish;
	
	public UIButton btnReset;
	
	public UIButton btnExit;
	
	public UIButton btnMusic;
	
	public UIButton btnSound;

	public UILabel evaluateInfo_01;
	public UILabel evaluateInfo_02;
	public UILabel evaluateInfo_03;
	
	public UISlider sliderScreen;
	/// <summary>
	/// Taken from realtimeSinceStartup, which keeps counting regardless of Time.timeScale.
	/// </summary>
	private float startTime;

	public static UIPlayPause instance;

	[HideInInspector]
	public int isOverNewPlayerLead;
	
	/// <summary>
	/// Static, so it outlives each menu instance. For example, pauses of 4 s and 6 s leave 10.
	/// </summary>
	public static float pauseTime=0;

	private void Awake()
	{
		UIEventListener.Get(btnContinue.gameObject).onClick+=OnClickContinue;
		// The exit button behaves exactly like continue.
		UIEventListener.Get(btnExit.gameObject).onClick+=OnClickContinue;
		UIEventListener.Get(btnFinish.gameObject).onClick+=OnClickFinish;
		UIEventListener.Get(btnReset.gameObject).onClick+=OnClickReset;
		UIEventListener.Get(btnMusic.gameObject).onClick+=OnClickMusic;
		UIEventListener.Get(btnSound.gameObject).onClick+=OnClickSound;
		
		UIEventListener.Get(btnContinue.gameObject).onClick+=SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnExit.gameObject).onClick+=SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnFinish.gameObject).onClick+=SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnReset.gameObject).onClick+=SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnMusic.gameObject).onClick+=SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnSound.gameObject).onClick+=SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		
		startTime=Time.realtimeSinceStartup;
		instance=this;
		
		sliderScreen.value=GameData.screenSensitivityRatio;
		
		setSound();
		
		Platform.ShowFeatureView();
		
		FlurryRecordControl.FlurryRecord(FlurryTitleID.Level, (int)FlurryLevelNameID.Pause, GameData.currentPlayerLevel.levelID);
		
		if(GameData.isOverNewPlayerLeadEnterGame==0)
		{
			newPlayerLead();
		}
	}
	
	private void OnDestroy()
	{
		instance=null;
	}
	
	private void OnClickContinue(GameObject button)
	{
		GameData.setScreenSensitivityRatio(sliderScreen.value);
		
		GameController.instance.setContinue();
		
		Platform.HideFeatureView();
		
		// Adds this pause's real duration before the menu is destroyed.
		pauseTime+=Time.realtimeSinceStartup-startTime;
		Destroy(gameObject);
		instance=null;
		
		// If the controller has isSetComplete raised, its setComplete runs after the resume.
		if(GameController.instance.isSetComplete)
		{
			GameController.instance.setComplete();
		}
	}
	
	private void OnClickFinish(GameObject button)
	{
		GameData.setScreenSensitivityRatio(sliderScreen.value);
		
		Platform.HideFeatureView();
		
		// Finish leaves the level and returns to the Levels screen through the Main scene.
		GameData.gameUIName=UIName.Levels;
		Destroy(gameObject);
		GameController.instance.endGame();
		Application.LoadLevel("Main");
	}
	
	private void OnClickReset(GameObject button)
	{		
		Platform.HideFeatureView();
		GameData.setScreenSensitivityRatio(sliderScreen.value);
		GameController.instance.reset();
		Destroy(gameObject);
	}
	
	private void OnClickMusic(GameObject button)
	{
		// Flips the music setting in GameData, then refreshes both icons.
		if(GameData.isMusicOpen)
		{
			GameData.CloseMusic();
		}
		else
		{
			GameData.OpenMusic();
		}
		setSound();
	}
	
	private void OnClickSound(GameObject button)
	{
		if(GameData.isSoundOpen)
		{
			GameData.CloseSound();
		}
		else
		{
			GameData.OpenSound();
		}
		setSound();
	}
	
	private void setSound()
	{
		// Takes the first UISprite under each button. The "_Kai" sprite shows the setting on and
		// "_Guan" shows it off.
		UISprite sprite=btnMusic.transform.GetComponentInChildren<UISprite>();
		if(GameData.isMusicOpen)
		{
			sprite.spriteName="Music_Kai";
		}
		else
		{
			sprite.spriteName="Music_Guan";
		}
		
		sprite=btnSound.transform.GetComponentInChildren<UISprite>();
		if(GameData.isSoundOpen)
		{
			sprite.spriteName="Sound_Kai";
		}
		else
		{
			sprite.spriteName="Sound_Guan";
		}
	}
	
	#region 新手引导游戏天数
	
	public void newPlayerLead()
	{
		// While the beginner lead is unfinished, reset and finish are disabled, leaving continue,
		// exit and the sound toggles.
		btnReset.isEnabled=false;
		
		btnFinish.isEnabled=false;
	}
	
	#endregion
}
