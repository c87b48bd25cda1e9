/*
 * Overlay on the map screen that passes tile enter and exit triggers to the scroll script on
 * scrollView when one is assigned, and plays its own Outro state when Exit is called.
 */
using UnityEngine;

public class Menu_MapScreenUIOverlayScript : MonoBehaviour {

    public GameObject scrollView;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void TriggerEnterTiles()
    {
		if (scrollView != null) {
			scrollView.GetComponent<Menu_MapScreenScrollScript> ().TriggerEnterTiles ();
		}
	}

	public void TriggerExitTiles()
    {
		if (scrollView != null) {
			scrollView.GetComponent<Menu_MapScreenScrollScript> ().TriggerExitTiles ();
		}
	}

    public void Exit()
    {
        GetComponent<Animator>().Play("Outro");
    }
}
