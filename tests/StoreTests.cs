/*
 * Drives the shops, credits, hints, ads and the rate-app prompt against a simulated PlayFab
 * server, in-app store, Tapjoy SDK and ad network. StoreScenes is imported statically, so Boot,
 * Menu, Tap, Popup, Answer, ToolTip and Greyed are called unqualified. Several tests build a menu
 * with Menu, passing its button labels and a setup callback that fills the pack tables and wires
 * each button to a buy method before the scene is opened. Amounts are traced from a booted fresh
 * player, who has 50 credits and 11 hints according to the first assertions.
 */
using System;
using System.IO;
using CoreFramework;
using FrameworkOverlay;
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using static StoreScenes;

/// <summary>Credits, hints and stores: the jobs of the shops, free credits, ads and rating the app.</summary>
public class StoreTests
{
    static playerData Player { get { return saveDataManager.Instance.PlayerData; } }

    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        TestWorld.Frames(2);
    }

    [Fact]
    public void HintsShopSellsPacksForCreditsAndSendsToTheCreditsShopWhenShort()
    {
        TestWorld.Fresh();
        Boot();
        Menu<Menu_HintsShopScript>("Menu_HintsShop", new[] { "5 HINTS", "20 HINTS" }, shop =>
        {
            // Pack 0 gives 5 hints for 10 credits and pack 1 gives 20 hints for 30; button i buys
            // pack i.
            shop.hintPacks = new[] { new HintPack { numHints = 5, creditCost = 10 }, new HintPack { numHints = 20, creditCost = 30 } };
            shop.buttonSettings[0].OnClick.AddListener(() => shop.BuyHintPack(0));
            shop.buttonSettings[1].OnClick.AddListener(() => shop.BuyHintPack(1));
        });
        Open("Menu_HintsShop");
        Assert.Equal("You currently have 11 Hints and 50 Credits.", ToolTip());

        // Button 01 is the 20-hint pack: 50 - 30 = 20 credits and 11 + 20 = 31 hints.
        Tap("MenuButton_01");
        Assert.Equal("You just bought 20 hints!", Popup("Popup_Notification"));
        Assert.Equal("You currently have 31 Hints and 20 Credits.", ToolTip());
        Answer("Popup_Notification").onOKClick();

        // The second purchase needs 30 credits with only 20 left, so it fails, and Yes on the
        // question leads to the credits shop.
        Tap("MenuButton_01");
        Assert.Equal("You do not have enough credits to buy these hints.", Popup("Popup_Question"));
        Answer("Popup_Question").onYesClick();
        TestWorld.Frames(1);
        Assert.Equal("Menu_CreditsShop", Engine.ActiveScene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PuzzlePackTakesItsCreditsGreysItsButtonAndOpensItsMapTiles()
    {
        TestWorld.Fresh();
        Boot();
        Menu<Menu_LevelsStoreScript>("Menu_LevelsStore", new[] { "VARIETY", "MOVIE", "THINGS" }, store =>
        {
            store.puzzlePacks = new PuzzlePack[3];
            for (int i = 0; i < 3; i++)
            {
                // pack copies i so that each listener buys its own pack; capturing the loop
                // variable itself would give every listener the final value 3.
                int pack = i;
                store.puzzlePacks[i] = new PuzzlePack { packIndex = i, packName = "Pack " + (i + 1), creditCost = 40 };
                store.buttonSettings[i].OnClick.AddListener(() => store.BuyPack(pack));
            }
        });
        Engine.RegisterScene("Menu_MapScreen", () => MenuScenes.Map());
        Open("Menu_MapScreen");
        Assert.Equal("LOCKED LEVEL PACK (PACK 0)", MenuScenes.MapTile(99).levelPackText.text);

        Open("Menu_LevelsStore");
        Tap("MenuButton_00");
        Assert.Equal("Are you sure you want to buy the Pack 1 for 40 Credits?", Popup("Popup_Question"));
        Answer("Popup_Question").onYesClick();
        Assert.Equal("You have just bought the Pack 1. Your puzzles can be found on the CAMPAIGN mode.", Popup("Popup_Notification"));
        // 50 - 40 = 10 credits remain.
        Assert.Equal(10, Player.GetCredits());
        Assert.True(Greyed("MenuButton_00"));
        Assert.True(saveDataManager.Instance.purchases.HasPurchasedItem(0));
        Answer("Popup_Notification").onOKClick();
        TestWorld.Frames(1);

        Tap("MenuButton_01");
        Answer("Popup_Question").onYesClick();
        // 10 credits fall short of 40, so the purchase fails and the button stays active.
        Assert.Equal("You do not have enough credits to buy the pack.", Popup("Popup_Notification"));
        Assert.False(Greyed("MenuButton_01"));

        // A bought pack stays greyed in the store, and its tiles on the map are open.
        Open("Menu_LevelsStore");
        Assert.True(Greyed("MenuButton_00"));
        Open("Menu_MapScreen");
        // Tile 124 is now open, while tile 125 belongs to pack 1 and stays locked.
        Assert.False(MenuScenes.MapTile(124).levelPackImage.activeSelf);
        Assert.Equal("LOCKED LEVEL PACK (PACK 1)", MenuScenes.MapTile(125).levelPackText.text);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Invokes the Button's onClick directly instead of tapping.
    /// </summary>
    static void Buy(string button) { GameObject.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); }

    [Fact]
    public void CreditsShopNeedsTheServerShowsPricesAndAnUnpaidPurchaseAddsNothing()
    {
        TestWorld.Fresh();
        Boot();
        // The next start finds no server and goes on offline; the store offers to reload, which connects.
        TestWorld.Restart();
        PlayFabServer.Unreachable = true;
        Boot();
        Store();
        CreditsShop();
        Open("Menu_Store");
        Assert.Equal("YOU HAVE 50 CREDITS", ToolTip());
        Tap("MenuButton_00");
        Assert.StartsWith("You are currently in offline mode.", Popup("Popup_Question"));
        PlayFabServer.Unreachable = false;
        Answer("Popup_Question").onYesClick();
        // Yes on the offline question goes back through the Startup scene, which now connects, to
        // the main menu.
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Startup"));
        Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_Main_Layout"));

        Open("Menu_Store");
        Tap("MenuButton_00");
        TestWorld.Frames(2);
        Assert.Equal("Menu_CreditsShop", Engine.ActiveScene);
        Assert.Equal("100 CREDITS $0.99", ButtonText("MenuButton_00"));

        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Console output is captured so the failure log can be checked, and finally restores
        // Console.Out even if an assertion in the block fails.
        try
        {
            Buy("MenuButton_00");
            // A wait popup covers the store while the purchase is pending and is gone two frames
            // later.
            Assert.NotNull(GameObject.Find("Popup_Wait"));
            TestWorld.Frames(2);
        }
        finally { Console.SetOut(console); }
        Assert.Null(GameObject.Find("Popup_Wait"));
        // This test does not call AllowNextPurchase, the store logs the purchase as declined and
        // the credits stay at 50.
        Assert.Contains("Purchase failed - credits_100 - reason: PaymentDeclined", log.ToString());
        Assert.Equal(50, Player.GetCredits());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PaidPurchaseIsValidatedConvertedToCreditsAndTurnsAdsOff()
    {
        TestWorld.Fresh();
        Boot();
        CreditsShop();
        Open("Menu_CreditsShop");
        // Allows the next store purchase and makes the server accept the next receipt, so
        // validation succeeds.
        IAPButton.IAPButtonStoreManager.Instance.AllowNextPurchase();
        PlayFabServer.AcceptNextReceipt = true;

        Buy("MenuButton_01");
        // Validation finishes over several frames, so the test waits up to 60 for the
        // notification.
        Assert.True(TestWorld.Until(() => Popup("Popup_Notification") != null, 60));
        Assert.Equal("You just bought 300 Credits!", Popup("Popup_Notification"));
        Assert.Null(GameObject.Find("Popup_Wait"));
        // 50 + 300 = 350.
        Assert.Equal(350, Player.GetCredits());
        Assert.Equal("You currently have 350 Credits.", ToolTip());
        // The game's PlayerData on the server ends with the same credits.
        Assert.True(TestWorld.Until(() => PlayFabServer.Player.Data["PlayerData"].Value.Split(',')[1] == "350"));
        Assert.True(Player.HasPurchased());
        // After a purchase an interstitial fill still leaves AreInterstitialAdsReady false.
        Ads.AdNetwork.GiveInterstitialFill();
        Assert.False(GlobalDirector.Service<AdService>().AreInterstitialAdsReady());

        Answer("Popup_Notification").onOKClick();
        GameObject.Find("Ceremony_Purchase").GetComponent<ceremony_PurchaseScript>().ExitClicked();
        TestWorld.Frames(1);
        Assert.Null(GameObject.Find("Ceremony_Purchase"));

        // Ads stay off at the next start.
        TestWorld.Restart();
        Boot();
        Ads.AdNetwork.GiveInterstitialFill();
        Assert.False(GlobalDirector.Service<AdService>().AreInterstitialAdsReady());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PurchasePendingAtTheNextStartIsConvertedToCredits()
    {
        TestWorld.Fresh();
        Boot();
        // Waits until the server holds PlayerData, so the next start has server data to compare
        // its credits with.
        Assert.True(TestWorld.Until(() => PlayFabServer.Player.Data.ContainsKey("PlayerData")));
        // The credit check of the next start must not take back the credits of the pending purchase.
        TestWorld.Restart();
        // credits_700 is left pending in the store for the next start.
        IAPButton.IAPButtonStoreManager.Instance.AddPendingPurchase("credits_700");
        PlayFabServer.AcceptNextReceipt = true;
        Boot(() =>
        {
            // The Boot callback creates an IAP object for each credit pack id, with
            // pendingPurchase set.
            foreach (string id in CreditPacks) IAP(new GameObject("IAP_" + id), id).pendingPurchase = true;
        });
        // 50 + 700 = 750, so the start's credit check kept the pending credits.
        Assert.Equal(750, Player.GetCredits());
        Assert.False(IAPButton.IAPButtonStoreManager.Instance.HasPendingPurchases());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeCreditsComeFromTheTapjoyBalanceOnlyWhenThereIsContent()
    {
        TestWorld.Fresh();
        TapjoyUnity.TJPlacement.SetContentAvailable("Video", true);
        Boot();
        Menu<Menu_CreditOptionsScript>("Menu_CreditOptions", new[] { "EARN CREDITS", "WATCH VIDEO" }, menu =>
        {
            menu.buttonSettings[0].OnClick.AddListener(menu.EarnCredits);
            menu.buttonSettings[1].OnClick.AddListener(menu.WatchVideo);
            UnityEngine.Object.Destroy(menu.transform.Find("MenuButton_00").GetComponent<Animator>());
        });
        Open("Menu_CreditOptions");
        // 30 points are waiting in the Tapjoy balance.
        TapjoyUnity.Tapjoy.SetCurrencyBalance(30);

        // The offerwall has no content: nothing shows and nothing is added. Its button has no Animator, so it acts at once
        // and leaves the menu's input on for the next button.
        Tap("MenuButton_00");
        Assert.Equal(50, Player.GetCredits());
        Assert.Equal(30, TapjoyUnity.Tapjoy.CurrencyBalance);

        Assert.False(Greyed("MenuButton_01"));
        Tap("MenuButton_01");
        // Watching the video spends the whole balance: 50 + 30 = 80 credits, with the balance at
        // 0.
        Assert.Equal(80, Player.GetCredits());
        Assert.Equal(0, TapjoyUnity.Tapjoy.CurrencyBalance);
        Assert.Equal("YOU HAVE 80 CREDITS", ToolTip());

        // The SDK refuses a spend (the points went meanwhile); later points are still spent and awarded.
        TapjoyUnity.Tapjoy.SetCurrencyBalance(30);
        tapjoyScript.Instance.CheckBalance();
        TestWorld.Frames(1);
        TapjoyUnity.Tapjoy.SetCurrencyBalance(0);
        TestWorld.Frames(1);
        TapjoyUnity.Tapjoy.SetCurrencyBalance(20);
        tapjoyScript.Instance.CheckBalance();
        TestWorld.Frames(2);
        Assert.Equal(100, Player.GetCredits());
        Assert.Empty(Engine.Exceptions);
    }

    static void Reach(int level, bool dayPassed)
    {
        // Levels below the given level get state 3 and the level itself gets state 2; dayPassed
        // stores in inventory item 1 a timestamp 86400 seconds before now.
        for (int i = 0; i <= level; i++) saveDataManager.Instance.SetLevelState(i, i < level ? 3 : 2);
        if (dayPassed) Inventory.Instance.SetItem(1, helper.GetCurrentTimestamp() - 86400);
    }

    /// <summary>
    /// Star i counts as lit when its RateStarOn child is active.
    /// </summary>
    static bool StarLit(int i) { return GameObject.Find("Popup_RateApp").transform.Find("RateStar_" + i).Find("RateStarOn").gameObject.activeSelf; }

    [Fact]
    public void RateAppIsAskedOnTheMapWhenDueAndStopsAfterAReview()
    {
        TestWorld.Fresh();
        Boot();
        Engine.RegisterScene("Menu_MapScreen", () => MenuScenes.Map());
        Reach(3, false);
        Open("Menu_MapScreen");
        var rate = GameObject.Find("Popup_RateApp").GetComponent<Popup_RateAppScript>();
        // StarClicked(1) lights stars 0 and 1 and reads "2 STARS", the index plus one.
        rate.StarClicked(1);
        Assert.True(StarLit(0) && StarLit(1) && !StarLit(2));
        Assert.Equal("2 STARS", rate.transform.Find("AnswerText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(rate.transform.Find("NextButton").gameObject.activeSelf);
        rate.NextClicked();
        // Reached at level 3, Next sets the rate state to 3 + 3 = 6.
        Assert.Equal(6, Player.GetRateState());

        // Next moves the prompt three levels on; it comes again there, at most once a day.
        Reach(3, true);
        Open("Menu_MapScreen");
        Assert.Null(GameObject.Find("Popup_RateApp"));
        Reach(6, false);
        Open("Menu_MapScreen");
        Assert.Null(GameObject.Find("Popup_RateApp"));
        Reach(6, true);
        Open("Menu_MapScreen");
        rate = GameObject.Find("Popup_RateApp").GetComponent<Popup_RateAppScript>();
        // StarClicked(4) gives five stars, which shows the review button instead of Next.
        rate.StarClicked(4);
        Assert.True(StarLit(4) && rate.transform.Find("ReviewButton").gameObject.activeSelf);
        rate.ReviewClicked();
        // The review opens exactly one store link.
        Assert.Equal(new[] { "market://details?id=YOUR_PLAY_APP_ID&reviewId=0" }, Engine.OpenedUrls);
        // After a review the rate state is -1, and the prompt stays away even when level and day
        // are both due.
        Assert.Equal(-1, Player.GetRateState());
        Reach(6, true);
        Open("Menu_MapScreen");
        Assert.Null(GameObject.Find("Popup_RateApp"));
        Assert.Empty(Engine.Exceptions);
    }

    static BoardScenes.Board Level(int level, bool daily = false)
    {
        globals.isDailyChallenge = daily;
        globals.selectedLevel = level;
        globals.selectedLevelIndex = dataStore.Instance.GetPuzzleOrderFromIndex(level);
        // The daily challenge plays on difficulty 2, the same as the single-player daily test.
        globals.selectedDifficulty = daily ? 2 : 1;
        return BoardScenes.Play();
    }

    /// <summary>
    /// The buy-hints popup's buttons are driven by a PointerDown event instead of a click.
    /// </summary>
    static void Press(string button) { Engine.FireEvent(GameObject.Find(button), UnityEngine.EventSystems.EventTriggerType.PointerDown, Vector2.zero); }

    [Fact]
    public void OutOfHintsInALevelBuysHintPacksWithCredits()
    {
        TestWorld.Fresh();
        Boot();
        // Using all 11 starting hints leaves 0.
        for (int i = 0; i < 11; i++) Player.UseHint();
        BoardScenes.Board board = Level(5);
        board.Main.HintClicked();
        Assert.Equal("You’re out of hints! Do you want to buy more now?", Popup("Popup_Question"));
        Answer("Popup_Question").onYesClick();
        TestWorld.Frames(2);
        Transform popup = GameObject.Find("Popup_BuyHints").transform;
        Func<int, string> label = i => popup.Find("BuyButton_0" + i).Find("Text").GetComponent<UnityEngine.UI.Text>().text;
        Assert.Equal("5 Hints: 10 Credits", label(0));
        Assert.Equal("Credits: 50", popup.Find("CreditsText").GetComponent<UnityEngine.UI.Text>().text);

        // Button 01 buys 20 hints: 0 + 20 hints and 50 - 30 = 20 credits.
        Press("BuyButton_01");
        Assert.Equal("You just bought 20 hints!", Popup("Popup_Notification"));
        Assert.Equal("20", board.Main.numHintsText.text);
        Assert.Equal("Credits: 20", popup.Find("CreditsText").GetComponent<UnityEngine.UI.Text>().text);
        Answer("Popup_Notification").onOKClick();
        TestWorld.Frames(1);

        // Button 02 fails with 20 credits left.
        Press("BuyButton_02");
        Assert.Equal("You do not have enough credits to buy these hints.", Popup("Popup_Notification"));
        Answer("Popup_Notification").onOKClick();
        TestWorld.Frames(1);
        // Button 00 buys 5 hints for 10: 20 + 5 = 25 hints and 20 - 10 = 10 credits.
        Press("BuyButton_00");
        Assert.Equal("25", board.Main.numHintsText.text);
        Assert.Equal(10, Player.GetCredits());
        Assert.Equal(25, Player.GetHints());

        // Button 03 closes the popup.
        Press("BuyButton_03");
        TestWorld.Frames(1);
        Assert.Null(GameObject.Find("Popup_BuyHints"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InterstitialReadyAfterALevelShowsBeforeTheMapOrTheMainMenu()
    {
        TestWorld.Fresh();
        Boot();
        Engine.RegisterScene("Menu_ShowAd", () => new GameObject("ShowAd").AddComponent<Menu_ShowAdScript>());
        foreach (bool daily in new[] { false, true })
        {
            // A fill is given before each level, so an interstitial is ready when the level is
            // quit.
            Ads.AdNetwork.GiveInterstitialFill();
            BoardScenes.Board board = Level(daily ? saveDataManager.Instance.DailyChallengeLevel() : 5, daily);
            board.Main.ExitClicked();
            Answer("Popup_Question").onYesClick();
            // Quitting passes through the ad scene, and the test waits up to 300 frames for it.
            Assert.True(TestWorld.Until(() => Engine.ActiveScene == "Menu_ShowAd", 300));
            TestWorld.Frames(3);
            // After the ad, a campaign level returns to the map and the daily challenge returns to
            // the main menu.
            Assert.Equal(daily ? "Menu_Main_Layout" : "Menu_MapScreen", Engine.ActiveScene);
        }
        // Exactly two interstitials were shown, one for each pass of the loop.
        Assert.Equal(2, Ads.AdNetwork.s_interstitialsShown);
        Assert.Empty(Engine.Exceptions);
    }
}
