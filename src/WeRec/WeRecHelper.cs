/*
 * Gives the game static entry points for screen recording, each forwarding to one shared Recorder,
 * a WeRec_Android_Recorder made when the class is first used. Recorder declares the operations a
 * platform recorder supplies. Its static setOnWerecRecordListener reaches the same shared
 * instance, so a listener object given to it goes to the recorder that the entry points call.
 */
using UnityEngine;
namespace WeRec
{
    /// <summary>
    /// The recorder's entry points for the game; they forward to the platform's recorder.
    /// </summary>
    public class WeRecHelper
    {
        /// <summary>
        /// Static initialization makes this object once, before the first entry point or the nested
        /// setter uses it, so every call reaches the same recorder and the state it holds.
        /// </summary>
        static Recorder recorder = new WeRec_Android_Recorder();

        public static void initialize(int gameId)
        {
            recorder.initialize(gameId);
        }

        public static void startRecording()
        {
            recorder.startRecording();
        }

        public static string stopRecording()
        {
            return recorder.stopRecording();
        }

        public static void startWeRecPlugin()
        {
            recorder.startWeRecPlugin();
        }

        public static bool isRecording()
        {
            return recorder.isRecording();
        }

        /// <summary>
        /// What a platform's recorder does.
        /// </summary>
        public abstract class Recorder
        {
            /// <summary>
            /// Hands the listener component on the GameObject to the current recorder.
            /// </summary>
            public static void setOnWerecRecordListener(GameObject werecListener)
            {
                // Uses the GameObject overload on the shared recorder; how the listener component
                // is read off the object is left to that recorder.
                recorder.setWerecRecordListener(werecListener);
            }

            public abstract void initialize(int gameId);
            public abstract void setWerecRecordListener(WeRecRecordListener werecListener);
            public abstract void setWerecRecordListener(GameObject werecListener);
            public abstract void startRecording();
            public abstract string stopRecording();
            public abstract void onRecordTimeUpdate(long seconds);
            public abstract void setRootAndPluginDirectory(string rootDir, string pluginDir);
            public abstract bool isRecording();
            public abstract void startWeRecPlugin();
            public abstract void setProperty(string key, object value);
            public abstract int isSupport();
            public abstract void setVideoProperty(int fps, long rate);
            public abstract void setMaxRecDuration(long duration);
            public abstract void uploadVideoFile();
            public abstract void uploadVideoFile(string videoPath);
        }
    }
}
