using UnityEngine;

public class FloatingControl : MonoBehaviour {
	private float radian;
	private Vector3 oldPos;
	private float perRadian=0.06f;
	private float radius=1.5f;
	// Use this for initialization
	void Start () {
		oldPos=transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		radian+=perRadian;
		float dy=Mathf.Cos(radian)*radius;
		transform.localPosition=oldPos+new Vector3(0f,dy,0f);
	}
}
