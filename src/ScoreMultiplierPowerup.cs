/*
 * A pickup that turns on the player's score multiplier, hides its own mesh and collider, and
 * schedules Disable after GetValue() seconds. Disable turns the multiplier off and plays the
 * "multiplierScale" tween backwards.
 */
using Alrenix.Module.Powerup;
using DG.Tweening;
using UnityEngine;

public class ScoreMultiplierPowerup : Powerup
{
    public ParticleSystem pickupParticles;
    public GameObject passiveParticles;

    public override void Activate()
    {
        base.Activate();

        Invoke("Disable", GetValue());

        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<SphereCollider>().enabled = false;

        PlayerController._.SetMultiplierActive(true);

        pickupParticles.Play();
        passiveParticles.SetActive(false);

        DOTween.Restart("multiplierScale");
    }

    public override void Disable()
    {
        PlayerController._.SetMultiplierActive(false);

        DOTween.PlayBackwards("multiplierScale");

        base.Disable();
    }
}
