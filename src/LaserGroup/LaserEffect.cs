/*
 * Plays a pooled laser particle, then hands itself back to its LaserEffectControl, either from the
 * Update timer after timeAlive seconds or from the one-second Invoke that play schedules.
 */
using UnityEngine;

public class LaserEffect : MonoBehaviour {

	public ParticleSystem particle;

	[HideInInspector]
	public LaserEffectControl effectCtrl;
	
	private float timeFlag = 0;	//用来计时的变量
	public float timeAlive = 1;	//显示的时间

	void Awake(){
		particle.playbackSpeed = 1f;
		timeAlive = 1.0f;
	}

	void Update () {
		timeFlag += Time.deltaTime;
		if(timeFlag>timeAlive){
			effectCtrl.recycle(this);		
		}
	}
	
	public void play(){
		particle.Play();
		timeFlag = 0f;
		Invoke("disenableThisObject",1f);
	}

	void disenableThisObject(){
		transform.position = new Vector3(0,-100,0);
		effectCtrl.recycle(this);
	}
}
