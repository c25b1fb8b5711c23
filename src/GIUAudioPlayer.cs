/*
 * Plays game audio through Android native players: short effects go to AndroidNativeAudioPlayer by
 * clip name plus ".wav", and music goes to AndroidNativeMusic. Start preloads effects, and they
 * are unloaded on app pause and loaded again on resume. Play, Pause and Stop choose the effect or
 * music path by their sound flag. They share pausedMusic, which decides whether music is reloaded
 * on play and whether it restarts after the app returns from background.
 */
using UnityEngine;
using System.Collections;

public class GIUAudioPlayer : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so Instance is null until this component has awoken, and a later instance
	/// replaces an earlier one.
	/// </summary>
	private static GIUAudioPlayer instance;
	private bool pausedMusic;
	private string defaultExtersion = ".wav";
	
	public Gamelogic gameLogic;
	
	public static GIUAudioPlayer Instance{
		get{
			return instance;
		}	
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start ()
	{
		InitializeAndroidNativeAudioPlayer();
	}
	
	private void InitializeAndroidNativeAudioPlayer()
	{
		AndroidNativeAudioPlayer.Initialize();
		
		PlayerCharacter chara = Storage.Instance.GetUsedCharacter();
		
		// Zodiac characters load one sound from the zodiac list, with id 20 at index 0 and id 23
		// at index 3.
		if(chara.zodiacCharacter)
		{
			
			string audioName = gameLogic.zodiacUpPitchList[chara.id - 20].sound.audio.clip.name;
			AndroidNativeAudioPlayer.Load(audioName, defaultExtersion);
			
		}else{
		
			Gamelogic.SoundList upSound = gameLogic.upSounds[gameLogic.currentUpSoundPack];
		
			foreach(AudioSource sound in upSound.sounds)
			{
				AndroidNativeAudioPlayer.Load(sound.audio.clip.name, defaultExtersion);
			}
		
			//	load scratch sound
			foreach(Gamelogic.SoundList scratchSound in gameLogic.scratchSounds)
			{
				foreach(AudioSource sound in scratchSound.sounds)
				{
					AndroidNativeAudioPlayer.Load(sound.audio.clip.name, defaultExtersion);
				}
			}
		}
	}
	
	IEnumerator LoadAllSound()
	{
		yield return null;
			
		Gamelogic.SoundList soundList = gameLogic.upSounds[gameLogic.currentUpSoundPack];
		
		foreach(AudioSource sound in soundList.sounds)
		{
			AndroidNativeAudioPlayer.Load(sound.audio.clip.name, defaultExtersion);
			// Loads are spaced 0.8 seconds apart, so five clips take about four seconds.
			yield return new WaitForSeconds(0.8f);
		}
		
		//	load scratch sound
		foreach(Gamelogic.SoundList scratchSound in gameLogic.scratchSounds)
		{
			foreach(AudioSource sound in scratchSound.sounds)
			{
				AndroidNativeAudioPlayer.Load(sound.audio.clip.name, defaultExtersion);
				yield return new WaitForSeconds(0.8f);
			}
		}
	}
	
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			AndroidNativeAudioPlayer.UnLoadAll();
		}else
		{
			// Music restarts on resume only if it is stopped, was not paused through Pause, and
			// sound is enabled.
			if(!AndroidNativeMusic.IsPlaying() && !pausedMusic && User.IsSoundEnabled)
			{
				AndroidNativeMusic.Play();
				AndroidNativeMusic.appWentBackground = false;
			}
			//	init again
			InitializeAndroidNativeAudioPlayer();
		}
	}
	
	private void OnApplicationQuit()
	{
		AndroidNativeMusic.Release();
		AndroidNativeAudioPlayer.UnLoadAll();
	}
	
	private void LoadExtraSound(AudioSource audio)
	{
		AndroidNativeAudioPlayer.Load(audio.clip.name, defaultExtersion);
	}
	
	public bool IsPlayMusic()
	{
		return AndroidNativeMusic.IsPlaying();
	}
	
	public bool IsPausedMusic()
	{
		return pausedMusic;
	}
	
	public void PlayScheduled(float scheduledTime, AudioSource audio, bool sound = true)
	{
		StartCoroutine(PlayScheduledEnumerator(scheduledTime, audio));
	}
	
	public void Play(AudioSource audio = null, bool sound = true, bool tutorial = false)
	{
		if(audio == null)
			return;
		
		if(!User.IsSoundEnabled) return;

		if(sound)
		{
			if(audio.clip != null)
			{
				// The clip is loaded before each play, so effects not preloaded at start still
				// play.
				LoadExtraSound(audio);
				AndroidNativeAudioPlayer.Play(audio.clip.name, audio.volume, 0, (audio.loop ? -1 : 0), audio.pitch);
			}
		}
		else
		{
			if(!pausedMusic)
				AndroidNativeMusic.Load(audio.clip.name + defaultExtersion);
			
			if(tutorial)
			{
				float ballPosition = CGame.gamelogic.ball.transform.position.x;
				// This uses the same factor as SeekTo below, so the two conversions are inverses.
				// A gap over 2 units between ball and music moves the music to the ball.
				float musicPosition = AndroidNativeMusic.GetCurrentPosition()/100.0f * 0.33898306f;
				if(Mathf.Abs(ballPosition-musicPosition) > 2.0f)
				{
					AndroidNativeMusic.SeekTo((int)(CGame.gamelogic.ball.transform.position.x*100.0f/0.33898306f));
				}
			}
			
			AndroidNativeMusic.Play();
			pausedMusic = false;
		}
	}
	
	public void Stop(AudioSource audio = null, bool sound = true, bool endGame = false)
	{
		// On the music path (sound false), audio is ignored and may be null.
		if(sound && audio == null)
			return;
		
		if(sound)
		{
			if(audio.clip != null)
				AndroidNativeAudioPlayer.Stop(audio.clip.name);
		}else
		{
			AndroidNativeMusic.Stop();
			pausedMusic = false;
				
			if(endGame)
				AndroidNativeAudioPlayer.UnLoadAll();
		}
	}
	
	public void Pause(AudioSource audio = null, bool sound = true)
	{
		if(sound && audio == null)
			return;
		
		if(sound)
		{
			if(audio.clip != null)
				AndroidNativeAudioPlayer.Pause(audio.clip.name);
		}else
		{
			AndroidNativeMusic.Pause();
			// The next Play then resumes without reloading the clip.
			pausedMusic = true;
		}
	}
	
	IEnumerator PlayScheduledEnumerator(float scheduledTime, AudioSource audio)
	{
		yield return new WaitForSeconds(scheduledTime);
		
		// This always takes the music path, whatever sound value PlayScheduled was given.
		Play(audio, false, false);
	}
}
