/*
 * Waits for the Animator's layer-0 state to play through once, then loads Startup when globals are
 * not yet initialised and the main menu otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_SplashScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		float normTime = GetComponent<Animator>().GetCurrentAnimatorStateInfo (0).normalizedTime;
		if (normTime >= 1.0f) {
            if (!globals.initialized)
            {
                SceneManager.LoadScene("Startup");
            }
            else
            {
                SceneManager.LoadScene("Menu_Main_Layout");
            }
        }
	}
}
