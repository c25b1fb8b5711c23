/*
 * Passes a message unchanged to Unity's Debug.Log.
 */
using UnityEngine;

public static class Logger
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
