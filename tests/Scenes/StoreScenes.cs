using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The store menus (MenuBaseScript scenes) and a minimal map (Menu_MapScreen): only the objects their scripts look up
/// by name or bind by field; and the start up to the main menu as the host runs it.
/// </summary>
public static class StoreScenes
{
    /// <summary>Splash and Startup as the host builds them (extra adds objects to Startup); runs to the main menu.</summary>
    public static void Boot(Action extra = null)
    {
        StartScenes.Register();
        Engine.RegisterScene("Startup", () =>
        {
            StartScenes.BuildStartup();
            if (extra != null) extra();
        });
        SceneManager.LoadScene("Splash_Logo_Screen");
        if (!TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout", 60 * 120))
            throw new Exception("the start did not reach the main menu; scene " + Engine.ActiveScene);
    }

    /// <summary>
    /// Registers a menu scene: the menu object (T, set up by setup before its Start) with MainMenu_SharedComponents
    /// (header text, HELP/ToolText), one MenuButton_0i per name (Text, IMAGE, Icon) and EXIT.
    /// </summary>
    public static void Menu<T>(string scene, string[] buttons, Action<T> setup) where T : MenuBaseScript
    {
        Engine.RegisterScene(scene, () => BuildMenu(scene, buttons, setup));
    }

    public static void BuildMenu<T>(string scene, string[] buttons, Action<T> setup) where T : MenuBaseScript
    {
        var root = new GameObject(scene);
        root.SetActive(false);
        T menu = root.AddComponent<T>();
        menu.buttonSettings = new ButtonSettings[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            menu.buttonSettings[i] = new ButtonSettings { name = buttons[i], OnClick = new UnityEngine.Events.UnityEvent() };
            Button("MenuButton_0" + i, root.transform);
        }
        Button("EXIT", root.transform);
        var shared = new GameObject("MainMenu_SharedComponents");
        shared.transform.SetParent(root.transform, false);
        shared.AddComponent<MainMenu_SharedComponentsScript>().menuHeaderText = Child(shared, "Header").AddComponent<Text>();
        Child(Child(shared, "HELP"), "ToolText").AddComponent<Text>();
        setup(menu);
        root.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Button(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<EventTrigger>();
        go.AddComponent<Animator>();
        go.AddComponent<MainMenu_ButtonScript>();
        Child(go, "Text").AddComponent<Text>();
        Child(go, "IMAGE").AddComponent<Image>();
        Child(go, "Icon").AddComponent<Image>();
    }

    /// <summary>Presses a menu button and runs until its click animation has ended and its action has run.</summary>
    public static void Tap(string button)
    {
        Engine.FireEvent(GameObject.Find(button), EventTriggerType.PointerDown, Vector2.zero);
        TestWorld.Frames(70);
    }

    public static string ButtonText(string button) { return GameObject.Find(button).transform.Find("Text").GetComponent<Text>().text; }

    public static bool Greyed(string button) { return GameObject.Find(button).transform.Find("Text").GetComponent<Text>().color.a < 1f; }

    public static string ToolTip() { return GameObject.Find("HELP").transform.Find("ToolText").GetComponent<Text>().text; }

    /// <summary>The text of an open popup (Popup_Question, Popup_Notification, ...), null if none is open.</summary>
    public static string Popup(string name)
    {
        GameObject view = GameObject.Find(name);
        return view == null ? null : view.transform.Find("QuestionText").GetComponent<Text>().text;
    }

    public static popupQuestionScript Answer(string name) { return GameObject.Find(name).GetComponent<popupQuestionScript>(); }

    public static readonly string[] CreditPacks = { "credits_100", "credits_300", "credits_700", "credits_1600" };

    /// <summary>Registers Menu_Store with its BUY CREDITS button.</summary>
    public static void Store()
    {
        Menu<Menu_Store>("Menu_Store", new[] { "BUY CREDITS" }, store => store.buttonSettings[0].OnClick.AddListener(store.BuyCreditsClicked));
    }

    /// <summary>
    /// Registers Menu_CreditsShop: one menu button per credit pack, each also an IAP button (Button, IAPButtonExtension)
    /// of its product with its events bound to the shop.
    /// </summary>
    public static void CreditsShop()
    {
        Menu<Menu_CreditShopScript>("Menu_CreditsShop", Array.ConvertAll(CreditPacks, id => id.Substring(8) + " CREDITS "), shop =>
        {
            shop.IAP_Details = new IAP_Products[CreditPacks.Length];
            for (int i = 0; i < CreditPacks.Length; i++)
            {
                shop.IAP_Details[i] = new IAP_Products { name = CreditPacks[i], credits = int.Parse(CreditPacks[i].Substring(8)) };
                GameObject button = shop.transform.Find("MenuButton_0" + i).gameObject;
                button.AddComponent<Button>();
                IAPButtonExtension iap = IAP(button, CreditPacks[i]);
                iap.onButtonClicked.AddListener(shop.PurchaseButtonClicked);
                iap.onPurchaseConsumed.AddListener(shop.BuyCredits);
                iap.onPurchaseComplete.AddListener(shop.ProcessReciept);
                iap.onPurchaseFailed.AddListener(shop.PurchaseFailed);
            }
        });
    }

    public static IAPButtonExtension IAP(GameObject go, string productId)
    {
        IAPButtonExtension iap = go.AddComponent<IAPButtonExtension>();
        iap.productId = productId;
        iap.onButtonClicked = new IAPButtonExtension.OnButtonClickedEvent();
        iap.onPurchaseConsumed = new IAPButtonExtension.OnPurchaseConsumedEvent();
        return iap;
    }
}
