/*
 * Turns off physics contact between every pair of 2D colliders under this object, so its own parts
 * do not collide with each other.
 */
using UnityEngine;

public class IgnoreCollision2D : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            Collider2D[] c = GetComponentsInChildren<Collider2D>();
            for (int ii = 0; ii < c.Length; ii++)
            {
               Physics2D.IgnoreCollision(colliders[i], c[ii]);
            }
        }
	}
}
