/*
 * Runs the in-level pause screen. Pause shows a random line and LevelManager's pause panel, then
 * freezes time and audio. Resume reverses this, hides the ad banner and restarts the level song if
 * it stopped. The scene-change buttons destroy the banner before loading. The uniform picker is
 * shown only once the second uniform is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
	LevelManager levelManager;
	LoadAd loadAd;
	AudioController audioController;
	AudioOnOff audioOnOff;

	public bool isPaused;

	public TextAsset pauseTexts;
	public string[] pauseTextstLines;
	public Text pauseTextObj;


	public GameObject uniformes;
	public GameObject uniform1check;
	public GameObject uniform2check;

	void Awake(){
		// These lookups use absolute hierarchy paths, so the objects must sit under a root object
		// named Pause Game.
		uniformes = GameObject.Find("/Pause Game/Uniformes");
		uniform1check = GameObject.Find("/Pause Game/Uniformes/Uniforme1/checkmark");
		uniform2check = GameObject.Find("/Pause Game/Uniformes/Uniforme2/checkmark");
		// Found here, as the splash screen calls Pause from its own Start.
		levelManager = FindObjectOfType<LevelManager> ();
		if (pauseTexts != null) {
			pauseTextstLines = (pauseTexts.text.Split ('\n'));
		}
	}

	// Use this for initialization
	void Start () {
		loadAd = FindObjectOfType<LoadAd> ();
		audioOnOff = FindObjectOfType<AudioOnOff> ();
		audioController = FindObjectOfType<AudioController> ();

		if (PlayerPrefs.GetInt ("Uniform2_ulock") == 1) {
			uniformes.SetActive(true);
		} else {
			uniformes.SetActive(false);
		}



	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Pause(){
		pauseTextObj.text = pauseTextstLines [Random.Range (0, pauseTextstLines.Length)];
		levelManager.pauseMenuScreen.SetActive (true);
		// A timeScale of zero stops physics and time-scaled movement until Resume sets it back to
		// 1.
		Time.timeScale = 0f;
		AudioListener.pause = true;
		isPaused = true;
	}

	public void Resume(){
		loadAd.HideBanner ();
		levelManager.pauseMenuScreen.SetActive (false);
		Time.timeScale = 1f;
		// If the player turned sound off, audio stays paused after resuming.
		if (audioOnOff.isAudioOn) {
			AudioListener.pause = false;
		}
		
		
		if (!audioController.audioSource.isPlaying) {
			audioController.PlayLevelSong();
		}


		isPaused = false;
	}

	public void LevelSelect(){
		loadAd.bannerView.Destroy ();
		Application.LoadLevel (levelManager.levelSelect);
	}

	public void LevelReload(){
		loadAd.bannerView.Destroy ();
		Application.LoadLevel (Application.loadedLevel);
	}

	public void Quit(){
		loadAd.bannerView.Destroy ();
		Application.LoadLevel (levelManager.mainMenu);
	}

	//usado pelos botoes Uniforme1 e Uniforme2
	public void SelectUniform(int uniform){
		PlayerPrefs.SetInt ("SelectedUniform", uniform);
	}
}
