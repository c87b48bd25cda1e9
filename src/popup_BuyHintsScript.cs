/*
 * Runs the hint shop popup. It wires four named buttons to three fixed hint packs and a return
 * action, spends credits through the player data and reports each purchase. Init must supply both
 * callbacks before a purchase succeeds or Return is pressed, since both are invoked without a null
 * check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class popup_BuyHintsScript : MonoBehaviour
{
    private System.Action m_HintsDismissedCB;
    private System.Action m_UpdateHints;

    // Use this for initialization
    void Start()
    {
        UpdateNumCredits();

        // The labels are separate from the prices passed below, so a price change needs both
        // edited.
        GameObject.Find("BuyButton_00").GetComponent<Popup_ButtonScript>().Setup(BuyHints_1, "5 Hints: 10 Credits");
        GameObject.Find("BuyButton_01").GetComponent<Popup_ButtonScript>().Setup(BuyHints_5, "20 Hints: 30 Credits");
        GameObject.Find("BuyButton_02").GetComponent<Popup_ButtonScript>().Setup(BuyHints_10, "50 Hints: 50 Credits");
        GameObject.Find("BuyButton_03").GetComponent<Popup_ButtonScript>().Setup(ReturnClicked, "RETURN TO GAME");
    }

    // Update is called once per frame
    void Update()
    {

    }





    public void Init(System.Action HintsDismissedCB, System.Action UpdateHints)
    {
        m_HintsDismissedCB = HintsDismissedCB;
        m_UpdateHints = UpdateHints;
    }

    public void ReturnClicked()
    {
        Destroy(this.gameObject);
        // Destroy only takes effect at the end of the frame, so the dismissal callback still runs.
        m_HintsDismissedCB();
    }

    public void BuyHints_1()
    {
        BuyHints(5, 10);
    }

    public void BuyHints_5()
    {
        BuyHints(20, 30);
    }

    public void BuyHints_10()
    {
        BuyHints(50, 50);
    }

    public void BuyHints(int numHints, int numCredits)
    {
        // UseCredits decides the purchase. When it returns false nothing is added and only the
        // shortage notice is shown.
        if (saveDataManager.Instance.PlayerData.UseCredits(numCredits))
        {
            saveDataManager.Instance.PlayerData.AddHints(numHints);
            UpdateNumCredits();
            // Lets the owner refresh its own hint display after the count changes.
            m_UpdateHints();

            string text;
            // Only a single hint takes the singular form; none of the three packs is 1, so they
            // all read "hints".
            if(numHints == 1)
            {
                text = "You just bought " + numHints + " hint!";
            }
            else
            {
                text = "You just bought " + numHints + " hints!";
            }

            popupManager.Instance.PopupNotification(text, null);
            AnalyticsManager.Instance.HintPurchase(numHints, "ingame");
            // Logs the spend as a credit sink and the hints gained as a source, both under the
            // gameplay and hint identifiers.
            FrameworkOverlay.MetricsService metricsService = CoreFramework.GlobalDirector.Service<FrameworkOverlay.MetricsService>();
            metricsService.LogSinkCreditsEvent(numCredits, FrameworkOverlay.MetricsIdentifiers.k_typeGameplay, FrameworkOverlay.MetricsIdentifiers.k_hint);
            metricsService.LogSourceEvent("Hint", numHints, FrameworkOverlay.MetricsIdentifiers.k_typeGameplay, FrameworkOverlay.MetricsIdentifiers.k_hint);
        }
        else
        {
            popupManager.Instance.PopupNotification("You do not have enough credits to buy these hints.", null);
        }
    }

    public void BuyCredits()
    {
        SceneManager.LoadScene("Menu_CreditsShop");
    }


    public void UpdateNumCredits()
    {
        GameObject.Find("CreditsText").GetComponent<Text>().text = "Credits: " + saveDataManager.Instance.PlayerData.GetCredits().ToString();
    }
}
