/*
 * Fades a tinted sprite out over 0.4 seconds while replaying its animation from the start.
 */
using UnityEngine;

public class TapCircle : MonoBehaviour {

    public Animation anim;
    public PackedSprite sprite;

    private float startTime;
    private float duration;

	public void Play (Color color) {
        sprite.SetColor(color);
        startTime = Time.time;
        duration = 0.4f;
        if (anim.isPlaying)
        {
            anim.Rewind();
        }
        else
        {
            anim.Play();
        }
	}

    private void Update()
    {
        // InverseLerp clamps to 0..1, so 0.1 s after Play the alpha is 0.75, and from 0.4 s on it
        // stays at 0.
        float timePassed = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
        sprite.SetColor(new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - timePassed));

    }
}
