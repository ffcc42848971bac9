/*
 * Central IAP singleton that holds the Product assets. On Awake it resolves each product's store
 * id and saved purchase flag, then creates the BillingManager that talks to the store. Purchases
 * go out through BuyProduct by positional key. BillingManager calls back into BoughtProduct and
 * RestoredProduct, which persist the product through Product.Buy, turn ads off and raise IAPEvents
 * notifications. The purchase and restore handlers subscribed in Start only log and turn ads off;
 * items are granted through BillingManager's handlers.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

namespace Alrenix.Module.IAP
{
    public class IAPManager : Singleton<IAPManager>
    {
        /// <summary>
        /// Order matters: BillingManager keys products and prices by position in this array.
        /// </summary>
        public Product[] listOfProducts;
        [HideInInspector]
        public bool showLanguageCode = false;

        [HideInInspector]
        public BillingManager billing;

        protected override void AwakeSingleton()
        {
            // Ids are resolved before BillingManager starts requesting, so the store's responses
            // can be matched against them.
            foreach (Product p in listOfProducts)
            {
                p.SetProductIdentifier();
                p.LoadData();
            }

            billing = new BillingManager();
            // The constructor's polling coroutine already sends a request on its first pass, so
            // two requests go out at startup.
            billing.RequestBillingProducts();
        }

        private void Start()
        {
            // Subscribed in Start, after BillingManager's constructor subscribed during Awake, so
            // for each event these handlers run after BillingManager's.
            Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
            Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestorePurchases;
        }

        private void OnDidFinishTransaction(BillingTransaction _transaction)
        {
            Debug.Log("IAPTEST OnDidFinishTransaction");
            if (_transaction != null)
            {
                Debug.Log("IAPTEST OnDidFinishTransaction pass 2");
                // Only logs and turns ads off; the product itself is granted by BillingManager's
                // handler.
                if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
                {
                    Debug.Log("IAPTEST OnDidFinishTransaction pass 3");
                    if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
                    {
                        Debug.Log("IAPTEST OnDidFinishTransaction pass 4: success");
                        Ads._.adsEnabled = false;
                    }
                    else
                    {
                        Debug.Log("IAPTEST OnDidFinishTransaction pass 3 failed: transactionstate not purchased");
                    }
                }
                else
                {
                    Debug.Log("IAPTEST OnDidFinishTransaction pass 2 failed: VerificationState not successful");
                }
            }
            else
            {
                Debug.Log("IAPTEST OnDidFinishTransaction pass 1 failed: not null");
            }
        }

        private void OnDidFinishRestorePurchases(BillingTransaction[] _transactions, string _error)
        {
            Debug.Log("IAPTEST OnDidFinishRestorePurchases");
            foreach (BillingTransaction _eachTransaction in _transactions)
            {
                Debug.Log("IAPTEST OnDidFinishRestorePurchases Going through transactions");
            }

            // Shows the restore dialog and turns ads off for each verified transaction.
            // BillingManager's handler for the same event shows its own dialogs as well.
            if (_error == null)
            {
                Debug.Log("IAPTEST OnDidFinishRestorePurchases No errors, going through transactions");
                Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));
                foreach (BillingTransaction _eachTransaction in _transactions)
                {
                    Debug.Log("IAPTEST OnDidFinishRestorePurchases Going through transaction");
                    if (_eachTransaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
                    {
                        Debug.Log("IAPTEST OnDidFinishRestorePurchases Transaction success!");
                        Debug.Log("Product Identifier = " + _eachTransaction.ProductIdentifier);
                        Debug.Log("Transaction State = " + _eachTransaction.TransactionState);
                        Debug.Log("Verification State = " + _eachTransaction.VerificationState);
                        Debug.Log("Transaction Date[UTC] = " + _eachTransaction.TransactionDateUTC);
                        Debug.Log("Transaction Date[Local] = " + _eachTransaction.TransactionDateLocal);
                        Debug.Log("Transaction Identifier = " + _eachTransaction.TransactionIdentifier);
                        Debug.Log("Transaction Receipt = " + _eachTransaction.TransactionReceipt);
                        Debug.Log("Error = " + _eachTransaction.Error);

                        NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase successfully restored", string.Empty, "OK", null);
                        Ads._.adsEnabled = false;
                    }
                    else if (_eachTransaction.VerificationState == eBillingTransactionVerificationState.FAILED)
                    {
                        Debug.Log("IAPTEST OnDidFinishRestorePurchases Transaction not success!");
                        Debug.Log("Error restoring:" + _eachTransaction.Error);
                    }
                    else
                    {
                        Debug.Log("IAPTEST OnDidFinishRestorePurchases Transaction unknown error!");
                        Debug.Log("Error wtf");
                    }
                }
            }
            else
            {
                Debug.Log("IAPTEST OnDidFinishRestorePurchases error! " + _error);
                Debug.Log("Error restoring!" + _error);
            }
        }

        public void BuyProduct(int id)
        {
            // id is a position among the loaded store products. It matches the listOfProducts
            // index only when the store returned every product.
            billing.BuyItem(id.ToString());
        }

        public void BoughtProduct(Product p, int index)
        {
            // Product.Buy persists non-consumables and runs the product type's reward before the
            // bought event is sent.
            p.Buy(index);
            Debug.Log("IAPTEST BoughtProduct Product bought!");
            Ads._.adsEnabled = false;
            SingletonClass<GameEventManager>.Instance.Notify(IAPEvents.onProductBought, new GameEventArgs(p));
        }

        public void RestoredProduct(Product p, int index)
        {
            p.Buy(index);
            // Refreshes the store product list after a restore.
            billing.RequestBillingProducts();
            SingletonClass<GameEventManager>.Instance.Notify(IAPEvents.onProductRestored, new GameEventArgs(p));
            NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase successfully restored", string.Empty, "OK", null);
            Ads._.adsEnabled = false;
        }

        public Product GetProduct(string productId)
        {
            // Linear search by store id; returns null when no product matches.
            for (int i = 0; i < listOfProducts.Length; i++)
            {
                if (listOfProducts[i].id == productId)
                {
                    return listOfProducts[i];
                }
            }
            return null;
        }

        public void RestorePurchases()
        {
            billing.RestoreCompletedTransactions();
        }
    }
}
