/*
 * Plays intro video clips in order, each with the audio clip of the same index, and waits clipTime
 * seconds between them. After the last clip it loops loopClip at loopSpeed, turns one set of
 * objects on and another off, and reverses each UIFade.
 */
using UnityEngine;
using UnityEngine.Video;

public class LogosPlayer : MonoBehaviour {



	public VideoPlayer player;
	public VideoClip[] clips;
	public VideoClip loopClip;
	public AudioSource source;
	public AudioClip[] audioClips;
	public GameObject[] activeObjects, disableObjects;
	public UIFade[] fade;
	/// <summary>
	/// audioClips needs at least as many entries as clips, because both are read with this same
	/// index.
	/// </summary>
	private int clipIndex;
	private bool stop, end;

	public float loopSpeed = 1.8f, clipTime = 1f;

	private void Awake()
	{
		player.clip = clips[0];
		player.Play();
		source.clip = audioClips[0];
		source.Play();
	}

	void Update()
	{
		// Ends each clip 0.1 s before its full length. The stop flag keeps this from firing again
		// every frame while NextClip is pending.
		if (!stop && !end && player.time >= clips[clipIndex].length - 0.1f)
		{
			stop = true;
			player.Stop();
			source.Stop();
			// Invoke finds the method by its name, so renaming NextClip breaks the sequence.
			Invoke("NextClip", clipTime);
		}
	}

	public void NextClip()
	{
		if (!end)
		{
			stop = false;

			if (clipIndex < clips.Length - 1)
			{
				clipIndex++;

				player.Stop();
				source.Stop();

				player.clip = clips[clipIndex];
				player.Play();
				source.clip = audioClips[clipIndex];
				source.Play();
			}
			else
			{
				// Setting end blocks both Update and any later NextClip call, so the loop clip is
				// never replaced.
				stop = true;
				end = true;

				player.Stop();
				source.Stop();
				
				player.clip = loopClip;
				player.playbackSpeed = loopSpeed;
				player.isLooping = true;
				player.Play();

				for (int i = 0; i < activeObjects.Length; i++)
					activeObjects[i].SetActive(true);
				for (int i = 0; i < disableObjects.Length; i++)
					disableObjects[i].SetActive(false);
				for (int i = 0; i < fade.Length; i++)
					fade[i].InverseFade();
			}
		}
	}


}
