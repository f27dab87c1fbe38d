/*
 * Plays sounds by SoundID through child objects. Awake indexes every child PlaySoundSign, inactive
 * ones included, and any sign that also has a LoopSoundControl joins the pool of sounds that
 * follow a source. Every play call does nothing while GameData.isSoundOpen is false or the id has
 * no entry. The three On... handlers take a GameObject only to fit click callbacks and ignore it,
 * so null is accepted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaySoundControl : SingletonDontDestroy<PlaySoundControl>{

	//子物体上的音效，按SoundID查找
	private Dictionary<SoundID, PlaySoundSign> soundSigns=new Dictionary<SoundID, PlaySoundSign>();
	//跟随发声物体的循环音效池
	private Dictionary<SoundID, LoopSoundControl> loopSounds=new Dictionary<SoundID, LoopSoundControl>();

	protected override void Awake()
	{
		// The base Awake registers the singleton and keeps it across scenes before the children
		// are indexed.
		base.Awake();

		PlaySoundSign[] signs=GetComponentsInChildren<PlaySoundSign>(true);
		for(int i=0;i<signs.Length;i++)
		{
			// If two children share a soundID, the later one in child order replaces the earlier.
			soundSigns[signs[i].soundID]=signs[i];
			LoopSoundControl loopSound=signs[i].GetComponent<LoopSoundControl>();
			if(null!=loopSound)
			{
				loopSounds[signs[i].soundID]=loopSound;
			}
		}
	}

	public void OnButtonPlaySound(GameObject button)
	{
		PlaySound(SoundID.UI_Button,false);
	}

	public void OnUITagPlaySound(GameObject button)
	{
		PlaySound(SoundID.UI_Tag,false);
	}

	public void OnUIChangePlaySound(GameObject button)
	{
		PlaySound(SoundID.UI_Change,false);
	}

	//结算界面的星星，每颗星一声
	public void UIStarsPlaySound(int nGrade)
	{
		StartCoroutine(playStarsSound(nGrade));
	}

	/// <summary>
	/// Each star plays 0.5 s after the previous one, so a grade of 3 sounds at 0, 0.5 and 1.0 s; a
	/// grade of 0 or less plays nothing.
	/// </summary>
	private IEnumerator playStarsSound(int nGrade)
	{
		for(int i=0;i<nGrade;i++)
		{
			PlaySound(SoundID.UI_Getstar,false);
			yield return new WaitForSeconds(0.5f);
		}
	}

	//isStopOthers：先停掉其他正在播放的音效（胜利、失败）
	public void PlaySound(SoundID soundID,bool isStopOthers)
	{
		if(!GameData.isSoundOpen || !soundSigns.ContainsKey(soundID))
		{
			return;
		}

		if(isStopOthers)
		{
			// Stopping covers the follow pool too, through StopPlaySoundAll.
			StopPlaySoundAll();
		}

		soundSigns[soundID].thisAudioSorce.Play();
	}

	//在某个位置播放一次
	public void PlaySound(SoundID soundID,Vector3 position,bool isStopOthers)
	{
		if(!GameData.isSoundOpen || !soundSigns.ContainsKey(soundID))
		{
			return;
		}

		// This moves the one shared sign object, so a copy of the same sound that is still playing
		// jumps too.
		soundSigns[soundID].transform.position=position;
		PlaySound(soundID,isStopOthers);
	}

	//跟随发声物体播放
	public void PlaySound(SoundID soundID,Transform soundOrigin)
	{
		if(!GameData.isSoundOpen || !loopSounds.ContainsKey(soundID))
		{
			return;
		}

		// Works only for ids whose sign has a LoopSoundControl.
		loopSounds[soundID].playSound(soundOrigin);
	}

	public void StopPlaySound(SoundID soundID)
	{
		// Stops only the shared source, not copies in the follow pool.
		if(soundSigns.ContainsKey(soundID))
		{
			soundSigns[soundID].thisAudioSorce.Stop();
		}
	}

	public void StopPlaySound(SoundID soundID,Transform soundOrigin)
	{
		if(loopSounds.ContainsKey(soundID))
		{
			loopSounds[soundID].stopPlaySound(soundOrigin);
		}
	}

	public void SetSoundSpeed(SoundID soundID,float pitchNum)
	{
		// When an id is in both tables, the follow pool takes the pitch.
		if(loopSounds.ContainsKey(soundID))
		{
			loopSounds[soundID].setSoundSpeed(pitchNum);
		}
		else if(soundSigns.ContainsKey(soundID))
		{
			soundSigns[soundID].thisAudioSorce.pitch=pitchNum;
		}
	}

	public void StopPlaySoundAll()
	{
		foreach(PlaySoundSign sign in soundSigns.Values)
		{
			sign.thisAudioSorce.Stop();
		}

		foreach(LoopSoundControl loopSound in loopSounds.Values)
		{
			loopSound.stopPlaySoundAll();
		}
	}
}
