using UnityEngine;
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

    // The options menu: MenuButton_00 is the audio switch.
    public static void Options()
    {
        StoreScenes.BuildMenu<Menu_OptionsScript>("Menu_Options", new[] { "AUDIO" }, options => options.buttonSettings[0].OnClick.AddListener(options.AudioSwitch));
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

    public static void Answer(string popup, bool yes)
    {
        popupQuestionScript question = Find<popupQuestionScript>(popup);
        if (yes) question.onYesClick(); else question.onNoClick();
        TestWorld.Frames(1);
    }
}
