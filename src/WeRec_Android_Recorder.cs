/*
 * Android recorder that forwards each operation to static methods of a Java helper class.
 * WeRecSdkClass creates the static class handle on first use and calls the Java initialize method
 * once, with the activity and gameId. Because the handle is static, later instances reuse it
 * without sending their own gameId. Call initialize(gameId) first; otherwise the first lookup
 * sends the default 0. The C# side raises start and stop listener callbacks itself, and picks
 * success or failure from the returned video path.
 */
using System;
using WeRec;
using UnityEngine;

public class WeRec_Android_Recorder : WeRecHelper.Recorder
{
    public WeRec_Android_Recorder()
    {
    }

    /// <summary>
    /// Shared by all instances; once set, the Java initialize call is not repeated.
    /// </summary>
    static AndroidJavaClass werec_deploy = null;
	AndroidJavaObject activityContext;
	
    WeRecRecordListener werecListener;
	private int gameId;
	
	/// <summary>
	/// onUpdateRecord adds 1000 each call, so after three calls it holds 3000.
	/// </summary>
	private long seconds = 0;
	
	/// <summary>
	/// Returns null without initializing when no current activity is available; otherwise creates
	/// the class handle and calls the Java initialize method with the stored gameId.
	/// </summary>
	private AndroidJavaClass WeRecJavaClass()
    {
        if (werec_deploy == null)
        {
            Debug.Log("werec: start init WeRec_Android_Recorder!!!");
			AndroidJavaObject activityContext = null;
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                Debug.Log("werec: activityContext init success!!!");
            }
			
			 if (activityContext == null)
            {
                return null;
            }
			
            using (werec_deploy = new AndroidJavaClass("cn.werec.core.WeRecHelper"))
            {
                if (werec_deploy != null)
                {
					werec_deploy.CallStatic("initialize", activityContext, gameId);
					Debug.Log("werec: call werec helper initialize success!!!");
                }
                else
                {
                    Debug.Log("werec: Init called with no WeRecHelper.");
                }
            }
        }
        return werec_deploy;
    }
		
	
	/// <summary>
	/// Caches the activity per instance and the class handle statically; the Java initialize call
	/// runs only when the static handle is first created.
	/// </summary>
	private AndroidJavaClass WeRecSdkClass()
    {
		if (activityContext == null) {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                Debug.Log("werec: activityContext init success!!!");
            }
		}
        if (werec_deploy == null)
        {
            werec_deploy = new AndroidJavaClass("cn.werec.core.WeRecHelper");
            if (werec_deploy != null)
            {
				werec_deploy.CallStatic("initialize", activityContext, gameId);
            }
        }
        if (werec_deploy == null)
        {
            Debug.Log("werec: Unable to find werec java class.");
        }
        return werec_deploy;
    }
	 
	/// <summary>
	/// Stores gameId before the lookup so the first creation of the handle sends this value.
	/// </summary>
	public override void initialize(int gameId)
    {
		this.gameId = gameId;
        WeRecSdkClass();
    }
	 
	 public override void setWerecRecordListener(WeRecRecordListener werecListener)
    {
        Debug.Log("werec: -------------set listener.-------------- " + werecListener);
        this.werecListener = werecListener;
    }
	
    public override void setWerecRecordListener(GameObject werecListener)
    {
        Debug.Log("werec: -------------set listener.-------------- " + werecListener);
        // GetComponent gives null when no component on the object implements the interface,
        // leaving the listener null so every callback is skipped.
        this.werecListener = (WeRecRecordListener)werecListener.GetComponent(typeof(WeRecRecordListener));
    }
	
    public override void startRecording()
    {
        if (WeRecSdkClass() != null)
        {
			Debug.Log("werec: -------------startRecording.--------------");
            // The listener hears about the start only after this Java call returns, and only when
            // the class handle exists.
            WeRecSdkClass().CallStatic("startRecording");
			Debug.Log("werec: -------------startRecording listener.--------------" + werecListener);
            if (werecListener != null)
            {
				werecListener.onStartRecording();
            }
        }
    }

    public override string stopRecording()
    {
        // onStopRecording fires before the Java class is checked, so it is raised even if the
        // class is unavailable.
        if (werecListener != null)
            {
                werecListener.onStopRecording();
            }
        if (WeRecSdkClass() != null)
        {
			Debug.Log("werec: -------------stopRecording.--------------");
			String videoPath = WeRecSdkClass().CallStatic<String>("stopRecording");
            Debug.Log("werec: -------------videoPath.-------------- " + videoPath);
            // A null or empty path counts as failure; for example, "" from Java raises
            // onFailedRecording and is returned as is.
            if (videoPath != null && !videoPath.Equals(string.Empty))
            {
                if (werecListener != null)
                {
                    werecListener.onSuccessRecording(videoPath);
                }
            }
            else
            {
                if (werecListener != null)
                {
                    werecListener.onFailedRecording();
                }
            }
            return videoPath;
        }
        // An empty string is returned without any success or failure callback when the Java class
        // is unavailable.
        return String.Empty;
    }
    
    public void onUpdateRecord()
    {
        seconds += 1000;
        onRecordTimeUpdate(seconds);
    }

    public override void onRecordTimeUpdate(long seconds)
    {
        if (werecListener != null)
        {
			
        }
    }

    public override void setRootAndPluginDirectory(string rootDir, string pluginDir)
    {

    }

    /// <summary>
    /// Reports false when the Java class is unavailable.
    /// </summary>
    public override bool isRecording()
    {
        if (WeRecSdkClass() != null)
        {
            return  WeRecSdkClass().CallStatic<bool>("isRecording");
        }
        return false;
    }

    public override void startWeRecPlugin()
    {
        if (WeRecSdkClass() != null)
        {
            WeRecSdkClass().CallStatic("startWeRecPlugin");
        }
    }

    public override void setProperty(string key, object value)
    {
        if (WeRecSdkClass() != null)
        {
            WeRecSdkClass().CallStatic("setProperty", key, value);
        }
    }

    /// <summary>
    /// Returns 0 when the Java class is unavailable.
    /// </summary>
    public override int isSupport()
    {
        if (WeRecSdkClass() != null)
        {
            return WeRecSdkClass().CallStatic<int>("isSupport");
        }
        return 0;
    }

    public override void setVideoProperty(int fps, long rate)
    {
        if (WeRecSdkClass() != null)
        {
            // fps is sent as an int and rate as a long.
            WeRecSdkClass().CallStatic("setVideoProperty", fps, rate);
        }
    }

    public override void setMaxRecDuration(long duration)
    {
        if (WeRecSdkClass() != null)
        {
            WeRecSdkClass().CallStatic("setMaxRecDuration", duration);
        }
    }

    public override void uploadVideoFile()
    {
        if (WeRecSdkClass() != null)
        {
            WeRecSdkClass().CallStatic("uploadVideoFile");
        }
    }
    public override void uploadVideoFile(string videoPath)
    {
        if (WeRecSdkClass() != null)
        {
            WeRecSdkClass().CallStatic("uploadVideoFile", videoPath);
        }
    }

}
