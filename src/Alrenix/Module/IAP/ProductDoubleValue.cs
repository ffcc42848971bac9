/*
 * Product type labelled "Double Value". Its purchase only broadcasts onProductPurchased with the
 * index and product; what it grants is up to that event's listeners.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using UnityEngine;

namespace Alrenix.Module.IAP
{
    public class ProductDoubleValue : ProductType
    {

        public override string GetProductType
        {
            get { return "Double Value"; }
        }

        public override void Buy(int index, Product product)
        {
            SingletonClass<GameEventManager>.Instance.Notify(ProductPurchaseTypeEvent.onProductPurchased, new GameEventArgs(index, product));
        }
    }
}
