/*
 * Plays the menu and in-game music and numbered sound effects, and applies the saved music and
 * effects on/off choices through four audio mixer snapshots. Start makes this instance the static
 * MasterSound, reads the "Music" and "SFX" prefs, starts the menu track and applies the matching
 * snapshot. The Reverse methods flip both the saved pref and the cached flag, then reapply the
 * snapshot through CheckMusic.
 */
using UnityEngine;

public class DJ : MonoBehaviour 
{
	// SoundController!
	public static DJ MasterSound;

	// audio clips
	public AudioSource Music;
	public AudioClip MenuMusic;
	public AudioClip IngameMusic;
	public AudioClip NormalBrickHit;
	public AudioClip ArmoredBrickHit;
	public AudioClip Resist;
	public AudioClip ExplosionBrick;
	public AudioClip Fireball;
	public AudioClip DeathSound;
	public AudioClip GameOverSound;
	public AudioClip LevelClearSound;

	public UnityEngine.Audio.AudioMixerSnapshot AllSound;
	public UnityEngine.Audio.AudioMixerSnapshot MusicMuted;
	public UnityEngine.Audio.AudioMixerSnapshot SfxMuted;
	public UnityEngine.Audio.AudioMixerSnapshot AllMuted;


	// object auxiliar
	private AudioSource Sfx;

	// muted or not
	private bool isMusicOn;
	private bool isSFXOn;



	// Use this for initialization
	void Start () 
	{
		// Until a DJ has run Start, MasterSound holds null.
		MasterSound = this;

		Sfx = gameObject.GetComponent<AudioSource>();



		// Get prefs
		if (PlayerPrefs.GetInt ("Music") == 0) {
			// A missing pref reads as 0, so that channel starts muted.
			isMusicOn = false;
		} else {
			isMusicOn = true;
		}

		if (PlayerPrefs.GetInt ("SFX") == 0) {
			isSFXOn = false;
		} else {
			isSFXOn = true;
		}

		Music.clip = MenuMusic;
		Music.Play ();
		
		CheckMusic ();
	}



	public void CheckMusic()
	{
		// Picks one of four snapshots from the two flags, with a 0.01 second transition; for
		// example, music on and effects off selects SfxMuted.
		if (isMusicOn && isSFXOn) {
			AllSound.TransitionTo (.01f);
		} else if (isMusicOn) {
			SfxMuted.TransitionTo (.01f);
		} else if (isSFXOn) {
			MusicMuted.TransitionTo (.01f);
		} else {
			AllMuted.TransitionTo (.01f);
		}
	}

	public void MenuActive()
	{
		Music.clip = MenuMusic;
		Music.Play ();
	}

	public void GameActive()
	{
		Music.clip = IngameMusic;
		Music.Play ();
	}

	/// <summary>
	/// Codes 1 to 4 only start when no effect is playing, so rapid hits don't cut each other off;
	/// codes 5 to 8 always replace the clip, and other codes do nothing.
	/// </summary>
	public void PlaySound(int code)
	{
		if (code == 1)
		{
			if(!Sfx.isPlaying)
			{
			Sfx.clip = NormalBrickHit;
			Sfx.Play();
			}
		}
		else if (code == 2)
		{
			if(!Sfx.isPlaying)
			{
			Sfx.clip = ArmoredBrickHit ;
			Sfx.Play();
			}
		}
		
		else if (code == 3)
		{
			if(!Sfx.isPlaying)
			{
			Sfx.clip = Resist;
			Sfx.Play();
			}
		}
		
		else if (code == 4)
		{
			if(!Sfx.isPlaying)
			{
			Sfx.clip = ExplosionBrick;
			Sfx.Play();	
			}
		}

		else if (code == 5)
		{
			Sfx.clip = Fireball;
			Sfx.Play();	
		}

		else if (code == 6)
		{
			Sfx.clip = DeathSound;
			Sfx.Play();	
		}

		else if (code == 7) {
			Sfx.clip = GameOverSound;
			Sfx.Play ();
		}

		else if (code == 8) {
			Sfx.clip = LevelClearSound;
			Sfx.Play ();
		}



	}

	public void ReverseMusic()
	{
		if (PlayerPrefs.GetInt ("Music") == 0) {
			PlayerPrefs.SetInt ("Music", 1);
		} else {
			PlayerPrefs.SetInt ("Music", 0);
		}

		isMusicOn = !isMusicOn;
		CheckMusic();
	}

	public void ReverseSfx()
	{
		if (PlayerPrefs.GetInt ("SFX") == 0) {
			PlayerPrefs.SetInt ("SFX", 1);
		} else {
			PlayerPrefs.SetInt ("SFX", 0);
		}

		isSFXOn = !isSFXOn;
		CheckMusic();
	}

}
