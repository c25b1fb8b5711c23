/*
 * Shows a green or red tap circle at the touched screen point, reusing one TapCircle that is
 * reached through a scene-wide singleton.
 */
using UnityEngine;

public class TapCircleController : MonoBehaviour {
    private static TapCircleController instance = null;
    public static TapCircleController Instance
    {
        get
        {
            // Falls back to a scene search when Instance is read before Awake has set the field.
            if (object.ReferenceEquals(instance, null))
            {
                instance = GameObject.FindObjectOfType<TapCircleController>();
            }

            return instance;
        }
    }


    public TapCircle tapCircle;

	// Use this for initialization
	void Awake () {
        instance = this;
        tapCircle.gameObject.SetActive(false);
	}
	

    public void Tapped(Vector3 screenCoordinates, bool success)
    {
        Logger.Log("Tapped: "+success);
        tapCircle.gameObject.SetActive(true);
        // Screen coordinates are mapped through the GUI camera, and then z is set to 0.
        Vector3 pos = CGame.Instance.guiCamera.ScreenToWorldPoint(screenCoordinates);
        tapCircle.transform.position = new Vector3(pos.x, pos.y, 0);
        if (success)
        {
            tapCircle.Play(Color.green);
        }
        else
        {
            tapCircle.Play(Color.red);
        }


    }
}
