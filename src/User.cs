using UnityEngine;

public static class User
{
	/// <summary>
	/// Sound effects are on until the setting, kept in PlayerPrefs, turns them off.
	/// </summary>
	public static bool IsSoundEnabled
	{
		get { return PlayerPrefs.GetInt("SoundEnabled", 1) == 1; }
	}
}
