/*
 * Rocket pickup that flies the player forward over a number of scored platforms, with screen
 * shake, rocket visuals and sound. Activate hides the pickup, counts the target down on each
 * OnScoreIncrease event and starts BoostPlayer and LiftPlayer. Lifting stops at flight height and
 * does not bob. After the count reaches zero, a private 0.1 s timer drains. EndOfPowerup then
 * restores player state, stops the shake, rocket and audio, and destroys the pickup.
 */
using System.Collections;
using System.Collections.Generic;
using Alrenix.Framework;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using Alrenix.Module.Powerup;
using UnityEngine;

public class BoosterPowerup : Powerup {

    float currentFlightSpeed;
    public float maxFlightSpeed = 12, startFlightSpeed = 4, flightHeigth = 2, acceleration = 4;
    Vector3 startPosition;
    int positionsToGo;
    public ParticleSystem pickupParticles;
    public GameObject passiveParticles;
    float extraFlightTimer = 0.1f;

    public override void Activate() {
        base.Activate();
        ScreenShake._.StartScreenShake();
        PlayerController._.BoosterActive = true;

        // GetValue is truncated to whole platforms. Example: a value of 6 with 10 spawned and 7
        // passed leaves 3 places, so the landing counter is set to 4.
        positionsToGo = (int)GetValue();
        SingletonClass<GameEventManager>.Instance.Subscribe("OnScoreIncrease", ScoreAdded);
        int placesLeft = WorldCreator._.spawnedPlatforms - ScoreController._.platformsPassed;

        WorldCreator._.SetBoosterLandingCounter(positionsToGo - placesLeft + 1);
        // Hidden rather than destroyed, because the coroutines run on this object.
        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<SphereCollider>().enabled = false;
        pickupParticles.Play();
        passiveParticles.SetActive(false);

        currentFlightSpeed = startFlightSpeed;
        PlayerController._.animator.SetBool("Flying", true);
        StartCoroutine(BoostPlayer());
        StartCoroutine(LiftPlayer());

        RocketScript._.StartRocket();
        AudioController._.StartRocket();
    }

    void ScoreAdded(object sender, GameEventArgs args) {
        positionsToGo--;
    }

    /// <summary>
    /// Raises the player at one unit per second until flightHeigth and then ends. The powerup's end
    /// comes only from BoostPlayer.
    /// </summary>
    IEnumerator LiftPlayer() {
        while(PlayerController._.player.transform.position.y < flightHeigth) {
            PlayerController._.player.Translate(Vector3.up * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator BoostPlayer() {
        // Speed rises by acceleration per second until it reaches maxFlightSpeed. Player, camera
        // target and camera move together each frame. After the last scored platform,
        // extraFlightTimer drains its 0.1 s before EndOfPowerup runs.
        while(positionsToGo > 0 || extraFlightTimer > 0) {
            if(currentFlightSpeed < maxFlightSpeed) {
                currentFlightSpeed += Time.deltaTime * acceleration;
            }
            PlayerController._.player.Translate(Vector3.forward * currentFlightSpeed * Time.deltaTime);
            PlayerController._.targetCameraPosition += Vector3.forward * currentFlightSpeed * Time.deltaTime;
            PlayerController._.mainCamera.transform.position += Vector3.forward * currentFlightSpeed * Time.deltaTime;
            if(positionsToGo <= 0) {
                extraFlightTimer -= Time.deltaTime;
            }
            yield return null;
        }
        EndOfPowerup();
        yield break;
    }

    void EndOfPowerup() {
        // Paired with the Subscribe in Activate, so the destroyed pickup hears no later scores.
        SingletonClass<GameEventManager>.Instance.Unsubscribe("OnScoreIncrease", ScoreAdded);
        PlayerController._.animator.SetBool("Flying", false);
        PlayerController._.ResetJumpSpeed();
        ScreenShake._.StopScreenShake();
        Singleton<PowerupManager>.Instance.powerupActive = false;
        PlayerController._.BoosterActive = false;
        RocketScript._.StopRocket();
        AudioController._.StopRocket();
        Destroy(gameObject);
    }

    /// <summary>
    /// Plays the attached DOTweenAnimation once the pickup is placed.
    /// </summary>
    public override void SetPosition(Vector3 position) {
        base.SetPosition(position);
        GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
    }
}
