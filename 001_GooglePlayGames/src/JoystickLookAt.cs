/*
 * Turns this object around the Z axis every frame to face followRect, easing toward the target
 * angle plus zOffset.
 */
using UnityEngine;

public class JoystickLookAt : MonoBehaviour {

	public Transform followRect;
	public float smooth = 15, zOffset;
	private Vector3 lookAt;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		Vector3 direction = followRect.position - transform.position;
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		// Unscaled time keeps it turning while timeScale is 0. With smooth 15 at 60 fps, each
		// frame covers 25% of the remaining angle.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0f, 0f, angle + zOffset), Time.unscaledDeltaTime * smooth);
    }
}
