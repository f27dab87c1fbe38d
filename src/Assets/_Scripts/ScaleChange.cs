/*
 * Jitters an object's size: Awake keeps its starting scale, then each enable and frame sets that
 * base minus one fresh random offset on all axes.
 */
using UnityEngine;

public class ScaleChange : MonoBehaviour {

	public float scaleRandom;
	public Vector3 scale;
	public float randomData = 0.1f;
	
	// Use this for initialization
	void Awake () {
		scale = transform.localScale;
	}

	void OnEnable(){
		scaleRandom = Random.Range(-randomData, randomData);
		// With randomData 0.1 and a base of 1, each axis lands between 0.9 and 1.1.
		transform.localScale = scale - new Vector3(scaleRandom, scaleRandom, scaleRandom);
	}
	
	// Update is called once per frame
	void Update () {
		scaleRandom = Random.Range(-randomData, randomData);
		transform.localScale = scale - new Vector3(scaleRandom, scaleRandom, scaleRandom);
	}
}
