/*
 * At Start, Init counts a button index through 3 rows of 15 columns, 45 in all. CreateLevelButton
 * instantiates the level button prefab as a child of this object.
 */
using UnityEngine;

public class menu_LevelMapScript : MonoBehaviour {
	public GameObject levelMapButtonPrefab;

	// Use this for initialization
	void Start () {
		Init();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Init() {
		int startX = 120;
		int startY = 380;
		int buttonIndex = 0;
		for( int row=0; row<3; row++ ) {
			for( int col=0; col<15; col++ ) {
				buttonIndex++;
			}
		}
	}

	private void CreateLevelButton( float x, float y, int index, bool unlocked ) {
		// Passing false keeps the prefab's local position, rotation and scale relative to this
		// parent.
		GameObject levelButton = Instantiate( levelMapButtonPrefab, transform, false );
		levelMapButtonScript buttonScript = levelButton.GetComponent<levelMapButtonScript>();
		if( globals.UNLOCK_ALL_LEVELS ) {
			unlocked = true;
		}
	}
}
