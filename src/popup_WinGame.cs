/*
 * Winner popup showing the opponent's name and optional picture. OK plays the outro animation
 * once. Update then times it against the current layer 0 state length and, once that time has
 * passed, destroys the popup and loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class popup_WinGame : MonoBehaviour {

    public Text nameText;
    public Image profilePic;

    /// <summary>
    /// Set once OK starts the outro; it drives the timer in Update and blocks repeat clicks.
    /// </summary>
    bool exit;
    float exitTimer;
    Sprite cachedSprite;
    bool animatorActive;

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (exit)
        {
            exitTimer += Time.deltaTime;
            // The length of the current layer 0 state is read on each frame, after the outro is
            // started.
            if(exitTimer > GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
            {
                AnimFinished();
            }
        }
	}

    public void Setup(Sprite friendSprite, string name)
    {
        nameText.text = name;
        // A null sprite keeps the picture already set on the prefab.
        if(friendSprite != null)
        {
            profilePic.sprite = friendSprite;
        }
    }

    public void OKClicked()
    {
        // Clicks after the outro has started are ignored, so the timer is not reset.
        if(exit)
        {
            return;
        }
        transform.GetComponent<Animator>().Play("MP_New_Winner_Outro");

        exit = true;
        exitTimer = 0.0f;
    }

    public void AnimFinished()
    {
        Destroy(gameObject);
        SceneManager.LoadScene("Menu_Main_Layout");
    }

}
