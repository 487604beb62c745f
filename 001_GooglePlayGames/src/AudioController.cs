using UnityEngine;

/// <summary>
/// Plays a random clip from startClips at a random pitch and can remove its own object afterwards.
/// </summary>
public class AudioController : MonoBehaviour {

    public AudioClip[] startClips;

    public bool playOnAwake = true;
    public bool destroyOnEnd = true;

    public Vector2 startPitch = new Vector2(0.9f,1);

    AudioSource source;

	void Awake () 
    {
        source = GetComponent<AudioSource>();
        // startClips must not be empty; Random.Range's int form excludes the upper bound, so every
        // clip can be picked.
        source.clip = startClips[Random.Range(0, startClips.Length)];
        source.pitch = Random.Range(startPitch.x, startPitch.y);
        if(playOnAwake)
        {
            source.Play();

            if (destroyOnEnd)
            {
                // A lower pitch plays the clip slower, so the lifetime is its length over the pitch.
                Object.DestroyObject(this.gameObject, source.clip.length / source.pitch);
            }
        }
	}
}
