/*
 * Sells consumable coin packs through Unity IAP. On Awake it registers every Coins entry as a
 * consumable product and starts the store with itself as listener. BuyCoins records which entry is
 * being bought and starts the purchase. The store then calls ProcessPurchase, which grants that
 * entry's coins through HangarManager and opens the success menu, or OnPurchaseFailed, which opens
 * the error menu. The store controller and extension provider are static, so every Purchaser
 * instance shares them and they outlive scene changes once set.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

namespace CompleteProject
{

    public class Purchaser : MonoBehaviour, IStoreListener

    {
        /// <summary>
        /// Static and set only in OnInitialized; while it is still null, Awake on any new instance
        /// starts initialization again.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
        public HangarManager manager;
        public MenuController successMenu;
        public MenuController errorMenu;
        private string kProductNameAppleSubscription = "com.unity3d.subscription.new";
        public string kProductNameGooglePlaySubscription = "com.TaldeDex.T34RFTA";

        /// <summary>
        /// Each entry becomes one consumable product. WithID finds products by this name, so an
        /// entry whose name the store does not know leads to the error menu when bought.
        /// </summary>
        public List<Coins> coins = new List<Coins>();

        /// <summary>
        /// Serializable so the list can be edited in the Inspector; each entry pairs a product ID
        /// with the number of coins it grants.
        /// </summary>
        [System.Serializable]
        public class Coins
        {
            public string productName = "Coins";
            public int addCoins = 12000;
        }

        /// <summary>
        /// Index into coins of the last purchase started by BuyCoins. ProcessPurchase reads it to
        /// decide what to grant, so only one pending purchase is tracked at a time.
        /// </summary>
        private int productIndex;

        void Awake()
        {

            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // Prevents registering the products a second time once both the controller and the
            // extensions are set.
            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < coins.Count; i++)
                builder.AddProduct(coins[i].productName, ProductType.Consumable);

            // Initialization is asynchronous: the outcome arrives later in OnInitialized or
            // OnInitializeFailed, and until then BuyProductID reports that the store is not
            // initialized.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// index must be valid for coins, or the list access throws. Example: BuyCoins(1) stores 1
        /// and buys coins[1].productName; when ProcessPurchase later receives that ID, it grants
        /// coins[1].addCoins.
        /// </summary>
        public void BuyCoins(int index)
        {
            productIndex = index;
            BuyProductID(coins[index].productName);
        }

        void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // A null product means the ID was never registered. A product that is not
                // available is refused too, and both cases end in the error menu.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    errorMenu.SwitchMenu();
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                errorMenu.SwitchMenu();
            }
        }
        // Restore purchases for application
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring is done only through the Apple extension on iOS and macOS players; on
            // other platforms only a log line is written.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback only logs the result of the restore request.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result +
                        ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        /// <summary>
        /// Stores both store handles, after which IsInitialized returns true and purchases can
        /// start.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {

            Debug.Log("OnInitialized: PASS");

            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;

        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Only logs the reason; nothing retries initialization here.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Ordinal comparison against the entry chosen in BuyCoins. A purchase with any other
            // ID grants nothing but still falls through to Complete.
            if (String.Equals(args.purchasedProduct.definition.id, coins[productIndex].productName, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                successMenu.SwitchMenu();
                manager.AddCoins(coins[productIndex].addCoins);
                Debug.Log(coins[productIndex].addCoins);
            }

            // Complete tells Unity IAP that the consumable has been handled, so the purchase is
            // not delivered again.
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            // The error menu opens for every failure reason, including a purchase cancelled by the
            // user.
            errorMenu.SwitchMenu();
        }
    }
}
