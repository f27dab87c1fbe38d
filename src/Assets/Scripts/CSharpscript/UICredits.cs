/*
 * Credits panel whose exit button destroys it and re-enables the settings panel, playing the
 * button sound on each click.
 */
using UnityEngine;

public class UICredits : Singleton<UICredits> {
	
	public UIButton btnExit;

	void Start () {
		
		UIEventListener.Get(btnExit.gameObject).onClick+=OnClickExit;
		UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
	}
	
	private void OnClickExit(GameObject button)
	{
		Destroy(gameObject);
		UISetting.instance.enableUI();
	}
}
