/*
 * Plays one pooled explosion: play starts the sound and every particle system and resets the
 * timer, and Update returns the effect to its controller once timeAlive passes, 0.5 seconds by
 * default.
 */
using UnityEngine;

public class MissileEffect : MonoBehaviour {

	public ParticleSystem[] particles;	//粒子效果，包括冲击和烟雾效果


	[HideInInspector]
	public MissileEffectControl effectCtrl;	//效果的导弹的位置链表(可用，已经使用的)
	
	private float timeFlag = 0;	//时间标志
	public float timeAlive = 0.5f;	//存活时间

	void Awake(){
		
	}

	void Update () {
		timeFlag += Time.deltaTime;
		if(timeFlag > timeAlive){
			timeFlag = 0;
			effectCtrl.recycle(this);		
		}
	}
	
	public void play(){
		
		SingletonDontDestroy<PlaySoundControl>.Instance.PlaySound(SoundID.HitMissile,transform);
		//每个粒子特效播放
		for(int i=0; i<particles.Length; i++){
			particles[i].Play();
		}
		timeFlag = 0f;
	}
}
