/*
 * Opens the end-of-level and pause panels under this in-play UI object. complete() picks the
 * success or fail panel from GameController.instance.isSuccess. Each panel is created through the
 * NewGameObject factory only while its static instance is null, so repeated calls never stack
 * copies.
 */
using UnityEngine;

public class UIControlInPlay : MonoBehaviour {

	public static UIControlInPlay instance = null;
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void complete()
	{
		if(GameController.instance.isSuccess)
		{
			if(UIPlaySuccess.instance == null)
			{
				GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUIPlaySuccess();
				// Assigning parent keeps the world scale, which changes the local scale, so the
				// local scale is set back to one after parenting.
				obj.transform.parent = transform;
				obj.transform.localScale = Vector3.one;
			}
		}
		else
		{
			if(UIPlayFail.instance == null)
			{
				GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayFail();
				obj.transform.parent = transform;
				obj.transform.localScale = Vector3.one;
			}
		}
	}
		
	public void pause()
	{
		if(UIPlayPause.instance == null)
		{
			GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayPause();
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
		}
	}
	
	public void play()
	{
	}
	
	public void reset()
	{
		play();
	}
}
