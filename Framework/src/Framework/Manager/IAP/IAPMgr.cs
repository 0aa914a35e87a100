/*
 * Sells a single non-consumable remove-ads product through Unity IAP. Initialize registers the
 * product and starts asynchronous store setup with this object as listener; the store answers
 * through OnInitialized, which stores the controller and extension provider that IsInitialized
 * checks. Until then OnNoAdsPurchase does nothing. A completed purchase of the product saves a
 * SkipAds flag in PlayerPrefs and updates the game UI.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Framework.Core;
using System;

namespace Framework.Manager.IAP
{
    public class IAPMgr : TSingleton<IAPMgr>, IStoreListener
    {
        /// <summary>
        /// The product ID the store reports back in ProcessPurchase; it is compared ordinally, so
        /// case must match.
        /// </summary>
        public static string kProdectIDConsumable = "NoAds";
        private const string kProductNameGooglePlayNoConsumable = "p01.noad";

        /// <summary>
        /// Static and set only in OnInitialized, so every purchase call depends on that callback
        /// having arrived.
        /// </summary>
        private static IStoreController StoreController;
        private static IExtensionProvider ExtensionProvider;

        /// <summary>
        /// IAPMgr 생성
        /// </summary>
        public void Initialize()
        {
            if (IsInitialized())
            {
                return;
            }

            // The product is registered with its store-specific IDs before
            // UnityPurchasing.Initialize, which needs the full product list up front.
            var confiig = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            if (confiig != null)
            {
                confiig.AddProduct(kProdectIDConsumable, ProductType.NonConsumable, new IDs
                {
                    { kProductNameGooglePlayNoConsumable, AppleAppStore.Name },
                    { kProductNameGooglePlayNoConsumable, GooglePlay.Name }
                });

                UnityPurchasing.Initialize(this, confiig);
            }
        }

        /// <summary>
        /// 광고제거 버튼을 눌렀을 때 실행
        /// </summary>
        public void OnNoAdsPurchase()
        {
            if (IsInitialized())
            {
                Product product = StoreController.products.WithID(kProdectIDConsumable);
                Debug.Log(product);

                // Products the store reports as unavailable are skipped without any message.
                if (product != null && product.availableToPurchase == true)
                {
                    StoreController.InitiatePurchase(product);
                }
            }
        }

        /// <summary>
        /// 초기화 여부 체크
        /// </summary>
        private bool IsInitialized()
        {
            return StoreController != null && ExtensionProvider != null;
        }

        /// <summary>
        /// IAP 초기화 완료시 실행
        /// </summary>
        void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Both must be non-null for IsInitialized to return true.
            StoreController = controller;
            ExtensionProvider = extensions;
        }

        /// <summary>
        /// IAP 초기화 실패시 실행
        /// </summary>
        /// <param name="error"></param>
        void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("Product Initialize Failed");
        }

        /// <summary>
        /// 구매 실패시 실행
        /// </summary>
        /// <param name="i"></param>
        /// <param name="p"></param>
        void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.LogError("Product Purchased Failed");
        }

        /// <summary>
        /// 구매 완료시 실행
        /// </summary>
        PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args)
        {
            if (String.Equals(args.purchasedProduct.definition.id, kProdectIDConsumable, StringComparison.Ordinal))
            {
                // Convert.ToInt32(true) stores 1, marking ads as skipped across sessions.
                PlayerPrefs.SetInt("SkipAds", Convert.ToInt32(true));
                TInstance<GameUI>.Get().GameUI_SkipAdsGameHome(true);
            }
            else
            {
                Debug.LogError("FAIL");
            }

            // Complete is returned for matching and non-matching IDs alike, so the store finishes
            // every transaction it delivers here.
            return PurchaseProcessingResult.Complete;
        }
    }
}
