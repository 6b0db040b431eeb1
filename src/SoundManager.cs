/*
 * Keeps one audio object for the game's sound effects and its two music tracks, and it persists
 * across scene loads. The first instance registers itself in Globals and as Instance. Any later
 * copy destroys its own game object. Effects play as one-shots on this object's AudioSource,
 * scaled by SoundVolume, while MusicVolume is written straight onto the music sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{	
	public AudioClip mouseUpSound;
	
	public AudioClip buildEffect;
	public AudioClip waveAlarm;
	public AudioClip enemyEscaped;
	
	public AudioClip airDown;
	public AudioClip dirigibleDown;
	
	public AudioClip victory;
	public AudioClip defeat;
	
	public AudioSource levelAudio;
	public AudioSource menuAudio;
	
	private float soundVolume = 1f;
	private float musicVolume = 1f;

	/// <summary>
	/// Stays null until the first Awake runs.
	/// </summary>
	private static SoundManager instance = null;
    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

	/// <summary>
	/// Only stored here: each one-shot call reads it, and Unit.Start copies it into each unit's
	/// AudioSource.
	/// </summary>
	public float SoundVolume
	{
		get
		{
			return soundVolume;
		}
		set
		{
			soundVolume = value;
		}
	}
	
	/// <summary>
	/// Setting 1 gives level music 0.75 and menu music 1, so the level track always plays at three
	/// quarters of the menu volume.
	/// </summary>
	public float MusicVolume
	{
		get
		{
			return musicVolume;
		}
		set
		{
			musicVolume = value;
			
			levelAudio.volume = musicVolume * 0.75f;
			menuAudio.volume = musicVolume;
		}
	}
	
	private void Awake()
	{
		if(Globals.Instance.soundManager != null)
		{
			// sound manager instance already exists - this is a duplicate
			// destroy this one to ensure only one SoundManager instance
			Destroy(this.gameObject);
			return;
		}
		instance = this;

		DontDestroyOnLoad(this);
		// Pan level 0 plays the source as 2D, so effects sound the same wherever the listener is.
		audio.panLevel = 0f;
		Globals.Instance.soundManager = this;
	}
	
	public void PlayMouseUpSound()
	{
		audio.PlayOneShot(mouseUpSound, SoundVolume);
	}

	public void PlayBuildEffectSound()
	{
		audio.PlayOneShot(buildEffect, SoundVolume);
	}
	
	public void PlayWaveAlarmSound()
	{
		// The alarm plays at 35% of the effect volume.
		audio.PlayOneShot(waveAlarm, SoundVolume * 0.35f);
	}

	public void PlayAirDownSound()
	{
		audio.PlayOneShot(airDown, SoundVolume);
	}

	public void PlayDirigibleDownSound()
	{
		audio.PlayOneShot(dirigibleDown, SoundVolume);
	}
	
	public void PlayMenuAudio()
	{
		levelAudio.Stop();
		menuAudio.Play();
	}
	
	public void PlayLevelAudio()
	{
		menuAudio.Stop();
		levelAudio.Play();
	}
	
	/// <summary>
	/// Stops the level music before the result sound, so the two do not overlap.
	/// </summary>
	public void PlayVictorySound()
	{
		levelAudio.Stop();
		audio.PlayOneShot(victory, SoundVolume);
	}
	
	public void PlayDefeatSound()
	{
		levelAudio.Stop();
		audio.PlayOneShot(defeat, SoundVolume);
	}
	
	public void StopMusic()
	{
		levelAudio.Stop();
		menuAudio.Stop();
	}
	
	public void PlayEnemyEscapedSound()
	{
		audio.PlayOneShot(enemyEscaped, SoundVolume);
	}
}
