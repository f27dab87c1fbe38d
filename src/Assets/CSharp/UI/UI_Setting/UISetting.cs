/*
 * Settings panel that toggles music, sound and notifications in GameData and opens credits. Awake
 * wires the handlers, shows the small upbox through OnGUICameraControl, and calls init to draw
 * each toggle from GameData. Each toggle handler flips its flag, then calls init so the icon
 * follows the new value. The upbox is hidden on Exit and again in OnDestroy. Credits disables all
 * buttons before the credits screen opens; enableUI is the counterpart.
 */
using UnityEngine;

public class UISetting : MonoBehaviour {
    public UIButton btnExit;
    public UIButton btnMusic;
    public UIButton btnSound;
    public UIButton btnCredits;
    public UIButton btnNotification;
    public static UISetting instance;
	void Awake () {
        instance = this;
        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
        UIEventListener.Get(btnMusic.gameObject).onClick += OnClickMusic;
        UIEventListener.Get(btnSound.gameObject).onClick += OnClickSound;
        UIEventListener.Get(btnCredits.gameObject).onClick += OnClickCredits;
        UIEventListener.Get(btnNotification.gameObject).onClick += OnClickNotification;

        UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnMusic.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnSound.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnCredits.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        UIEventListener.Get(btnNotification.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        SingletonDontDestroy<OnGUICameraControl>.Instance.OpenHideUpboxSmall();
        init();
	}
    void OnDestroy()
    {
        SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();
        instance = null;
    }
    void OnClickExit(GameObject button)
    {
        SingletonDontDestroy<OnGUICameraControl>.Instance.HideHideUpboxSmall();
        Destroy(gameObject);
        // Exit checks UIControlLevel.instance for null; OnClickCredits uses it without a check.
        if (UIControlLevel.instance)
        {
            UIControlLevel.instance.enableUI();
        }
    }
    void OnClickMusic(GameObject button)
    {
		
        // Reads the current flag to choose the opposite action; init then redraws from GameData,
        // not from this branch.
        if (GameData.isMusicOpen)
		{		
            GameData.CloseMusic();
		}
        else
		{		
            GameData.OpenMusic();
		}
		
        init();
    }
    void OnClickSound(GameObject button)
    {	
        if (GameData.isSoundOpen)
		{		
            GameData.CloseSound();
		}
        else
		{
            GameData.OpenSound();
		}
        init();
    }
    void OnClickCredits(GameObject button)
    {
        disableUI();
        UIControlLevel.instance.createCredits();
    }
    void OnClickNotification(GameObject button)
    {
        if (GameData.isNotificationOpen)
            GameData.CloseNotification();
        else
            GameData.OpenNotification();
        init();
    }
    /// <summary>
    /// Each button needs its named child sprite ("music", "sound", "Background"), or FindChild
    /// returns null and GetComponent throws.
    /// </summary>
    void init()
    {
        UISprite music = btnMusic.transform.FindChild("music").GetComponent<UISprite>();
        if (GameData.isMusicOpen)
            music.spriteName = "Music_Kai";
        else
            music.spriteName = "Music_Guan";
        UISprite sound = btnSound.transform.FindChild("sound").GetComponent<UISprite>();
        if (GameData.isSoundOpen)
            sound.spriteName = "Sound_Kai";
        else
            sound.spriteName = "Sound_Guan";
        UISprite notification = btnNotification.transform.FindChild("Background").GetComponent<UISprite>();
        if (GameData.isNotificationOpen)
            notification.spriteName = "on";
        else
            notification.spriteName = "off";
    }
	
    public void disableUI()
    {
        btnExit.isEnabled = false;
        btnMusic.isEnabled = false;
        btnSound.isEnabled = false;
        btnCredits.isEnabled = false;
        btnNotification.isEnabled = false;
    }
    public void enableUI()
    {
        btnExit.isEnabled = true;
        btnMusic.isEnabled = true;
        btnSound.isEnabled = true;
        btnCredits.isEnabled = true;
        btnNotification.isEnabled = true;
    }
	
}
