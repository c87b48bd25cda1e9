/*
 * Pointer-down handler for leaving a level detail view. It clears returned_from_game, then loads
 * the map screen in single player and the multiplayer menu otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class menuLevelDetail_QuitScript : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Uses the EventTrigger already on this object; none is added here.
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
		globals.returned_from_game = false;

		if(globals.is_single_player )
		{
            SceneManager.LoadScene( "Menu_MapScreen");
		}
		else
		{
            SceneManager.LoadScene( "Menu_Multiplayer");
		}
	}
}
