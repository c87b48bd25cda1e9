/*
 * Hint shop. HintPack entries pair a hint count with a credit cost, and BuyHintPack looks one up
 * by index. BuyHints spends credits first. Only if that succeeds does it add the hints, refresh
 * the tooltip, show a notification and log analytics plus credit-sink and hint-source metrics.
 * Otherwise it offers to open the credit shop.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameworkOverlay;

[System.Serializable]
public class HintPack {
	public int numHints;
	public int creditCost;
}

public class Menu_HintsShopScript : MenuBaseScript{

	public HintPack[] hintPacks;

	protected override void Start()
	{
		base.Start ();

		SetToolText ();
	}

	public void BuyHintPack(int index)
	{
		BuyHints (hintPacks [index].numHints, hintPacks [index].creditCost);
	}

	public void BuyHints(int numHints, int cost)
	{
		if (saveDataManager.Instance.PlayerData.UseCredits (cost) )
		{
			saveDataManager.Instance.PlayerData.AddHints (numHints);
			SetToolText ();
			string notificationText;
			// Singular wording only for exactly one, e.g. 1 gives "1 hint!" and 3 gives "3
			// hints!".
			if (numHints == 1) {
				notificationText = "You just bought " + numHints + " hint!";
			} else {
				notificationText = "You just bought " + numHints + " hints!";
			}

			popupManager.Instance.PopupNotification (notificationText);
			AnalyticsManager.Instance.HintPurchase (numHints, "menu");

			MetricsService metricsService = CoreFramework.GlobalDirector.Service<MetricsService>();
			metricsService.LogSinkCreditsEvent(cost, MetricsIdentifiers.k_typePurchase, MetricsIdentifiers.k_hint);
			metricsService.LogSourceEvent("Hint", numHints, MetricsIdentifiers.k_typePurchase, MetricsIdentifiers.k_hint);
		}
		else
		{
			// Choosing BUY MORE calls BuyCredits, which loads the credit shop scene.
			popupManager.Instance.PopupQuestion ("You do not have enough credits to buy these hints.", BuyCredits, null, "BUY MORE", "BACK");
		}
	}

	private void SetToolText() {
		string new_text = "You currently have " + globals.GetHints() + " Hints and " + saveDataManager.Instance.PlayerData.GetCredits() + " Credits.";
		m_MenuGUI.SetToolTip (new_text);
	}

	public void BuyCredits()
	{
		SceneManager.LoadScene ("Menu_CreditsShop");
	}
}
