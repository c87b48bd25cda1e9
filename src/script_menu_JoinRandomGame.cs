using UnityEngine;
using UnityEngine.SceneManagement;

public class script_menu_JoinRandomGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Loads the multiplayer menu whatever the result value is.
	/// </summary>
	void JoinedRoom(int result)
	{
		SceneManager.LoadScene ("Menu_Multiplayer"); 

	}

}
