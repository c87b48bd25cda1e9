/*
 * Fills an achievement popup with the name and description that achievementManager returns for an
 * index. On exit it destroys the popup and then runs the callback stored by Setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class popupAchievementScript : MonoBehaviour {

    System.Action m_finishedCallback;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Setup(int achIndex, System.Action finishedCallback)
    {
        m_finishedCallback = finishedCallback;
        // Both texts sit under the TILE/TEXTBOX child path of the prefab.
        Text headText = transform.Find("TILE").transform.Find("TEXTBOX").transform.Find("LARGE_TEXT").GetComponent<Text>();
        Text subText = transform.Find("TILE").transform.Find("TEXTBOX").transform.Find("SMALLER_TEXT").GetComponent<Text>();

        headText.text = achievementManager.Instance.GetAchievementName(achIndex);
        subText.text = achievementManager.Instance.GetAchievementDesc(achIndex);
    }

    public void ExitClicked()
    {
        Destroy(gameObject);
        // Setup must run before this, or the stored callback is null; Unity defers Destroy to the
        // end of the frame, so the callback still runs here.
        m_finishedCallback.Invoke();
    }
}
