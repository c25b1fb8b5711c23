// Stand-in for the Java and native side of the screen recording SDK: the recorder helper, the native
// frame hooks and the floating record button. The recorder writes what it recorded, the frames drawn
// between start and stop, to a file under the temp folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace com.galvoto.recordsdk
{
    public class GalvotoRecordSDK
    {
        static readonly GalvotoRecordSDK sdk = new GalvotoRecordSDK();

        /// <summary>
        /// The draw calls so far; they only count, and print nothing.
        /// </summary>
        public static long begun, frames;

        public static GalvotoRecordSDK getInstance() { return sdk; }

        public void Galvoto_Init(int width, int height) { Console.WriteLine("[GalvotoRecordSDK] init " + width + "x" + height); }

        public int Galvoto_BeginDraw()
        {
            begun++;
            return 0;
        }

        public void Galvoto_EndDraw(long time) { frames++; }
    }
}

namespace com.belvalio.recordsdk
{
    public class WeRecFloatView
    {
        static readonly WeRecFloatView view = new WeRecFloatView();

        public static WeRecFloatView getInstance()
        {
            Print("instance");
            return view;
        }

        public void initRecordView(android.app.Activity context, int gameId, bool showFloat) { Print("init for game " + gameId + ", float button " + (showFloat ? "shown" : "hidden")); }
        public void onResume() { Print("resume"); }
        public void onPause() { Print("pause"); }
        public void onStop() { Print("stop"); }
        public void onDestroy() { Print("destroy"); }
        public void Galvoto_Init(int width, int height) { Print("screen " + width + "x" + height); }

        static void Print(string what) { Console.WriteLine("[WeRecFloatView] " + what); }
    }
}

namespace cn.werec.core
{
    public class WeRecHelper
    {
        static readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        static int gameId, fps = 30;
        static long bitRate, maxDuration, startFrame;
        static bool recording;
        static string lastVideo = "";

        public static void initialize(android.app.Activity context, int id)
        {
            gameId = id;
            Print("initialize for game " + id);
        }

        public static void startWeRecPlugin() { Print("plugin started"); }

        public static void startRecording()
        {
            recording = true;
            startFrame = com.galvoto.recordsdk.GalvotoRecordSDK.frames;
            Print("start recording");
        }

        /// <summary>
        /// Returns the video's path, or "" when nothing was recording.
        /// </summary>
        public static string stopRecording()
        {
            if (!recording)
            {
                Print("stop: nothing was recording");
                return "";
            }
            recording = false;
            long frames = com.galvoto.recordsdk.GalvotoRecordSDK.frames - startFrame;
            string path = Path.Combine(Path.GetTempPath(), "werec-" + gameId + "-" + DateTime.Now.Ticks + ".rec");
            File.WriteAllLines(path, new[] { "game " + gameId, "frames " + frames, "fps " + fps, "bit rate " + bitRate, "max duration " + maxDuration }
                .Concat(properties.Select(p => p.Key + " " + p.Value)));
            Print("stop: " + frames + " frames written to " + path);
            return lastVideo = path;
        }

        public static bool isRecording() { return recording; }

        public static void setProperty(string key, object value)
        {
            properties[key] = value;
            Print("property " + key + " = " + value);
        }

        /// <summary>
        /// Screen capture needs Android 5.0 (API 21) or later.
        /// </summary>
        public static int isSupport() { return android.os.Build.VERSION.SDK_INT >= 21 ? 1 : 0; }

        public static void setVideoProperty(int videoFps, long rate)
        {
            fps = videoFps;
            bitRate = rate;
            Print("video " + videoFps + " fps, " + rate + " bit/s");
        }

        public static void setMaxRecDuration(long duration)
        {
            maxDuration = duration;
            Print("max duration " + duration);
        }

        /// <summary>
        /// Without a path, the last recording; the upload service is out of reach, so only the file is checked.
        /// </summary>
        public static void uploadVideoFile() { uploadVideoFile(lastVideo); }

        public static void uploadVideoFile(string videoPath) { Print(File.Exists(videoPath) ? "upload " + videoPath : "upload: no video at '" + videoPath + "'"); }

        static void Print(string what) { Console.WriteLine("[WeRecHelper] " + what); }
    }
}
