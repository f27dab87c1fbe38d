/*
 * On Awake, sets the backdrop sprite to half alpha and calls Platform.ShowFullScreenSmall.
 */
using UnityEngine;

public class UIShowFullScreenSmall : MonoBehaviour {
	
	public UISprite spriteBack;
	
	[HideInInspector]
	public bool isShowFullScreenSmalling = true;
	
	void Awake()
	{
		spriteBack.alpha = 0.5f;
		Platform.ShowFullScreenSmall();
	}
}
