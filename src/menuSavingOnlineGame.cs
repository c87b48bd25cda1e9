using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen behaviour with no logic of its own.
/// </summary>
public class menuSavingOnlineGame : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}
}
