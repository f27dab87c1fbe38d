/*
 * Pools the child `SingleSound` objects. `Awake` deactivates each one, links it back to this
 * controller and its AudioSource, and places it in the free list. `playSound` takes the first free
 * sound, binds it to a source transform, activates and plays it, and moves it to the in-use list.
 * `stopPlaySound` (matched by source GameObject) and `recycle` return a sound to the free list.
 * When nothing is free, `playSound` does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoopSoundControl : MonoBehaviour {
	private List< SingleSound > usingList=new List<SingleSound>();
	private List< SingleSound > useableList=new List<SingleSound>();
	public float soundExpandMultiple=1f;
	void Awake () {
		
		SingleSound[] allSounds=transform.GetComponentsInChildren<SingleSound>();
		int len=allSounds.Length;
		for(int i=0;i<len;i++)
		{
			useableList.Add(allSounds[i]);
			allSounds[i].gameObject.SetActiveRecursively(false);
			allSounds[i].thisParent=this;
			allSounds[i].thisAudioSource=allSounds[i].transform.GetComponent<AudioSource>();
			// Copied once here, so later changes to this field do not reach the sounds.
			allSounds[i].soundExpandMultiple=soundExpandMultiple;
		}
		
	}
	/// <summary>
	/// Pitch is set on every pooled sound, in use or free.
	/// </summary>
	public void setSoundSpeed(float pitchNum)
	{
		int len=useableList.Count;
		for(int i=0;i<len;i++)
		{
			useableList[i].thisAudioSource.pitch=pitchNum;
		}
		len=usingList.Count;
		for(int i=0;i<len;i++)
		{
			usingList[i].thisAudioSource.pitch=pitchNum;
		}
	}
	public void playSound(Transform _soundOrigin)
	{
		if(useableList.Count<=0)
		{
			return;
		}
		
		useableList[0].soundOrigin=_soundOrigin;
		useableList[0].gameObject.SetActiveRecursively(true);
		useableList[0].thisAudioSource.Play();
		usingList.Add(useableList[0]);
		useableList.RemoveAt(0);
	}
	
	
	/// <summary>
	/// Stops only the first in-use sound whose origin matches.
	/// </summary>
	public void stopPlaySound(Transform _soundOrigin)
	{
		SingleSound _single=null;
		int len=usingList.Count;
		for(int i=0;i<len;i++)
		{
			if(usingList[i].soundOrigin.gameObject==_soundOrigin.gameObject)
			{
				_single=usingList[i];
				break;
			}
		}
		if(null!=_single)
		{
			_single.thisAudioSource.Stop();
			_single.soundOrigin=null;
			_single.gameObject.SetActiveRecursively(false);
			useableList.Add(_single);
			usingList.Remove(_single);
		}
	}
	
	public void recycle(SingleSound single=null)
	{
		if(null==single)
		{
			return;
		}
		single.thisAudioSource.Stop();
		single.soundOrigin=null;
		single.gameObject.SetActiveRecursively(false);
		useableList.Add(single);
		usingList.Remove(single);
	}
	
	public void stopPlaySoundAll()
	{
	}
}
