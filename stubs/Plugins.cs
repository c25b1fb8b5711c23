// Stand-ins for the outside plugins the game uses: the native sound pool (AndroidNativeAudio), the
// sprite and button kit (PackedSprite, UIButton), the native dialogs (EtceteraAndroid and its
// manager) and the more-games panels. Each prints what it does.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeAudio
{
    static readonly Dictionary<int, string> sounds = new Dictionary<int, string>();
    static int lastSoundID, lastStreamID;

    public static void makePool(int maxStreams) { Print("pool for " + maxStreams + " streams"); }

    public static int load(string audioFile)
    {
        sounds[++lastSoundID] = audioFile;
        Print("load " + audioFile + " as sound " + lastSoundID);
        return lastSoundID;
    }

    /// <summary>
    /// Returns the stream id, or 0 for a sound that is not loaded.
    /// </summary>
    public static int play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
    {
        if (!sounds.TryGetValue(soundID, out string file))
        {
            Print("play: no sound " + soundID);
            return 0;
        }
        Print("play " + file + " as stream " + ++lastStreamID + " (volume " + leftVolume + ", loop " + loop + ", rate " + rate + ")");
        return lastStreamID;
    }

    public static void pause(int streamID) { Print("pause stream " + streamID); }
    public static void stop(int streamID) { Print("stop stream " + streamID); }

    public static void unload(int soundID)
    {
        sounds.Remove(soundID);
        Print("unload sound " + soundID);
    }

    public static void releasePool()
    {
        sounds.Clear();
        Print("release pool");
    }

    static void Print(string what) { Console.WriteLine("[SoundPool] " + what); }
}

public class PackedSprite : MonoBehaviour
{
    public Color color = Color.white;

    public void SetColor(Color c) { color = c; }
}

public class UIButton : MonoBehaviour
{
    public void SetState(int stateNum) { Console.WriteLine("[UIButton] " + name + " state " + stateNum); }
}

public static class EtceteraAndroid
{
    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        Console.WriteLine("[Alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    /// <summary>
    /// The call the native dialog makes when one of its buttons is pressed.
    /// </summary>
    public static void alertButtonClicked(string buttonText)
    {
        if (alertButtonClickedEvent != null)
            alertButtonClickedEvent(buttonText);
    }
}

namespace ZalderexMoreGames
{
    public class MoreGamePanelLoader : MonoBehaviour { }

    public class MoreGamesPanelController : MonoBehaviour { }
}
