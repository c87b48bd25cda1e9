/*
 * Tutorial pager. Start shows page 0 and animates the button, and each click advances one page. A
 * click on the last page records in the inventory that the tutorial was shown and loads the
 * gameboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_TutorialScript : MonoBehaviour {

	public GameObject[] tutorialPages;
	public GameObject button;
	private int tutorial_page;

	// Use this for initialization
	void Start () {

		tutorialPages [0].SetActive (true);
		tutorialPages [1].SetActive (false);
		tutorialPages [2].SetActive (false);
		tutorial_page = 0;

		button.GetComponent<Animator>().Play("Menu_Button_Animate");
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void ClickedImage()
	{
		// The last page is tutorialPages.Length-1, e.g. with three pages the third click leaves.
		if (tutorial_page == tutorialPages.Length-1) {
			Inventory.Instance.SetItem (InventoryItem.kiTutorialDisplayed, 1);
			SceneManager.LoadScene ("Gameboard_2d_Layout");
		}
		else {
			tutorialPages [tutorial_page].SetActive (false);
			tutorial_page++;
			tutorialPages [tutorial_page].SetActive (true);
		}
	}
}
