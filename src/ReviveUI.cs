/*
 * Drives the revive menu's countdown. While Revive is active, timer falls by frame time and the
 * fill image shows timer over maxTimer; once timer drops below zero, the run ends through
 * Revive.DoNotRevive. Close plays the menu's tweens backwards and hides the menu child after 0.4
 * seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReviveUI : MonoBehaviour
{
    [HideInInspector]
    public float timer;

    [HideInInspector]
    public float maxTimer;

    public static ReviveUI _;

    public Image fillImage;

    // Use this for initialization
    void Start ()
    {
        _ = this;
    }

    public void ReviveButton()
    {
        Revive._.OnReviveButton();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Revive._.Active)
        {
            if (timer >= 0)
            {
                timer -= Time.deltaTime;
            }

            if (timer < 0)
            {
                // DoNotRevive clears Active, so this fires once per opening.
                Revive._.DoNotRevive();
            }

            // Guards the division; for example, maxTimer 5 and timer 2 fill the bar to 0.4.
            if (maxTimer != 0)
            {
                fillImage.fillAmount = timer / maxTimer;
            }
            else
            {
                fillImage.fillAmount = 0;
            }
        }
	}

    public void Close()
    {
        Invoke("DoClose", 0.4f);
        foreach (DOTweenAnimation tween in GetComponentsInChildren<DOTweenAnimation>())
        {
            tween.DOComplete();
            tween.DOPlayBackwards();
        }
    }

    void DoClose()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }
}
