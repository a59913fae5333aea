/*
 * Runs one level: Start finds the player, camera, audio, pause menu and the LevelSettings object,
 * puts the player at that object, counts "Mandioca"-tagged objects and adds a KillPlayer component
 * to each trap's "Collision" child. Each frame Update refreshes the life and pickup counters,
 * advances the static timer while timeStop is false, checks for game over and applies the uniform
 * saved in PlayerPrefs. Other scripts call RespawnPlayer, GiveLife and GiveMandioca.
 * LevelSplashScreen and LevelOver read or set timeStop, mask, niceTime and the counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelManager : MonoBehaviour {

	//pegar caminho
	private LevelCustom levelCustom;

	private Player player;
	private AudioController audioController;
	private PauseMenu pauseMenu;
	private Animator animator;
	private CameraController mainCamera;
	private GameObject levelStart;

	//pegar scripts de outras cenas
	public GameObject deathParticle;
	public GameObject respawnParticle;
	public GameObject mandiocaParticle;
	public GameObject gameOverScreen;
	public GameObject levelOverScreen;
	public GameObject pauseMenuScreen;
	public GameObject levelSplashScreen;
	public GameObject mask;
	public string mainMenu;
	public string levelSelect;
	public Text lifeNumberText;
	public Text mandiocaNumberText;
	public Text timerNumberText;

	public bool isDead;
	public float deathKnockback;
	public float respawnDelay;
	public int playerLifes;
	public int playerMandiocas;
	private int currentPoints;
	private int mandiocasInLevel;
	private GameObject openTitleSong;


	private GameObject[] t2uObjectsThatKillsPlayer; //t2u = tiled2unity
	private Transform t2uSingleThatKillsPlayer;

	public static float timer;
	public string niceTime;
	public bool timeStop;
	public int timeMinutes;
	public int timeSeconds;

	GameObject playerBody;
	GameObject playerRightUpperArm;
	GameObject playerLefttUpperArm;
	GameObject playerRightLowerArm;
	GameObject playerLeftLowerArm;

	public Sprite uniform1bodySprite;
	public Sprite uniform1upperArmSprite;
	public Sprite uniform1lowerArmSprite;

	public Sprite uniform2bodySprite;
	public Sprite uniform2upperArmSprite;
	public Sprite uniform2lowerArmSprite;


	void Awake () {
		// Awake runs before any Start, so all audio is paused from the first frame of the scene.
		AudioListener.pause = true;
	}

	void Start () {
		levelCustom = FindObjectOfType<LevelCustom> ();//pegar caminho
		pauseMenu = FindObjectOfType<PauseMenu> ();
		player = FindObjectOfType<Player> ();
		mainCamera = FindObjectOfType<CameraController> ();
		audioController = FindObjectOfType<AudioController> ();
		// The animator comes from the player, so the Player lookup must succeed first.
		animator = player.GetComponent<Animator> ();
		lifeNumberText = lifeNumberText.GetComponent<Text> ();
		mandiocaNumberText = mandiocaNumberText.GetComponent<Text> ();

		// The splash screen is shown first; LevelSplashScreen pauses the game and hides the splash
		// when LevelStart is called.
		levelSplashScreen.SetActive (true);
		pauseMenuScreen.SetActive(false);
		levelOverScreen.SetActive (false);

		//uniform change handle
		playerBody = GameObject.Find ("/Player/Player_Body");
		// These are absolute hierarchy paths. If a part is renamed or moved, Find returns null and
		// UniformHandle fails every frame.
		playerRightUpperArm = GameObject.Find("/Player/Player_Body/Player_Right_Arm");
		playerLefttUpperArm = GameObject.Find("/Player/Player_Body/Player_Left_Arm");
		playerRightLowerArm = GameObject.Find("/Player/Player_Body/Player_Right_Arm/Player_Right_Lower_Arm");
		playerLeftLowerArm = GameObject.Find("/Player/Player_Body/Player_Left_Arm/Player_Left_Lower_Arm");

		timer = 0.0f;
		playerMandiocas = 0;
		// The timer stays frozen until LevelSplashScreen.LevelStart sets timeStop to false.
		timeStop = true;
		isDead = false;
		// The starting lives come from LevelCustom, so a LevelCustom must be in the scene.
		playerLifes = levelCustom.startingLives;
		levelStart = GameObject.Find ("LevelSettings");

		ToStartLevel ();
		// The total is counted once, at start. With 12 tagged objects and 3 collected, the counter
		// reads "3/12".
		mandiocasInLevel = GameObject.FindGameObjectsWithTag ("Mandioca").Length;
		mandiocaNumberText.text = playerMandiocas + "/" + mandiocasInLevel;
		MakeTiled2UnityTrapsKill ();
		DestroyOpenTitleSong ();
	}

	void Update () {
		MaskOpen ();
		ShowGameOverScreen ();
		UniformHandle ();

		if (!timeStop) {
			// The timer is static, so it outlives this instance. Start resets it to zero on every
			// level load.
			timer += Time.deltaTime;
		}
		lifeNumberText.text = "x" + playerLifes;
		mandiocaNumberText.text = playerMandiocas + "/" + mandiocasInLevel;
	}

	/// <summary>
	/// The life is removed at once, before the coroutine. With 0 lives this gives -1, and the next
	/// Update shows game over.
	/// </summary>
	public void RespawnPlayer () {
		isDead = true;
		RemoveLife ();
		StartCoroutine ("RespawnPlayerCo");
	}

	public IEnumerator RespawnPlayerCo () {
		// RespawnPlayer has just set isDead, so this branch runs. It sets isDead false at its end,
		// so the respawn branch below runs in the same coroutine.
		if (isDead) {
			// Replaces the whole velocity with an upward push of deathKnockback.
			player.GetComponent<Rigidbody2D>().velocity = new Vector2 (0f, deathKnockback);
			audioController.PlayDeathSound ();
			audioController.PlayDeathSong (); 
			mainCamera.isFollowing = false;
			Instantiate (deathParticle, player.transform.position, player.transform.rotation);
			player.enabled = false;
			animator.Play ("Player_Dead");

			//respawn muda a cor do player
			foreach(GameObject child in player.bodyParts){
				// All body parts take this tint for 0.1 seconds and then go back to white.
				child.GetComponent<SpriteRenderer>().color = new Color (0.89411765f, 0.3372549f, 0.25490198f, 1f);
			}
			yield return new WaitForSeconds (0.1f);
			foreach(GameObject child in player.bodyParts){
				child.GetComponent<SpriteRenderer>().color = Color.white;
			}

			// The player stays disabled and the camera stays still for respawnDelay seconds before
			// the respawn.
			yield return new WaitForSeconds (respawnDelay);
			isDead = false;
		}
		
		if (!isDead) {
			Instantiate (respawnParticle, levelStart.transform.position, levelStart.transform.rotation);
			audioController.PlayRespawnSound ();
			ToStartLevel ();
			animator.Play ("Player_Idle 1");
			player.gameObject.SetActive (true);
			player.enabled = true;
			mainCamera.isFollowing = true;
		}
	}

	public void ToStartLevel () {
		// Only the position is moved. Velocity is left as it is.
		player.transform.position = levelStart.transform.position;
	}

	public void GiveLife () {
		audioController.PlayLifePickupSound ();
		// There is no upper cap on lives.
		playerLifes++;
	}

	public void RemoveLife () {
		// There is no lower bound. A negative count is what ShowGameOverScreen checks.
		playerLifes--;
	}

	public void GiveMandioca () {
		audioController.PlayPickupSound ();
		playerMandiocas++;
	}

	public void MakeTiled2UnityTrapsKill () {
		// Each tagged object must have a child named "Collision", or Find returns null and
		// AddComponent throws.
		t2uObjectsThatKillsPlayer = GameObject.FindGameObjectsWithTag ("KillPlayer");
		foreach (GameObject t2uSingle in t2uObjectsThatKillsPlayer) {
			t2uSingleThatKillsPlayer = t2uSingle.GetComponent<Transform>().Find ("Collision");
			t2uSingleThatKillsPlayer.gameObject.AddComponent<KillPlayer> ();
		}
	}

	public void DestroyOpenTitleSong () {
		openTitleSong = GameObject.Find ("OpenTitleSong");
		if (openTitleSong != null) {
			Destroy (openTitleSong);
		}
	} //existe um openTitleSong na cena do escritório 1, mas é destruído quando começa a tocar as músicas das fases. Então, quando entrar na fase 2, ele será deletado.
	  //Dessa forma, a música da fase 2 não ficará tocando em cima da música antiga.
	  //Se o usuário clicar na fase 1, ele pode ficar com a música por cima também por um tempo, então esse script foi criado para todas as fases do jogo.

	public void MaskOpen () {
		if (mask) {
			// A normalizedTime above 1 means the current state on layer 0 has played through once.
			// Checking for no transition avoids reading a state that is being left. The outer
			// check skips all this when no mask is assigned.
			if (mask.GetComponent<Animator>().GetCurrentAnimatorStateInfo (0).normalizedTime > 1 && !mask.GetComponent<Animator> ().IsInTransition (0)) {
				mask.SetActive (false);		
			}
		}
	} // usado quando a animação da máscara acaba. Todas as três primeiras linhas são para evitar erros no console.

	public void ShowGameOverScreen () {
		// Game over appears only below zero. With startingLives 3, lives go 2, 1, 0, -1, so the
		// fourth death ends the game.
		if (playerLifes < 0) {
			gameOverScreen.SetActive (true);
			player.gameObject.SetActive (false);
		}
	} //se as vidas forem menores que 0, mostra a tela de game over

	public void OnGUI()
	{
		// LevelOver reads timeMinutes, timeSeconds and niceTime from here. For example, timer
		// 125.7 gives 2 minutes and 5 seconds, shown as "2:05".
		timeMinutes = Mathf.FloorToInt (timer / 60);
		timeSeconds = Mathf.FloorToInt (timer - (timeMinutes * 60));
		niceTime = string.Format("{0:0}:{1:00}", timeMinutes, timeSeconds);

		timerNumberText.text = niceTime;
	} // em multiplas de 60, diferença dos segundos e multiplas de 60

		public void UniformHandle () {
		// Uniform 1 is written as the default when no choice is saved. Any saved value other than
		// 1 or 2 leaves the sprites and pause-menu checkmarks unchanged.
		if (!PlayerPrefs.HasKey ("SelectedUniform")) {
			PlayerPrefs.SetInt ("SelectedUniform", 1);
		}

		if (PlayerPrefs.GetInt ("SelectedUniform") == 1) {
			pauseMenu.uniform1check.SetActive (true);
			pauseMenu.uniform2check.SetActive (false);
			playerBody.GetComponent<SpriteRenderer> ().sprite = uniform1bodySprite;
			playerRightUpperArm.GetComponent<SpriteRenderer> ().sprite = uniform1upperArmSprite;
			playerLefttUpperArm.GetComponent<SpriteRenderer> ().sprite = uniform1upperArmSprite;
			playerRightLowerArm.GetComponent<SpriteRenderer> ().sprite = uniform1lowerArmSprite;
			playerLeftLowerArm.GetComponent<SpriteRenderer> ().sprite = uniform1lowerArmSprite;
		} else if (PlayerPrefs.GetInt ("SelectedUniform") == 2) {
			pauseMenu.uniform1check.SetActive (false);
			pauseMenu.uniform2check.SetActive (true);
			playerBody.GetComponent<SpriteRenderer> ().sprite = uniform2bodySprite;
			playerRightUpperArm.GetComponent<SpriteRenderer> ().sprite = uniform2upperArmSprite;
			playerLefttUpperArm.GetComponent<SpriteRenderer> ().sprite = uniform2upperArmSprite;
			playerRightLowerArm.GetComponent<SpriteRenderer> ().sprite = uniform2lowerArmSprite;
			playerLeftLowerArm.GetComponent<SpriteRenderer> ().sprite = uniform2lowerArmSprite;
		}
	}
}
