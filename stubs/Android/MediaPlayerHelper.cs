// Stand-in for the Java class of the native music plugin: one Android media player, whose position
// advances with the engine's clock while it plays.
using System;
using UnityEngine;

namespace com.zalderex.androidnativemusic
{
    public class MediaPlayerHelper
    {
        /// <summary>
        /// Device setting: the device's media framework is AwesomePlayer rather than NuPlayer.
        /// </summary>
        public static bool useAwesomePlayer;

        static readonly MediaPlayerHelper helper = new MediaPlayerHelper();
        string file;
        bool playing;
        float position, startedAt;

        public static MediaPlayerHelper instance() { return helper; }

        public void setContext(android.app.Activity context) { Print("context set"); }

        public void load(string fileName)
        {
            file = fileName;
            playing = false;
            position = 0;
            Print("load " + fileName);
        }

        public void play()
        {
            if (file == null)
            {
                Print("play: nothing loaded");
                return;
            }
            if (!playing)
                startedAt = Time.time;
            playing = true;
            Print("play " + file + " from " + getCurrentPosition() + " ms");
        }

        public void pause()
        {
            position = getCurrentPosition();
            playing = false;
            Print("pause at " + position + " ms");
        }

        public void stop()
        {
            playing = false;
            position = 0;
            Print("stop");
        }

        public void release()
        {
            stop();
            file = null;
            Print("release");
        }

        public void create() { Print("create"); }

        public bool isPlaying() { return playing; }

        public int getCurrentPosition() { return (int)Math.Round(playing ? position + (Time.time - startedAt) * 1000 : position); }

        public void seekTo(int millisec)
        {
            position = millisec;
            startedAt = Time.time;
            Print("seek to " + millisec + " ms");
        }

        public bool isUseAwesomePlayer() { return useAwesomePlayer; }

        public void openDeveloperSettings() { Print("open Developer options"); }

        public void openSettingsIfUseAwesomePlayer()
        {
            if (useAwesomePlayer)
                openDeveloperSettings();
        }

        static void Print(string what) { Console.WriteLine("[MediaPlayer] " + what); }
    }
}
