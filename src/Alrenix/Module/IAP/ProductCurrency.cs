using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using UnityEngine;

namespace Alrenix.Module.IAP
{
    /// <summary>
    /// Rewards productType.amount as currency, then raises the generic purchase event.
    /// </summary>
    public class ProductCurrency : ProductType
    {

        public override int GetAmount()
        {
            return amount;
        }

        public override string GetProductType
        {
            get { return "Currency Pack"; }
        }

        public override void Buy(int index, Product product)
        {
            //Test callback for rewarding currency, can use this in other modules or create a seperate one
            SingletonClass<GameEventManager>.Instance.Notify("RewardTotalCurrency", new GameEventArgs(product.productType.amount));
            // Raised after the currency reward, carrying the index and the product.
            SingletonClass<GameEventManager>.Instance.Notify(ProductPurchaseTypeEvent.onProductPurchased, new GameEventArgs(index, product));
        }
    }
}
