/*
 * Adds a pointer-down entry to the EventTrigger already on this object; pressing it loads the
 * Menu_Multiplayer scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Menu_MultiplayerSetupExitScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// GetComponent is used rather than AddComponent, so the object must already carry an
		// EventTrigger.
		EventTrigger trigger = GetComponent<EventTrigger>();
		
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener ((data) => {OnPointerDownDelegate((PointerEventData)data); });

		trigger.triggers.Add (entry);
    }
	
	// Update is called once per frame
	void Update () {

	}

    public void OnPointerDownDelegate(PointerEventData data)
    {
        SceneManager.LoadScene("Menu_Multiplayer");
    }
}
