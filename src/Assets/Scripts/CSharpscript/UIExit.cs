/*
 * Exit-confirmation panel. Awake wires the three buttons and their click sound, shows the
 * platform's small full-screen view, and registers a listener so that closing that view behaves
 * like Back. Back, Escape and that listener all unregister the listener, hide the view, clear the
 * instance, re-enable the main menu and destroy the panel. Exit only unregisters and quits.
 */
using UnityEngine;

public class UIExit : MonoBehaviour {
	
	public UIButton btnExit;
	public UIButton btnBack;
	public UIButton btnMoreGames;
	public Transform titlePosition;
	public Transform buttonPosioton;
	public UISprite spriteBack;
	
	public static UIExit instance;
	
	private OnFullSCreenExitClosedListener action;
	
	void Awake()
	{
		UIEventListener.Get(btnExit.gameObject).onClick+=OnClickExit;
		UIEventListener.Get(btnBack.gameObject).onClick+=OnClickBack;						
		UIEventListener.Get(btnMoreGames.gameObject).onClick+=OnClickMoreGames;
		
		UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnBack.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnMoreGames.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		
		spriteBack.alpha=0.5f;
		
		Platform.ShowFullScreenExitSmall();
		
		// Kept in a field so the same delegate can be unregistered on every way out.
		action=new OnFullSCreenExitClosedListener(OnClickBackShow);
		Platform.Instance.RegisterFullScreenExitClosedListener(action);
		
		
		instance = this;
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Platform.Instance.UnRegisterFullScreenExitClosedListener(action);
			Platform.HideFullScreenSmall();
			
			// Cleared at once because Destroy is deferred, so createExit sees no panel even within
			// this frame.
			instance = null;
			UIMain.instance.enableUI();
			Destroy(gameObject);
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	private void OnClickExit(GameObject button)
	{
		Platform.Instance.UnRegisterFullScreenExitClosedListener(action);
		// Application.Quit has no effect inside the editor.
		Application.Quit();
	}

	private void OnClickBackShow()
    {
       OnClickBack(null);
    }
	
	private void OnClickBack(GameObject button)
	{
		Platform.Instance.UnRegisterFullScreenExitClosedListener(action);
		Platform.HideFullScreenSmall();
		instance = null;
		UIMain.instance.enableUI();
		Destroy(gameObject);
	}
	
	private void OnClickMoreGames(GameObject button) {
		FlurryRecordControl.FlurryRecord(FlurryTitleID.View, 0);
		Platform.ShowMoreGames();
	}
}
