using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows a popup for showTime seconds, then plays its animation backwards and hides it. With
/// showTime 2 and a 0.5 s tween, it is hidden 2.5 s after ShowTutorial.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public static Tutorial _;       //Instance

    public DOTweenAnimation inoutAnimation; //Reference to an animation to play when tutorial appears and disappears fromm screen

    public float showTime = 2f;         //Amount of time tutorials is on screen

    void Awake()
    {
        _ = this;
    }

    public void ShowTutorial()  //Appear tutorial on screen
    {
        Debug.Log("ShowTutorial");
        inoutAnimation.gameObject.SetActive(true);
        inoutAnimation.DORestart();     //When the player gets an input restart for the in slide/fade/pop

        Invoke("Disable", showTime);        //When the tutorial has been on screen for the right amount of time, disable it. 
    }

    void Disable()  //Start to disable the tutorial
    {
        inoutAnimation.DOPlayBackwards();   //Play the animation in reverse  (out animation)
        // Waits for the tween's duration so the object is hidden only after the reverse animation
        // ends.
        Invoke("DisableObject", inoutAnimation.duration);   //When out animation has finished disable object
    }

    void DisableObject()    //Disable tutorials on screen
    {
        inoutAnimation.gameObject.SetActive(false);
    }
}
