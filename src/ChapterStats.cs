/*
 * Links chapters into a chain through prevChapter and nextChapter and changes their look as the
 * player moves between them. CheckChapter walks forward along the chain, recording which
 * neighbours exist. OnEnter recolours this chapter, plays its show tween and calls OnExit on both
 * neighbours.
 */
using UnityEngine;

public class ChapterStats : MonoBehaviour
{
	public bool hasPrevChapter { get; private set; }
	public bool hasNextChapter { get; private set; }
	public ChapterStats prevChapter;
	public ChapterStats nextChapter;

	public LevelStats[] levels;
	public UITexture chapterTexture;
	public UITexture chapterIndicator;
	public Color chapterColor = Color.white;

	public UIPlayTween show;
	public UIPlayTween hide;
	public bool deactivateOnAwake;

	void Awake()
	{
		if (deactivateOnAwake)
			gameObject.SetActive (false);
	}

	public void CheckChapter()
	{
		hasPrevChapter = (bool)prevChapter;
		hasNextChapter = (bool)nextChapter;

		// A chapter whose first level is locked clears the forward link of the chapter before it.
		// isEnabled stays false until LevelStats.CheckLevel runs, so levels must be checked first.
		// Starting at the first chapter lets each chapter set its own flags before the next one
		// clears them.
		if (hasPrevChapter && !levels [0].isEnabled)
			prevChapter.hasNextChapter = false;

		if (hasNextChapter)
			nextChapter.CheckChapter ();
	}

	public void OnEnter()
	{
		chapterTexture.color = chapterColor;
		chapterIndicator.color = chapterColor;

		show.Play (true);

		if (hasPrevChapter)
			prevChapter.OnExit ();
		if (hasNextChapter)
			nextChapter.OnExit ();
	}

	public void OnExit()
	{
		chapterIndicator.color = Color.black;

		hide.Play (true);

	}

	[ContextMenu("asdasd")]
	private void Getui()
	{
			
	}
}
