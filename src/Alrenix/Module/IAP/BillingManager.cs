/*
 * Wraps the native billing plugin for the IAP module. It caches store prices, maps store products
 * to string keys, starts purchases and restores, and hands granted products to IAPManager. It is a
 * plain class, so its polling coroutine runs on IAPManager. The constructor subscribes to the
 * plugin's static product, purchase and restore events, then requests products every 5 seconds
 * until the static products dictionary fills. Each successful product response rebuilds products
 * and prices in IAPManager.listOfProducts order, keyed "0", "1" and so on; BuyItem(string) and
 * IAPManager.BuyProduct use these keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;
using Alrenix.Framework.Utility;
using Alrenix.Module.IAP;

namespace Alrenix.Module.IAP
{
    public class BillingManager 
    {
        /// <summary>
        /// Static, so every BillingManager instance shares it. The keys are positions among the
        /// matched products, not store identifiers.
        /// </summary>
        static Dictionary<string, BillingProduct> products = new Dictionary<string, BillingProduct>();
        [HideInInspector]
        public List<string> prices = new List<string>();
        [HideInInspector]
        readonly string UnLocalizedPrices = "unLocalizedPrices";

        public BillingManager()
        {
            if (ES2.Exists(UnLocalizedPrices))
            {
                prices = ES2.LoadList<string>(UnLocalizedPrices);
            }

            // These handlers run alongside IAPManager's own handlers, which are subscribed to the
            // same purchase and restore events.
            Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
            Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
            Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;

            // Uses IAPManager as the coroutine host. StartCoroutine runs up to the first yield at
            // once, so a request goes out immediately.
            Singleton<IAPManager>.Instance.StartCoroutine(PeriodicRequestBillingProducts());
        }

        void PrintTransaction(BillingTransaction _eachTransaction)
        {
            Debug.Log("Product Identifier = " + _eachTransaction.ProductIdentifier);
            Debug.Log("Transaction State = " + _eachTransaction.TransactionState);
            Debug.Log("Verification State = " + _eachTransaction.VerificationState);
            Debug.Log("Transaction Date[UTC] = " + _eachTransaction.TransactionDateUTC);
            Debug.Log("Transaction Date[Local] = " + _eachTransaction.TransactionDateLocal);
            Debug.Log("Transaction Identifier = " + _eachTransaction.TransactionIdentifier);
            Debug.Log("Transaction Receipt = " + _eachTransaction.TransactionReceipt);
            Debug.Log("Error = " + _eachTransaction.Error);
        }

        public void RequestBillingProducts()
        {
            NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
        }

        //Periodically retry requesting the billing products until the connect works
        IEnumerator PeriodicRequestBillingProducts()
        {
            // Stops once a successful response fills products; an error response adds nothing to
            // products, so polling continues.
            while (products.Keys.Count == 0)
            {
                RequestBillingProducts();
                yield return new WaitForSeconds(5f);
            }
            yield return 0;
        }

        void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
        {
            Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling entered!");

            foreach (BillingTransaction _eachTransaction in _transactions)
            {
                //Ensure that you perform transaction verification before
                //calling restore as it won't invoke transaction update event listener
                _eachTransaction.OnCustomVerificationFinished(_eachTransaction.VerificationState);
            }
            if (_error==null)
            {
                Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling no errors!");

                Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling going through transactions");
                foreach (BillingTransaction _eachTransaction in _transactions)
                {
                    Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling checking transaction");

                    // For each verified transaction: ads are turned off, the restore dialog is
                    // shown, and every listOfProducts entry with a matching id is restored.
                    // RestoredProduct also shows a dialog and requests products again.
                    if (_eachTransaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
                    {
                        Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling transaction success!");
                        Ads._.adsEnabled = false;
                        NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase successfully restored", string.Empty, "OK", null);

                        for (int i = 0; i < Singleton<IAPManager>.Instance.listOfProducts.Length; i++)
                        {
                            Product p = Singleton<IAPManager>.Instance.listOfProducts[i];
                            if (p.id == _eachTransaction.ProductIdentifier)
                            {
                                Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling restored product!");
                                Singleton<IAPManager>.Instance.RestoredProduct(p, i);
                            }
                        }
                    }
                    else if (_eachTransaction.VerificationState == eBillingTransactionVerificationState.FAILED)
                    {
                        Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling error!");
                        Debug.Log("Error restoring1!" + _eachTransaction.Error);
                    }
                    else
                    {
                        Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling errorwtf!");
                        Debug.Log("Error wtf");
                    }
                }
            }
            else
            {
                Debug.Log("IAPTEST OnDidFinishRestoringPurchasesBilling unknown error!" + _error);
                Debug.Log("Error restoring!" + _error);
            }

            //After syncing the purchased state make sure that you refresh the whole store layout
            RequestBillingProducts();
        }

        void OnDidFinishProductsRequest(BillingProduct[] _regProductsList, string _error)
        {
            if (_error != null)
            {
                // On failure the cached list replaces prices, and products is left unchanged.
                prices = ES2.LoadList<string>(UnLocalizedPrices);
            }
            else
            {
                // Both collections are rebuilt from scratch, so keys from an earlier response
                // cannot collide with new ones.
                prices.Clear();
                products.Clear();

                int index = 0;

                //fix sorting because native gets products in 'random' order
                BillingProduct[] sortedProducts = new BillingProduct[_regProductsList.Length];
                // Puts each returned product at its index in listOfProducts. The array has the
                // response's length, and any slot with no match stays null.
                foreach (BillingProduct _eachProduct in _regProductsList)
                {
                    for (int i = 0; i < Singleton<IAPManager>.Instance.listOfProducts.Length; i++)
                    {
                        Product p = Singleton<IAPManager>.Instance.listOfProducts[i];
                        if (_eachProduct.ProductIdentifier == p.id)
                        {
                            sortedProducts[i] = _eachProduct;
                        }
                    }
                }

                // Example: listOfProducts A, B, C and a response C, A, B give key "0" to A, "1" to
                // B and "2" to C, with prices in the same order.
                foreach (BillingProduct _eachProduct in sortedProducts)
                {
                    if (_eachProduct != null)
                    {
                        prices.Add(_eachProduct.Price.ToString());

                        BillingManager.products.Add(index.ToString(),_eachProduct);
                        index += 1;
                    }
                }
                // Cached for the next launch and for any failed request.
                ES2.Save<string>(prices, UnLocalizedPrices);


            }
        }

        //Only required when maintaining your own user accounts else StoreKit/ItuenStore will automatically take care of your users.
        public void RestoreCompletedTransactions()
        {
            NPBinding.Billing.RestorePurchases();
        }

        public void BuyItem(BillingProduct _product)
        {
            //If product has been locked based on non-consumable logic then it will no be allowed to purchase again
            if (NPBinding.Billing.IsProductPurchased(_product))
            {
                return;
            }
            else
            {
                NPBinding.Billing.BuyProduct(_product);
                NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
            }
        }

        public void BuyItem(string _productID)
        {
            // The key is the positional index built in OnDidFinishProductsRequest. The Dictionary
            // indexer throws KeyNotFoundException if the key is missing, for example before any
            // product request has succeeded.
            BillingProduct product = products[_productID];

            NPBinding.Billing.BuyProduct(product);
        }

        void OnDidFinishTransaction(BillingTransaction _transaction)
        {
            Debug.Log("IAPTEST OnDidFinishTransactionBilling entered!");
            if (_transaction != null)
            {
                Debug.Log("IAPTEST OnDidFinishTransactionBilling pass 1!");
                // Only a verified transaction in the PURCHASED state grants items; any other state
                // passes through with no further call.
                if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
                {
                    Debug.Log("IAPTEST OnDidFinishTransactionBilling pass 2!");
                    if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
                    {
                        Debug.Log("IAPTEST OnDidFinishTransactionBilling pass 3 success!");
                        Ads._.adsEnabled = false;
                        // Every listOfProducts entry with the transaction's id gets BoughtProduct
                        // with its index; that call persists the product and raises the bought
                        // event.
                        for (int i = 0; i < Singleton<IAPManager>.Instance.listOfProducts.Length; i++)
                        {
                            Product p = Singleton<IAPManager>.Instance.listOfProducts[i];
                            if (p.id == _transaction.ProductIdentifier)
                            {
                                //Give the user their items
                                Singleton<IAPManager>.Instance.BoughtProduct(p, i);
                            }
                        }
                        //Let transaction gets finished else store kit will send this transaction again
                        _transaction.OnCustomVerificationFinished(_transaction.VerificationState);
                    }
                }
            }
        }
    }
}
