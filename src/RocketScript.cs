using UnityEngine;
using DG.Tweening;

public class RocketScript : MonoBehaviour
{
    public static RocketScript _;

    public DOTweenAnimation rocketAnimation;

    public ParticleSystem[] rocketParticleSystems;

    public void Awake()
    {
        _ = this;
    }
    /// <summary>
    /// Starts the rocket particle systems and animation.
    /// </summary>
    public void StartRocket()
    {
        // The object is activated first because particle systems on an inactive object do not
        // play.
        gameObject.SetActive(true);
        foreach (ParticleSystem p in rocketParticleSystems)
        {
            p.Play();
        }

        rocketAnimation.DORestart(false);
    }

    /// <summary>
    /// Stops the rocket particle systems and animation.
    /// </summary>
    public void StopRocket()
    {
        // Rewinds to the start state. The object itself is left active.
        rocketAnimation.DORewind();
        foreach(ParticleSystem p in rocketParticleSystems)
        {
            p.Stop();
        }
    }
}
