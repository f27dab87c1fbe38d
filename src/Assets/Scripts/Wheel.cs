using UnityEngine;

public class Wheel : MonoBehaviour {
	private WheelControl thisControl;
	// Use this for initialization
	void Awake () {
		thisControl=transform.parent.GetComponent<WheelControl>();
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(1,0,0),thisControl.turnSpeed*Time.deltaTime);
	}
}
