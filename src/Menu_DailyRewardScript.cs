using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_DailyRewardScript : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Runs every time this scene starts, passing the current timestamp.
		saveDataManager.Instance.AwardDailyReward (helper.GetCurrentTimestamp());

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ExitClicked()
	{
		SceneManager.LoadScene ("Menu_Main_Layout");
		// LoadScene completes on the next frame, so this line still runs in this scene.
		saveDataManager.Instance.SetGameActive (true);
	}
}
