/*
 * General dialog used in three modes: yes/no, a single OK, or a credit purchase. Each button runs
 * its stored callback when one is set, then destroys the popup. Purchase mode routes Yes through
 * YesPurchaseCallback, which spends credits, reports the outcome, and offers the credits shop on
 * failure.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class popupQuestionScript : MonoBehaviour {

    public delegate void OnOKClick();

    public Text yesText;
    public Text noText;

    System.Action m_okCallback;
    System.Action m_yesCallback;
    System.Action m_noCallback;
    /// <summary>
    /// Receives whether the credits were spent and the cost that was asked.
    /// </summary>
    System.Action<bool, int> m_purchaseCallback;

    /// <summary>
    /// Saved by SetPurchaseCallbacks for YesPurchaseCallback to spend later.
    /// </summary>
    int m_purchaseCost;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void onYesClick()
    {
        // A missing callback is allowed; the popup still closes.
        if (m_yesCallback != null)
            m_yesCallback();

        Destroy(this.gameObject);
    }

    public void onNoClick()
    {
        if (m_noCallback != null)
            m_noCallback();

        Destroy(this.gameObject);
    }

    public void onOKClick()
    {
        if (m_okCallback != null)
            m_okCallback();

        Destroy(this.gameObject);
    }

    /// <summary>
    /// The button labels default to YES and NO when not given.
    /// </summary>
    public void SetCallbacks(System.Action yesCB, System.Action noCB, string text, string YesText = "YES", string NoText = "NO")
    {
        m_yesCallback = yesCB;
        m_noCallback = noCB;
        transform.Find("QuestionText").GetComponent<Text>().text = text;
        yesText.text = YesText;
        noText.text = NoText;
    }

    public void SetOKCallbacks(System.Action okCB, string text)
    {
        m_okCallback = okCB;
        transform.Find("QuestionText").GetComponent<Text>().text = text;
    }

    public void SetPurchaseCallbacks(System.Action<bool, int> purchaseCB, System.Action noCB, string text, int cost)
    {
        // Yes goes through this class rather than the caller, so credits are spent before
        // purchaseCB hears the result.
        m_yesCallback = YesPurchaseCallback;
        m_noCallback = noCB;
        string creditsText = "You have " + saveDataManager.Instance.PlayerData.GetCredits() + " Credits.";
        // Exactly one credit gives the singular "You have 1 Credit."; a balance of 5 gives "You
        // have 5 Credits."
        if(saveDataManager.Instance.PlayerData.GetCredits() == 1)
            creditsText = "You have " + saveDataManager.Instance.PlayerData.GetCredits() + " Credit.";

        transform.Find("QuestionText").GetComponent<Text>().text = text + "\n\n" + creditsText;
        m_purchaseCost = cost;
        m_purchaseCallback = purchaseCB;
    }

    public void YesPurchaseCallback()
    {
        // This result decides both what the caller is told and whether the store offer appears.
        bool purchaseOk = saveDataManager.Instance.PlayerData.UseCredits(m_purchaseCost);
        m_purchaseCallback(purchaseOk, m_purchaseCost);
        if(!purchaseOk)
        {
            // The new question's Yes loads the credits shop, and it has no No callback; it opens
            // before onYesClick destroys this popup.
            popupManager.Instance.PopupQuestion("You don't have enough credits! Buy more?", GoToCreditsStore, null, "YES");
        }
    }
    public void GoToCreditsStore()
    {
        SceneManager.LoadScene("Menu_CreditsShop");
    }
}
