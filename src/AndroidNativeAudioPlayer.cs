/*
 * Keeps a registry of sounds loaded through AndroidNativeAudio, keyed by clip name, and remembers
 * the latest stream each sound started, so callers never handle native IDs. Initialize must run
 * before Load, and calling it again unloads everything and builds a new pool. Play records the
 * stream it gets back, and Stop and Pause look that stream up again by name.
 */
using System.Collections.Generic;

public static class AndroidNativeAudioPlayer {
  static Dictionary<string, int> soundIDs = new Dictionary<string, int>();
  static Dictionary<int, int>    streamIDs = new Dictionary<int, int>();

  static bool initialized = false;
  public static void Initialize() {
    if (initialized) {
      UnLoadAll();
    }
    AndroidNativeAudio.makePool(2);
    initialized = true;
  }

  /// <summary>
  /// The extension is only appended for loading. The key stays the bare clip name, and a name that
  /// is already present is not loaded a second time.
  /// </summary>
  public static void Load(string clipName, string extersion = ".wav") {
    if (!soundIDs.ContainsKey(clipName)) {
      soundIDs.Add(clipName, AndroidNativeAudio.load(clipName + extersion));
    }
  }

  public static void UnLoadAll() {
    foreach (int soundID in soundIDs.Values) {
      AndroidNativeAudio.unload(soundID);
    }
    AndroidNativeAudio.releasePool();
    streamIDs.Clear();
    soundIDs.Clear();
    initialized = false;
  }

  public static void Play(string clipName, float volume = 1, int priority = 1, int loop = 0, float rate = 1) {
    int soundID = GetSoundIdByClipName(clipName);
    int streamId = AndroidNativeAudio.play (soundID, volume, volume, priority, loop, rate);
    // Only the newest stream per sound is kept, so Stop and Pause act on the last Play of that
    // clip.
    if (!streamIDs.ContainsKey (soundID)) {
      streamIDs.Add(soundID, streamId);
    } else {
      streamIDs[soundID] = streamId;
    }
  }

  public static void Stop(string clipName) {
    int soundID = GetSoundIdByClipName(clipName);
    int streamId = GetStreamIdBySoundId(soundID);
    if (streamId != 0) {
      AndroidNativeAudio.stop(streamId);
    }
  }

  public static void Pause(string clipName) {
    int soundID = GetSoundIdByClipName(clipName);
    int streamId = GetStreamIdBySoundId(soundID);
    if (streamId != 0) {
      AndroidNativeAudio.pause(streamId);
    }
  }

  /// <summary>
  /// An unregistered name yields 0, which Stop and Pause then use to look up a stream.
  /// </summary>
  static int GetSoundIdByClipName(string clipName) {
    int tempID = 0;
    if (soundIDs.TryGetValue(clipName, out tempID)) {
      return tempID;
    }
    return 0;
  }

  static int GetStreamIdBySoundId(int soundId) {
    int tempID = 0;
    if (streamIDs.TryGetValue(soundId, out tempID)) {
      return tempID;
    }
    return 0;
  }
}
