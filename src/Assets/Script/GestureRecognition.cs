/*
 * Turns one drag per frame into deltaMove and isMove for other scripts to read, ignoring drags
 * inside the screen rectangles listed in exceptRegionMin and exceptRegionMax. On Android, Update
 * follows a single touch: of two fingers, it takes the first that begins outside those rectangles,
 * and it drops that finger once it moves into one. Elsewhere it uses the left mouse button and
 * measures movement from the cursor position of the previous frame.
 */
using UnityEngine;

public class GestureRecognition : MonoBehaviour {
	private Touch touch0=new Touch();
	private Touch touch1 = new Touch();
	
	private Touch currentTouch = new Touch();
	
	public Vector2 deltaMove = new Vector2();
	public bool isMove = false;
	
	private Vector2 touch0Pos = new Vector2();
	
	/// <summary>
	/// Parallel arrays of screen fractions from 0 to 1, scaled by Screen.width and Screen.height;
	/// index i in both arrays bounds one excluded rectangle.
	/// </summary>
	public Vector2[] exceptRegionMin;
	public Vector2[] exceptRegionMax;
	
	private bool isInActiveState=false;//判定点击是否有效状态
	private bool isFirstTouch=false;
	private bool isSecondTouch=false;
	
	private int fingerId;
	
	/// <summary>
	/// The borders are strict, so a point exactly on an edge counts as wanted. Example on an
	/// 800x480 screen with min (0,0) and max (0.25,0.5): a touch at (100,100) lies inside, since
	/// 100&lt;200 and 100&lt;240, so the method returns false.
	/// </summary>
	private bool isInWantedRegion(Vector2 touchPos){		
		int len=exceptRegionMin.Length;
		for(int i=0;i<len;++i){
			if(touchPos.x>exceptRegionMin[i].x*Screen.width && touchPos.x<exceptRegionMax[i].x*Screen.width
				&& touchPos.y>exceptRegionMin[i].y*Screen.height && touchPos.y<exceptRegionMax[i].y*Screen.height){
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Handles one touch on its own: a Began or Moved touch outside the excluded rectangles makes
	/// it active and records its finger ID, and Ended or Canceled clears all state.
	/// </summary>
	private void touchBehaviour(Touch touch)
	{
		
		if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved){
			if(isInWantedRegion(touch.position)){
				isInActiveState=true;
				fingerId = touch.fingerId;
			}
		}
		if(isInActiveState){
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				deltaMove = touch.deltaPosition;
				if(deltaMove.sqrMagnitude>5){
					isMove = true;
				}
			} 
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				isMove = false;
				isInActiveState=false;
				deltaMove = Vector2.zero;
				fingerId=-1;
			}
		}else{
			deltaMove = Vector2.zero;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android) {
			if(Input.touchCount>0){
				if(Input.touchCount==1){
					touch0=Input.GetTouch(0);
								
					currentTouch=touch0;
					
					if(touch0.phase==TouchPhase.Began && isInWantedRegion(touch0.position)){
					
						isInActiveState=true;
						currentTouch=touch0;
					}
					if(isInActiveState){
						currentTouch=touch0;
						
						if(!isInWantedRegion(touch0.position)){
							isInActiveState=false;
						}
					}else{
						isMove = false;
						deltaMove = Vector2.zero;
						return;
					}
					
				}else if(Input.touchCount>1){
					touch0=Input.GetTouch(0);
					touch1=Input.GetTouch(1);	
					currentTouch=touch0;
					if(touch0.phase==TouchPhase.Began && isInWantedRegion(touch0.position)){
						isFirstTouch=true;
						isSecondTouch=false;
						isInActiveState=true;
						currentTouch=touch0;
					}else if(touch1.phase==TouchPhase.Began && isInWantedRegion(touch1.position)){
						isFirstTouch=false;
						isSecondTouch=true;						
						isInActiveState=true;
						currentTouch=touch1;
					}
					if(isInActiveState){
						if(isFirstTouch){
							currentTouch=touch0;
						}else if(isSecondTouch){
							currentTouch=touch1;
						}
						
						// Leaving the allowed area stops tracking; on the next frame the inactive
						// branch zeroes deltaMove.
						if(!isInWantedRegion(currentTouch.position)){
							isInActiveState=false;
						}
					}else{
						isFirstTouch=false;
						isSecondTouch=false;
						isMove = false;
						deltaMove = Vector2.zero;	
						return;
					}
				}
				if(currentTouch.phase == TouchPhase.Began){
					touch0Pos = currentTouch.position;
				}else if (currentTouch.phase == TouchPhase.Moved) {
					deltaMove = currentTouch.deltaPosition;
					// A squared length above 5 means more than about 2.24 pixels in one frame.
					// Once set, isMove stays true through later small deltas until the touch ends.
					if(deltaMove.sqrMagnitude>5){
						isMove = true;
					}
				}else if(currentTouch.phase==TouchPhase.Ended){
					isFirstTouch=false;
					isSecondTouch=false;
					isMove = false;
					deltaMove = Vector2.zero;
					isInActiveState=false;
				}
			}else{
				// With no fingers down, state is cleared here only if isMove was set, which covers
				// a touch whose Ended phase was never seen.
				if(isMove){
					isFirstTouch=false;
					isSecondTouch=false;
					isMove = false;					
					isInActiveState=false;
					deltaMove = Vector2.zero;
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				touch0Pos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
				isMove = true;
			}else if(Input.GetMouseButton(0)){
				// The delta is the cursor movement since the last frame, so holding still gives
				// zero; the 0.01 threshold on the squared length equals 0.1 pixel.
				deltaMove = new Vector2(Input.mousePosition.x - touch0Pos.x,Input.mousePosition.y - touch0Pos.y);
				touch0Pos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
				if(deltaMove.sqrMagnitude>=0.01f){
					isMove = true;
				}
			}else if(Input.GetMouseButtonUp(0)){
				isMove = false;
				deltaMove = Vector2.zero;
			}
		}
	}
}
