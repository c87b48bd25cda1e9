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
            shop.hintPacks = new[] { new HintPack { numHints = 5, creditCost = 10 }, new HintPack { numHints = 20, creditCost = 30 } };
            shop.buttonSettings[0].OnClick.AddListener(() => shop.BuyHintPack(0));
            shop.buttonSettings[1].OnClick.AddListener(() => shop.BuyHintPack(1));
        });
        Open("Menu_HintsShop");
        Assert.Equal("You currently have 11 Hints and 50 Credits.", ToolTip());

        Tap("MenuButton_01");
        Assert.Equal("You just bought 20 hints!", Popup("Popup_Notification"));
        Assert.Equal("You currently have 31 Hints and 20 Credits.", ToolTip());
        Answer("Popup_Notification").onOKClick();

        Tap("MenuButton_01");
        Assert.Equal("You do not have enough credits to buy these hints.", Popup("Popup_Question"));
        Assert.Equal(20, Player.GetCredits());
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
                int pack = i;
                store.puzzlePacks[i] = new PuzzlePack { packIndex = i, packName = "Pack " + (i + 1), creditCost = 40 };
                store.buttonSettings[i].OnClick.AddListener(() => store.BuyPack(pack));
            }
        });
        Map();
        Open("Menu_MapScreen");
        Assert.Equal("LOCKED LEVEL PACK (PACK 0)", Tile(99).levelPackText.text);

        Open("Menu_LevelsStore");
        Tap("MenuButton_00");
        Assert.Equal("Are you sure you want to buy the Pack 1 for 40 Credits?", Popup("Popup_Question"));
        Answer("Popup_Question").onYesClick();
        Assert.Equal("You have just bought the Pack 1. Your puzzles can be found on the CAMPAIGN mode.", Popup("Popup_Notification"));
        Assert.Equal(10, Player.GetCredits());
        Assert.True(Greyed("MenuButton_00"));
        Assert.True(saveDataManager.Instance.purchases.HasPurchasedItem(0));
        Answer("Popup_Notification").onOKClick();
        TestWorld.Frames(1);

        Tap("MenuButton_01");
        Answer("Popup_Question").onYesClick();
        Assert.Equal("You do not have enough credits to buy the pack.", Popup("Popup_Notification"));
        Assert.False(Greyed("MenuButton_01"));

        // A bought pack stays greyed in the store, and its tiles on the map are open.
        Open("Menu_LevelsStore");
        Assert.True(Greyed("MenuButton_00"));
        Open("Menu_MapScreen");
        Assert.False(Tile(99).transform.Find("InfoBackground").gameObject.activeSelf);
        Assert.False(Tile(124).levelPackImage.activeSelf);
        Assert.Equal("LOCKED LEVEL PACK (PACK 1)", Tile(125).levelPackText.text);
        Assert.Empty(Engine.Exceptions);
    }
}
