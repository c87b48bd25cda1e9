/*
 * Holds a menu's header and help-text labels; Init finds the tooltip label under a scene object
 * named HELP, so SetToolTip needs Init first unless toolText was assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameworkOverlay;


public class MainMenu_SharedComponentsScript : MonoBehaviour {

    public Text menuHeaderText;
    public Text toolText;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init()
    {
      toolText = GameObject.Find("HELP").transform.Find("ToolText").GetComponent<Text>();
    }

    public void SetToolTip(string text)
    {
        toolText.text = text;
    }

    public void SetMenuText(string text)
    {
      menuHeaderText.text = text;
    }
}
