using UnityEngine;
using System;

public class AndroidNativeMusic : MonoBehaviour
{
    #region Alert Const
    
    static string alertOkButton        = "Go to Settings";
    static string alertCancelButton     = "Cancel";
    static string alertTitle    = "Loading may be slow";
    static string alertMessage  = "You can reduce loading times if you go to the Developer options and switch on the media setting to use NuPlayer instead of AwesomePlayer.";

    #endregion

#if UNITY_ANDROID && !UNITY_EDITOR
    static AndroidJavaObject plugin;
#endif

    static AndroidNativeMusic()
    {
        var go = new GameObject("AndroidNativeMusic", typeof(AndroidNativeMusic));
        DontDestroyOnLoad(go);

        
#if UNITY_ANDROID && !UNITY_EDITOR
        var pluginClass = new AndroidJavaClass("com.zalderex.androidnativemusic.MediaPlayerHelper");
        plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
        var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        plugin.Call("setContext", activity);
#endif
    }

    /// <summary>
    /// Loading takes longer when using AwesomePlayer on Android, this method shows a popup to the user if that's the case
    /// </summary>
    public static void CheckUseAwesomePlayer()
    {
        if (AndroidNativeMusic.IsUseAwesomePlayer())
        {
            int useAwesomePlayerCount = PlayerPrefs.GetInt("UseAwesomePlayer", 1);
            if (useAwesomePlayerCount == 0 || useAwesomePlayerCount == 1 || (useAwesomePlayerCount % 5) == 0)
            {
                // Check platform type
                PlatformTypes? platformType = PlatformChecker.PlatformType;
                if (platformType == PlatformTypes.ANDROID_TV && platformType != null)
                {
                    // Show native popup
                    EtceteraAndroidManager.alertButtonClickedEvent += EtceteraAndroidManager_alertButtonClickedEvent;
                    EtceteraAndroid.showAlert(alertTitle, alertMessage,
                                              alertOkButton, alertCancelButton);
                }
                else
                { 
                    // Show custom panel
                    UnityMessagePanelController.Instance.ShowCheckUseAwesomePanel();
                }
            }

            // Increase used count
            PlayerPrefs.SetInt("UseAwesomePlayer", useAwesomePlayerCount + 1);
            if (useAwesomePlayerCount >= 100) {
                PlayerPrefs.SetInt("UseAwesomePlayer", 1);
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Action controller for the CheckUseAwesomePlayer native popup
    /// </summary>
    /// <param name="positiveButton">Positive button.</param>
    private static void EtceteraAndroidManager_alertButtonClickedEvent(string positiveButton) {
        if (positiveButton.Equals(alertOkButton)) {
            AndroidNativeMusic.OpenDeveloperSettings();
        }

        // Check platform type
        PlatformTypes? platformType = PlatformChecker.PlatformType;
        if (platformType == PlatformTypes.ANDROID_TV && platformType != null)
        {
            // Un-Subscribe event listener for AndroidTV only
            EtceteraAndroidManager.alertButtonClickedEvent -= EtceteraAndroidManager_alertButtonClickedEvent;
        }
    }

	///<summary>
	///	This function can be used to query if the player uses the AwesomePlayer.
	///</summary>
    public static bool IsUseAwesomePlayer()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        return plugin.Call<bool>("isUseAwesomePlayer");
#else
        return false;
#endif
    }

	///<summary>
	///	This function can be used to open Developer Options in the Android Settings.
	///</summary>
    public static void OpenDeveloperSettings()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("openDeveloperSettings");
#endif
    }

    public static void OpenSettingsIfUseAwesomePlayer()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("openSettingsIfUseAwesomePlayer");
#endif

    }

    public static void Load(string fileName)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("load", fileName);
#endif
    }

    public static bool appWentBackground = false;

    public static void Play()
    {
        appWentBackground = false;
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("play");
#endif
    }

    public static void Pause()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("pause");
#endif
    }

    public static void Stop()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("stop");
#endif
    }

    public static void Release()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("release");
#endif
    }

    public static void Create()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("create");
#endif
    }

    public static bool IsPlaying()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        return plugin.Call<bool>("isPlaying");
#else
        return false;
#endif
    }

    public static int GetCurrentPosition()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        return plugin.Call<int>("getCurrentPosition");
#else
        return 0;
#endif        
    }

    public static void SeekTo(int millisec)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        plugin.Call("seekTo", millisec);
#endif        
    }

    void OnApplicationFocus(bool focusGained) {
        if (!focusGained)
        {
            if (IsPlaying() && !appWentBackground)
            {
                appWentBackground = true;
                Pause();
            }
        }
        else
        {
            if (appWentBackground)
            {
                Play();
            }
        }
    }
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (IsPlaying() && !appWentBackground)
            {
                appWentBackground = true;
                Pause();
            }      
        }
        else
        {
            if (appWentBackground)
            {
                Play();
            }
        }
    }

    void OnApplicationQuit()
    {
        if (IsPlaying())
        {
            appWentBackground = true;
            Pause();
        }
        Release();
    }

}
