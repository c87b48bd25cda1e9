using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Test screen for shop features; only Exit has an action.
/// </summary>
public class Menu_ShopTestScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void VideoTest()
    {
    }

    public void OfferwallTest()
    {
    }

    // Test Succesfull purchase
    public void PurchaseSucces()
    {

    }

    public void Exit()
    {
        SceneManager.LoadScene("Menu_Main_Layout");
    }
}
