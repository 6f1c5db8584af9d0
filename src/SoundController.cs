/*
 * Scene singleton that plays one-shot clips on its own AudioSource, which it fetches in Start.
 */
using SwissArmyKnife;
using UnityEngine;

public class SoundController : Singleton<SoundController> 
{
	AudioSource source;

	private void Start()
	{
		source = GetComponent<AudioSource> ();
	}

	public void PlayClip(AudioClip clip)
    {
		source.PlayOneShot (clip);
    }
}
