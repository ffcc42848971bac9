/*
 * Serializable pairing of an item id with an integer price.
 */
using UnityEngine;

namespace Alrenix.Framework.Inventory.Price
{
    [System.Serializable]
    public struct PriceObject
    {
        public string id;
        public int price;
    }
}
