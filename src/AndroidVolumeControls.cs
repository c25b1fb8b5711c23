/*
 * Selects which Android audio stream the hardware volume keys adjust by mapping a small enum to an
 * AudioManager constant and passing it to the current Unity activity's setVolumeControlStream.
 */
using UnityEngine;

public class AndroidVolumeControls
{
	public enum StreamType
	{
		Default,
		StreamMusic
	}

	/// <summary>
	/// Both constants are read once through JNI during static initialization.
	/// </summary>
	static int streamMusic = new AndroidJavaClass("android.media.AudioManager").GetStatic<int>("STREAM_MUSIC");
	static int streamDefault = new AndroidJavaClass("android.media.AudioManager").GetStatic<int>("USE_DEFAULT_STREAM_TYPE");

	public static void SetVolumeControlStream(StreamType streamType)
	{
		int stream = streamDefault;
		switch (streamType)
		{
			case StreamType.Default:
				stream = streamDefault;
				break;
			case StreamType.StreamMusic:
				stream = streamMusic;
				break;
			default:
				stream = streamDefault;
				break;
		}

		new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("setVolumeControlStream", stream);
	}
}
