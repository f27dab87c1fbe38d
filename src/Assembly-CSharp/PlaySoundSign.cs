/*
 * Component that pairs a SoundID value with an AudioSource reference.
 */
using UnityEngine;

public class PlaySoundSign : MonoBehaviour {
	public SoundID soundID;
	public AudioSource thisAudioSorce;
}
