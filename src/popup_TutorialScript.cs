using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries no behaviour; Start and Update are empty.
/// </summary>
public class popup_TutorialScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
