/*
 * Resolves a device clash. Delete removes multiplayer games, then clears friends, the Facebook
 * account and all local prefs, resets to device-ID login and restarts at Startup. Continue only
 * flags a relink and restarts.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class popup_DeviceClashScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Delete()
    {
        playfabManager.Instance.DeleteMultiplayerGames(DeleteGamesCallback);
    }

    private void DeleteGamesCallback(bool success)
    {
        socialManager.Instance.DeleteAllFriends();
        facebookManager.Instance.DeleteAccount();
        PlayerPrefs.DeleteAll();
        // Set after DeleteAll so the wipe cannot clear it before the Save below.
        playfabManager.Instance.SetLoginType(playfabManager.loginDeviceID);
        PlayerPrefs.Save();
        playfabManager.Instance.PlayFabId = string.Empty;
        SceneManager.LoadScene("Startup");
    }

    public void Continue()
    {
        PlayerPrefs.SetInt("relink_account", 1);
        playfabManager.Instance.PlayFabId = string.Empty;
        SceneManager.LoadScene("Startup");
    }
}
