public class PlayerCharacter
{
	public int id;
	/// <summary>
	/// Zodiac characters have the ids from 20 up.
	/// </summary>
	public bool zodiacCharacter;

	public PlayerCharacter(int id)
	{
		this.id = id;
		zodiacCharacter = id >= 20;
	}
}
