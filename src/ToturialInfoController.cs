/*
 * Blinks activeButtons by toggling it on or off once per second of unscaled time, so it keeps
 * blinking while time is paused.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToturialInfoController : MonoBehaviour
{

	public RectTransform activeButtons;

	float timer;
	float waitTime = 1;

	void Start ()
	{
		timer = Time.unscaledTime + waitTime;
	}
	void Update ()
	{
		if(timer < Time.unscaledTime)
		{
			activeButtons.gameObject.SetActive(!activeButtons.gameObject.activeSelf);
			timer = Time.unscaledTime + waitTime;
		}
	}
}
