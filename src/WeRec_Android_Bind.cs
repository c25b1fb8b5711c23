/*
 * Bridges a Unity scene to two Android Java singletons through JNI wrappers: a native capture
 * object and a floating recorder view. Awake disables the component when recording is off;
 * otherwise it finds the native singleton and adds a hidden capture camera. Start then sends the
 * screen size to the native object. Each frame, BeginDraw runs before rendering and EndDraw runs
 * once the frame is done. App pause, focus and quit events go to the float-view instance, which is
 * created the first time one of those events needs it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WeRec;
using UnityEngine;

public class WeRec_Android_Bind : MonoBehaviour
{
    /// <summary>
    /// When false, Awake disables this component and returns before any Java lookup, so Unity does
    /// not call Start on it.
    /// </summary>
    public bool enableRecording = true;
    public bool enableLogging = true;
	public int gameId = 10001;
    public string appName = "Application name(option)";
	public bool enableShowFloat = true;
	
    /// <summary>
    /// Static copy of enableLogging, set in Awake; with several instances, the last one to run
    /// Awake decides its value.
    /// </summary>
    public static bool loggingEnabled_ = true;
    /// <summary>
    /// Java class handle for ShowView, created on the first call and kept for later ones.
    /// </summary>
    static AndroidJavaClass deployGate;

	/// <summary>
	/// Per-component cache filled by SdkJavaClass; once set, it is returned without running the
	/// init calls again.
	/// </summary>
	AndroidJavaObject recordSdkInstance;
    AndroidJavaObject activityContext = null;
    /// <summary>
    /// Shared by the static draw calls and every instance; after a non-null lookup it is reused for
    /// the rest of the process.
    /// </summary>
    static AndroidJavaObject nativeSdkObject = null;
	static AndroidJavaRunnable uiThreadRunnable;
	
	/// <summary>
	/// Unity calls this only when the component sits on a camera's GameObject; it marks the start
	/// of a frame for the native side.
	/// </summary>
	void OnPreRender()
    {
        BeginDraw();
    }

    /// <summary>
    /// Runs as a coroutine so EndDraw waits until all cameras and GUI have rendered the frame,
    /// pairing with the BeginDraw from OnPreRender.
    /// </summary>
    private IEnumerator OnPostRender()
    {
        yield return new WaitForEndOfFrame();
        EndDraw();
    }
	
    /// <summary>
    /// Fetches the activity first because initRecordView needs it. gameId and enableShowFloat are
    /// read only on this first creation, so changes made later are not passed on.
    /// </summary>
    AndroidJavaObject SdkJavaClass()
    {
        if (recordSdkInstance == null)
        {
            Debug.Log("werec: start init recordSdkInstance!!!");
            // The using block disposes only the UnityPlayer class handle; the activity object
            // taken from it stays in activityContext.
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                Debug.Log("werec: activityContext init success!!!");
            }
			
            using (AndroidJavaClass floatViewClass = new AndroidJavaClass("com.belvalio.recordsdk.WeRecFloatView"))
            {
                if (floatViewClass != null)
                {
					Debug.Log("werec: Init value gameId " + gameId + " and appName " + appName);
					recordSdkInstance = floatViewClass.CallStatic<AndroidJavaObject>("getInstance");
					Debug.Log("werec: call getInstance success!!!");
					recordSdkInstance.Call("initRecordView", activityContext, gameId, enableShowFloat);
					// onResume is sent right after init, the same call OnApplicationPause(false)
					// makes later.
					recordSdkInstance.Call("onResume");
                }
                else
                {
                    Debug.Log("werec: Init called with no WeRecFloatView.");
                }
            }
        }
        return recordSdkInstance;
    }
	
	void runOnUiThread()
    {
       Debug.Log("I\'m running on the Java UI thread!");  
    }
	
    /// <summary>
    /// While the cached object is null, each call repeats the getInstance lookup, so a failed
    /// lookup is retried on the next draw.
    /// </summary>
    static AndroidJavaObject nativeJavaClass()
    {
        if (nativeSdkObject == null)
        {
            using (AndroidJavaClass native_Class = new AndroidJavaClass("com.galvoto.recordsdk.GalvotoRecordSDK"))
            {
                nativeSdkObject = native_Class.CallStatic<AndroidJavaObject>("getInstance");
            }
        }
        if (nativeSdkObject == null)
        {
            Debug.Log("werec: Unable to find sdk java class.");
        }
        return nativeSdkObject;
    }

    /// <summary>
    /// Accepts only "Pre" or "Post"; any other string does nothing. The name lookup stops a second
    /// camera of the same type from being made.
    /// </summary>
    private void InitializeRenderCamera(string type)
    {
        if (type.Equals("Pre") || type.Equals("Post"))
        {
            GameObject existingCamera = GameObject.Find("WeRec" + type + "Camera");
            if (existingCamera == null)
            {
                GameObject werecGameObject = new GameObject();
                Camera c = (Camera)werecGameObject.AddComponent("Camera");
                c.name = "WeRec" + type + "Camera";
                // Nothing is cleared and the culling mask is 0, so the camera draws nothing and
                // exists only for its render callbacks.
                c.clearFlags = CameraClearFlags.Nothing;
                c.cullingMask = 0;
                if (type.Equals("Pre"))
                {
                    // The lowest possible depth makes this camera render before every other
                    // camera, so its pre-render hook runs first; Post uses the highest depth to
                    // run last.
                    c.depth = float.MinValue;
                }
                else
                {
                    c.depth = float.MaxValue;
                }
                // Adds the component by type name, for example "WeRecAndroidPreRender" when type
                // is "Pre".
                c.gameObject.AddComponent("WeRecAndroid" + type + "Render");
                Debug.Log("werec: werecAndroid" + type + "Render init success!!!");
                werecGameObject.SetActive(true);
                DontDestroyOnLoad(werecGameObject);
            }
        }
    }

    /// <summary>
    /// The int returned by the Java call is not used.
    /// </summary>
    public static void BeginDraw()
    {
        if (nativeJavaClass() == null)
        {
            Debug.Log("werec: BeginDraw called with no nativeJavaClass().");
            return;
        }
        nativeJavaClass().Call<int>("Galvoto_BeginDraw");
    }

    public static void EndDraw()
    {
        if (nativeJavaClass() == null )
        {
            Debug.Log("werec: EndDraw called with no nativeJavaClass().");
            return;
        }
        // The zero is cast to long so the JNI call passes a long argument rather than an int.
        nativeJavaClass().Call("Galvoto_EndDraw", (long)0);
    }
	
	/// <summary>
	/// Same pattern as InitializeRenderCamera: one draw-nothing camera at the lowest depth,
	/// carrying the capture attachment, created only if none with this name exists.
	/// </summary>
	private void InitializeWeRecRenderCamera()
    {
        GameObject weRecGameObject = GameObject.Find("WeRecCaptureCamera");
        if (weRecGameObject == null)
        {
            GameObject werecGameObject = new GameObject();
            Camera c = (Camera)werecGameObject.AddComponent("Camera");
            c.name = "WeRecCaptureCamera";
            c.clearFlags = CameraClearFlags.Nothing;
            c.cullingMask = 0;
            c.depth = float.MinValue;
            c.gameObject.AddComponent("WeRecAndroidCameraAttachment");
            Debug.Log("werec: WeRecCaptureCamera Render init success!!!");
            werecGameObject.SetActive(true);
            DontDestroyOnLoad(werecGameObject);
        }
    }

    void Awake()
    {
        if (!enableRecording)
        {
            this.enabled = false;
            return;
        }

        loggingEnabled_ = enableLogging;

        if (nativeJavaClass() == null)
        {
            Debug.Log("werec: Java class not load...");
            return;
        } 
		else 
		{ 
			// The capture camera is created only after the native singleton is found.
			InitializeWeRecRenderCamera();
        }
    }

    /// <summary>
    /// Posts a runnable to the Android UI thread. The runnable calls getInstance there and disposes
    /// the result at once; jo and jc can be disposed before it runs because it only uses the static
    /// deployGate.
    /// </summary>
    public static void ShowView() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
        if (deployGate == null)
            deployGate = new AndroidJavaClass("com.belvalio.recordsdk.WeRecFloatView"); 
        jo.Call("runOnUiThread", new AndroidJavaRunnable(delegate() { 
            using (deployGate.CallStatic<AndroidJavaObject>("getInstance")) { }
        })); 
        jo.Dispose();
        jc.Dispose();
    }

    void Start()
    {
        if (nativeJavaClass() == null)
        {
            Debug.Log( "werec: BeginDraw called with no nativeJavaClass().");
        } 
        else
        {
             // The screen size is sent once at Start; later resolution changes are not passed on
             // here.
             nativeJavaClass().Call("Galvoto_Init", Screen.width, Screen.height);   
			 Debug.Log("Screen height :" + Screen.height + " Screen width :" + Screen.width );
			
        }
        // Called on a component, this keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);
		Debug.Log("werec: this gameobject is." + this.gameObject);
    }

	 
	public void Init(string devKey, string devSecret, string appName)
    {
    }
    void Update()
    {
    }


    void OnGUI()
    {
    }

    void OnDisable()
    {
        Debug.Log("werec: called with OnDisable. " );
    }


    void OnDestroy()
    {
        Debug.Log("werec: called with OnDestroy. " );
    }

    // @param focusStatus true = focused, false = defocused
    void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log("werec: called with OnApplicationFocus. " + focusStatus);
        // SdkJavaClass creates and initializes the float view if needed, so even the first focus
        // event can trigger initRecordView.
        if ( SdkJavaClass() != null && !focusStatus)
        {
           SdkJavaClass().Call("onStop");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("werec: called with OnApplicationPause. " + pauseStatus);
        // true sends onPause and false sends onResume; each branch calls SdkJavaClass again and
        // gets the cached instance.
        if (SdkJavaClass() != null && pauseStatus)
        {
			Debug.Log("werec: called with onPause.");
			SdkJavaClass().Call("onPause");
        }
        else if (SdkJavaClass() != null && !pauseStatus)
        {
			SdkJavaClass().Call("onResume");
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("werec: called with OnApplicationQuit.");
        // As with focus and pause, this creates the float-view instance before sending onDestroy
        // if it does not exist yet.
        if (SdkJavaClass() != null )
        {
            Debug.Log("werec: called with onResume.");
            SdkJavaClass().Call("onDestroy");
        }
    }

    /// <summary>
    /// Finds the capture camera by name and changes its active state; nothing happens if no camera
    /// with that name was found.
    /// </summary>
    public static void SetWeRecRenderCameraEnabled(bool flag)
    {
        GameObject weRecGameObject = GameObject.Find("WeRecCaptureCamera");
        if (weRecGameObject != null)
        {
            Debug.Log("werec: called Set WeRecCameraEnabled. " + flag);
            weRecGameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// Same type filter and name lookup as InitializeRenderCamera.
    /// </summary>
    public static void SetRenderCameraEnabled(string type, bool flag)
    {
        if (type.Equals("Pre") || type.Equals("Post"))
        {
            GameObject werecGameObject = GameObject.Find("WeRec" + type + "Camera");
            if (werecGameObject != null)
            {
                werecGameObject.SetActive(flag);
            }
        }
    }

    /// <summary>
    /// Reads the Android API level from Build.VERSION.SDK_INT and disposes the class handle before
    /// returning.
    /// </summary>
    public static int getSDKVersion()
    {
        AndroidJavaClass VERSION = new AndroidJavaClass("android.os.Build$VERSION");
        int SDK_INT = VERSION.GetStatic<int>("SDK_INT");
        VERSION.Dispose();
        return SDK_INT;
    }
}
