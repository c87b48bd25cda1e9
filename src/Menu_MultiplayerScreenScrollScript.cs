using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Multiplayer list scroll view; Init only fetches the snap component and updates its layout.
/// </summary>
public class Menu_MultiplayerScreenScrollScript : MonoBehaviour {

	public GameObject mpButtonPrefab;

	VerticalScrollSnap m_ScrollBar;

	int m_iActiveButtons;

    // Use this for initialization
    void Start()
    {

    }


    public void Init()
    {
		
        m_ScrollBar = transform.GetComponent<VerticalScrollSnap>();
		m_ScrollBar.UpdateLayout ();
	}
	
	// Update is called once per frame
	void Update () {

	}
}
