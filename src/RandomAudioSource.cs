/*
 * Plays a clip picked at random from sounds on the attached AudioSource, and plays one at Start
 * when playOnWake is set.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class RandomAudioSource : MonoBehaviour {

	public AudioClip[] sounds;
	public bool overlapSounds;

	public void Start(){
		if (playOnWake) {
			Play ();
		}
	}

	public void Play(){
		AudioSource source = GetComponent<AudioSource> ();


		// When overlapSounds is false, a call made while a clip is playing does nothing. When it
		// is true, the source switches to the new clip.
		if (!source.isPlaying || overlapSounds) {
			// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1
			// can be picked.
			AudioClip clip = sounds [Random.Range (0, sounds.Length)];
			source.clip = clip;
			source.Play ();
		}
	}

	public bool playOnWake;
}
