/*
 * Each frame, copies LevelManager.playerLifes into this object's Text with an "x" prefix.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeManager : MonoBehaviour {

    private LevelManager levelmanager;
    private Text theText;

	
	void Start () {
        theText = GetComponent<Text>();
        levelmanager = FindObjectOfType<LevelManager>();
    }
	

	void Update () {
        theText.text = "x" + levelmanager.playerLifes;
    }
}
