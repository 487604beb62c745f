using UnityEngine;

public class OpenURL : MonoBehaviour {
    public string url;
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Opens url in the system browser or handler; an empty url does nothing useful.
	/// </summary>
	public void URL () {
        Application.OpenURL(url);

    }
}
