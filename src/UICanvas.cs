/*
 * Turns the canvas's GraphicRaycaster off when OnGameStart fires and back on at OnGameEnd, so UI
 * clicks are ignored during a run. The handlers are subscribed in Start and removed in OnDestroy.
 */
using Alrenix.Framework.Events;
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Utility;

public class UICanvas : MonoBehaviour
{
	
	public static UICanvas _;

	
	void Start ()
    {
		_ = this;

        SingletonClass<GameEventManager>.Instance.Subscribe("OnGameStart", OnGameStart);
		SingletonClass<GameEventManager>.Instance.Subscribe("OnGameEnd", OnGameEnd);
	}

    void OnGameStart(object sender, GameEventArgs args)
    {
		DisableRaycast();
	}

	void OnGameEnd(object sender, GameEventArgs args)
    {
        EnableRaycast();
	}

	// used by button so the player clicking another button doesnt fire the StartRun part of TouchInput from Core
	public void DisableRaycast()
    {
        GetComponent<GraphicRaycaster>().enabled = false;
	}

	public void EnableRaycast()
    {
        GetComponent<GraphicRaycaster>().enabled = true;
	}

    /// <summary>
    /// Unsubscribing stops the event manager from calling handlers on a destroyed canvas.
    /// </summary>
    private void OnDestroy()
    {
        SingletonClass<GameEventManager>.Instance.Unsubscribe("OnGameStart", OnGameStart);
        SingletonClass<GameEventManager>.Instance.Unsubscribe("OnGameEnd", OnGameEnd);
    }
}
