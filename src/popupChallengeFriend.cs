/*
 * Shows a friend's name and picture for a challenge. OK runs the callback given to Setup and
 * leaves the popup open; Close destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class popupChallengeFriend : MonoBehaviour {

    public Text nameText;
    public Image profilePic;

    System.Action okClickedCallback;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Setup(Sprite friendSprite, string name, System.Action OKCallback)
    {
        nameText.text = name;
        profilePic.sprite = friendSprite;
        okClickedCallback = OKCallback;
    }

    public void OKClicked()
    {
        // Setup must have run first, or this callback is null.
        okClickedCallback();
    }

    public void CloseClicked()
    {
        Destroy(this.gameObject);
    }
}
