/*
 * Account form. Start finds the message text and four input fields by name and wires up the save
 * button. ClickedSave validates the input before sending it to playfabManager.AddUsernamePassword,
 * whose callbacks write the outcome into the message text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_UsernamePasswordScript : MonoBehaviour {

    Text messageText;
    InputField userNameInput, emailInput, pwInput, pw2Input;

    bool mbSaving;

    // Use this for initialization
    void Start () {
        messageText =  GameObject.Find("ResultMessage").GetComponent<Text>();
        messageText.text = string.Empty;

        userNameInput =  GameObject.Find("UsernameInput").GetComponent<InputField>();
        emailInput = GameObject.Find("EmailInput").GetComponent<InputField>();
        pwInput = GameObject.Find("PasswordInput").GetComponent<InputField>();
        pw2Input = GameObject.Find("PasswordInput2").GetComponent<InputField>();

        Button btn = GameObject.Find("SaveButton").GetComponent<Button>();
        btn.onClick.AddListener(() => { ClickedSave(); } );
	}
	
	// Update is called once per frame
	void Update () {
	}

    void ClickedSave()
    {
        // mbSaving makes repeat clicks do nothing while a request is pending.
        if (mbSaving)
        {
            return;
        }
        mbSaving = true;
        messageText.text = string.Empty;

        // The rules are checked in order and only the first failure is shown; each failure clears
        // mbSaving so the form stays usable. For example, a two-letter username reports the
        // username rule even if the passwords also differ.
        if (userNameInput.text.Length < 3)
        {
            messageText.text = "Username must be at least 3 characters long.";
            mbSaving = false;
            return;
        }
        if (pwInput.text.Length < 6)
        {
            messageText.text = "Password must be at least 6 characters long.";
            mbSaving = false;
            return;
        }
        if (pwInput.text != pw2Input.text)
        {
            messageText.text = "Passwords don't match!";
            mbSaving = false;
            return;
        }
        // The email address is checked only for a length of at least 7 characters.
        if (emailInput.text.Length < 7)
        {
            messageText.text = "You must enter a valid e-mail address.";
            mbSaving = false;
            return;
        }

        // mbSaving stays true after a save; a refused save clears it so the user can try again.
        messageText.text = "Saving...";
        playfabManager.Instance.AddUsernamePassword(userNameInput.text, pwInput.text, emailInput.text,
            result => { messageText.text = "Username and password saved."; },
            error => { messageText.text = error.ErrorMessage; mbSaving = false; });
    }
}
