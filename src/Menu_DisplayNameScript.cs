/*
 * Lets the player change their display name. Start finds the message text, input field and save
 * button by object name, fills in the current name if there is one, and wires the button to
 * ClickedSave. ClickedSave checks the entry before sending it to playfabManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_DisplayNameScript : MonoBehaviour
{
    Text messageText;
    InputField displayNameInput;

    bool mbSaving = false;

    // Use this for initialization
    void Start()
    {
        messageText = GameObject.Find("ResultMessage").GetComponent<Text>();
        messageText.text = string.Empty;

        displayNameInput = GameObject.Find("DisplayNameInput").GetComponent<InputField>();

        string displayName = playfabManager.Instance.DisplayName;
        if ( displayName != string.Empty && displayName != null ) 
        {
            displayNameInput.text = displayName;
        }

        Button saveButton = GameObject.Find("SaveButton").GetComponent<Button>();
        saveButton.onClick.AddListener(() =>
        {
            ClickedSave();
        });

        mbSaving = false;
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    void ClickedSave()
    {
        // Ignores further clicks while a save request is pending.
        if (mbSaving) { return; }
        mbSaving = true;

        messageText.text = string.Empty;
        // A name shorter than 3 characters, such as "ab", is refused locally. Clearing the flag
        // lets the player try again.
        if (displayNameInput.text.Length < 3)
        {
            messageText.text = "Display Name must be at least 3 characters long.";
            mbSaving = false;
            return;
        }
        // Re-saving the current name is refused without any request being sent.
        if (displayNameInput.text == playfabManager.Instance.DisplayName)
        {
            messageText.text = "This is already your display name.";
            mbSaving = false;
            return;
        }
        
        messageText.text = "Saving...";
        // mbSaving stays true after a save; a refused save clears it.
        playfabManager.Instance.SetDisplayName(displayNameInput.text, result => {
            // Only a result of 1 counts as success; any other value shows the error text.
            messageText.text = result == 1 ? "Display name saved." : "An error has occurred, please try again later."; mbSaving = result == 1; });
    }
}
