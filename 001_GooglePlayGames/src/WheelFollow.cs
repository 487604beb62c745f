/*
 * Copies the target's world rotation onto this object every frame.
 */
using UnityEngine;

public class WheelFollow : MonoBehaviour {
    public Transform target;
	void Start () {
        
	}
	
	void Update () {
        transform.rotation = target.rotation;
	}
}
