/*
 * Starts and pauses one shake tween through a static instance; stopping pauses it where it is
 * rather than rewinding it.
 */
using UnityEngine;
using DG.Tweening;

public class ScreenShake : MonoBehaviour
{
    public DOTweenAnimation screenshakeAnimation;
    public static ScreenShake _;

    private void Awake()
    {
        _ = this;
    }

    public void StartScreenShake()
    {
        screenshakeAnimation.DOPlay();
    }

    public void StopScreenShake()
    {
        screenshakeAnimation.DOPause();
    }
}
