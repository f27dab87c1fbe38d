/*
 * A persistent singleton that plays UI music in the "Main" scene and scene music elsewhere,
 * keeping the other source disabled. It does nothing when music is turned off or either source is
 * unassigned.
 */
using UnityEngine;

public class PlayMusicControl : SingletonDontDestroy<PlayMusicControl>{

	public AudioSource uiMusic;
	public AudioSource senceMusic;

	public void PlayMusic()
	{
		if(!GameData.isMusicOpen || null==uiMusic || null==senceMusic)
		{
			return ;
		}

		uiMusic.volume=2.0f;
		senceMusic.volume=2.0f;
		if(Application.loadedLevelName.Equals("Main"))
		{
			if(senceMusic.enabled)
			{
				senceMusic.enabled=false;
			}

			if(!uiMusic.enabled)
			{
				uiMusic.enabled=true;
			}

			uiMusic.Play();
		}
		else
		{
			if(uiMusic.enabled)
			{
				uiMusic.enabled=false;
			}
			if(!senceMusic.enabled)
			{
				senceMusic.enabled=true;
			}
			senceMusic.Play();
		}
	}

	public void stopMusic()
	{
		uiMusic.Stop();
		senceMusic.Stop();

		uiMusic.enabled=false;
		senceMusic.enabled=false;
	}
}
