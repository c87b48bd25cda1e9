using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Receives pointer events for a scrollable element. The stored click callback is never invoked
/// here.
/// </summary>
public class scrollableEventScript : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {

	private System.Action clickCallback;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetClickCallback (System.Action cb)
	{
		clickCallback = cb;
	}

	public void OnPointerUp(PointerEventData eventData)
	{


	}

	public void OnPointerDown (PointerEventData eventData)
	{
		Debug.Log ("OnPointerDown"); 
	}
}
