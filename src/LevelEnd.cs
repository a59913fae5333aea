using UnityEngine;

public class LevelEnd : MonoBehaviour {
	LevelManager levelManager;

	void Start () {
		levelManager = FindObjectOfType<LevelManager> ();
	}

	// mostra a tela de fim de fase, que começa o LevelOver
	public void OnTriggerEnter2D(Collider2D other){
		if(other.name == "Player"){
			levelManager.levelOverScreen.SetActive (true);
		}
	}
}
