/*
 * Debug menu handlers that store a difficulty of 0, 1 or 2 in globals and clear the
 * daily-challenge flag before loading the game board scene; Back returns to the debug level select
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Debug_DifficultySelectScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Easy()
	{
		globals.selectedDifficulty = 0;
		globals.isDailyChallenge = false;
		SceneManager.LoadScene("Gameboard_2d_Layout");
	}

	public void Medium()
	{
		globals.selectedDifficulty = 1;
		globals.isDailyChallenge = false;
		SceneManager.LoadScene("Gameboard_2d_Layout");
	}

	public void Hard()
	{
		globals.selectedDifficulty = 2;
		globals.isDailyChallenge = false;
		SceneManager.LoadScene("Gameboard_2d_Layout");
	}

	public void Back()
	{
		SceneManager.LoadScene("Debug_LevelSelect");
	}
}
