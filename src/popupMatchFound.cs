using UnityEngine;
using UnityEngine.UI;

public class popupMatchFound : MonoBehaviour {
    public Text playerNameText;
    public Image playerPic;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Only closes the popup; no scene change happens here.
    /// </summary>
    public void OKClicked()
    {
        Destroy(gameObject);
    }
}
