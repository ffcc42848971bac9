/*
 * Event names that IAPManager passes to GameEventManager when a product is bought or restored.
 */
using Alrenix.Framework.Events;
using UnityEngine;

namespace Alrenix.Module.IAP
{
	public class IAPEvents
	{
		public const string onProductBought = "OnProductBought";
		public const string onProductRestored = "OnProductRestored";
		public const string onAdsDisabled = "OnAdsDisabled";
	}
}
