using UnityEngine;

/// <summary>
/// A clip registered in the SoundManager, known there by the clip's name.
/// </summary>
public class SoundEffect
{
	public AudioClip clip;
	public bool loop;

	public SoundEffect(AudioClip clip)
	{
		this.clip = clip;
	}
}
