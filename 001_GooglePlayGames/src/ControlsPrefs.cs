/*
 * Exposes a sizePrefs key field; Start and Update have empty bodies.
 */
using UnityEngine;

public class ControlsPrefs : MonoBehaviour {
    public string sizePrefs;
	void Start () {
        
    }
	
	void Update () {
		
	}
}
