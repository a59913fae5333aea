using UnityEngine;
using UnityEngine.UI;

public class LevelOver : MonoBehaviour {

	private LevelCustom levelCustom;
	private LevelManager levelManager;
	private LoadAd loadAd;
	private AudioController audioController;


	//pegar texts e images dies outro script por GameObject
	public Text timeSpent;
	public Text lifeNumber;
	public Text mandiocaNumber;
	public Text scoreLevel;
	public Text breadcrumb;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject newRecord;

	int timeScore;
	int lifeScore;
	int mandiocaScore;
	int scoreFormat;
	int starsAchieved;


	void Start () {
		levelCustom = FindObjectOfType<LevelCustom> ();
		levelManager = FindObjectOfType<LevelManager> ();
		loadAd = FindObjectOfType<LoadAd> ();
		audioController = FindObjectOfType<AudioController> ();

		breadcrumb.text = "Episódio " + levelCustom.levelChapter + " - Level " + levelCustom.levelNumber; 

		audioController.PlayLevelFinishSong ();

		// This freezes scaled time for the results screen. Time.timeScale stays 0 across scene
		// loads until something sets it back.
		Time.timeScale = 0; 
		levelManager.mask.SetActive(true);
		levelManager.timeStop = true;

		lifeNumber.text = levelManager.playerLifes.ToString ();
		mandiocaNumber.text = levelManager.playerMandiocas.ToString ();
		timeSpent.text = levelManager.niceTime;

		// Every second costs 10 points, each life is worth 100, and each mandioca 50. For example,
		// 3 lives, 10 mandiocas and 0:40 give 300 + 500 − 400 = 400; at 1:30 the result would be
		// −100, clamped to 0.
		timeScore = ((levelManager.timeMinutes * 60) + levelManager.timeSeconds) * 10;
		lifeScore = levelManager.playerLifes * 100; //cada life multiplica pelo numero de pontos que a vida vale em pontos.
		mandiocaScore = levelManager.playerMandiocas * 50; //quantidade de mandiocas coletadas * pontos de uma mandioca.
		scoreFormat = lifeScore + mandiocaScore - timeScore;
		if (scoreFormat < 0) {
			scoreFormat = 0; //evita pontuação negativa
		}
		scoreLevel.text = scoreFormat.ToString();


		// This assumes pointsFor1Star ≤ pointsFor2Stars ≤ pointsFor3Stars. Stars are shown
		// cumulatively.
		if (scoreFormat < levelCustom.pointsFor1Star) {
			starsAchieved = 0;
		} else if (scoreFormat < levelCustom.pointsFor2Stars && scoreFormat >= levelCustom.pointsFor1Star) {
			star1.SetActive (true);
			starsAchieved = 1;
		} else if (scoreFormat < levelCustom.pointsFor3Stars && scoreFormat >= levelCustom.pointsFor2Stars) {
			star1.SetActive (true);
			star2.SetActive (true);
			starsAchieved = 2;
		} else if (scoreFormat >= levelCustom.pointsFor3Stars) {
			star1.SetActive (true);
			star2.SetActive (true);
			star3.SetActive (true);
			starsAchieved = 3;
		}
		//score achievement
		if (!levelCustom.isLastLevel) { // se não é o ultimo level, então ao vencer a fase atual, desbloquear o próximo
			print ("nao e o ultimo");
			// Writes 1 to the key of the next level, built from its chapter and number.
			PlayerPrefs.SetInt ("LockOnLevel_" + levelCustom.nextLevelChapter + "_" + levelCustom.nextLevelNumber, 1);
		}

		if (!PlayerPrefs.HasKey("StarsOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber)) { // se ainda não tem chave para esse level, salva as estrelas conquistadas
			PlayerPrefs.SetInt("StarsOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber, starsAchieved);
		}

		// Saved stars only ever go up, so a worse run keeps the old count.
		if (PlayerPrefs.GetInt ("StarsOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber) < starsAchieved) { // se o player ja tem a chave do level que acabou, compara o valor na chave com o número de estrelas conquistas nesse level 
			PlayerPrefs.SetInt("StarsOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber, starsAchieved);	//ex: se na chave deu 0 e ele consegui uma estrela, salva uma estrela
		}
		//new record
		if (!PlayerPrefs.HasKey("HighestScoreOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber)) {
			newRecord.SetActive (true);
			PlayerPrefs.SetInt ("HighestScoreOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber, scoreFormat);
		} // se ainda não existe a chave, salva o resultado
		// A tie with the saved best is not a new record, while the first finish always is.
		if (PlayerPrefs.GetInt ("HighestScoreOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber) < scoreFormat) {
			newRecord.SetActive (true);
			PlayerPrefs.SetInt("HighestScoreOnLevel_" + levelCustom.levelChapter + "_" + levelCustom.levelNumber, scoreFormat);
		} // compara se scoreformat é maior que chave


	}

	//usado pelo botao
	public void LevelReload () {
		// The scene switch happens at the end of the frame, so the song call still reaches this
		// scene's AudioController.
		Application.LoadLevel (Application.loadedLevel);
		audioController.PlayLevelSong ();
	}

	public void NextLevel () {
		// When an interstitial is loaded, this branch loads no scene itself.
		if (loadAd.interstitial.IsLoaded()) {
			loadAd.LoadInterstitial ();
		} else {
			Application.LoadLevel(levelManager.levelSelect);
		}
	}

}
