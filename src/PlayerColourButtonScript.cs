/*
 * Makes one colour swatch of the multiplayer setup menu. A pointer press reports the swatch index
 * to the Menu_MultiplayerSetupScript on the object named "Canvas". That menu then sets the
 * swatch's look through SetSelected, SetUnselected and Disable, which all read
 * colourScheme.mp_team_colours at the index given by Init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerColourButtonScript : MonoBehaviour 
{
    int m_iIndex;
    bool m_bDisabled;

	void Start () 
	{
        m_bDisabled = false;
        // Needs an EventTrigger on the same object; the press entry is added to it at runtime.
        EventTrigger trigger = GetComponent<EventTrigger>();
        var pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        pointerDown.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
        trigger.triggers.Add(pointerDown);

    }
    void Update()
    {
    }

    /// <summary>
    /// Must be called before any colour method, so the index points at the right palette entry.
    /// </summary>
    public void Init( int iIndex )
    {
        m_iIndex = iIndex;
    }

    public void OnPointerDownDelegate(PointerEventData data)
    {
        if( m_bDisabled )
            return;
        GameObject.Find("Canvas").GetComponent<Menu_MultiplayerSetupScript>().ColourIconInteraction(m_iIndex);
	}

    public void SetUnselected()
    {
        if( m_bDisabled )
            return;
        // Same hue at 10% alpha marks the swatch as unselected.
        transform.GetComponent<Image>().color = new Color( colourScheme.mp_team_colours[m_iIndex].r, colourScheme.mp_team_colours[m_iIndex].g, colourScheme.mp_team_colours[m_iIndex].b, 0.1f );
    }

    public void SetSelected()
    {
        if( m_bDisabled )
            return;
        transform.GetComponent<Image>().color = colourScheme.mp_team_colours[m_iIndex];
    }

    public Color GetColour()
    {
        return colourScheme.mp_team_colours[m_iIndex];
    }

    /// <summary>
    /// Fully transparent and lasting: later presses and selection changes are ignored.
    /// </summary>
    public void Disable()
    {
        m_bDisabled = true;
        transform.GetComponent<Image>().color = new Color( colourScheme.mp_team_colours[m_iIndex].r, colourScheme.mp_team_colours[m_iIndex].g, colourScheme.mp_team_colours[m_iIndex].b, 0f );
    }
}
