/*
 * Shows the level's title, breadcrumb and objective from LevelCustom, and keeps the game paused
 * until LevelStart is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSplashScreen : MonoBehaviour {

	private LevelCustom levelCustom;
	private LevelManager levelManager;
	private PauseMenu pauseMenu;
	public Text levelTitle;
	public Text levelBreadCrumb;
	public Text levelObjective;

	// Use this for initialization
	void Start () {
		levelCustom = FindObjectOfType<LevelCustom> ();
		levelManager = FindObjectOfType<LevelManager> ();
		pauseMenu = FindObjectOfType<PauseMenu> ();

		pauseMenu.Pause ();
		levelTitle.text = levelCustom.levelTitle;
		levelBreadCrumb.text = "Episódio " + levelCustom.levelChapter + " - Level " + levelCustom.levelNumber; 
		levelObjective.text = levelCustom.levelObjective;
	}

	/// <summary>
	/// LevelStart shows the mask, resumes play, hides the splash and starts the level timer.
	/// </summary>
	public void LevelStart () {
		levelManager.mask.SetActive(true);
		pauseMenu.Resume ();
		levelManager.levelSplashScreen.SetActive (false);
		levelManager.timeStop = false;
	}
}
