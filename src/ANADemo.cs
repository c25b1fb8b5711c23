/*
 * Plays a run of native audio clips back to back, with a Unity AudioSource button beside it for
 * comparison; Start loads the clips and the second button restarts the PlayMusic coroutine from
 * the first clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ANADemo : MonoBehaviour {
    AudioSource unityAudio;
    int[] soundID;
    float subMusicLength = 5.0f;
    bool playMusic = false;
    float musicStartTime;
    int actualSubMusicIndex;

    void Start() {
        unityAudio = GetComponent<AudioSource>();
        AndroidNativeAudio.makePool(1);
        soundID = new int[21];
        // i runs from 1 to 21 and fills slot i-1; numbers below 10 get a leading zero, so i=3
        // loads "Impossiball-03.wav" and i=12 loads "Impossiball-12.wav".
        for(int i = 1; i <= soundID.Length; i++) {
            if(i < 10) {
                soundID[i-1] = AndroidNativeAudio.load("GIU Music/Impossiball-0"+i+".wav");
            }
            else {
                soundID[i-1] = AndroidNativeAudio.load("GIU Music/Impossiball-"+i+".wav");
            }
        }
    }
    void OnGUI() {
        GUI.skin.button.fontSize = 32;
        if(GUI.Button(new Rect(20, 40, 680, 100), "Unity Audio")) {
            unityAudio.Play();
        }
        
        if(GUI.Button(new Rect(20, 640, 680, 100), "Native Audio")) {
            actualSubMusicIndex = 0;
            // Stopping any running sequence first keeps two coroutines from advancing the shared
            // index at once.
            StopAllCoroutines();
            StartCoroutine(PlayMusic());
        }
    }

    IEnumerator PlayMusic() {
        int streamID = 0;
        do {
            if(streamID != 0) {
                AndroidNativeAudio.stop(streamID);
            }
            streamID = AndroidNativeAudio.play(soundID[actualSubMusicIndex++], 1, 1, 1, 0, 1);
            // Each clip gets 5.19 seconds before the next one is started.
            yield return new WaitForSeconds(subMusicLength+0.19f);
        } while(actualSubMusicIndex < soundID.Length);
    }
}
