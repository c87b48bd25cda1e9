using UnityEngine;

public class levelIconRowScript : MonoBehaviour {

	public GameObject buttonPrefab;

	MapScreen_LevelButtonScript[] buttons;

	int thisPage;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Three buttons at x = -380, 0 and 380, numbered from levelOffset. Row 8 of a puzzle pack gets
	/// only the first two.
	/// </summary>
	public void Setup(int levelOffset, int puzzlePack = -1, int puzzlePackRow = -1)
	{
		// Use one button less in the last row of a puzzle pack
		int childCount = 3; 
		if( (puzzlePack != -1) && (puzzlePackRow == 8) ){
			childCount = 2;
		}

		// Add the buttons
		buttons = new MapScreen_LevelButtonScript[childCount];
		for (int i = 0; i < childCount; ++i){
			// Earlier buttons are not removed here, so calling Setup again adds more children.
			buttons[i] = (GameObject.Instantiate (buttonPrefab)).GetComponent<MapScreen_LevelButtonScript> ();
			buttons [i].transform.SetParent (this.transform);
		}
					
		// Update the position of the buttons
		buttons [0].transform.localPosition = new Vector3 (-380f, 0f);
		buttons [1].transform.localPosition = new Vector3 (0f, 0f);
		if(childCount == 3)
			buttons [2].transform.localPosition = new Vector3 (380f, 0f);

		// Update the text on the button
		for (int i = 0; i < childCount; i++) {
			buttons [i].Setup (levelOffset + i);
		}
	}

	/// <summary>
	/// Must be called after Setup, since buttons is null until then. Scale is reset before Enter or
	/// Activate runs.
	/// </summary>
	public void SetActive(bool active, bool onEnter)
	{
		for (int i = 0; i < buttons.Length; ++i)
		{
			buttons[i].gameObject.SetActive (active);
			buttons[i].transform.localScale = new Vector3 (1f, 1f, 1f);
			if (active)
			{
				if (onEnter)
				{
					buttons[i].Enter ();
				} 
				else
				{
					buttons[i].Activate ();
				}
			}
		}
	}	
}
