/*
 * Turns a UI element into a button that runs a callback supplied by Setup, firing on pointer down
 * rather than on a full click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class Popup_ButtonScript : MonoBehaviour
{
    private System.Action m_ClickCallback;

    void Start()
    {
		// Needs an EventTrigger on the same GameObject. The listener reads the callback field only
		// when the event fires, so Setup may be called before or after Start.
		EventTrigger trigger = GetComponent <EventTrigger> ();
		EventTrigger.Entry entry = new EventTrigger.Entry ();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener ((data) => { OnPointerDownDelegate((PointerEventData)data); });
		trigger.triggers.Add (entry);
    }

    void Update()
    {

	}

	public void Setup(System.Action clickCallback, string text)
    {
        SetText(text);
        m_ClickCallback = clickCallback;
    }

    private void OnPointerDownDelegate(PointerEventData data)
    {
        if(m_ClickCallback != null)
        {
            m_ClickCallback.Invoke();
        }
    }

    public void SetText(string text)
    {
        this.transform.Find("Text").GetComponent<Text>().text = text;
    }
}
