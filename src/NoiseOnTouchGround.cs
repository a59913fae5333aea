/*
 * Plays the ground-hit sound at soundVolume when this trigger meets a collider whose parent is
 * tagged Ground. Colliders with no parent are ignored.
 */
using UnityEngine;


public class NoiseOnTouchGround : MonoBehaviour {

	AudioController audioController;

	public float soundVolume;

	void Start (){
		audioController = FindObjectOfType<AudioController>();
	}

	public void OnTriggerEnter2D(Collider2D other){
		if(other.transform.parent == null){
			return;
		}
		if(other.transform.parent != null && other.transform.parent.tag == "Ground"){
			audioController.PlayGroundHitSound(soundVolume);
		}

	}




}
