/*
 * Credit shop menu built on MenuBaseScript. On Start each button's label becomes its settings name
 * joined with the localized store price of the matching IAP product, paired by index across
 * buttonSettings, IAP_Details and m_Buttons. PurchaseButtonClicked shows a wait popup, and
 * BuyCredits or PurchaseFailed removes it. BuyCredits adds credits, turns off ads, refreshes the
 * credit tooltip and records analytics and metrics.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using FrameworkOverlay;
using UnityEngine.Purchasing.Extension;

public class Menu_CreditShopScript : MenuBaseScript{

	public IAP_Products[] IAP_Details;

	private MetricsService m_metricsService;

	protected override void Start()
	{
		base.Start ();

		for (int i=0; i<m_Buttons.Length; i++)
		{
			// The price is appended to the name with no separator; buttonSettings and IAP_Details
			// must be at least m_Buttons.Length long.
			string item_string = buttonSettings[i].name+IAPButton.IAPButtonStoreManager.Instance.GetProduct(this.IAP_Details[i].name).metadata.localizedPriceString;
			m_Buttons [i].SetText (item_string);
		}

		SetToolText ();

		m_metricsService = CoreFramework.GlobalDirector.Service<MetricsService>();
	}

	public void ProcessReciept(Product product)
	{
		Debug.Log("Purchase OK: " + product.definition.id);
		Debug.Log("Receipt: " + product.receipt);
	}

	public void BuyCredits(Product product, int currency)
	{
		Debug.Log ("Purchase success - " + product.definition.id);

		popupManager.Instance.DestroyWaitPopup();

		bool isFirstAdFreeItem = false;
		// A currency of zero or less skips the credit grant, popup and ad disabling, but the
		// purchase analytics and credit metrics below still run.
		if (currency>0)
		{
			saveDataManager.Instance.PlayerData.AddCredits (currency);
			popupManager.Instance.PopupNotification ("You just bought " + currency + " Credits!", OK_CB);
			// The return value is kept to decide below whether to send the went-ad-free analytics
			// event.
			isFirstAdFreeItem = saveDataManager.Instance.PlayerData.SetHasPurchased();
			CoreFramework.GlobalDirector.Service<AdService>().DisableAds();
		}

		SetToolText ();
		if (isFirstAdFreeItem)
		{
			AnalyticsManager.Instance.WentAdFree (product.definition.id, helper.GetCurrentTimestamp (), DateTime.UtcNow.ToString());
		}
		AnalyticsManager.Instance.PurchaseIAP (product.definition.id, product.metadata.localizedPrice, product.metadata.isoCurrencyCode, null, null);
		m_metricsService.LogSourceCreditsEvent(currency, MetricsIdentifiers.k_typePurchase, product.definition.id);
	}

	public void OK_CB()
	{
		// Callback handed to the purchase notification popup; it starts the purchase ceremony.
		popupManager.Instance.PurchaseCeremony();
	}

	//----------------------------------------
	//		UI EVENTS
	//----------------------------------------
	public void PurchaseButtonClicked()
	{
		Debug.Log ("Purchase Clicked");
		popupManager.Instance.PopupWait (String.Empty);
	}

	public void PurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log ("Purchase failed - " + product.definition.id + " - reason: " + reason.ToString());
		popupManager.Instance.DestroyWaitPopup();
	}

	private void SetToolText() {
		string new_text = "You currently have " + saveDataManager.Instance.PlayerData.GetCredits() + " Credits.";
		m_MenuGUI.SetToolTip (new_text);
	}

}
