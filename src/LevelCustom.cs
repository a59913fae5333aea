/*
 * Holds one level's settings: starting lives, chapter and number, texts, star thresholds and which
 * level follows.
 */
using UnityEngine;

public class LevelCustom : MonoBehaviour {

	public int startingLives;
	public int levelChapter;
	public int levelNumber;
	public string levelTitle;
	public string levelObjective;

	public int pointsFor1Star;
	public int pointsFor2Stars;
	public int pointsFor3Stars;

	public bool isLastLevel;
	public int nextLevelChapter;
	public int nextLevelNumber;
}
