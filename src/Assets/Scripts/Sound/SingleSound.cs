/*
 * Every frame it follows soundOrigin, and it hands itself back to thisParent once the origin is
 * gone or inactive or the clip has stopped.
 */
using UnityEngine;

//循环音效池里的一个音效，跟随发声物体，发声物体没了就回收
public class SingleSound : MonoBehaviour {
	[HideInInspector]
	public LoopSoundControl thisParent;
	[HideInInspector]
	public AudioSource thisAudioSource;
	[HideInInspector]
	public float soundExpandMultiple=1f;
	[HideInInspector]
	public Transform soundOrigin;
	
	void Update () {
		if(null==soundOrigin || !soundOrigin.gameObject.active || !thisAudioSource.isPlaying)
		{
			thisParent.recycle(this);
			// Returning here keeps the sound from moving after it is recycled.
			return;
		}
		transform.position=soundOrigin.position;
	}
}
