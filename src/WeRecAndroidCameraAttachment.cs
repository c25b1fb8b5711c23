using System.Collections;
using UnityEngine;

/// <summary>
/// Added by name to the WeRec capture camera, so that each frame is bracketed by the native
/// BeginDraw and, after all cameras and UI have rendered, EndDraw.
/// </summary>
public class WeRecAndroidCameraAttachment : MonoBehaviour
{
    void OnPreRender()
    {
        WeRec_Android_Bind.BeginDraw();
    }

    private IEnumerator OnPostRender()
    {
        yield return new WaitForEndOfFrame();
        WeRec_Android_Bind.EndDraw();
    }
}
