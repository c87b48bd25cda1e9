/*
 * Builds by hand the objects that the older friends, colour picker and popup scripts find by name
 * or through fields. Friends and both popups create their root inactive, bind fields, then
 * activate it, so the scripts' Awake and OnEnable see the bindings. ColourPicker leaves the canvas
 * active and builds every object in the same call, before any Start runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The older screens' objects that their scripts look up by name or bind by field.
/// </summary>
public static class LegacyScenes
{
    /// <summary>
    /// Creates a named empty object under parent; SetParent with false keeps its local position,
    /// rotation and scale at their defaults.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Text ChildText(GameObject parent, string name) { return Child(parent, name).AddComponent<Text>(); }

    // Canvas (Menu_MultiplayerFriendsScript) > FriendsPanel > FriendsPlaying, NoFriendButton; the friend button
    // template has FriendPicture and FriendName/Text.
    public static void Friends()
    {
        // The holder stays inactive, so the button template under it never wakes, while the button
        // itself keeps activeSelf true.
        var holder = new GameObject("Templates");
        holder.SetActive(false);
        GameObject button = Child(holder, "FriendButton");
        Child(button, "FriendPicture").AddComponent<Image>();
        ChildText(Child(button, "FriendName"), "Text");
        button.AddComponent<Menu_MultiplayerFriendsButton>();

        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        GameObject panel = Child(canvas, "FriendsPanel");
        Child(panel, "FriendsPlaying");
        Child(panel, "NoFriendButton");
        // The template is bound while the canvas is still inactive; activating it next runs the
        // script's Awake and OnEnable with the prefab already set.
        canvas.AddComponent<Menu_MultiplayerFriendsScript>().friendButtonPrefab = button;
        canvas.SetActive(true);
    }

    // Canvas (Menu_MultiplayerSetupScript) > PlayerNameText; "Button"; swatches PlayerColourButton_00..04; the exit.
    public static void ColourPicker()
    {
        var canvas = new GameObject("Canvas");
        ChildText(canvas, "PlayerNameText");
        // The canvas is active, so this script's Awake runs here, before the swatches and exit
        // exist; they are all in place before its Start on a later frame.
        canvas.AddComponent<Menu_MultiplayerSetupScript>();
        new GameObject("Button").AddComponent<Button>();
        for (int i = 0; i < 5; i++)
        {
            // i from 0 to 4 gives PlayerColourButton_00 to PlayerColourButton_04.
            var swatch = new GameObject("PlayerColourButton_0" + i);
            swatch.AddComponent<Image>();
            swatch.AddComponent<EventTrigger>();
            swatch.AddComponent<PlayerColourButtonScript>();
        }
        var exit = new GameObject("ExitButton");
        exit.AddComponent<EventTrigger>();
        exit.AddComponent<Menu_MultiplayerSetupExitScript>();
    }

    public static popup_WinGame WinGame()
    {
        var view = new GameObject("Popup_WinGame");
        view.SetActive(false);
        view.AddComponent<Animator>();
        popup_WinGame script = view.AddComponent<popup_WinGame>();
        script.nameText = ChildText(view, "NameText");
        script.profilePic = Child(view, "ProfilePic").AddComponent<Image>();
        view.SetActive(true);
        return script;
    }

    public static popupMPMatchResult MatchResult()
    {
        var view = new GameObject("Popup_MPMatchResult");
        view.SetActive(false);
        popupMPMatchResult script = view.AddComponent<popupMPMatchResult>();
        script.nameText = ChildText(view, "NameText");
        script.profilePic = Child(view, "ProfilePic").AddComponent<Image>();
        script.lostText = ChildText(view, "LostText");
        view.SetActive(true);
        return script;
    }
}
