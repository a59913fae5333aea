// The start: it does the engine's part as host. It registers the scenes (the menus and the chapter's 15 levels),
// built in code (missing art is blank sprites), loads MainMenu and takes typed commands in place of the player's
// touches.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each scene builder only creates objects and sets their fields. The frame that loads a scene runs
/// the builder with waking held back, then wakes only the active objects, so objects built hidden
/// get no Awake until something shows them.
/// </summary>
public static class Game {

	/// <summary>
	/// Registration order fixes the scene indices: MainMenu is 0, levelSelect is 1, and Level_1_1
	/// through Level_1_15 are 2 through 16. Application.LoadLevel finds a name by its index in this
	/// list.
	/// </summary>
	static Game () {
		Host.Register ("MainMenu", MainMenuScene);
		Host.Register ("levelSelect", LevelSelectScene);
		// The foreach variable is fresh on each pass, so each lambda keeps its own number.
		// Level_1_7 builds with 7, not with the last value 15.
		foreach (var n in Enumerable.Range (1, 15)) Host.Register ("Level_1_" + n, () => LevelScene (n));
	}

	public static void Main () {
		// Prints the menu's first view, then the view after each typed line until input ends.
		Console.Write (Load ("MainMenu"));
		string line;
		while ((line = Console.ReadLine ()) != null) Console.Write (Run (line));
	}

	/// <summary>
	/// Loading only marks the scene as pending. Step's first frame replaces the scene at its end,
	/// and its second frame gives the new scripts their Start.
	/// </summary>
	public static string Load (string scene) {
		Application.LoadLevel (scene);
		return Step ();
	}

