/*
 * Reloads the "Gameboard_2d_Layout" scene when the object is pressed, by registering a
 * pointer-down handler on its EventTrigger in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;

public class restartButtonScript : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Requires an EventTrigger component on the same GameObject.
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        // The cast holds because this entry only receives PointerDown events.
        entry.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
        trigger.triggers.Add(entry);

    }
    // Update is called once per frame
    void Update ()
    {
		
	}

    public void OnPointerDownDelegate(PointerEventData data)
    {
        SceneManager.LoadScene("Gameboard_2d_Layout");
    }
}
