using UnityEngine;
using System;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using UnityEngine.Events;

namespace Alrenix.Framework.Inventory.Currency.Events
{
    [System.Serializable]
    public class CurrencyUnityEvent : UnityEvent<int>
    {

    }
	/// <summary>
	/// Allows currency events to pass into a datda manager and return as something we can use
	/// </summary>
	public class CurrencyEventSubscriber : MonoBehaviour {

        [SerializeField]
        private string currencyEvent;

        [SerializeField]
        private CurrencyUnityEvent onCurrencyEvent;

        private int currencyAmount;



        // Use this for initialization
        void Start() {
            // Subscribed in Start, so events raised before this object's first frame are not
            // received.
            GameEventManager.Instance.Subscribe(currencyEvent, OnCurrencyEvent);
		}
		
		// Update is called once per frame
		void Update () {

        }

        void OnDestroy()
        {
            // Checked first so teardown does not reach for a manager that is already gone.
            if(GameEventManager.InstanceExists())
            {
                GameEventManager.Instance.Unsubscribe(currencyEvent, OnCurrencyEvent);

            }
        }


        private void OnCurrencyEvent(object sender, GameEventArgs args)
        {
            // The first event argument must be a boxed int, or the cast throws.
            currencyAmount = (int)args.GetArg(0);
            onCurrencyEvent.Invoke(currencyAmount);

        }
        
    }
}
