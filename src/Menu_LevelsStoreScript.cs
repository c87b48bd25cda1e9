/*
 * Puzzle pack store. BuyPack records the chosen index in packToBuy and asks for confirmation.
 * ConfirmPurchase reads that shared field, spends the pack's credit cost, records the purchase
 * under that index, disables the matching button and logs a credit sink.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using FrameworkOverlay;

[System.Serializable]
public class PuzzlePack {

	public int packIndex;
	public string packName;
	public int creditCost;

}

public class Menu_LevelsStoreScript : MenuBaseScript{

	public PuzzlePack[] puzzlePacks;

	private int packToBuy;

	protected override void Start()
	{
		base.Start ();

		SetToolText ();

		// Checks purchase indices 0 to 2, each assumed to line up with the button of the same
		// index, as ConfirmPurchase also assumes.
		for (int i = 0; i < 3; i++)
		{
			if (saveDataManager.Instance.purchases.HasPurchasedItem(i))
			{
				m_Buttons[i].Enable(false);
			}
		}
	}

	private void SetToolText()
  {
    int credits = saveDataManager.Instance.PlayerData.GetCredits();
		string new_text = "All packs come with 25 new puzzles.\nYou currently have " + credits + " Credits.";
		m_MenuGUI.SetToolTip (new_text);
  }

	public void BuyPack(int packIndex)
	{
		// Kept in a field because the confirmation callback takes no arguments.
		packToBuy = packIndex;

		popupManager.Instance.PopupQuestion ("Are you sure you want to buy the " + puzzlePacks[packToBuy].packName + " for " + puzzlePacks [packToBuy].creditCost + " Credits?" , ConfirmPurchase, null, "YES", "NO");
	}

	public void ConfirmPurchase()
	{
		int cost = puzzlePacks [packToBuy].creditCost;

		if (saveDataManager.Instance.PlayerData.UseCredits (cost)) {
			saveDataManager.Instance.purchases.PurchaseItem (packToBuy);
			SetToolText ();
			popupManager.Instance.PopupNotification ("You have just bought the " + puzzlePacks [packToBuy].packName + ". Your puzzles can be found on the CAMPAIGN mode.");

			m_Buttons[packToBuy].Enable(false);
			CoreFramework.GlobalDirector.Service<MetricsService>().LogSinkCreditsEvent(cost, MetricsIdentifiers.k_typePurchase, puzzlePacks[packToBuy].packName);
		} else {
			popupManager.Instance.PopupNotification ("You do not have enough credits to buy the pack.");
		}
	}

}
