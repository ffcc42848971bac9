/*
 * ScriptableObject describing one purchasable item. It holds a store id resolved from the billing
 * settings by asset name, a consumable flag, and a purchase flag that non-consumables persist
 * through ES2 under the asset name plus "_IsPurchased". What a purchase grants is delegated to its
 * ProductType.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Alrenix.Module.IAP
{
    [CreateAssetMenu(fileName = "Product1", menuName = "Alrenix Template/Product")]
    public class Product : ScriptableObject
    {
        [SerializeField]
        public ProductType productType;

        public string pName;
        public string id;
        public string price;
        public bool isConsumable;
        public bool isPurchased;

        public Product()
        {

        }

        public Product(string name)
        {

        }

        public void LoadData()
        {
            if (!isConsumable)
            {
                // On the first run the inspector value is saved; after that the saved flag
                // overrides it.
                if (!ES2.Exists(this.name + "_IsPurchased"))
                {
                    ES2.Save(isPurchased, this.name + "_IsPurchased");
                }
                else
                {
                    isPurchased = ES2.Load<bool>(this.name + "_IsPurchased");
                }
            }
        }

        public string GetProductType()
        {
            return productType.ProductTypeString;
        }

        public void Buy(int index)
        {
            // Consumables are never marked as purchased, so they stay buyable.
            if (!isConsumable)
            {
                isPurchased = true;
                ES2.Save<bool>(isPurchased, this.name + "_IsPurchased");
            }

            productType.Buy(index, this);
        }

        public static string[] GetProductTypes()
        {
            return ProductType.GetProductTypes();
        }

        public void SetProductIdentifier()
        {
            pName = this.name;
            // Matches the asset name to a billing setting's Name. If several match, the last one
            // wins; if none match, id keeps its previous value.
            for (int i = 0; i < NPSettings.Billing.Products.Length; i++)
            {
                if (NPSettings.Billing.Products[i].Name.Equals(pName))
                {
                    id = NPSettings.Billing.Products[i].ProductIdentifier;
                }
            }
        }
    }
}
