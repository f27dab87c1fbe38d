using UnityEngine;
using System.Collections.Generic;

public class LoopSoundControl : MonoBehaviour {
	private List< SingleSound > usingList=new List<SingleSound>();
	private List< SingleSound > usenableList=new List<SingleSound>();
	public float soundExpandMultiple=1f;
	void Awake () {
		
		SingleSound[] allSounds=transform.GetComponentsInChildren<SingleSound>();
		int len=allSounds.Length;
		for(int i=0;i<len;i++)
		{
			usenableList.Add(allSounds[i]);
			allSounds[i].gameObject.SetActiveRecursively(false);
			allSounds[i].thisParent=this;
			allSounds[i].thisAudioSource=allSounds[i].transform.GetComponent<AudioSource>();
			allSounds[i].soundExpandMultiple=soundExpandMultiple;
		}
		
	}
	public void setSoundSpeed(float pitchNum)
	{
		int len=usenableList.Count;
		for(int i=0;i<len;i++)
		{
			usenableList[i].thisAudioSource.pitch=pitchNum;
		}
		len=usingList.Count;
		for(int i=0;i<len;i++)
		{
			usingList[i].thisAudioSource.pitch=pitchNum;
		}
	}
	public void playSound(Transform _soundOrigin)
	{
		if(usenableList.Count<=0)
		{
			return;
		}
		
		usenableList[0].soundOrigin=_soundOrigin;
		usenableList[0].gameObject.SetActiveRecursively(true);
		usenableList[0].thisAudioSource.Play();
		usingList.Add(usenableList[0]);
		usenableList.RemoveAt(0);
	}
	
	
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
			usenableList.Add(_single);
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
		usenableList.Add(single);
		usingList.Remove(single);
	}
	
	public void stopPlaySoundAll()
	{
	}
}
