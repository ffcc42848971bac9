/*
 * Balloon pickup that carries the player forward through the air for a number of scored platforms.
 * Activate hides the pickup, counts the target down on each OnScoreIncrease event and starts two
 * coroutines. BoostPlayer moves the player and camera forward at rising speed, while LiftPlayer
 * raises the player to flight height and then bobs it. When the count and a short extra timer run
 * out, EndOfPowerup resets the player, the powerup manager, the balloon visuals and the audio,
 * then destroys the pickup.
 */
using System.Collections;
using System.Collections.Generic;
using Alrenix.Framework;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using Alrenix.Module.Powerup;
using UnityEngine;
using DG.Tweening;

public class BalloonPowerup : Powerup {

    float currentFlightSpeed;
    public float maxFlightSpeed = 12, startFlightSpeed = 4, flightHeigth = 2, acceleration = 4, extraFlightTimer = 0.2f;
    Vector3 startPosition;
    int positionsToGo;
    public ParticleSystem pickupParticles;
    public GameObject passiveParticles;
    bool powerupActive = false;


    public override void Activate() {
        base.Activate();
        PlayerController._.BoosterActive = true;

        // GetValue is truncated to whole platforms. The landing counter gets the platforms beyond
        // those already spawned ahead, plus one. Example: a value of 10 with 15 spawned and 8
        // passed leaves 7 places, so the counter is set to 4.
        positionsToGo = (int)GetValue();
        SingletonClass<GameEventManager>.Instance.Subscribe("OnScoreIncrease", ScoreAdded);
        int placesLeft = WorldCreator._.spawnedPlatforms - ScoreController._.platformsPassed;

        WorldCreator._.SetBoosterLandingCounter(positionsToGo - placesLeft + 1);
        // The pickup has to stay alive to run its coroutines, so it is hidden and its collider
        // switched off instead.
        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<SphereCollider>().enabled = false;
        pickupParticles.Play();
        passiveParticles.SetActive(false);

        currentFlightSpeed = startFlightSpeed;
        PlayerController._.animator.SetBool("Flying", true);
        StartCoroutine(BoostPlayer());
        StartCoroutine(LiftPlayer());

        BalloonScript._.StartBalloon();
        powerupActive = true;
        AudioController._.StartBalloon();
    }

    void ScoreAdded(object sender, GameEventArgs args) {
        positionsToGo--;
    }

    IEnumerator LiftPlayer() {
        // Rises at one unit per second until flightHeigth. It then moves at half a unit per second
        // times sin(timer), and timer grows by 2 per second, so one bob lasts about 3.14 s. The
        // loop ends when EndOfPowerup clears powerupActive.
        while(PlayerController._.player.transform.position.y < flightHeigth) {
            PlayerController._.player.Translate(Vector3.up * Time.deltaTime);
            yield return null;
        }
        var timer = 0f;
        while(powerupActive) {
            timer += Time.deltaTime * 2;
            PlayerController._.player.Translate(Vector3.up / 2 * Mathf.Sin(timer) * Time.deltaTime);            
            yield return null;
        }


    }

    IEnumerator BoostPlayer() {
        // Speed climbs by acceleration per second up to the cap, so 4 to 12 at 4 per second takes
        // about 2 s. Player, camera target and camera move by the same step so the view keeps
        // pace. Once positionsToGo reaches zero, extraFlightTimer (0.2 s by default) drains before
        // the flight ends.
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
            yield return new WaitForEndOfFrame();
        }
        EndOfPowerup();
        yield break;
    }

    void EndOfPowerup() {
        // Paired with the Subscribe in Activate, so the destroyed pickup hears no later scores.
        SingletonClass<GameEventManager>.Instance.Unsubscribe("OnScoreIncrease", ScoreAdded);
        PlayerController._.animator.SetBool("Flying", false);
        PlayerController._.ResetJumpSpeed();
        Singleton<PowerupManager>.Instance.powerupActive = false;
        PlayerController._.BoosterActive = false;
        BalloonScript._.StopBalloon();
        powerupActive = false;
        AudioController._.StopBalloon();
        AudioController._.BalloonPop();
        Destroy(gameObject);
    }

    /// <summary>
    /// Starts the pickup's DOTween animation once it is placed, so the object needs a
    /// DOTweenAnimation component.
    /// </summary>
    public override void SetPosition(Vector3 position) {
        base.SetPosition(position);
        GetComponent<DOTweenAnimation>().DOPlay();
    }
}
