// One test a job of the game, through the start's own scenes, then the rules that the jobs rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test drives the game through Game.Run and Game.Load and checks the printed view or saved
/// prefs. The engine's state is static and shared, which is why tests run one at a time and each
/// starts by loading a scene.
/// </summary>
public class Jobs {

	/// <summary>
	/// xUnit builds a new instance per test, so every test begins with no saved prefs.
	/// </summary>
	public Jobs () { PlayerPrefs.DeleteAll (); }

	// what the start prints for these commands, with what the stand-ins say on the console
	static string Run (params string[] lines) { return Capture (() => string.Concat (lines.Select (Game.Run))); }
	static string Load (string scene) { return Capture (() => Game.Load (scene)); }

	/// <summary>
	/// Console output is redirected, so the "[audio]" and "[ads]" lines land in the same text as
	/// the views, in the order they happened. The finally restores the console even when a command
	/// throws.
	/// </summary>
	static string Capture (Func<string> act) {
		var console = Console.Out;
		var log = new StringWriter ();
		Console.SetOut (log);
		try {
			log.Write (act ());
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	/// <summary>
	/// Opens level 1 and presses the splash's start button, so the level runs unpaused from here.
	/// </summary>
	static string Level () {
		Load ("Level_1_1");
		return Run ("click Splash LevelStart");
	}

	static T Find<T> () where T : Object { return Object.FindObjectOfType<T> (); }
	static string[] Lines (string file) { return File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, file)); }

