/*
 * Works out from PlayerPrefs keys which levels are unlocked and which prizes were collected,
 * walking forward along the nextLevel chain. OnEnter and OnExit set the level label to the chapter
 * colour or to black.
 */
using UnityEngine;

public class LevelStats : MonoBehaviour
{
	public bool hasPrevLevel { get; private set; }
	public bool hasNextLevel { get; private set; }
	public bool isEnabled { get; private set; }
	public ChapterStats chapter;
	public LevelStats prevLevel;
	public LevelStats nextLevel;

	public int levelNumber;

	public UILabel levelIndicator;
	public GameObject[] prizes;

	public void CheckLevel()
	{
		hasPrevLevel = (bool)prevLevel;
		hasNextLevel = (bool)nextLevel;

		// For levelNumber 3, the unlock key is "Level3T" and prize 0 is shown only when "Level3I0"
		// exists.
		string prizeKey = "Level" + levelNumber + "I";

		if (PlayerPrefs.HasKey ("Level" + levelNumber + "T")) {
			isEnabled = true;
			for (int i = 0, length = prizes.Length; i < length; i++) {
				prizes [i].SetActive (PlayerPrefs.HasKey (prizeKey + i));
			}
		} else {
			isEnabled = false;
			// A locked level hides the forward link of the level before it, which has already set
			// its own flags when the walk starts from the first level.
			if (hasPrevLevel)
				prevLevel.hasNextLevel = false;

			for (int i = 0, length = prizes.Length; i < length; i++) {
				prizes [i].SetActive (false);
			}
		}

		if (hasNextLevel)
			nextLevel.CheckLevel ();
	}

	public void OnEnter()
	{
		levelIndicator.color = chapter.chapterColor;
	}

	public void OnExit()
	{
		levelIndicator.color = Color.black;
	}

	public void SetActivePrizes(bool activate)
	{
		foreach (GameObject prize in prizes) {
			prize.SetActive (activate);
		}
	}

	[ContextMenu("asdasd")]
	private void Getui()
	{

	}
}
