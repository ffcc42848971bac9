/*
 * Plays the game without input. After a start wait it presses the main menu's play button. Each
 * frame it then casts short rays around the player and calls Jump when the ground ends ahead or an
 * obstacle is close. It also jumps when something lies up ahead, but it looks for that only when
 * powerups are targeted or the current challenge's objective is Heart. A mouse click pauses it
 * until the menu branch next starts a run.
 */
using UnityEngine;
using Alrenix.Module.Challenge;
using Alrenix.Framework.Utility;
using Alrenix.Framework;

public class AutoPlay : MonoBehaviour {
    [SerializeField]
    private bool Enabled;
    public PlayerController pc;
    public bool DoChallenges = true, DoPowerups;
    public bool IsPaused;
    bool hitGround, nextGround, obstacleAhead, upgradeAhead;
    float delay = 1.5f, menuDelay = 5;
    private int layerMask;

    // Use this for initialization
    void Start () {
        // Destroy removes only this component and takes effect at the end of the frame, so the
        // mask below is still set. Update repeats the check, so turning Enabled off later also
        // removes it.
        if(!Enabled)
            Destroy(this);
        layerMask = LayerMask.GetMask("Obstacle", "TransparentFX");
    }

    // Update is called once per frame
    void Update () {
        if(!Enabled)
            Destroy(this);
        // One cooldown serves three waits: the start wait (1.5 s), the wait after pressing play (1
        // s) and the gap after a jump (0.1 s). Nothing else runs while it counts down.
        if(delay > 0) {
            delay -= Time.deltaTime;
            return;
        }
        if(MainMenu._.gameObject.activeInHierarchy) {
            // menuDelay counts down only while the menu is active. Once it drops below zero the
            // play button is pressed, menuDelay resets to 3 and the pause is cleared.
            if(menuDelay < 0) {
                MainMenu._.PlayButton.onClick.Invoke();
                menuDelay = 3;
                delay = 1;
                IsPaused = false;
            } else {
                menuDelay -= Time.deltaTime;
            }
        }

        // Checked before the pause test, so a click takes effect in the same frame. Only the menu
        // branch clears IsPaused.
        if(Input.GetMouseButtonDown(0)) {
            IsPaused = true;
        }

        if(pc == null) {
            pc = FindObjectOfType<PlayerController>();
        }

        if(pc == null) {
            return;
        }

        if(IsPaused)
            return;

        // With DoChallenges on, the bot stops steering once the current challenge is complete or
        // can no longer be completed.
        if(DoChallenges) {
            if(ChallengeManager.Instance.ChallengeIsCurrentlyComplete()) {
                return;
            }
            if(!ChallengeManager.Instance.ChallengeIsCompletable()) {
                return;
            }
        }

        hitGround = false;
        nextGround = false;
        obstacleAhead = false;
        upgradeAhead = false;
        RaycastHit hit = new RaycastHit();

        // Ground probe starting 0.2 behind the player and reaching 0.5 down. The next probe starts
        // 0.3 ahead. Ground under the back probe but not the front one means an edge is near.
        Ray ray = new Ray(pc.transform.position - pc.transform.forward * 0.2f, Vector3.down);
        Debug.DrawRay(pc.transform.position, Vector3.down, Color.red);
        if(Physics.Raycast(ray, out hit, .5f, layerMask)) {
            hitGround = true;
        }
        RaycastHit nextGroundHit = new RaycastHit();

        Ray nextGroundRay = new Ray(pc.transform.position + pc.transform.forward * 0.3f, Vector3.down);
        Debug.DrawRay(pc.transform.position + pc.transform.forward, Vector3.down, Color.blue);
        if(Physics.Raycast(nextGroundRay, out nextGroundHit, .5f, layerMask)) {
            nextGround = true;
        }
        RaycastHit obstacleHit = new RaycastHit();
        // Uses world forward, not the player's facing, with a length of 0.95 on the same layers as
        // the ground probes.
        Ray obstacleRay = new Ray(pc.transform.position, Vector3.forward);
        Debug.DrawRay(pc.transform.position, Vector3.forward, Color.yellow);
        if(Physics.Raycast(obstacleRay, out obstacleHit, 0.95f, layerMask)) {
            obstacleAhead = true;
        }

        if(DoPowerups || (DoChallenges && ChallengeManager.Instance.challengeController.GetCurrentModel().GetChallengeData().GetObjective() == "Heart")) {
            RaycastHit upgradeHit = new RaycastHit();
            // Diagonal up-and-forward ray from 1.5 above the player, 1.5 long, with no layer mask,
            // so any collider there counts.
            Ray upgradeRay = new Ray(pc.transform.position + Vector3.up * 1.5f, Vector3.forward + Vector3.up);
            if(Physics.Raycast(upgradeRay, out upgradeHit, 1.5f)) {
                upgradeAhead = true;
            }

        }

        if((hitGround && !nextGround) || obstacleAhead || upgradeAhead) // if on a platform, and there's nothing in front of us, jump
        {
            // Jumps only when grounded, calling the method by name through Unity's Invoke. The 0.1
            // s delay stops the following frames from triggering more jumps.
            if(pc.grounded) {
                pc.Invoke("Jump", 0);
                delay = 0.1f;
            }
        }
    }
}
