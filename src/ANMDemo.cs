/*
 * Test GUI that drives the static AndroidNativeMusic calls through Load, Play, Pause and Stop
 * buttons, plus a scene-change button and a running clock.
 */
using UnityEngine;

public class ANMDemo : MonoBehaviour
{

    void OnGUI()
    {
        GUI.skin.button.fontSize = 32;
        GUI.skin.label.fontSize = 64;

        // Shows seconds since startup, redrawn on every GUI pass.
        GUI.Label(new Rect(340, 140, 300, 100), Time.time.ToString());
        if (GUI.Button(new Rect(340, 20, 300, 100), "Scene Change"))
        {
            // Loads the scene at build index 1.
            Application.LoadLevel(1);
        }

        if (GUI.Button(new Rect(20, 20, 300, 100), "Load"))
        {
			AndroidNativeMusic.Load("Impossiball_Music2.wav");
        }
        if (GUI.Button(new Rect(20, 140, 300, 100), "Play"))
        {
            AndroidNativeMusic.Play();
        }
        if (GUI.Button(new Rect(20, 260, 300, 100), "Pause"))
        {
            AndroidNativeMusic.Pause();
        }
        if (GUI.Button(new Rect(20, 380, 300, 100), "Stop"))
        {
            AndroidNativeMusic.Stop();
        }

    }
}
