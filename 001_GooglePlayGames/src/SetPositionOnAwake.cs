/*
 * Moves the object to a fixed world position in Awake when enable is set.
 */
using UnityEngine;

public class SetPositionOnAwake : MonoBehaviour {

    public bool enable;

    public Vector3 position;

	// Use this for initialization
	void Awake ()
    {
        if (enable)
        {
            transform.position = position;
        }
	}
}