	// click OBJECT METHOD [NUMBER], touch OBJECT OTHER, move OBJECT X Y, wait SECONDS, load SCENE
	public static string Run (string line) {
		// Removing empty entries makes runs of spaces harmless. An empty line leaves no words, so
		// reading w[0] throws and the catch below answers "can't".
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			// An unknown name gives null, which is false in each guard below, so the command falls
			// to the default "can't".
			var o = w[0] == "wait" ? null : GameObject.Find (w[1]);
			switch (w[0]) {
			case "wait":
				// Frames are 1/60 s, so "wait 0.5" runs 30 frames and "wait 0.1" runs 6. A zero or
				// negative time runs none. The view comes straight back because the frames have
				// already run.
				for (int i = (int) Math.Round (Number (w[1]) * 60); i > 0; i--) Host.Frame ();
				return View ();
			// The optional number reaches the method through Host.Send, which converts it to the
			// parameter's type. "SelectUniform 2" passes 2f, and an int parameter receives 2. If
			// no component has the method, the guard fails and the command is refused.
			case "click" when o && o.SendMessage (w[2], w.Length > 3 ? Number (w[3]) : null):
				break;
			// Both objects need a Collider2D. Each gets OnTriggerEnter2D with the other's
			// collider, as a two-sided trigger contact would. A path such as "Spikes/Collision"
			// finds a child by its parent.
			case "touch" when o && o.GetComponent<Collider2D> () && GameObject.Find (w[2])?.GetComponent<Collider2D> () is Collider2D other:
				o.SendMessage ("OnTriggerEnter2D", other);
				other.gameObject.SendMessage ("OnTriggerEnter2D", o.GetComponent<Collider2D> ());
				break;
			// Only a registered scene name passes. Any other falls to the default.
			case "load" when Application.CanStreamedLevelBeLoaded (w[1]):
				return Load (w[1]);
			case "move" when o:
				// Depth is kept, so sprite layering and the camera's -10 are unaffected.
				o.transform.position = new Vector3 (Number (w[2]), Number (w[3]), o.transform.position.z);
				break;
			default:
				return "can't: " + line + "\n";
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			return "can't: " + line + "\n";
		}
		return Step ();
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	static float Number (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	// one frame, and one more when a scene was loaded, so that its scripts start
	static string Step () {
		// A message handled above may have asked for a scene, as a menu button does. In that case
		// the extra frame starts the new scene's scripts.
		if (Host.Frame ()) Host.Frame ();
		return View ();
	}

	// what a player would see
	static string View () {
		var v = "== " + Application.loadedLevelName + (AudioListener.pause ? " (audio paused)" : "") + "\n";
		// Lists every active Text by its object's name, so hidden screens such as GameOver stay
		// out until shown.
		foreach (var t in Object.FindObjectsOfType<Text> ()) v += t.name + ": " + t.text + "\n";
		v += "images:";
		// Each image is prefixed by its parent's name, and alpha is added only below 1. For
		// example, a dimmed button shows as "RightButton/Image alpha 0.2".
		foreach (var i in Object.FindObjectsOfType<Image> ()) v += " " + (i.transform.parent ? i.transform.parent.name + "/" : "") + i.name + (i.color.a < 1 ? " alpha " + i.color.a : "");
		v += "\nat:";
		// Only root objects with a sprite, camera or body are listed, so the player's limbs are
		// left out. Positions are rounded to at most two decimals, so 1.005 prints as 1 or 1.01,
		// never with trailing zeros.
		foreach (var t in Object.FindObjectsOfType<Transform> ().Where (t => !t.parent && (t.GetComponent<SpriteRenderer> () || t.GetComponent<Camera> () || t.GetComponent<Rigidbody2D> ())))
			v += " " + t.name + " (" + t.position.x.ToString ("0.##", CultureInfo.InvariantCulture) + ", " + t.position.y.ToString ("0.##", CultureInfo.InvariantCulture) + ")";
		v += "\nsongs:";
		// Only sources that are playing are listed; one-shot sounds print on the console instead.
		foreach (var a in Object.FindObjectsOfType<AudioSource> ().Where (a => a.isPlaying)) v += " " + a.clip.name;
		return v + "\n";
	}

	static GameObject Make (string name, GameObject parent = null, string tag = "Untagged") {
		var o = new GameObject (name) { tag = tag };
		// Parenting links the hierarchy for activation and name paths, but positions stay world
		// positions.
		if (parent) o.transform.parent = parent.transform;
		return o;
	}

	static T Add<T> (string name, GameObject parent = null, string tag = "Untagged") where T : Component, new () {
		return Make (name, parent, tag).AddComponent<T> ();
	}

	/// <summary>
	/// An object built hidden is skipped when the scene wakes its scripts. Those scripts get Awake
	/// and OnEnable only when it is later set active.
	/// </summary>
	static GameObject Hidden (GameObject o) {
		o.SetActive (false);
		return o;
	}

	static GameObject At (GameObject o, float x, float y, float z = 0) {
		o.transform.position = new Vector3 (x, y, z);
		return o;
	}

	// a blank sprite in the world
	static GameObject Thing (string name, float x, float y, string tag = "Untagged", float z = 0) {
		return At (Add<SpriteRenderer> (name, null, tag).gameObject, x, y, z);
	}

	static AudioClip Clip (string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// The file is read beside the running program. If it is missing, the scene build throws.
	/// </summary>
	static TextAsset Texts (string file) { return new TextAsset { text = File.ReadAllText (Path.Combine (AppContext.BaseDirectory, file)) }; }

	static void MainMenuScene () {
		// The title song's object starts inactive.
		var song = Hidden (Make ("OpenTitleSong"));
		song.AddComponent<MyUnitySingleton> ();
		song.AddComponent<AudioSource> ().clip = Clip ("titleSong");
		Make ("AudioOnOff").AddComponent<AudioOnOff> ();
		var menu = Add<MainMenu> ("MainMenu");
		menu.startLevel = "Level_1_1";
		menu.levelSelect = "levelSelect";
		menu.mainMenuTexts = Texts ("mainMenuTexts.txt");
		menu.mainMenuTextObj = Add<Text> ("MenuText");
		menu.objectWithSound = song;
	}

	static void LevelSelectScene () {
		var select = Add<LevelSelect> ("LevelSelect");
		// the container sits off the origin, as a UI object would
		select.chaptersContainer = At (Add<SpriteRenderer> ("Chapters").gameObject, 0, 1).transform;
		select.numberOfChapters = 3;
		select.leftButton = Add<Button> ("LeftButton");
		select.rightButton = Add<Button> ("RightButton");
		Add<Image> ("Image", select.leftButton.gameObject);
		Add<Image> ("Image", select.rightButton.gameObject);
		select.totalStarsText = Add<Text> ("TotalStars");
		select.objective45Text = Add<Text> ("Objective45");
		select.objective45Text.text = "Consiga as 45 estrelas do Episódio 1 para ganhar um uniforme novo!";
	}

	/// <summary>
	/// All fifteen levels share one layout, title and thresholds; only their number and the level
	/// that follows differ.
	/// </summary>
	static void LevelScene (int number) {
		var custom = Add<LevelCustom> ("LevelCustom");
		custom.startingLives = 3;
		custom.levelChapter = 1;
		custom.levelNumber = number;
		custom.levelTitle = "O primeiro dia";
		custom.levelObjective = "Colete as mandiocas e chegue ao fim da fase!";
		custom.pointsFor1Star = 100;
		custom.pointsFor2Stars = 200;
		custom.pointsFor3Stars = 300;
		// the chapter's last level unlocks the next chapter's first
		custom.nextLevelChapter = number < 15 ? 1 : 2;
		custom.nextLevelNumber = number < 15 ? number + 1 : 1;

		Make ("AudioOnOff").AddComponent<AudioOnOff> ();
		var audio = Add<AudioController> ("AudioController");
		audio.audioSource = audio.gameObject.AddComponent<AudioSource> ();
		audio.deathSound = Clip ("deathSound");
		audio.deathSong = Clip ("deathSong");
		audio.respawnSound = Clip ("respawnSound");
		audio.lifePickupSound = Clip ("lifePickupSound");
		audio.pickupSound = Clip ("pickupSound");
		audio.groundHitSound = Clip ("groundHitSound");
		audio.levelFinishSong = Clip ("levelFinishSong");
		audio.levelSong = Clip ("levelSong");
		Make ("LoadAd").AddComponent<LoadAd> ();

		// the splash starts before the pause menu, an order that Unity leaves open
		var splash = Add<LevelSplashScreen> ("Splash");
		splash.levelTitle = Add<Text> ("LevelTitle", splash.gameObject);
		splash.levelBreadCrumb = Add<Text> ("LevelBreadcrumb", splash.gameObject);
		splash.levelObjective = Add<Text> ("LevelObjective", splash.gameObject);

		// A plain grouping object holding the pause text, the lives and the uniforms. The manager
		// receives it as the pause screen.
		var pause = Make ("Pause Game");
		var pauseMenu = Add<PauseMenu> ("PauseMenu");
		pauseMenu.pauseTexts = Texts ("pauseTexts.txt");
		pauseMenu.pauseTextObj = Add<Text> ("PauseText", pause);
		Add<Text> ("PauseLives", pause).gameObject.AddComponent<LifeManager> ();
		var uniforms = Make ("Uniformes", pause);
		Add<Image> ("checkmark", Make ("Uniforme1", uniforms));
		Add<Image> ("checkmark", Make ("Uniforme2", uniforms));

		var over = Add<LevelOver> ("Results");
		over.breadcrumb = Add<Text> ("ResultBreadcrumb", over.gameObject);
		over.lifeNumber = Add<Text> ("ResultLives", over.gameObject);
		over.mandiocaNumber = Add<Text> ("ResultMandiocas", over.gameObject);
		over.timeSpent = Add<Text> ("ResultTime", over.gameObject);
		over.scoreLevel = Add<Text> ("ResultScore", over.gameObject);
		// The stars and the record badge start hidden, so each shows only when something activates
		// it.
		over.star1 = Hidden (Add<Image> ("Star1", over.gameObject).gameObject);
		over.star2 = Hidden (Add<Image> ("Star2", over.gameObject).gameObject);
		over.star3 = Hidden (Add<Image> ("Star3", over.gameObject).gameObject);
		over.newRecord = Hidden (Add<Image> ("NewRecord", over.gameObject).gameObject);

		var manager = Add<LevelManager> ("LevelManager");
		manager.deathParticle = Hidden (Thing ("DeathParticle", 0, 0));
		manager.respawnParticle = Hidden (Thing ("RespawnParticle", 0, 0));
		manager.mandiocaParticle = Hidden (Thing ("MandiocaParticle", 0, 0));
		manager.gameOverScreen = Hidden (Add<Text> ("GameOver").gameObject);
		manager.gameOverScreen.GetComponent<Text> ().text = "Fim de jogo!";
		// The results object is hidden, so LevelOver and its texts wake only when the level end
		// shows it.
		manager.levelOverScreen = Hidden (over.gameObject);
		manager.pauseMenuScreen = pause;
		manager.levelSplashScreen = splash.gameObject;
		manager.mask = Hidden (Add<Image> ("Mask").gameObject);
		manager.mask.AddComponent<Animator> ();
		manager.mainMenu = "MainMenu";
		manager.levelSelect = "levelSelect";
		manager.lifeNumberText = Add<Text> ("LifeNumber");
		manager.mandiocaNumberText = Add<Text> ("MandiocaNumber");
		manager.timerNumberText = Add<Text> ("Timer");
		// The test reads this knockback as the player's upward velocity at death. The respawn
		// delay is in seconds of scaled time.
		manager.deathKnockback = 10;
		manager.respawnDelay = 1;
		// Each sprite is a separate blank instance, so the tests can tell the uniforms apart by
		// identity.
		manager.uniform1bodySprite = new Sprite ();
		manager.uniform1upperArmSprite = new Sprite ();
		manager.uniform1lowerArmSprite = new Sprite ();
		manager.uniform2bodySprite = new Sprite ();
		manager.uniform2upperArmSprite = new Sprite ();
		manager.uniform2lowerArmSprite = new Sprite ();

		// The object must be named "Player", because KillPlayer and LevelEnd compare the other
		// collider's name with exactly that word.
		var player = Add<Player> ("Player");
		player.gameObject.AddComponent<Animator> ();
		player.gameObject.AddComponent<Rigidbody2D> ();
		player.gameObject.AddComponent<Collider2D> ();
		var body = Add<SpriteRenderer> ("Player_Body", player.gameObject).gameObject;
		var right = Add<SpriteRenderer> ("Player_Right_Arm", body).gameObject;
		var left = Add<SpriteRenderer> ("Player_Left_Arm", body).gameObject;
		// The order is body, right arm, left arm, right lower arm, left lower arm.
		player.bodyParts = new[] { body, right, left,
			Add<SpriteRenderer> ("Player_Right_Lower_Arm", right).gameObject, Add<SpriteRenderer> ("Player_Left_Lower_Arm", left).gameObject };
		var feet = Add<NoiseOnTouchGround> ("Feet", player.gameObject);
		feet.soundVolume = 0.5f;
		feet.gameObject.AddComponent<Collider2D> ();

		// The MainCamera tag lets Camera.main find it. It sits at z -10, behind the world at 0.
		var camera = At (Make ("Camera", null, "MainCamera"), 0, 0, -10);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraController> ();
		var parallax = Add<Parallax> ("Parallax");
		// The backgrounds sit at depths 1 and 2, behind the world at 0.
		parallax.backgrounds = new[] { Thing ("Background1", 0, 0, z: 1).transform, Thing ("Background2", 0, 0, z: 2).transform };
		parallax.smoothing = 10;

		// The respawn test expects the player and camera back at this (0, 1).
		At (Make ("LevelSettings"), 0, 1);
		foreach (var mandioca in new[] { Thing ("Mandioca1", 3, 1, "Mandioca"), Thing ("Mandioca2", 6, 1, "Mandioca") }) {
			mandioca.AddComponent<Collider2D> ();
			mandioca.AddComponent<Mandioca> ();
		}
		// The killing collider sits on a child named Collision, so commands reach it as
		// "Spikes/Collision" while the parent carries the KillPlayer tag.
		Make ("Collision", Thing ("Spikes", 9, 0, "KillPlayer")).AddComponent<Collider2D> ();
		Make ("GroundCollider", Thing ("Ground", 0, 0, "Ground")).AddComponent<Collider2D> ();
		// The level end sits at x 12, past the mandiocas at 3 and 6 and the spikes at 9.
		var end = Thing ("LevelEnd", 12, 1);
		end.AddComponent<Collider2D> ();
		end.AddComponent<LevelEnd> ();
	}
}
