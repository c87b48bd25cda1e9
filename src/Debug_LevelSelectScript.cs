/*
 * Debug level picker that keeps levelIndex zero-based while the input field shows it one-based.
 * Every frame Update rewrites the field, saves the index to PlayerPrefs and shows the level name
 * from dataStore. StartGame copies the index into globals and opens difficulty select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Debug_LevelSelectScript : MonoBehaviour {

#pragma warning disable 0649
	public Text levelName;
	public InputField levelSelect;
#pragma warning restore 0649

	private int levelIndex;

	
	// Use this for initialization
	void Start () {
		//Load puzzle list
		dataStore.Instance.LoadWordList();

		//Default value
		levelIndex = 0;


		//If there was a pref save then set the level to that
		if (PlayerPrefs.HasKey("debug_puzzleindex"))
		{
			levelIndex = PlayerPrefs.GetInt("debug_puzzleindex");
		}
	}

	void Update()
	{
		SetPuzzleNumber();
	}

	public void StartGame()
	{
		globals.selectedLevel = levelIndex;
		globals.selectedLevelIndex = levelIndex;
		SceneManager.LoadScene("Debug_DifficultySelect");
	}

	public void PuzzleNumberValueChanged(string value)
	{
		int newLevelIndex;
		if (int.TryParse(value, out newLevelIndex))
		{
			// Typing 5 stores index 4; text that does not parse leaves the index as it was.
			levelIndex = newLevelIndex - 1;
		}
	}

	public void SetPuzzleNumber()
	{
		int displayNum = levelIndex + 1;
		levelSelect.text = displayNum.ToString();

		PlayerPrefs.SetInt("debug_puzzleindex", levelIndex);
		PlayerPrefs.Save();

		levelName.text = dataStore.Instance.GetLevelName(levelIndex);
	}
}
