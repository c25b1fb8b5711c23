using UnityEngine;

public class Gamelogic : MonoBehaviour
{
	[System.Serializable]
	public class SoundList
	{
		public AudioSource[] sounds;
	}

	[System.Serializable]
	public class ZodiacUpPitch
	{
		public AudioSource sound;
	}

	public SoundList[] upSounds;
	public int currentUpSoundPack;
	public SoundList[] scratchSounds;
	/// <summary>
	/// One entry for each zodiac character, in the order of their ids from 20.
	/// </summary>
	public ZodiacUpPitch[] zodiacUpPitchList;
	public GameObject ball;
}
