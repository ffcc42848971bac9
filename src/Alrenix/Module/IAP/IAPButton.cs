/*
 * UI hook that passes a positional product number to IAPManager.BuyProduct.
 */
using Alrenix.Framework.Utility;
using UnityEngine;

namespace Alrenix.Module.IAP
{
    public class IAPButton : MonoBehaviour
    {
        public void DoIAP(int productNr)
        {
            Singleton<IAPManager>.Instance.BuyProduct(productNr);
        }
    }
}
