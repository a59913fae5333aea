/*
 * Tells the level manager to respawn when an object named exactly Player enters this trigger.
 */
using UnityEngine;

public class KillPlayer : MonoBehaviour {
	LevelManager levelManager;

	void Start () {
		levelManager = FindObjectOfType<LevelManager> ();
	}

	public void OnTriggerEnter2D(Collider2D other){
		if(other.name == "Player"){
			levelManager.RespawnPlayer ();
		}
	}
}
