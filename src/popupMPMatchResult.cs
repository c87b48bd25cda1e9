/*
 * Multiplayer result popup showing the opponent's name, an optional picture and loss text; OK
 * loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class popupMPMatchResult : MonoBehaviour
{
    public Text nameText;
    public Image profilePic;
    public Text lostText;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup(Sprite friendSprite, string name)
    {
        nameText.text = name;
        // A null sprite keeps the picture already set on the prefab.
        if (friendSprite != null)
        {
            profilePic.sprite = friendSprite;
        }
    }
    public void SetLoseText(string text)
    {
        lostText.text = text;
    }

    public void OKClicked()
    {
        SceneManager.LoadScene("Menu_Main_Layout");
    }
}
