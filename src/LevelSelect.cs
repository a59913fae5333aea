/*
 * Slides a chapter container sideways by chapterIncrement for each button press, and sums saved
 * stars to grant or take back the second uniform. Start totals the stars for chapter 1, levels 1
 * to 15, and sets the uniform keys. The button handlers only raise flags. LateUpdate starts a Lerp
 * once the container rests on its last target, then clears the flags on arrival. Update returns to
 * the main menu when x equals chapterIncrement.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {

	public Transform chaptersContainer;
	public int numberOfChapters;

	private float speed;
	private bool timeToMove;
	private bool isMoving;

	public float chapterIncrement;
	public Button leftButton;
	public Button rightButton;

	public Text totalStarsText;
	public int totalStars;
	private Vector3 containerInitialPos;
	private Vector3 containerFinalPos;
	private bool moveRight;
	private bool moveLeft;
	public Text objective45Text;

	void Start () {
		
		totalStars = 0;
		moveRight = false;
		moveLeft = false;
		speed = 0;
		// This overwrites any inspector value with 640.
		chapterIncrement = 640.0f; 
		containerInitialPos = chaptersContainer.transform.position;
		containerFinalPos = containerInitialPos;

		// i runs from 1 to 15, chapter 1 only, so the maximum is 15 × 3 = 45, matching the
		// threshold below. Missing keys add 0.
		for (int i = 1; i < 16; i ++) {
			totalStars += PlayerPrefs.GetInt ("StarsOnLevel_1_" + i);
		} // pega todas a chave de todas as fases e soma

		if (!PlayerPrefs.HasKey("Uniform1_ulock")) {
			PlayerPrefs.SetInt ("Uniform1_ulock", 1);
		}

		if (!PlayerPrefs.HasKey("Uniform2_ulock")) {
			PlayerPrefs.SetInt ("Uniform2_ulock", 0);
		}

		if (totalStars >= 45) {
			PlayerPrefs.SetInt ("Uniform2_ulock", 1);
			objective45Text.text = "Parabéns, você conseguiu as 45 estrelas! Pause o jogo e troque de uniforme!";
		}

		else {
			// Below 45 stars, every visit revokes uniform 2 and forces the selection back to
			// uniform 1.
			PlayerPrefs.SetInt ("Uniform2_ulock", 0);
			PlayerPrefs.SetInt ("SelectedUniform", 1);
		}
	}

	void Update () {
		// This is an exact float comparison. Lerp with t at 1 or more lands exactly on the target,
		// so starting at x 0, one left move reaches 640 and exits to the main menu.
		if (chaptersContainer.transform.position.x == chapterIncrement) {
			BackToMainMenu ();
		}
		totalStarsText.text = totalStars.ToString ();
	}

	public void NextChapter () {
		moveRight = true;
	}	public void PreviousChapter () {
		moveLeft = true;
	}

	public void BackToMainMenu () {
		Application.LoadLevel ("MainMenu");
	}

	void LateUpdate () {
		// The right button is dimmed at the last chapter. With 3 chapters that is x == -1280.
		if(chaptersContainer.transform.position.x == -(numberOfChapters-1)*chapterIncrement){
			rightButton.interactable = false;
			var c = rightButton.gameObject.transform.FindChild ("Image").gameObject.GetComponent<Image> ().color; // Pega a cor do gameObject
			c.a = 0.2f; // Muda a transparência do gameObject
			rightButton.gameObject.transform.FindChild ("Image").gameObject.GetComponent<Image> ().color = c;
		} else {
			rightButton.interactable = true;
			var c = rightButton.gameObject.transform.FindChild ("Image").gameObject.GetComponent<Image> ().color; // Pega a cor do gameObject
			c.a = 1f; // Muda a transparência do gameObject
			rightButton.gameObject.transform.FindChild ("Image").gameObject.GetComponent<Image> ().color = c;
		}// recupera alpha do botao direito



		// A move starts only when the container rests on its last target. A press during a slide
		// sets the flag, but the flag is cleared on arrival, so the press is dropped.
		if(moveRight && chaptersContainer.transform.position.x > -(numberOfChapters-1)*chapterIncrement && chaptersContainer.transform.position == containerFinalPos)
		{
			speed = 0;
			timeToMove = true;
			containerInitialPos = chaptersContainer.transform.position;
			containerFinalPos = containerInitialPos + new Vector3(-chapterIncrement, 0 ,0);
		} // move right

		// There is no left bound. A left move from the first chapter is what triggers the exit in
		// Update.
		if(moveLeft && chaptersContainer.transform.position == containerFinalPos)
		{
			speed = 0;
			timeToMove = true;
			containerInitialPos = chaptersContainer.transform.position;
			containerFinalPos = containerInitialPos + new Vector3(chapterIncrement, 0 ,0);
		} // move left
		if (timeToMove) // Entra nessa função com o menu escolhido
		{
			// Each frame adds deltaTime + 0.05. At 60 fps that is about 0.067, so the slide
			// finishes in about 15 frames.
			speed += Time.deltaTime + 0.05f;
			chaptersContainer.transform.position = Vector3.Lerp(containerInitialPos, containerFinalPos, speed);
			if(chaptersContainer.transform.position == containerFinalPos)
			{
				moveLeft = false;
				moveRight = false;
			}
		}
	} // move o menu com botoes
}
