/*
 * Busy popup that shows the app version at once, and the PlayFab ID once the login service reports
 * a connection. SetText can replace its message.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FrameworkOverlay;

public class popupBusyScript : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI m_versionNumber;
    [SerializeField] TextMeshProUGUI m_playfabID;
    LoginService m_loginService;

    // Use this for initialization
    void Start ()
    {
        m_loginService = CoreFramework.GlobalDirector.Service<LoginService>();
        // The lambda may run later, only when the connection is made.
        m_loginService.CallWhenConnected(() =>
        {
            m_playfabID.text = m_loginService.m_playFabID;
        });

        m_versionNumber.text = Application.version;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetText(string text)
    {
        // An empty string keeps the message already shown.
        if(text != "")
        {
            Text blockText = transform.Find("MessageText").GetComponent<Text>();
            blockText.text = text;
        }
    }
}
