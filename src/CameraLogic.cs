/*
 * Keeps the camera at fixed height and depth, following the ball horizontally.
 */
using UnityEngine;

public class CameraLogic : MonoBehaviour {

	public Transform ball;

	void Update () {
		if(ball != null)
				transform.position = new Vector3(ball.position.x + 2, 1.65f, -13);
	}
}
