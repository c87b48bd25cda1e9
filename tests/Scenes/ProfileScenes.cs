using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start up to the main menu, and the profile, options and account screens, each with only the objects
/// its script looks up by name or binds.
/// </summary>
public static class ProfileScenes
{
    public static void LogIn()
    {
        Engine.RegisterScene("Startup", StartScenes.BuildStartup);
        SceneManager.LoadScene("Startup");
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout"));
    }

    // MenuBaseScript wires MenuButton_00 (here the audio switch) and EXIT, and reads MainMenu_SharedComponents and HELP/ToolText.
    public static void Options()
    {
        var menu = new GameObject("Menu_Options");
        menu.SetActive(false);
        var script = menu.AddComponent<Menu_OptionsScript>();
        var audio = new ButtonSettings { name = "AUDIO", OnClick = new UnityEvent() };
        audio.OnClick.AddListener(script.AudioSwitch);
        script.buttonSettings = new[] { audio };
        MenuButton("MenuButton_00");
        MenuButton("EXIT");
        var shared = TestWorld.Make<MainMenu_SharedComponentsScript>("MainMenu_SharedComponents");
        shared.menuHeaderText = TestWorld.Make<Text>("Header", shared.transform);
        TestWorld.Make<Text>("ToolText", new GameObject("HELP").transform);
        menu.SetActive(true);
    }

    static void MenuButton(string name)
    {
        var button = new GameObject(name);
        button.AddComponent<EventTrigger>();
        button.AddComponent<Animator>();
        button.AddComponent<MainMenu_ButtonScript>();
        TestWorld.Make<Text>("Text", button.transform);
    }

    public static void Profile()
    {
        var menu = new GameObject("Menu_ProfileSetup");
        menu.SetActive(false);
        var script = menu.AddComponent<Menu_ProfileScript>();
        script.DisplayNameInput = TestWorld.Make<InputField>("DisplayNameInput", menu.transform);
        script.playerProfilePic = TestWorld.Make<Image>("ProfilePic", menu.transform);
        script.BlockedText = TestWorld.Make<Text>("BlockedText", menu.transform);
        script.BlockedInput = script.BlockedText.gameObject;
        script.BlockedInput.SetActive(false);
        script.facebookGreyedIcon = new GameObject("FacebookGreyedIcon");
        script.facebookGreyedIcon.transform.SetParent(menu.transform);
        menu.SetActive(true);
    }

    // The display name and username/password screens: a message, the named inputs and SaveButton.
    public static void Form<T>(params string[] inputs) where T : MonoBehaviour
    {
        TestWorld.Make<Text>("ResultMessage");
        foreach (string input in inputs) TestWorld.Make<InputField>(input);
        TestWorld.Make<Button>("SaveButton");
        TestWorld.Make<T>(typeof(T).Name);
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }

    public static string TextOf(string popup)
    {
        return GameObject.Find(popup).transform.Find("QuestionText").GetComponent<Text>().text;
    }

    public static void Answer(string popup, bool yes)
    {
        popupQuestionScript question = Find<popupQuestionScript>(popup);
        if (yes) question.onYesClick(); else question.onNoClick();
        TestWorld.Frames(1);
    }
}
