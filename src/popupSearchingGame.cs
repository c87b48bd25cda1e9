/*
 * Matchmaking popup that shows the searching box and holds any join result until at least five
 * seconds after creation. An early result is stored, and Update replays it once the timer runs
 * out. Code 3 (no internet) is handled at once. After the delay, 0 swaps to the no-opponent box, 1
 * closes and opens the match-found popup, and 2 closes with an error notice.
 */
using UnityEngine;

public class popupSearchingGame : MonoBehaviour {

    public GameObject searchingOpponentBox;
    public GameObject noOpponentBox;
    /// <summary>
    /// Counts down in Update from creation; results are held until it drops below zero.
    /// </summary>
    private float delayTimer = 5.0f;
    /// <summary>
    /// -1 means no join result has arrived yet.
    /// </summary>
    private int joinResult = -1;

    // Use this for initialization
    void Start () {
        searchingOpponentBox.SetActive(true);
        noOpponentBox.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        delayTimer -= Time.deltaTime;
        // Both conditions are needed: the delay must be over and a stored result must exist.
        if (delayTimer < 0.0f && joinResult != -1)
        {
            JoinCallback(joinResult);
        }
	}
    public void JoinCallback(int result)
    {
        // 3 means no internet connection
        if (result == 3)
        {
            Destroy(this.gameObject);
            popupManager.Instance.PopupNotification("YOU DO NOT APPEAR TO HAVE A WORKING INTERNET CONNECTION, THIS IS REQUIRED TO START A RANDOM MATCH");
        }
        else
        {
            // Use a 5(ish) second delay to allow the server to process the matchmaking
            if (delayTimer > 0.0f)
            {
                // Kept so Update can pass it back in once the delay ends.
                joinResult = result;
                return;
            }
            if (result == 0)
            {
                searchingOpponentBox.SetActive(false);
                noOpponentBox.SetActive(true);
            }
            else if (result == 1)
            {
                Destroy(this.gameObject);
                popupManager.Instance.PopupMatchFound();
            }
            else if (result == 2)
            {
                Destroy(this.gameObject);
                popupManager.Instance.PopupNotification("Error joining room");
            }
        }

    }
	public void PlayButton()
	{
		
	}
	
	/// <summary>
	/// Closes the popup only; nothing in this class stops the matchmaking.
	/// </summary>
	public void QuitBUtton()
	{
		Destroy(this.gameObject);
	}
}
