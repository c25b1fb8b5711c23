using UnityEngine;

public class CGame : MonoBehaviour
{
	private static CGame instance;
	/// <summary>
	/// The Gamelogic beside the CGame.
	/// </summary>
	public static Gamelogic gamelogic;

	public Camera guiCamera;

	public static CGame Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
		gamelogic = GetComponent<Gamelogic>();
	}
}
