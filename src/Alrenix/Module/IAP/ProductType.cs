using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Alrenix.Module.IAP
{
    /// <summary>
    /// Base class of product types. A Product asset holds this base class with the type name, so
    /// Buy hands off to the subclass whose GetProductType matches ProductTypeString; subclasses are
    /// found by reflection and need a public parameterless constructor and a unique name.
    /// </summary>
    [Serializable]
    public class ProductType
    {
        [SerializeField]
        private string productType;

        public string ProductTypeString { get { return productType; } set { productType = value; } }

        [SerializeField]
        public int amount;

        public virtual string GetProductType { get { return "N/A"; } }

        public virtual int GetAmount()
        {
            return amount;
        }

        /// <summary>
        /// Subclasses override this; on the base class it creates the matching subclass and
        /// forwards the purchase. An unknown name, or a subclass without its own Buy, does nothing.
        /// </summary>
        public virtual void Buy(int index, Product product)
        {
            Type type = GetTypeFromName(ProductTypeString);

            if (type != null && type != GetType())
                ((ProductType)Activator.CreateInstance(type)).Buy(index, product);
        }

        /// <summary>
        /// Filled on first call and never refreshed.
        /// </summary>
        static string[] productTypesCache;

        public static string[] GetProductTypes()
        {
            if (productTypesCache == null)
                productTypesCache = GetTypes().Select((type) => GetName(type)).ToArray();

            return productTypesCache;
        }

        static Type GetTypeFromName(string name)
        {
            return GetTypes().FirstOrDefault((type) => GetName(type) == name);
        }

        static Type[] GetTypes()
        {
            return typeof(ProductType).Assembly.GetTypes().Where((type) => type.IsSubclassOf(typeof(ProductType))).ToArray();
        }

        static string GetName(Type type)
        {
            PropertyInfo prop = type.GetProperty("GetProductType");
            var instance = Activator.CreateInstance(type);
            return prop.GetValue(instance, null).ToString();
        }
    }
}
