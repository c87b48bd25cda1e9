using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu_DebugGameTypeScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each button loads its scene by name; the scene must be in the build settings.
	/// </summary>
	public void LoadSelectGame() {
		SceneManager.LoadScene( "Select_Game" );
	}

	public void LoadMatchGame() {
		SceneManager.LoadScene( "Match_Game" );
	}

	public void LoadSortGame() {
		SceneManager.LoadScene( "Sort_Game" );
	}
}
