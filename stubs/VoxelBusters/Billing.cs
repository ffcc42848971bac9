// Stand-in for VoxelBusters billing: takes no payment. A products request returns the products
// configured in NPSettings, a purchase ends failed and a restore returns nothing, unless a test
// has marked the product paid with MarkPaidForTest.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED
    }

    public enum eBillingTransactionVerificationState
    {
        SUCCESS,
        FAILED
    }

    public class BillingProduct
    {
        public string Name;
        public string ProductIdentifier;
        public float Price;
    }

    public class BillingTransaction
    {
        public string ProductIdentifier;
        public eBillingTransactionState TransactionState;
        public eBillingTransactionVerificationState VerificationState;
        public DateTime TransactionDateUTC;
        public DateTime TransactionDateLocal;
        public string TransactionIdentifier;
        public string TransactionReceipt;
        public string Error;

        public void OnCustomVerificationFinished(eBillingTransactionVerificationState state)
        {
            VerificationState = state;
        }
    }

    public class BillingSettings
    {
        public BillingProduct[] Products = new BillingProduct[0];
    }

    public static class NPSettings
    {
        public static BillingSettings Billing = new BillingSettings();
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        readonly HashSet<string> paid = new HashSet<string>();

        public void MarkPaidForTest(string productId)
        {
            paid.Add(productId);
        }

        public void ClearPaidForTest()
        {
            paid.Clear();
        }

        public void RequestForBillingProducts(BillingProduct[] products)
        {
            Console.WriteLine("[Billing] products requested: " + products.Length);
            // Hands back the array it was given, at once and with a null error, whereas the plugin
            // asks the store and answers later with the store's product details.
            if (DidFinishRequestForBillingProductsEvent != null)
            {
                DidFinishRequestForBillingProductsEvent(products, null);
            }
        }

        public bool IsProductPurchased(BillingProduct product)
        {
            return paid.Contains(product.ProductIdentifier);
        }

        public void BuyProduct(BillingProduct product)
        {
            BillingTransaction transaction = NewTransaction(product.ProductIdentifier);
            if (!IsProductPurchased(product))
            {
                transaction.TransactionState = eBillingTransactionState.FAILED;
                transaction.VerificationState = eBillingTransactionVerificationState.FAILED;
                transaction.Error = "Payment declined: this build takes no payments.";
            }
            Console.WriteLine("[Billing] buy " + product.ProductIdentifier + ": " + transaction.TransactionState);
            // The purchase event is raised inside this call, whereas the plugin raises it later
            // when the store finishes the transaction.
            if (DidFinishProductPurchaseEvent != null)
            {
                DidFinishProductPurchaseEvent(transaction);
            }
        }

        public void RestorePurchases()
        {
            List<BillingTransaction> transactions = new List<BillingTransaction>();
            foreach (string productId in paid)
            {
                transactions.Add(NewTransaction(productId));
            }
            Console.WriteLine("[Billing] restore: " + transactions.Count + " purchases");
            if (DidFinishRestoringPurchasesEvent != null)
            {
                DidFinishRestoringPurchasesEvent(transactions.ToArray(), null);
            }
        }

        static BillingTransaction NewTransaction(string productId)
        {
            return new BillingTransaction
            {
                ProductIdentifier = productId,
                TransactionState = eBillingTransactionState.PURCHASED,
                VerificationState = eBillingTransactionVerificationState.SUCCESS,
                TransactionDateUTC = DateTime.UtcNow,
                TransactionDateLocal = DateTime.Now,
                TransactionIdentifier = Guid.NewGuid().ToString("N"),
                TransactionReceipt = string.Empty
            };
        }
    }
}
