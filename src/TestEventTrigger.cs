using UnityEngine;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Events;

public class TestEventTrigger : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Sends the named event with an argument of 20, to test its listeners.
    /// </summary>
    public void Trigger(string eventName)
    {
        SingletonClass<GameEventManager>.Instance.Notify(eventName, new GameEventArgs(20));
    }
}
