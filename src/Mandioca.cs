using UnityEngine;

public class Mandioca : MonoBehaviour {
	LevelManager levelManager;
	// Use this for initialization
	void Start () {
		levelManager = FindObjectOfType<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter2D(Collider2D other){
		// Only a collider whose GameObject is named exactly "Player" collects the pickup.
		if(other.name == "Player"){
			levelManager.GiveMandioca();
			Instantiate(levelManager.mandiocaParticle, transform.position, transform.rotation);
			// The particle is spawned before the pickup is destroyed so it appears at this
			// position.
			Destroy(gameObject);
		}
	}
}
