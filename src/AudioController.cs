/*
 * Plays the level's sounds and songs through the single AudioSource that must be set before any
 * call. One-shot sounds layer over whatever is playing, while each song swaps the source's clip
 * and restarts it, so a new song always cuts off the previous one.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public AudioSource audioSource;

	public AudioClip deathSound;
	public AudioClip deathSong;
	public AudioClip respawnSound;
	public AudioClip lifePickupSound;
	public AudioClip pickupSound;
	public AudioClip groundHitSound;
	public AudioClip levelFinishSong;
	public AudioClip levelSong;

	public void PlayDeathSound () {
		audioSource.PlayOneShot (deathSound);
	}

	public void PlayDeathSong () {
		PlaySong (deathSong);
	}

	public void PlayRespawnSound () {
		audioSource.PlayOneShot (respawnSound);
	}

	public void PlayLifePickupSound () {
		audioSource.PlayOneShot (lifePickupSound);
	}

	public void PlayPickupSound () {
		audioSource.PlayOneShot (pickupSound);
	}

	/// <summary>
	/// The volume scales only this one shot. The feet in the level pass their soundVolume of 0.5,
	/// which the console then prints after the clip name.
	/// </summary>
	public void PlayGroundHitSound (float volume) {
		audioSource.PlayOneShot (groundHitSound, volume);
	}

	public void PlayLevelFinishSong () {
		PlaySong (levelFinishSong);
	}

	public void PlayLevelSong () {
		PlaySong (levelSong);
	}

	// músicas tocam como clip da fonte, sons tocam por cima
	void PlaySong (AudioClip song) {
		audioSource.clip = song;
		audioSource.Play ();
	}
}
