/*
 * Drives one menu button. Setup copies an icon, label, optional scene name and UnityEvent from a
 * ButtonSettings and remembers the owning menu, and Start hooks a pointer-down listener onto the
 * object's EventTrigger. A press is ignored while the button is disabled or the parent menu
 * reports input disabled. Otherwise it locks the menu's input and plays a click sound. If an
 * Animator exists, it plays the click animation and waits that long before unlocking input and
 * running PerformClickAction; without one it does both at once. PerformClickAction fires the
 * stored event, then any code callback, then loads the named scene. Enable dims or restores the
 * child graphics and gates presses.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MainMenu_ButtonScript : MonoBehaviour {

    public GameObject Icon;

    private UnityEvent m_ClickEvent;
    private System.Action m_ClickCallback;

    private string m_LoadScene;
    private MenuBaseScript m_ParentMenu;

    private bool isEnabled = true;

    void Start()
    {
		// Expects an EventTrigger on the same object; the listener is added at runtime so clicks
		// fire on pointer down.
		EventTrigger trigger = GetComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
		trigger.triggers.Add(entry);
    }

    void Update()
    {
    }

    public void Setup(ButtonSettings settings, MenuBaseScript parentMenu)
    {
        // The parent menu is stored before the null check so input locking still works for a
        // button set up without settings.
        m_ParentMenu = parentMenu;

        if (settings == null)
        {
            return;
        }

        if (settings.Icon != null)
        {
            Icon.GetComponent<Image>().sprite = settings.Icon;
            Icon.GetComponent<Image>().SetNativeSize();
        }
        else if (Icon != null)
            Icon.SetActive(false);

        SetText(settings.name);
        m_LoadScene = settings.LoadScene;
        m_ClickEvent = settings.OnClick;
    }

    public void PulseIcon()
    {
        transform.GetComponent<Animator>().Play("Menu_SP_Icon");
    }

    public void Disable()
	{
	}

    public void SetClickCallback(System.Action cb)
    {
        m_ClickCallback = cb;
    }

    //----------------------------------
    //		event handlers
    //----------------------------------

	private void OnPointerDownDelegate(PointerEventData data) {

		if (!isEnabled)
			return;
		
		if (m_ParentMenu && m_ParentMenu.InputDisabled ())
		{
			return;
		}
		
		if (m_ParentMenu)
		{
			// Input stays locked until the click action runs, so a second press during the
			// animation is dropped by the check above.
			m_ParentMenu.DisableInput (true);
		}
		// play click sound
		AudioManager.Instance.PlayClip ("ButtonSimple");

		// play click animation
		if (transform.GetComponent<Animator> ()) {
			transform.GetComponent<Animator> ().Play ("Clicked");
			// The delay is the length of layer 0's current state as read right after Play.
			StartCoroutine (clickAnimCallback (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length));
		} else {
			if (m_ParentMenu)
				m_ParentMenu.DisableInput (false);
			PerformClickAction ();
		}
	}

	IEnumerator clickAnimCallback(float time) {
		yield return new WaitForSeconds(time);
		transform.GetComponent<Animator> ().Play ("Idle");
		if (m_ParentMenu)
			m_ParentMenu.DisableInput (false);	
		PerformClickAction ();
	}

    public void PerformClickAction()
    {
        // Unity event
        if (m_ClickEvent != null)
        {
            m_ClickEvent.Invoke();
        }

        // Click callback
        if (m_ClickCallback != null)
        {
            m_ClickCallback.Invoke();
        }

        // Scene load
        if (m_LoadScene != null && m_LoadScene != String.Empty)
        {
            // Runs last, after the event and callback; a null or empty name skips it.
            SceneManager.LoadScene(m_LoadScene);
        }
    }

    public void SetText(string text)
    {
       transform.Find("Text").GetComponent<Text>().text = text;
    }
	
	public void Enable(bool enable) {
		Color IMAGEColor = transform.Find("IMAGE").GetComponent<Image>().color;
		Color TextColor = transform.Find("Text").GetComponent<Text>().color;
		Color IconColor = transform.Find("Icon").GetComponent<Image>().color;
		float new_alpha;
		if (enable) {
			// Alpha is 1.0 when enabled and 0.2 when disabled, for the IMAGE, Text and Icon
			// children; colors are copied out, changed and written back because Color is a value
			// type.
			IMAGEColor.a = new_alpha = 1.0f;
			TextColor.a = new_alpha;
			IconColor.a = new_alpha;
		} else {
			IMAGEColor.a = new_alpha = 0.2f;
			TextColor.a = new_alpha;
			IconColor.a = new_alpha;
		}
		isEnabled = enable;
		
		transform.Find("IMAGE").GetComponent<Image>().color = IMAGEColor;
		transform.Find("Text").GetComponent<Text>().color = TextColor;
		transform.Find("Icon").GetComponent<Image>().color = IconColor;
	}
	
}
