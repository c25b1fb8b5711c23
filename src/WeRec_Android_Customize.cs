/*
 * Brackets each frame of the camera it sits on with the native begin and end draw calls and, on
 * startup, adds a hidden capture camera. Awake checks the recording flag, looks up the native SDK
 * singleton and creates that camera, then Start fetches the float view singleton lazily and sends
 * it the screen size. The per-frame calls go through WeRec_Android_Bind's static methods, which
 * keep their own cached native object, while this class's nativeSdkObject serves only Awake and
 * its own BeginDraw and EndDraw. Lifecycle callbacks only log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WeRec;
using UnityEngine;

/// <summary>
/// Same frame hooks as WeRec_Android_Bind, but draw calls go through WeRec_Android_Bind and lifecycle
/// events are only logged, not forwarded.
/// </summary>
public class WeRec_Android_Customize : MonoBehaviour
{
    public bool enableRecording = true;
    public bool enableLogging = true;
	public int gameId = 10001;
    public string appName = "Application name(option)";
	public bool enableShowFloat = true;
	
    /// <summary>
    /// Separate from WeRec_Android_Bind's field of the same name; Awake sets it from enableLogging,
    /// so the last enabled instance to wake decides its value.
    /// </summary>
    public static bool loggingEnabled_ = true;
    static AndroidJavaClass deployGate;

    AndroidJavaObject recordSdkInstance; 
    AndroidJavaObject activityContext = null;
    /// <summary>
    /// Shared by all instances of this class only, so this class and WeRec_Android_Bind each look
    /// up the Java singleton once for themselves.
    /// </summary>
    static AndroidJavaObject nativeSdkObject = null;
	static AndroidJavaRunnable uiThreadRunnable;
	
	void OnPreRender()
    {
        // The native object is resolved through WeRec_Android_Bind's cache, not through this
        // class's nativeJavaClass.
        WeRec_Android_Bind.BeginDraw();
    }

    private IEnumerator OnPostRender()
    {
        // EndDraw is held back until the whole frame, UI included, has rendered, so each begin and
        // end pair spans every camera's output.
        yield return new WaitForEndOfFrame();
        WeRec_Android_Bind.EndDraw();
    }
	
    /// <summary>
    /// Unlike the Bind variant, this only fetches the singleton and never calls initRecordView or
    /// onResume.
    /// </summary>
    AndroidJavaObject SdkJavaClass()
    {
        // Only a non-null singleton is cached, so if getInstance gives null, the next call repeats
        // the activity lookup and the getInstance call.
        if (recordSdkInstance == null)
        {
            Debug.Log("werec: start init recordSdkInstance!!!");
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
	
    static AndroidJavaObject nativeJavaClass()
    {
        if (nativeSdkObject == null)
        {
            // While the object is still null, each call builds a new class handle and retries
            // getInstance; the first non-null result is kept.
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
    /// The type picks both name and helper, e.g. "Pre" gives WeRecPreCamera carrying
    /// WeRecAndroidPreRender at the lowest depth; a camera already found by that name is left as it
    /// is.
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
                // Clearing nothing and culling every layer leaves the camera drawing nothing, so
                // it serves only as a render-callback hook.
                c.clearFlags = CameraClearFlags.Nothing;
                c.cullingMask = 0;
                if (type.Equals("Pre"))
                {
                    c.depth = float.MinValue;
                }
                else
                {
                    c.depth = float.MaxValue;
                }
                c.gameObject.AddComponent("WeRecAndroid" + type + "Render");
                Debug.Log("werec: werecAndroid" + type + "Render init success!!!");
                werecGameObject.SetActive(true);
                // Kept across scene loads, and the name lookup above stops a second copy from
                // being made when a new scene runs this again.
                DontDestroyOnLoad(werecGameObject);
            }
        }
    }

    public static void BeginDraw()
    {
        if (nativeJavaClass() == null)
        {
            Debug.Log("werec: BeginDraw called with no nativeJavaClass().");
            return;
        }
        // The int the Java method returns is discarded.
        nativeJavaClass().Call<int>("Galvoto_BeginDraw");
    }

    public static void EndDraw()
    {
        if (nativeJavaClass() == null )
        {
            Debug.Log("werec: EndDraw called with no nativeJavaClass().");
            return;
        }
        // The cast makes the argument a long, so the lookup matches a Java method taking a long
        // rather than an int.
        nativeJavaClass().Call("Galvoto_EndDraw", (long)0);
    }
	
	private void InitializeWeRecRenderCamera()
    {
        // Looked up by its fixed name, so repeated Awake calls, from this or other instances,
        // create the capture camera once.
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

    /// <summary>
    /// With recording switched off the component disables itself before any camera or native setup.
    /// </summary>
    void Awake()
    {
        if (!enableRecording)
        {
            this.enabled = false;
            return;
        }

        loggingEnabled_ = enableLogging;

        // If the native object isn't found, no capture camera is made, but Start still runs and
        // tries the float view.
        if (nativeJavaClass() == null)
        {
            Debug.Log("werec: Java class not load...");
            return;
        }
		else { InitializeWeRecRenderCamera(); }
    }

    /// <summary>
    /// getInstance runs on the Android UI thread, where the float view's Java singleton is created.
    /// </summary>
    public static void ShowView() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
        // The class handle is cached in a static field and reused, while the activity handles are
        // disposed on each call.
        if (deployGate == null)
            deployGate = new AndroidJavaClass("com.belvalio.recordsdk.WeRecFloatView"); 
        jo.Call("runOnUiThread", new AndroidJavaRunnable(delegate() { 
            // The returned Java reference is disposed at once; only the singleton's creation on
            // the UI thread is kept.
            using (deployGate.CallStatic<AndroidJavaObject>("getInstance")) { }
        })); 
        jo.Dispose();
        jc.Dispose();
    }

    void Start()
    {
        // The first SdkJavaClass call does the lookup; the second, in the else branch, returns the
        // cached object.
        if (SdkJavaClass() == null)
        {
            Debug.Log("werec: Init called WeRecFloatView failed.");
        }
        else
        {
             // Here Galvoto_Init is sent to the float view object, not to the native SDK object
             // as in the Bind variant.
             SdkJavaClass().Call("Galvoto_Init", Screen.width, Screen.height);   
			 Debug.Log("Screen height :" + Screen.height + " Screen width :" + Screen.width );
			
        }
        // Passing the component keeps its whole GameObject across scene loads.
        DontDestroyOnLoad(this);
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
        // Unlike the Bind variant, focus changes are not passed on to the float view.
        Debug.Log("werec: called with OnApplicationFocus. " + focusStatus);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("werec: called with OnApplicationPause. " + pauseStatus);
    }

    void OnApplicationQuit()
    {
        Debug.Log("werec: called with OnApplicationQuit.");
    }

    /// <summary>
    /// Acts only once the capture camera exists; the flag goes to its whole GameObject, so its
    /// attached component is switched too.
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
    /// e.g. "Post" toggles WeRecPostCamera; Equals is case-sensitive, so "post" does nothing.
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

    public static int getSDKVersion()
    {
        // The class handle is disposed before returning; only the int API level is kept.
        AndroidJavaClass VERSION = new AndroidJavaClass("android.os.Build$VERSION");
        int SDK_INT = VERSION.GetStatic<int>("SDK_INT");
        VERSION.Dispose();
        return SDK_INT;
    }
}
