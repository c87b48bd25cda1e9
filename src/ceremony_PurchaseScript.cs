using UnityEngine;

public class ceremony_PurchaseScript : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Closes the purchase ceremony by destroying its own object.
    /// </summary>
    public void ExitClicked()
    {
        Destroy(gameObject);
    }
}
