using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu_MultiplayerTypeScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Local play has no action here.
    /// </summary>
    public void SelectLocal()
    {
    }

    public void SelectRandom()
    {
        SceneManager.LoadScene("Menu_JoinRandomGame");
    }

    /// <summary>
    /// Friend play has no action here.
    /// </summary>
    public void SelectFriend()
    {
    }

}