	[Fact]
	public void MainMenuOpensWithARandomLineAndTheTitleSong () {
		var view = Load ("MainMenu");
		// The menu line is drawn at random, so any line of the file passes.
		Assert.Contains (Lines ("mainMenuTexts.txt"), line => view.Contains ("MenuText: " + line + "\n"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LockOnLevel_1_1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("IsAudioOn"));
		Assert.Contains ("songs: titleSong", view);
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void SoundSwitchIsSavedAndTheMenuFollowsIt () {
		Load ("MainMenu");
		Run ("click AudioOnOff SwitchAudio");
		Assert.Equal (0, PlayerPrefs.GetInt ("IsAudioOn"));
		Assert.True (AudioListener.pause);
		Run ("click AudioOnOff SwitchAudio");
		Assert.Equal (1, PlayerPrefs.GetInt ("IsAudioOn"));
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void MenuButtons () {
		Load ("MainMenu");
		Assert.Contains ("MenuText: Não aponte esse dedo", Run ("click MainMenu ChangeText"));
		PlayerPrefs.SetInt ("StarsOnLevel_1_1", 3);
		Run ("click MainMenu DeleteAllPlayerPrefs");
		Assert.False (PlayerPrefs.HasKey ("StarsOnLevel_1_1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LockOnLevel_1_1"));
		Assert.Contains ("== levelSelect", Run ("click MainMenu LevelSelect"));
		Load ("MainMenu");
		Assert.Contains ("== Level_1_1", Run ("click MainMenu NewGame"));
	}

	[Fact]
	public void TitleSongSurvivesLoadsAndASecondCopyGoesUntilALevel () {
		Load ("MainMenu");
		var song = GameObject.Find ("OpenTitleSong");
		Load ("levelSelect");
		Assert.Same (song, GameObject.Find ("OpenTitleSong"));
		Load ("MainMenu");
		Assert.Same (song, Find<MyUnitySingleton> ().gameObject);
		Assert.Single (Object.FindObjectsOfType<MyUnitySingleton> ());
		Load ("Level_1_1");
		Assert.Null (GameObject.Find ("OpenTitleSong"));
	}

	[Fact]
	public void LevelSelectSumsTheStarsAndUnlocksUniform2OnlyAt45 () {
		// Each level is finished with both mandiocas. Level 15 then points to chapter 2, level 1,
		// which is checked just below.
		for (int i = 1; i < 16; i++)
			Assert.Contains ("ResultBreadcrumb: Episódio 1 - Level " + i + "\n", Run ("load Level_1_" + i, "click Splash LevelStart",
				"touch Player Mandioca1", "touch Player Mandioca2", "touch Player LevelEnd"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LockOnLevel_2_1"));
		// An unknown scene is refused and loads nothing. The 6 frames of the wait leave the
		// current scene in place.
		Assert.StartsWith ("can't: load Nope\n", Run ("load Nope", "wait 0.1"));
		var view = Run ("load levelSelect");
		Assert.Contains ("TotalStars: 45", view);
		Assert.Contains ("Objective45: Parabéns", view);
		Assert.Equal (1, PlayerPrefs.GetInt ("Uniform2_ulock"));
		// Lowering one level from 3 to 2 stars drops the total to 44, and the uniform reward is
		// taken back.
		PlayerPrefs.SetInt ("StarsOnLevel_1_15", 2);
		PlayerPrefs.SetInt ("SelectedUniform", 2);
		view = Load ("levelSelect");
		Assert.Contains ("TotalStars: 44", view);
		Assert.DoesNotContain ("Parabéns", view);
		Assert.Equal (0, PlayerPrefs.GetInt ("Uniform2_ulock"));
		Assert.Equal (1, PlayerPrefs.GetInt ("SelectedUniform"));
	}

	[Fact]
	public void ChaptersSlideOneWidthTheLastDimsTheRightButtonAndRightOfTheFirstIsTheMenu () {
		Load ("levelSelect");
		var chapters = GameObject.Find ("Chapters").transform;
		// Half a second is 30 frames, enough for the slide to finish. The button's image is at
		// full alpha, so it prints with no alpha suffix and ends the line.
		Assert.Contains ("RightButton/Image\n", Run ("click LevelSelect NextChapter", "wait 0.5"));
		Assert.Equal (-640, chapters.position.x);
		// From the second chapter, one press reaches the third at -1280. The extra press on the
		// last chapter moves nothing, and the right button dims instead.
		Assert.Contains ("RightButton/Image alpha 0.2", Run ("click LevelSelect NextChapter", "wait 0.5", "click LevelSelect NextChapter", "wait 0.5"));
		Assert.Equal (-1280, chapters.position.x);
		Assert.False (Find<LevelSelect> ().rightButton.interactable);
		Run ("click LevelSelect PreviousChapter", "wait 0.5", "click LevelSelect PreviousChapter", "wait 0.5");
		Assert.Equal (0, chapters.position.x);
		// Going back from the first chapter opens the main menu.
		Assert.Contains ("== MainMenu", Run ("click LevelSelect PreviousChapter", "wait 0.5"));
	}

	[Fact]
	public void LevelOpensPausedBehindTheSplashUntilItsStartButton () {
		var view = Load ("Level_1_1");
		Assert.Contains ("LevelTitle: O primeiro dia\nLevelBreadcrumb: Episódio 1 - Level 1\nLevelObjective: Colete", view);
		// While the splash shows, the time scale is 0, so nothing timed by scaled time advances.
		Assert.Equal (0, Time.timeScale);
		view = Run ("click Splash LevelStart");
		Assert.DoesNotContain ("LevelTitle", view);
		Assert.Equal (1, Time.timeScale);
		Assert.Contains ("images: Mask", view);
		Assert.Contains ("songs: levelSong", view);
		// 1.1 s is 66 frames, so the timer shows one second, and the mask is gone by then.
		view = Run ("wait 1.1");
		Assert.Contains ("Timer: 0:01", view);
		Assert.DoesNotContain ("Mask", view);
	}

	[Fact]
	public void HudShowsLivesMandiocasAndMinutesAndSeconds () {
		var view = Level ();
		Assert.Contains ("LifeNumber: x3\nMandiocaNumber: 0/2\nTimer: 0:00", view);
		// 61.5 s is shown as 1:01: minutes, then seconds in two digits.
		Assert.Contains ("Timer: 1:01", Run ("wait 61.5"));
		Assert.Contains ("PauseLives: x3", Run ("click PauseMenu Pause"));
	}

	[Fact]
	public void MandiocaIsCollectedByThePlayer () {
		Level ();
		var view = Run ("touch Player Mandioca1");
		Assert.Contains ("[audio] pickupSound", view);
		Assert.Contains ("MandiocaNumber: 1/2", view);
		// The particle copy appears at the mandioca's own position.
		Assert.Contains ("MandiocaParticle(Clone) (3, 1)", view);
		Assert.Null (GameObject.Find ("Mandioca1"));
	}

	[Fact]
	public void ExtraLife () {
		Level ();
		var view = Run ("click LevelManager GiveLife");
		Assert.Contains ("[audio] lifePickupSound", view);
		Assert.Contains ("LifeNumber: x4", view);
	}

	[Fact]
	public void TrapKillsThePlayerWhoComesBackAtTheLevelStart () {
		Level ();
		var player = Find<Player> ();
		var body = GameObject.Find ("Player_Body").GetComponent<SpriteRenderer> ();
		// The player is moved off the start first, so the particle at (8, 1) and the later return
		// to (0, 1) are both visible.
		var view = Run ("move Player 8 1", "touch Player Spikes/Collision");
		Assert.Contains ("[audio] deathSound", view);
		Assert.Contains ("LifeNumber: x2", view);
		Assert.Contains ("DeathParticle(Clone) (8, 1)", view);
		Assert.Contains ("songs: deathSong", view);
		// The upward velocity equals the level's deathKnockback of 10.
		Assert.Equal (10, player.GetComponent<Rigidbody2D> ().velocity.y);
		Assert.False (Find<CameraController> ().isFollowing);
		Assert.False (player.enabled);
		Assert.True (player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Player_Dead"));
		Assert.True (body.color.g < 0.5f);
		// After 0.1 s the body's tint is back to full.
		Run ("wait 0.1");
		Assert.Equal (1f, body.color.g);
		// After the respawn delay of 1 s, the player and the following camera are both back at (0,
		// 1).
		view = Run ("wait 1");
		Assert.Contains ("[audio] respawnSound", view);
		Assert.Contains ("at: Player (0, 1) Camera (0, 1)", view);
		Assert.Contains ("RespawnParticle(Clone) (0, 1)", view);
		Assert.True (player.enabled);
	}

	[Fact]
	public void GameOverComesOnlyBelowZeroLives () {
		Level ();
		// Three deaths take the three lives to x0 without ending the game. Only the fourth, below
		// zero, shows the game over screen and removes the player.
		var view = Run ("touch Player Spikes/Collision", "touch Player Spikes/Collision", "touch Player Spikes/Collision", "wait 2");
		Assert.Contains ("LifeNumber: x0", view);
		Assert.DoesNotContain ("GameOver", view);
		view = Run ("touch Player Spikes/Collision", "wait 2");
		Assert.Contains ("GameOver: Fim de jogo!", view);
		Assert.Null (GameObject.Find ("Player"));
	}

	[Fact]
	public void PauseFreezesAndResumeRestartsAStoppedSong () {
		Level ();
		var view = Run ("click PauseMenu Pause");
		Assert.Contains (Lines ("pauseTexts.txt"), line => view.Contains ("PauseText: " + line + "\n"));
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause);
		// The song is stopped by hand, to show that Resume starts it again.
		Find<AudioController> ().audioSource.Stop ();
		view = Run ("click PauseMenu Resume");
		Assert.Contains ("[ads] banner hidden", view);
		Assert.DoesNotContain ("PauseText", view);
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause);
		Assert.Contains ("songs: levelSong", view);
		view = Run ("click PauseMenu LevelReload");
		Assert.Contains ("[ads] banner destroyed", view);
		Assert.Contains ("LevelTitle", view);
		Run ("click Splash LevelStart");
		view = Run ("click PauseMenu LevelSelect");
		Assert.Contains ("[ads] banner destroyed", view);
		Assert.Contains ("== levelSelect", view);
	}

	[Fact]
	public void ResumeKeepsTheAudioPausedWhenSoundIsOff () {
		// The sound is saved as off before the level opens, so the audio stays paused even while
		// time runs.
		PlayerPrefs.SetInt ("IsAudioOn", 0);
		Level ();
		Assert.Equal (1, Time.timeScale);
		Assert.True (AudioListener.pause);
	}

	[Fact]
	public void UniformsShowOnceUnlockedAndThePlayerWearsTheSavedOne () {
		Level ();
		Assert.DoesNotContain ("Uniforme", Run ("click PauseMenu Pause"));
		PlayerPrefs.SetInt ("Uniform2_ulock", 1);
		Level ();
		Assert.Contains ("Uniforme1/checkmark", Run ("click PauseMenu Pause"));
		// The number 2 reaches SelectUniform converted to the int its parameter asks for.
		var view = Run ("click PauseMenu SelectUniform 2");
		Assert.Equal (2, PlayerPrefs.GetInt ("SelectedUniform"));
		Assert.Contains ("images: Uniforme2/checkmark", view);
		Assert.DoesNotContain ("Uniforme1", view);
		var manager = Find<LevelManager> ();
		Assert.Same (manager.uniform2bodySprite, GameObject.Find ("Player_Body").GetComponent<SpriteRenderer> ().sprite);
		Assert.Same (manager.uniform2upperArmSprite, GameObject.Find ("Player_Left_Arm").GetComponent<SpriteRenderer> ().sprite);
		Assert.Same (manager.uniform2lowerArmSprite, GameObject.Find ("Player_Right_Lower_Arm").GetComponent<SpriteRenderer> ().sprite);
	}

	[Fact]
	public void CameraFollowsThePlayerAndBackgroundsMoveByTheirDepth () {
		Level ();
		// a step of 6 times −(−z), smoothed by 10 × 1/60
		Assert.Contains ("at: Player (6, 2) Camera (6, 2) Background1 (1, 0) Background2 (2, 0)", Run ("move Player 6 2"));
	}

	[Fact]
	public void FeetOnTheGroundMakeTheHitSound () {
		Level ();
		// The volume shows because the audio source prints any volume other than 1.
		Assert.Contains ("[audio] groundHitSound 0.5", Run ("touch Feet GroundCollider"));
	}

	[Fact]
	public void OnlyThePlayerCollectsOrDiesAndOnlyTheGroundSounds () {
		Level ();
		// The feet are not named Player, so the mandioca stays and no life is lost. Neither object
		// is ground, so no hit sound plays either.
		var view = Run ("touch Feet Mandioca1", "touch Feet Spikes/Collision");
		Assert.Contains ("LifeNumber: x3\nMandiocaNumber: 0/2", view);
		Assert.Contains ("Mandioca1 (3, 1)", view);
		Assert.DoesNotContain ("[audio]", view);
	}

	[Fact]
	public void LevelEndShowsTheResultsAndSavesThem () {
		Level ();
		var view = Run ("touch Player Mandioca1", "touch Player Mandioca2", "wait 2", "touch Player LevelEnd");
		Assert.Contains ("ResultBreadcrumb: Episódio 1 - Level 1\nResultLives: 3\nResultMandiocas: 2\nResultTime: 0:02\nResultScore: 380", view);
		Assert.Contains ("Results/Star1 Results/Star2 Results/Star3 Results/NewRecord", view);
		Assert.Contains ("songs: levelFinishSong", view);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (3, PlayerPrefs.GetInt ("StarsOnLevel_1_1"));
		Assert.Equal (380, PlayerPrefs.GetInt ("HighestScoreOnLevel_1_1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LockOnLevel_1_2"));
	}

	[Theory]
	[InlineData (301, 302, 303, 0)]
	[InlineData (300, 301, 302, 1)]
	[InlineData (0, 300, 301, 2)]
	[InlineData (0, 0, 300, 3)]
	public void StarsFollowTheLevelsThresholds (int for1, int for2, int for3, int stars) {
		Level ();
		var custom = Find<LevelCustom> ();
		custom.pointsFor1Star = for1;
		custom.pointsFor2Stars = for2;
		custom.pointsFor3Stars = for3;
		var view = Run ("touch Player LevelEnd");
		Assert.Contains ("ResultScore: 300", view);
		Assert.Equal (stars, PlayerPrefs.GetInt ("StarsOnLevel_1_1"));
		Assert.Equal (stars, Enumerable.Range (1, 3).Count (i => view.Contains ("Results/Star" + i)));
	}

	[Fact]
	public void ScoreNeverGoesBelowZeroAndTheLastLevelUnlocksNothing () {
		Level ();
		Find<LevelCustom> ().isLastLevel = true;
		// 31 seconds pull the score down to 0, which earns no star. With isLastLevel set, no
		// following level is unlocked.
		var view = Run ("wait 31", "touch Player LevelEnd");
		Assert.Contains ("ResultScore: 0", view);
		Assert.DoesNotContain ("Results/Star", view);
		Assert.False (PlayerPrefs.HasKey ("LockOnLevel_1_2"));
	}

	[Fact]
	public void SavedStarsAndBestScoreOnlyGoUp () {
		Level ();
		// The first clear saves 3 stars and 300 points. The slower second clear scores 150, which
		// replaces neither value and earns no record badge.
		Run ("touch Player LevelEnd", "click Results LevelReload", "click Splash LevelStart");
		var view = Run ("wait 15", "touch Player LevelEnd");
		Assert.Contains ("ResultScore: 150", view);
		Assert.DoesNotContain ("NewRecord", view);
		Assert.Equal (3, PlayerPrefs.GetInt ("StarsOnLevel_1_1"));
		Assert.Equal (300, PlayerPrefs.GetInt ("HighestScoreOnLevel_1_1"));
	}

	[Fact]
	public void ResultsReloadTheLevelOrShowTheInterstitialBeforeLevelSelect () {
		Level ();
		Run ("touch Player LevelEnd");
		Assert.Contains ("LevelTitle", Run ("click Results LevelReload"));
		Run ("click Splash LevelStart", "touch Player LevelEnd");
		var view = Run ("click Results NextLevel");
		Assert.Contains ("[ads] interstitial shown and closed", view);
		Assert.Contains ("== levelSelect", view);
	}

	[Fact]
	public void NextLevelWithNoInterstitialLoadedOpensLevelSelectAtOnce () {
		Level ();
		Run ("touch Player LevelEnd");
		// A new interstitial has never loaded, so NextLevel skips showing it.
		Find<LoadAd> ().interstitial = new GoogleMobileAds.Api.InterstitialAd ("none");
		var view = Run ("click Results NextLevel");
		Assert.DoesNotContain ("[ads] interstitial", view);
		Assert.Contains ("== levelSelect", view);
	}

	[Fact]
	public void LevelRequestsAHiddenBannerAndAnInterstitialAndDestroysTheBannerOnLeaving () {
		// On load, the banner is requested and hidden in that order, and the interstitial is
		// loaded at once.
		Assert.Contains ("[ads] banner loaded\n[ads] banner hidden", Load ("Level_1_1"));
		Assert.True (Find<LoadAd> ().interstitial.IsLoaded ());
		Assert.Contains ("[ads] banner shown", Run ("click LoadAd ShowBanner"));
		Assert.Contains ("[ads] banner hidden", Run ("click LoadAd HideBanner"));
		var view = Run ("click PauseMenu Quit");
		Assert.Contains ("[ads] banner destroyed", view);
		Assert.Contains ("== MainMenu", view);
	}
}
