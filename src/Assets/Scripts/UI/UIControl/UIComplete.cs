/*
 * Runs a level-complete panel. Awake stores it as the static instance and wires the retry button
 * to GameController's reset. show places the panel under the in-play UI root and resets every
 * transform in it to unit scale. hide destroys it.
 */
using UnityEngine;

public class UIComplete : MonoBehaviour {

	public static UIComplete instance = null;
	public UIButton btRetry;
	public UIButton btMenu;
	
	// Use this for initialization
	void Awake () 
	{
		instance = this;
		UIEventListener.Get (btRetry.gameObject).onClick = retry;
		UIEventListener.Get (btMenu.gameObject).onClick = menu;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void Start () {
	
	}
	
	void retry(GameObject obj)
	{
		GameController.instance.reset();
	}
	
	void menu(GameObject obj)
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void show()
	{
		transform.parent = UIControlInPlay.instance.transform;
		normaliseScale();
	}
	
	public void hide()
	{
		Destroy(gameObject);
	}
	
	private void normaliseScale()
	{
		// GetComponentsInChildren includes the panel's own transform, so the root is rescaled
		// along with its children.
		Transform[] transforms = transform.GetComponentsInChildren<Transform>();
		foreach (Transform t in transforms)
		{
			t.localScale = Vector3.one;
		}
	}
}
