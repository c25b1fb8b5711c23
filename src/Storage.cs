using UnityEngine;

/// <summary>
/// The player's saved choices, kept in PlayerPrefs.
/// </summary>
public class Storage
{
	private static Storage instance = new Storage();

	public static Storage Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// The character in use, character 0 until another is chosen.
	/// </summary>
	public PlayerCharacter GetUsedCharacter()
	{
		return new PlayerCharacter(PlayerPrefs.GetInt("UsedCharacter", 0));
	}
}
