/*
 * Extends the IAP button so that each purchase is checked through playfabManager before it is
 * confirmed. ProcessPurchase stores the product and parses the receipt JSON through the nested
 * types below. It then picks the fake-store, Kindle or Google path, and each path ends in
 * ProcessReceiptResult. That callback asks playfabManager to convert virtual currency, and
 * ConvertedVirtualCurrencyResult then confirms the stored product and hands out the currency. The
 * stored product is the only state passed along this chain.
 */
using System;
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    [System.Serializable]
    internal class unityReceipt{
        public string Store;
        public string TransactionID;
        public string Payload;
        public unityReceipt(){
            Store = null;
            TransactionID = null;
            Payload = null;
        }
    };

    [System.Serializable]
    internal class amazonPayload{
        public string receiptId;
        public string userId;
        public bool isSandbox;

        public amazonPayload(){
            receiptId = null;
            userId = null;
            isSandbox = false;
        }
    };

    [System.Serializable]
    internal class googlePlayPayload{
        public string json;
        public string signature;

        public googlePlayPayload(){
            json = null;
            signature = null;
        }   
    };

    [System.Serializable]
    internal class googlePayloadJson{
        public string orderId;
        public string packageName;
        public string productId;
        public uint purchaseTime;
        public uint purchaseState;
        public string purchaseToken;

        public googlePayloadJson(){
            orderId = null;
            packageName = null;
            productId = null;
            purchaseTime = 0;
            purchaseState = 0;
            purchaseToken = null;
        }
    };

    public class IAPButtonExtension : IAPButton
    {
        //
        // Events
        //
        [TooltipAttribute("Event fired when button is clicked")]
        public OnButtonClickedEvent onButtonClicked;

        [TooltipAttribute("Event fired when purchase consumed")]
        public OnPurchaseConsumedEvent onPurchaseConsumed;

        
        /// <summary>
        /// Set in ProcessPurchase and read in the currency callback, so a second purchase processed
        /// before that callback replaces it.
        /// </summary>
        private Product purchasedProduct;

        protected override void PurchaseProduct()
        {

            // Listeners hear the click only for purchase-type buttons, and before the base
            // purchase flow starts.
            if (buttonType == ButtonType.Purchase)
            {
                //Hook into instapp event
                onButtonClicked.Invoke();
            }

            base.PurchaseProduct();
        }

        public override PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.Log("Process Purchase...");
            Debug.Log(e.purchasedProduct.receipt);
            Debug.Log(e.purchasedProduct.transactionID);

            purchasedProduct = e.purchasedProduct;

            unityReceipt unifiedReceipt = JsonUtility.FromJson<unityReceipt>(e.purchasedProduct.receipt);
            Debug.Log("unifiedReceipt.Payload - " + unifiedReceipt.Payload);

            if(unifiedReceipt != null && !string.IsNullOrEmpty(unifiedReceipt.Payload)){
                String productJSON = null;
                // Fake-store receipts skip server validation and go straight to the result
                // callback with 1500.
                if(unifiedReceipt.Store == "fake"){
                    ProcessReceiptResult(1500);
                }
                else if(globals.isKindle()){
                    Debug.Log(unifiedReceipt.Payload);
                    amazonPayload payload = JsonUtility.FromJson<amazonPayload>(unifiedReceipt.Payload);
                    
                    if (payload != null) {
                        Debug.Log(payload.receiptId);
                        Debug.Log(payload.userId);
                        // The product id comes from the button itself, not from the Amazon
                        // payload.
                        playfabManager.Instance.processAmazonReceipt(productId, payload.receiptId, payload.userId, ProcessReceiptResult);
                    }
                }
                else{
                    // Google receipts are parsed twice: once for the json and signature pair, then
                    // for the product id inside json.
                    googlePlayPayload googleReceipt = JsonUtility.FromJson<googlePlayPayload>(unifiedReceipt.Payload);
                    if(googleReceipt != null){
                        productJSON = googleReceipt.json;

                        if(!String.IsNullOrEmpty(productJSON)){
                            googlePayloadJson googlePayload = JsonUtility.FromJson<googlePayloadJson>(productJSON);
                            if(googlePayload != null){
                                playfabManager.Instance.processGoogleReceipt(googlePayload.productId, googleReceipt.json, googleReceipt.signature, ProcessReceiptResult);
                            }else{
                                productJSON = null;
                            }
                        }
                    }
                }
            }

            // The base result is returned whatever branch ran; confirmation happens later in
            // ConvertedVirtualCurrencyResult.
            return base.ProcessPurchase(e);
        }

        public void ProcessReceiptResult( Int32 result ){
            Debug.Log("ProcreesGooglePlayerReceiptResult RES = " + result);

            // The result value is only logged, and currency conversion is requested whatever it
            // is.
            playfabManager.Instance.convertVirtualCurrency(ConvertedVirtualCurrencyResult, PlayfabErrorCallback);
        }

        void ConvertedVirtualCurrencyResult( Int32 currency ){

            Debug.Log("Confirming purchase of " + purchasedProduct.definition.id );
            
            // Flag the IAP as completed, otherwise it will keep trying tto complete
            IAPButtonStoreManager.Instance.StoreController.ConfirmPendingPurchase(purchasedProduct);

            // When pendingPurchase is true, credits go straight to the player data; otherwise
            // listeners receive the product and amount.
            if(pendingPurchase){
                saveDataManager.Instance.PlayerData.AddCredits(currency);
                IAPButtonStoreManager.Instance.CompletedPendingPurchase();
            }else{
                onPurchaseConsumed.Invoke(purchasedProduct, currency);
            }
        }

        /// <summary>
        /// Errors are dropped here, so on this path the purchase is not confirmed.
        /// </summary>
        void PlayfabErrorCallback( System.Object value ){
        }
        
        [Serializable]
        public class OnButtonClickedEvent : UnityEvent
        {
        }
        
        [Serializable]
        public class OnPurchaseConsumedEvent : UnityEvent<UnityEngine.Purchasing.Product, Int32>
        {
        }
    }
}
