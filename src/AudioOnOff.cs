using UnityEngine;

public class AudioOnOff : MonoBehaviour {

	public bool isAudioOn;

	void Start () {
		isAudioOn = PlayerPrefs.GetInt ("IsAudioOn", 1) == 1; //sem chave salva, o som começa ligado
	}

	//usado pelo botao
	public void SwitchAudio () {
		isAudioOn = !isAudioOn;
		// Saved at once, so the next scene's Start reads the new setting.
		PlayerPrefs.SetInt ("IsAudioOn", isAudioOn ? 1 : 0);
	}
}
