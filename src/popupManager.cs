/*
 * Builds each popup at runtime as a fresh GameObject tree: a named root, named children carrying
 * Text or Image components, and the popup's behaviour script. The script is wired up by assigning
 * its fields or calling its setup method. After setup, the displayed text is read back from the
 * children and logged through Show, so the log mirrors what the popup ended up showing. The busy,
 * loading and wait popups are cached in fields and relabelled on repeat calls. The others are
 * built anew on each call and returned to the caller.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Opens the game's popups. Each popup is a root object of the active scene, named after its kind
/// (Popup_Question, Popup_Notification, Popup_Purchase, Popup_BuyHints, Popup_Busy, Popup_Loading,
/// Popup_Wait, Popup_RateApp, Popup_ChallengeFriend, Popup_ListStart, Popup_FacebookAccount,
/// Popup_MatchFound, Popup_DeviceClash, Ceremony_Purchase), so GameObject.Find reaches it and a
/// scene load closes it. Its view holds only what the popup's script looks up or binds; what it
/// shows is also written to the log as "[Popup] ...".
/// </summary>
public class popupManager : MonoBehaviour
{
    /// <summary>
    /// Set on the first Instance access, which creates a host GameObject to carry the component.
    /// </summary>
    static popupManager instance = null;

    GameObject m_busyPopup;
    GameObject m_loadingPopup;
    GameObject m_waitPopup;

    public static popupManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject();
                go.name = "popupManager";
                instance = go.AddComponent<popupManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // Keeps the manager, and with it the cached popup fields, alive across scene loads. The
        // popups are scene objects and go with the scene, after which Unity's null check on those
        // fields reports them as gone.
        DontDestroyOnLoad(this);
    }

    //----------------------------------------
    //		VIEWS
    //----------------------------------------
    static GameObject View(string name)
    {
        // A new GameObject is placed at the root of the active scene, which is why GameObject.Find
        // can reach a popup by its name.
        GameObject go = new GameObject();
        go.name = name;
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = View(name);
        // transform.Find searches only direct children by name, so TextOf and ShowBuyHints rely on
        // the names given here.
        go.transform.SetParent(parent.transform);
        return go;
    }

    static Text ChildText(GameObject parent, string name, string text = "")
    {
        Text t = Child(parent, name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void Show(string line)
    {
        // Example: "Quit?\n\nProgress is lost\n" becomes "Quit? Progress is lost". Blank lines
        // collapse first, then each newline becomes a space, and the trailing space is trimmed.
        Debug.Log("[Popup] " + line.Replace("\n\n", "\n").Replace('\n', ' ').TrimEnd());
    }

    static string TextOf(GameObject view, string child)
    {
        // A missing child or a missing Text component makes this throw, so each popup must create
        // every child it logs.
        return view.transform.Find(child).GetComponent<Text>().text;
    }

    GameObject QuestionView(string name, out popupQuestionScript script)
    {
        GameObject view = View(name);
        // Created before the script is added and set up, so the setup call has a child to write
        // the question into.
        ChildText(view, "QuestionText");
        script = view.AddComponent<popupQuestionScript>();
        // These defaults stay until setup replaces them; the log reads the labels after setup.
        script.yesText = ChildText(view, "YesText", "YES");
        script.noText = ChildText(view, "NoText", "NO");
        return view;
    }

    GameObject BusyView(string name)
    {
        GameObject view = View(name);
        ChildText(view, "MessageText");
        popupBusyScript script = view.AddComponent<popupBusyScript>();
        // The field names are passed as strings, so they must stay in step with the fields of
        // popupBusyScript.
        FrameworkOverlay.OverlayBuilder.Bind(script, "m_versionNumber", Child(view, "VersionNumber").AddComponent<TextMeshProUGUI>());
        FrameworkOverlay.OverlayBuilder.Bind(script, "m_playfabID", Child(view, "PlayfabID").AddComponent<TextMeshProUGUI>());
        return view;
    }

    //----------------------------------------
    //		QUESTIONS AND NOTIFICATIONS
    //----------------------------------------
    public GameObject PopupQuestion(string text, Action yesCB, Action noCB = null, string yesText = "YES", string noText = "NO")
    {
        popupQuestionScript script;
        GameObject view = QuestionView("Popup_Question", out script);
        // Setup runs before logging, so the logged text is whatever the script put into
        // QuestionText.
        script.SetCallbacks(yesCB, noCB, text, yesText, noText);
        Show("Question: " + TextOf(view, "QuestionText") + " [" + script.yesText.text + "] [" + script.noText.text + "]");
        return view;
    }

    public GameObject PopupNotification(string text, Action okCB = null)
    {
        GameObject view = View("Popup_Notification");
        ChildText(view, "QuestionText");
        // OK-only variant: no yes/no label children are created, and the log always ends with a
        // single [OK].
        view.AddComponent<popupQuestionScript>().SetOKCallbacks(okCB, text);
        Show("Notification: " + TextOf(view, "QuestionText") + " [OK]");
        return view;
    }

    public GameObject PopupPurchase(string text, Action<bool, int> purchaseCB, int cost)
    {
        popupQuestionScript script;
        GameObject view = QuestionView("Popup_Purchase", out script);
        // The cost is passed on to the script, and the second callback slot is left null.
        script.SetPurchaseCallbacks(purchaseCB, null, text, cost);
        Show("Purchase: " + TextOf(view, "QuestionText") + " [" + script.yesText.text + "] [" + script.noText.text + "]");
        return view;
    }

    public GameObject PopupBuyHints(Action dismissedCB, Action updateHintsCB)
    {
        GameObject view = View("Popup_BuyHints");
        ChildText(view, "CreditsText");
        // Four purchase buttons named BuyButton_00 to BuyButton_03; ShowBuyHints rebuilds the same
        // names to read their labels.
        for (int i = 0; i < 4; i++)
        {
            GameObject button = Child(view, "BuyButton_0" + i);
            button.AddComponent<EventTrigger>();
            ChildText(button, "Text");
            button.AddComponent<Popup_ButtonScript>();
        }
        view.AddComponent<popup_BuyHintsScript>().Init(dismissedCB, updateHintsCB);
        // The coroutine runs on this long-lived manager and logs one frame later, after the new
        // popup's scripts have had their Start, so any text they fill in by then is included.
        StartCoroutine(ShowBuyHints(view));
        return view;
    }

    IEnumerator ShowBuyHints(GameObject view)
    {
        yield return null;
        // The popup may have been destroyed during that frame; Unity's overloaded null check
        // catches this, and nothing is logged.
        if (view != null)
        {
            string line = "BuyHints: " + TextOf(view, "CreditsText");
            for (int i = 0; i < 4; i++)
            {
                line += " [" + view.transform.Find("BuyButton_0" + i).Find("Text").GetComponent<Text>().text + "]";
            }
            Show(line);
        }
    }

    //----------------------------------------
    //		BUSY, LOADING AND WAIT
    //----------------------------------------
    // The busy, loading and wait popups are each made once and relabelled until destroyed.
    GameObject ShowBusy(ref GameObject popup, string name, string kind, string text)
    {
        // A repeat call while the popup exists only relabels and re-logs it, instead of stacking a
        // second copy.
        if (popup == null)
        {
            popup = BusyView(name);
        }
        popup.GetComponent<popupBusyScript>().SetText(text);
        Show(kind + ": " + TextOf(popup, "MessageText"));
        return popup;
    }

    static void DestroyPopup(ref GameObject popup)
    {
        if (popup != null)
        {
            Destroy(popup);
            // Clearing the field lets the next call build a new popup; a popup that is already
            // gone is skipped.
            popup = null;
        }
    }

    public GameObject PopupBusy(string text = "")
    {
        return ShowBusy(ref m_busyPopup, "Popup_Busy", "Busy", text);
    }

    public void PopupBusyDestroy()
    {
        DestroyPopup(ref m_busyPopup);
    }

    public void PopupLoading_SetText(string text)
    {
        // Creates the loading popup on first use; later calls only change its text.
        ShowBusy(ref m_loadingPopup, "Popup_Loading", "Loading", text);
    }

    public GameObject PopupWait(string text)
    {
        return ShowBusy(ref m_waitPopup, "Popup_Wait", "Wait", text);
    }

    public void DestroyWaitPopup()
    {
        DestroyPopup(ref m_waitPopup);
    }

    //----------------------------------------
    //		OTHER POPUPS
    //----------------------------------------
    public GameObject PopupRateApp()
    {
        GameObject view = View("Popup_RateApp");
        Popup_RateAppScript script = view.AddComponent<Popup_RateAppScript>();
        // Both arrays are sized for five stars before the loop fills them, and each star carries
        // its own index for the script.
        script.m_Stars = new rateStarScript[5];
        script.ratingText = new string[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject star = Child(view, "RateStar_" + i);
            // The lit overlay starts hidden, so no star shows as selected.
            Child(star, "RateStarOn").SetActive(false);
            script.m_Stars[i] = star.AddComponent<rateStarScript>();
            script.m_Stars[i].starIndex = i;
            // Gives "1 STAR" for index 0, and "2 STARS" up to "5 STARS" for the others.
            script.ratingText[i] = (i + 1) + (i == 0 ? " STAR" : " STARS");
        }
        ChildText(view, "AnswerText");
        // The follow-up buttons start hidden.
        Child(view, "NextButton").SetActive(false);
        Child(view, "ReviewButton").SetActive(false);
        Child(view, "LaterButton").SetActive(false);
        Show("RateApp: [1] [2] [3] [4] [5]");
        return view;
    }

    public GameObject PopupChallengeFriend(Sprite friendSprite, string name, Action okCB)
    {
        GameObject view = View("Popup_ChallengeFriend");
        popupChallengeFriend script = view.AddComponent<popupChallengeFriend>();
        script.nameText = ChildText(view, "NameText");
        script.profilePic = Child(view, "ProfilePic").AddComponent<Image>();
        // The fields are assigned before Setup so that it can write the name and picture into
        // them.
        script.Setup(friendSprite, name, okCB);
        Show("ChallengeFriend: " + script.nameText.text + " [OK] [Close]");
        return view;
    }

    public GameObject PopupListStart()
    {
        GameObject view = View("Popup_ListStart");
        popupSearchingGame script = view.AddComponent<popupSearchingGame>();
        script.searchingOpponentBox = Child(view, "SearchingOpponentBox");
        script.noOpponentBox = Child(view, "NoOpponentBox");
        Show("ListStart: searching for an opponent [Quit]");
        return view;
    }

    public GameObject PopupFacebookAccount(int otherAccountLevelNum)
    {
        GameObject view = View("Popup_FacebookAccount");
        Popup_FacebookAccountSelect script = view.AddComponent<Popup_FacebookAccountSelect>();
        script.deleteText = ChildText(view, "DeleteText");
        // deleteText is assigned before the setup call, and the log reads it after that call.
        script.SetOtherAccountDetails(otherAccountLevelNum);
        Show("FacebookAccount: " + script.deleteText.text + " [Delete] [Keep] [Exit]");
        return view;
    }

    public GameObject PopupMatchFound()
    {
        GameObject view = View("Popup_MatchFound");
        popupMatchFound script = view.AddComponent<popupMatchFound>();
        script.playerNameText = ChildText(view, "PlayerNameText");
        // No setup call is made here, so the logged line carries no player name.
        script.playerPic = Child(view, "PlayerPic").AddComponent<Image>();
        Show("MatchFound: [OK]");
        return view;
    }

    public GameObject PopupDeviceClash()
    {
        GameObject view = View("Popup_DeviceClash");
        // Only the script is added; no child objects are created for this popup.
        view.AddComponent<popup_DeviceClashScript>();
        Show("DeviceClash: [Delete] [Continue]");
        return view;
    }

    public GameObject PurchaseCeremony()
    {
        GameObject view = View("Ceremony_Purchase");
        view.AddComponent<ceremony_PurchaseScript>();
        Show("PurchaseCeremony: [Exit]");
        return view;
    }
}
