using UnityEngine;

/// <summary>
/// Maps the Android back key, which arrives as Escape, to scene navigation.
/// </summary>
public class AppButtons : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Check if Back was pressed this frame
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// If in the GameLevel, return to StageSelect
			if (Application.loadedLevelName == "GameLevel")
				Application.LoadLevel("StageSelect");
			// If in the MainMenu, exit the game
			else if (Application.loadedLevelName == "MainMenu")
				Application.Quit();
			// On any other level, return to MainMenu
			else
				Application.LoadLevel("MainMenu");
		}
	}
}
