/*
 * Keeps the camera on the player's x and y every frame while following is on, holding its own
 * depth.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public bool isFollowing;
	Player player;

	void Start () {
		player = FindObjectOfType<Player> ();
		isFollowing = true;
	}

	void Update () {
		if (isFollowing) {
			transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, transform.position.z);
		}
	}
}
