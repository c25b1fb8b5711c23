using UnityEngine;

public enum PlatformTypes
{
	ANDROID,
	ANDROID_TV
}

public static class PlatformChecker
{
	/// <summary>
	/// Android TV when the device has the leanback feature, which every Android TV device declares.
	/// </summary>
	public static PlatformTypes PlatformType
	{
		get
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			bool leanback = activity.Call<AndroidJavaObject>("getPackageManager").Call<bool>("hasSystemFeature", "android.software.leanback");
			return leanback ? PlatformTypes.ANDROID_TV : PlatformTypes.ANDROID;
		}
	}
}
