/*
 * OnPress and OnDrag arrive from the UI event system. Drag deltas add up into an offset clamped to
 * radius, and the output is that offset divided by radius.
 */
using UnityEngine;

// 屏幕上的摇杆：拖动摇杆时得到摇杆偏离中心的方向(-1到1)，松开后回到中心
public class UIJoyStick : MonoBehaviour
{
	// 拖动的摇杆
	public Transform thumb;
	// 摇杆能拖动的最大半径
	public float radius = 60f;
	
	[HideInInspector]
	public float joyStickPosX;
	[HideInInspector]
	public float joyStickPosY;
	
	Vector3 originPosition;
	Vector3 dragOffset;
	
	void Awake()
	{
		originPosition = thumb.localPosition;
	}
	
	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			resetJoyStick();
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		if(!enabled)
		{
			return;
		}
		
		// For example, with radius 60 a total drag of (30, 40) has length 50 and gives X 0.5 and Y
		// about 0.667, while (90, 0) is clamped to (60, 0) and gives X 1.
		dragOffset += new Vector3(delta.x, delta.y, 0f);
		if(dragOffset.magnitude > radius)
		{
			// The stored offset itself is clamped, so dragging back moves the thumb at once
			// instead of first undoing movement past the edge.
			dragOffset = dragOffset.normalized * radius;
		}
		
		thumb.localPosition = originPosition + dragOffset;
		joyStickPosX = dragOffset.x / radius;
		joyStickPosY = dragOffset.y / radius;
	}
	
	// 摇杆不能用时(暂停、被击退)回到中心
	void OnDisable()
	{
		resetJoyStick();
	}
	
	void resetJoyStick()
	{
		dragOffset = Vector3.zero;
		thumb.localPosition = originPosition;
		joyStickPosX = 0f;
		joyStickPosY = 0f;
	}
}
