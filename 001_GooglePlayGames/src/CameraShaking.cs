using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera for a number of frames, then puts it back where it was.
/// </summary>
public class CameraShaking : MonoBehaviour {

	private bool shaking;

	public void Shake(int frames, float strength)
	{
		if (!shaking)
		{
			StartCoroutine(Shaking(frames, strength));
		}
	}

	IEnumerator Shaking(int frames, float strength)
	{
		shaking = true;
		Vector3 startPos = transform.localPosition;
		for (int i = 0; i < frames; i++)
		{
			transform.localPosition = startPos + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
			yield return null;
		}
		transform.localPosition = startPos;
		shaking = false;
	}
}
