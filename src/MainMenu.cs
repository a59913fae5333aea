/*
 * Drives the main menu. Start enables the sound object, unlocks the first level, sets audio on
 * when no choice is saved, and shows one random line from a text asset. Each frame it copies the
 * AudioOnOff toggle onto the global audio pause. The buttons load scenes or reset saved progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public string startLevel, levelSelect;
	AudioOnOff audioOnOff;

	public TextAsset mainMenuTexts;
	public string[] mainMenuTextstLines;
	public Text mainMenuTextObj;

	public GameObject objectWithSound;

	void Awake(){

	}
	// Use this for initialization
	void Start () {
		objectWithSound.SetActive (true);
		audioOnOff = FindObjectOfType<AudioOnOff> ();
		PlayerPrefs.SetInt ("LockOnLevel_1_1", 1);

		if (!PlayerPrefs.HasKey ("IsAudioOn")) {
			PlayerPrefs.SetInt("IsAudioOn", 1);
		}

		AudioListener.pause = false;



		if(mainMenuTexts != null){
			mainMenuTextstLines = (mainMenuTexts.text.Split ('\n'));
		}

		// Random.Range with integer bounds excludes the upper bound, so any index of the array can
		// be chosen.
		mainMenuTextObj.text = mainMenuTextstLines [Random.Range (0, mainMenuTextstLines.Length)];

	}
	void Update(){
		if(audioOnOff.isAudioOn){
			AudioListener.pause = false;
		}else if(!audioOnOff.isAudioOn)
			AudioListener.pause = true;
	}

	public void NewGame(){
		Application.LoadLevel (startLevel);
	}

	public void LevelSelect(){
		Application.LoadLevel (levelSelect);
	}

	public void DeleteAllPlayerPrefs(){
		PlayerPrefs.DeleteAll ();
		// Sets the first level's key again right after the wipe, so a reset save still leaves
		// level 1_1 open.
		PlayerPrefs.SetInt ("LockOnLevel_1_1", 1);
	}

	public void ChangeText(){
		mainMenuTextObj.text = "Não aponte esse dedo para mim se não vou cortar seu bolsa família!";
	}
}
