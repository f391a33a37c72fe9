/*
 * Shows "Continue" and the normal "New Game" only when the "Level1T" preference exists, and
 * otherwise shows only the alternative new-game button.
 */
using UnityEngine;

public class MainMenuButtons : MonoBehaviour 
{	
	public GameObject newGameMedium;
	public GameObject continueButton;
	public GameObject newGame;

	void Awake()
	{
		if(!PlayerPrefs.HasKey("Level1T"))
		{
			continueButton.SetActive(false);
			newGame.SetActive (false);
		}else
		{
			newGameMedium.SetActive (false);
		}
	} 
} 
