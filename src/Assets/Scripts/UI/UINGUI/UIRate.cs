/*
 * Rate prompt panel. The rate button calls Platform.Rating and leaves the panel open. Exit
 * destroys the panel and hands control back to UIPlaySuccess if one exists, either running its
 * new-player guide or re-enabling its UI.
 */
using UnityEngine;

public class UIRate : MonoBehaviour {
	
	public UIButton btnRate;
	public UIButton btnExit;
	
	private static UIRate instance;
	
	/// <summary>
	/// Read-only access to the static set at the end of Awake and cleared on exit or destroy.
	/// </summary>
	public static UIRate Instance 
	{
		get 
		{
			if(object.Equals(instance, null))
			{
				return null;
			}
			return instance;
		}
	}
	
	void Awake()
	{
		
		
		UIEventListener.Get(btnRate.gameObject).onClick += OnClickRate;
		UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
		
		
		UIEventListener.Get(btnRate.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void OnClickRate(GameObject button)
	{
		Platform.Rating ();
	}
	
	void OnClickExit(GameObject button)
	{
		instance = null;
		Destroy(gameObject);
		if(UIPlaySuccess.instance)
		{
			if(UIPlaySuccess.instance.isNewPlayerLead)
			{
				UIPlaySuccess.instance.newPlayerLead();
			}
			else
			{
				UIPlaySuccess.instance.enableUI();
			}
		}
	}
	
}
