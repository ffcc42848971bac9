/*
 * Name of the event that product types raise after a purchase.
 */
using Alrenix.Framework.Events;
using UnityEngine;

namespace Alrenix.Module.IAP
{
    public class ProductPurchaseTypeEvent
    {
        public const string onProductPurchased = "OnProductPurchased";
    }
}
