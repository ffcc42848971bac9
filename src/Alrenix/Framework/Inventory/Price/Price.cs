/*
 * Price lookup by string id. A PriceItem asset holds a named collection of id/price pairs, and
 * each Price component adds its asset to the static PriceManager list on Awake.
 * PriceManager.GetPrice then searches the registered assets in registration order and returns the
 * first match. An id that matches nothing returns 0, which reads the same as a real price of 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Alrenix.Framework.Inventory.Price
{
    public class Price : MonoBehaviour
    {
        public PriceItem priceItem;

        private int GetPrice(string identifier)
        {
            if (priceItem != null)
            {
                return priceItem.GetPrice(identifier);
            }

            return 0;
        }

        void Awake()
        {
            if (priceItem != null)
                PriceManager.AddPriceItem(priceItem);
        }
    }


    public class PriceItem : ScriptableObject
    {
        public string CollectionName;
        public PriceObject[] PriceCollection;

        public int GetPrice(string identifier)
        {
            foreach (PriceObject item in PriceCollection)
            {
                if (item.id == identifier)
                {
                    return item.price;
                }
            }

            return 0;
        }
    }


public class PriceManager
{
    /// <summary>
    /// Static, so registrations outlive the components that made them. Add does not check for
    /// duplicates, but a repeat never changes a lookup because the first match wins.
    /// </summary>
    private static List<PriceItem> PriceItems = new List<PriceItem>();

    public static void AddPriceItem(PriceItem item)
    {
        PriceItems.Add(item);
    }

    /// <summary>
    /// With a collection name, only assets whose CollectionName equals it are searched; with null,
    /// every asset is. For example, an id found in collections A and B returns A's price if A was
    /// registered first.
    /// </summary>
    public static int GetPrice(string priceID, string collectionID = null)
    {
        if (collectionID != null)
        {
            for (int i = 0; i < PriceItems.Count; i++)
            {
                if (PriceItems[i].CollectionName == collectionID)
                {
                    foreach (PriceObject priceItem in PriceItems[i].PriceCollection)
                    {
                        if (priceItem.id == priceID)
                        {
                            return priceItem.price;
                        }
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < PriceItems.Count; i++)
            {
                foreach (PriceObject priceItem in PriceItems[i].PriceCollection)
                {
                    if (priceItem.id == priceID)
                    {
                        return priceItem.price;
                    }
                }
            }
        }

        return 0;
    }
}
}
