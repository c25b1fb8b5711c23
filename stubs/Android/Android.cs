// Stand-in for the Java side of the Android player and the device: the activity Unity runs in, its
// package manager, AudioManager's stream constants and the SDK level. Device facts are plain static
// settings that the player's flags set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();
    }
}

namespace android.app
{
    public class Activity
    {
        readonly android.content.pm.PackageManager packageManager = new android.content.pm.PackageManager();

        public void setVolumeControlStream(int streamType) { Console.WriteLine("[Activity] volume keys control stream " + streamType); }

        public void runOnUiThread(AndroidJavaRunnable action)
        {
            Console.WriteLine("[Activity] run on the UI thread");
            action();
        }

        public android.content.pm.PackageManager getPackageManager() { return packageManager; }
    }
}

namespace android.content.pm
{
    public class PackageManager
    {
        /// <summary>
        /// Device setting: the features the device has; an Android TV has android.software.leanback.
        /// </summary>
        public static readonly List<string> features = new List<string>();

        public bool hasSystemFeature(string name) { return features.Contains(name); }
    }
}

namespace android.media
{
    public class AudioManager
    {
        public const int STREAM_MUSIC = 3;
        public const int USE_DEFAULT_STREAM_TYPE = int.MinValue;
    }
}

namespace android.os
{
    public class Build
    {
        public class VERSION
        {
            /// <summary>
            /// Device setting: the Android API level.
            /// </summary>
            public static int SDK_INT = 28;
        }
    }
}
