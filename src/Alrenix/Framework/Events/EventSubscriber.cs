/*
 * Forwards a named GameEventManager event to a UnityEvent set in the Inspector. It subscribes in
 * Start, unsubscribes in OnDestroy, and invokes onEvent on each notification, ignoring the sender
 * and args.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Alrenix.Framework.Events
{
    public class EventSubscriber : MonoBehaviour
    {
        [SerializeField] private string eventName;
        [SerializeField] private UnityEvent onEvent;

        // Use this for initialization
        void Start()
        {
            GameEventManager.Instance.Subscribe(eventName, OnEvent);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            // Unsubscribes only while a manager instance exists, passing the same name and method
            // that Start used so that the delegates compare equal.
            if (GameEventManager.InstanceExists())
                GameEventManager.Instance.Unsubscribe(eventName, OnEvent);
        }

        void OnEvent(object sender, GameEventArgs args)
        {
            onEvent.Invoke();
        }
    }
}
