/*
 * Runs the sale-promotion window opened over the fail or success screen. Awake removes it at once
 * unless a promotion has started and not ended. Exit, also bound to the Android back key, closes
 * the window and re-enables the result screen's buttons. The sale button leaves for the FlashSale
 * screen: it destroys both result screens and reloads Main. Update also removes the window once
 * neither result screen exists.
 */
using UnityEngine;

public class UISalePush : MonoBehaviour 
{
	public UIButton btnExit;
	public UIButton btnSale;
	
	private static UISalePush instance;
	
	public static UISalePush Instance
	{
		get
		{
			return instance;
		}
	}
	
	private void Awake()
	{
		if(UISalesPromotion.isStartSalePromotion==false || UISalesPromotion.isEndSalePromotion==true)
		{
			Destroy(gameObject);
			return;
		}
		
		instance=this;
		
		UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
		UIEventListener.Get(btnSale.gameObject).onClick += OnClickSale;
		UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
		UIEventListener.Get(btnSale.gameObject).onClick+= SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
	}
	
	private void Update()
	{
		if(Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			OnClickExit(null);
		}
		
		if(null==UIPlayFail.instance && null==UIPlaySuccess.instance)
		{
			instance=null;
			Destroy(gameObject);
		}
	}
	
	private void OnClickExit(GameObject button)
	{
		Destroy(instance.gameObject);
		instance=null;

		if(UIPlayFail.instance)
		{
			UIPlayFail.instance.enableUI();
		}
		if(UIPlaySuccess.instance)
		{
			UIPlaySuccess.instance.enableUI();
		}
	}
	
	private void OnClickSale(GameObject button)
	{
		Platform.HideFeatureView();
		
		GameData.gameUIName=UIName.FlashSale;
		Destroy(gameObject);

		if(UIPlayFail.instance)
		{
			Destroy(UIPlayFail.instance.gameObject);
		}
		if(UIPlaySuccess.instance)
		{
			Destroy(UIPlaySuccess.instance.gameObject);
		}
		UIPlay.instance.transform.parent=null;
		Application.LoadLevel("Main");
	}
}
