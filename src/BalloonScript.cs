/*
 * Controls the balloon shown during balloon flight through a static instance. StartBalloon shows
 * and reinflates it. StopBalloon hides the mesh and plays the shatter particles, then hides
 * everything 2 s later.
 */
using UnityEngine;

public class BalloonScript : MonoBehaviour {
    public static BalloonScript _;
    public ParticleSystem shatterParticles;
    public DG.Tweening.DOTweenAnimation inflateAnimation;
    public MeshRenderer mesh;

    /// <summary>
    /// The last instance to wake becomes _.
    /// </summary>
    public void Awake() {
        _ = this;
    }

    public void StartBalloon() {
        // A hide still pending from the last pop would hide this balloon mid-flight.
        CancelInvoke("DisableObjects");
        shatterParticles.gameObject.SetActive(false);
        gameObject.SetActive(true);
        mesh.enabled = true;
        inflateAnimation.DORestart();
    }

    public void StopBalloon() {
        mesh.enabled = false;
        shatterParticles.gameObject.SetActive(true);
        // The 2 s gives the shatter particles time to play before DisableObjects hides them.
        Invoke("DisableObjects", 2);
    }

    void DisableObjects() {
        shatterParticles.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
