/*
 * Drives the runner. FixedUpdate applies forward motion and gravity, using downward raycasts to
 * find ground and lava, while Update handles tap-to-jump with a grace window and a jump queue. The
 * camera follows a target that MoveCamera sets and LateUpdate smooths, and falling too far behind
 * it kills the player. Game speed rises over play time along a curve and is written to
 * Time.timeScale. Die then sinks the player into lava, opens a one-time revive menu or calls
 * EndRun, which saves the counters and reloads the scene.
 */
using UnityEngine;
using System.Collections;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using DG.Tweening;
using Alrenix.Module.Challenge;
using Alrenix.Module.Powerup;
using Alrenix.Framework;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Stats;

public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Set on a fatal lava hit so the fall-below check in FixedUpdate stops calling HitLava;
	/// DoRevive clears it.
	/// </summary>
	public bool isDown;
	
	public static PlayerController _;

	[HideInInspector]
	public bool started;
	[HideInInspector]
	public bool ended;

	private float floorHeigth;
	private float yspeed;
	private float startFixedDeltaTime;
	private Vector3 startPosition;

	[HeaderAttribute("Movement")]
	public float startSpeed = 1;
	[HideInInspector]
	public bool grounded = true;
	/// <summary>
	/// Length of the lava ray, multiplied by Time.timeScale in LavaCheck.
	/// </summary>
	private float groundedDistance = 0.2f;
	private bool stuck;
	public float respawnDistanceFromEdge = 0.5f;

	[HeaderAttribute("Jumping")]
	public float jumpSpeed = 5;
	public float lavaAutoJumpSpeed = 7;
	/// <summary>
	/// Grace window after leaving the ground in which a tap still jumps; it is refilled on every
	/// grounded physics step.
	/// </summary>
	public float extraJumpTime = 0.04f;
	private float extraJumpTimer;
	/// <summary>
	/// How long a tap made in the air is remembered; if the player lands within it, Update jumps at
	/// once.
	/// </summary>
	public float jumpQueueTime = 0.3f;
	private float jumpQueueTimer;
	/// <summary>
	/// Added to yspeed each step, where positive yspeed means falling, so a jump sets yspeed
	/// negative.
	/// </summary>
	public float gravity = 9.81f;
    public int hearts = 3;
	public bool spinningEnabled;
	public float spinTime;
	public float spinChance;

	[HeaderAttribute("Jump animation")]
	public bool setJumpAnimationSpeed = true;
	public float jumpAnimationSpeed = 0.2f;

	[HeaderAttribute("Speed increase")]
	public float timeScale = 1f;
	private float startTimeScale = 1;
	public float timeScaleLimit = 3f;
	/// <summary>
	/// Seconds of play at which the speed curve is sampled at 1; with 120, sixty seconds samples it
	/// at 0.5.
	/// </summary>
	public float playTimeMaxSpeed = 120f;
	public AnimationCurve speedIncreaseCurve;
	private float playTime;

    [HeaderAttribute("Camera")]
    public GameObject mainCamera;
	public DOTweenAnimation screenShake;
	public float maxPosBehindCamera = 4;
	public float cameraCatchupSpeed = 0.5f;

    [HeaderAttribute("References")]
    public Animator animator;
    public Transform player;
    public GameObject deathParticles;
	/// <summary>
	/// Seconds of lava immunity, counted down in FixedUpdate; LavaCheck ignores lava while this is
	/// above zero.
	/// </summary>
	private float mercyInvincibility;
	private Vector3 beginCameraOffset;
	private Vector3 activeCameraOffset;
	public Vector3 targetCameraPosition;
	private Vector3 cameraAhead;
	private LavaFloorController floorController;
	public SkinnedMeshRenderer meshRenderer;
	public ParticleSystem jumpOnFireParticles;
	public GameObject reviveParticles;
	public GameObject heartPrefab;

	public GameObject shadowProjector;

    public ParticleSystem multiplierParticlesLanding;
    public ParticleSystem multiplierParticles;
    
    [HideInInspector]
    public AlrenixMultiAnimator platformMultiplierAnimator;
    [HideInInspector]
    public bool dead;
    public string platformMultiplierAnimatorName;
    public GameObject rocketObject;
    public GameObject balloonObject;
    private bool boosterActive = false;
    private bool multiplierActive;

    public void SetfloorController(LavaFloorController floorController){
    	this.floorController = floorController;
    }

    void Awake() {
        _ = this;
    }


    public bool BoosterActive {
        get {
            return boosterActive;
        }
        set {
            boosterActive = value;
        }
    }
	void Start () {
		isDown = false;
		rocketObject.GetComponent<RocketScript>().Awake();
		balloonObject.GetComponent<BalloonScript>().Awake();
        platformMultiplierAnimator = GameObject.Find(platformMultiplierAnimatorName).GetComponent<AlrenixMultiAnimator>();
        ScoreController._.SetPlayer(this.gameObject);
		startFixedDeltaTime = Time.fixedDeltaTime;
		startPosition = player.position;
		deathParticles.SetActive(false);
		startTimeScale = timeScale;
		Application.targetFrameRate = 60;
		// Ground and forward collision rays hit only these two layers.
		layerMask = LayerMask.GetMask("Obstacle", "TransparentFX");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// The starting camera-to-player offset is the baseline against which MoveCamera measures
		// how far the player has fallen behind.
		beginCameraOffset = activeCameraOffset = mainCamera.transform.position - player.position;
		targetCameraPosition = mainCamera.transform.position;
	}

    void OnTriggerEnter(Collider c) {
        if (c.tag == "Pickup") {
            c.GetComponent<Pickup>().PickUp();
        } else if (c.tag == "Powerup") {
            c.GetComponent<Powerup>().Activate();
        }
    }

    public void AddHearths(int amount) {
        GameEventManager.Instance.Notify("OnPickupHeart", new GameEventArgs(amount));
        hearts += amount;
    }

	void FixedUpdate(){
        if (started && !BoosterActive) {
			UpdatePlayerMovement();
			// Falling below -1.5 counts as touching lava; isDown stops repeated hits once the
			// player has died this way, until a revive clears it.
			if (player.position.y < -1.5f && !isDown) {
				HitLava();
			}
		}

        // Speed ramps only while alive and not paused after a revive; for example, start 1, limit
        // 3 and a curve value of 0.5 give a timeScale of 2.
        if (!dead && started && !waitingAfterRevive) {
            playTime += Time.fixedDeltaTime;
            float l = (playTime/playTimeMaxSpeed);

            timeScale = startTimeScale + (timeScaleLimit - startTimeScale) * speedIncreaseCurve.Evaluate(l);
            SetGameSpeed(timeScale);
        }
		// The immunity countdown is frozen while waiting for the post-revive tap.
		if(mercyInvincibility >= 0 && !waitingAfterRevive){
			mercyInvincibility -= Time.fixedDeltaTime;
		}

		CheckStateTriggers();
	}
	void CheckStateTriggers(){
		if(WorldCreator._.stateSwitchTriggerPositions.Count > 0){
			// Only the first entry is checked, so state switches fire in list order, at most one
			// per physics step.
			if(transform.position.z >= WorldCreator._.stateSwitchTriggerPositions[0]){
				WorldCreator._.stateSwitchTriggerPositions.RemoveAt(0);
				LavaFloorController._.SwitchStates();
			}
		}
	}
	public void ResetPosition(){
		player.position = startPosition;
	}
    private void SetGameSpeed(float value) {
        Time.timeScale = value;
    }

	void Update () {
		// After a revive, the first tap resumes running and jumps; otherwise a tap jumps when
		// grounded or inside the grace window, and a tap in the air starts the jump queue.
		if (Input.GetMouseButtonDown (0) && started) {
			if (waitingAfterRevive && !dead) {
				waitingAfterRevive = false;
				animator.SetBool ("Restart", false);
				animator.SetBool ("Run", true);

				Jump ();
			} else if ((grounded || extraJumpTimer > 0) && !dead && !waitingAfterRevive) {
				Jump ();
			} else if(!grounded)
				jumpQueueTimer = jumpQueueTime;
		}

		// A queued tap becomes a jump on the first frame the player is grounded while the timer
		// still runs.
		if(jumpQueueTimer > 0 && !waitingAfterRevive){
			jumpQueueTimer -= Time.deltaTime;
			if(grounded)
				Jump();
		}

		if(!grounded && extraJumpTimer > 0){
			extraJumpTimer -= Time.deltaTime;
		}

		// Below timeScale 1.4, forward motion happens here each frame; at 1.4 and above,
		// UpdatePlayerMovement moves the player during the physics step instead.
		if(!dead && !stuck && !waitingAfterRevive && started && !BoosterActive && timeScale < 1.4f){
            
            Vector3 rayPos = player.position + Vector3.forward * startSpeed * Time.deltaTime;
            if (!CheckCollisionsSlow(player.position)){
				player.position = rayPos;
			}
		}
	}
    public bool IsMultiplierActive {
        get {
            return multiplierActive;
        }
    }
    public void SetMultiplierActive(bool active) {
        multiplierActive = active;
        multiplierParticles.gameObject.SetActive(active);
    }

    void UpdatePlayerMovement(){
		Vector3 newPosition = player.position;
		// Reset every step; IsGrounded clears it when the player stands inside an obstacle, so no
		// lava is checked there.
		doLavaCheck = true;
		grounded = IsGrounded(newPosition);

		// A landing is detected as a change from airborne to grounded; the platform multiplier
		// animation plays only on floors higher than the start height.
		if(grounded && grounded != lastGrounded) {
            AudioController._.Land();
            if (multiplierActive && floorHeigth > startPosition.y) {
                platformMultiplierAnimator.Animate(hitObject);
                foreach(GameObject child in hitObject.transform.GetChildren()) {
                    platformMultiplierAnimator.Animate(child);
                }
            }

		}

		if(!dead && !stuck && !waitingAfterRevive && timeScale >= 1.4f){
            newPosition += Vector3.forward * startSpeed * Time.fixedDeltaTime;
		}

		// The player snaps to the floor only when not moving upward, so a jump that has just set
		// yspeed negative is not cancelled in the same step.
		if(grounded && yspeed > -0.001f && !waitingAfterRevive){
			newPosition.y = floorHeigth;
			yspeed = 0;
			extraJumpTimer = extraJumpTime;
			if(setJumpAnimationSpeed && jumpQueueTimer <= 0)
				animator.speed = 1;
		} else if (!waitingAfterRevive){
			// For example, jumpSpeed 5, gravity 9.81 and a 0.02 step give yspeed values of -5,
			// then about -4.80, so the first step rises about 0.1.
			yspeed += gravity * Time.fixedDeltaTime;
			newPosition += yspeed * Vector3.down * Time.fixedDeltaTime;
		}
		player.position = newPosition;
		lastGrounded = grounded;
		// The forward probe is 0.3 long at low speed and 0.1 at high speed; stuck halts forward
		// motion and pushes the camera offset.
		if (timeScale < 1.4f) {
			if (CheckCollisionsSlow (newPosition)) {
				stuck = true;
			} else {
				stuck = false;
			}
		} else if (CheckCollisions (newPosition)) {
			stuck = true;
		} else {
			stuck = false;
		}


		if(!dead && !waitingAfterRevive){
			MoveCamera();
 		}
	}

    public void PlayMultiplierParticles() {
        multiplierParticlesLanding.transform.position = player.transform.position + Vector3.up * 0.08f;
        multiplierParticlesLanding.gameObject.SetActive(true);
        multiplierParticlesLanding.Play();
    }

	void LateUpdate(){
		if(started && !BoosterActive){
			UpdateCamera();
		}
	}

	void MoveCamera(){
		// Camera height is kept as it is; only x and z follow the player plus the active offset.
		targetCameraPosition = new Vector3(player.transform.position.x + activeCameraOffset.x, mainCamera.transform.position.y, player.transform.position.z + activeCameraOffset.z);

		// While stuck, the offset grows by startSpeed each step; once it is more than
		// maxPosBehindCamera past the start offset, the player dies without lava. When free again,
		// it shrinks at cameraCatchupSpeed until within 0.1.
		if(!dead && activeCameraOffset.z - beginCameraOffset.z > maxPosBehindCamera){
			Die(false, true);
		}
		if(stuck){
			activeCameraOffset.z += startSpeed * Time.fixedDeltaTime;
		}
		if(!stuck && activeCameraOffset.z - beginCameraOffset.z > 0.1f){
			activeCameraOffset.z -= startSpeed * cameraCatchupSpeed * Time.fixedDeltaTime;
		}
	}

	void UpdateCamera(){
		// Eases toward the target that the physics step set, at a rate scaled by frame time.
		mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, targetCameraPosition, Time.deltaTime * 4);
	}

	public void Die (bool byLava, bool allowRevive = true) {
        Debug.Log("游戏结束=----------------------");
        AdsManagerInfo.Instance.AddInsertScreenAds(() =>
        {
 
        });
        AdsManagerInfo.Instance.PlayAdsVideo(() =>
        {

        }, "auto");
        // Revive is refused after one use, or when the exact challenge is complete.
        if (reviveUsed) {
			allowRevive = false;
		}
		shadowProjector.SetActive (false);
		if (Singleton<ChallengeManager>.Instance.ExactChallengeIsCurrentlyComplete ())
        	allowRevive = false;
		
		// Runs on the first death, or again when revive is not allowed.
		if(!dead || !allowRevive){
			animator.SetBool ("Run", false);
			DOTween.Restart ("DeathShake", true, -1);

			dead = true;

			// Lava deaths hand the choice between revive and ending the run to sinkIntoLava; other
			// deaths open revive if it is ready, or else end the run after one second.
			if(byLava) {
				deathParticles.SetActive (true);
				StartCoroutine (sinkIntoLava(allowRevive));
				deathParticles.transform.position = new Vector3 (player.position.x, deathParticles.transform.position.y, player.position.z);
			} else if (Revive._.IsReviveReady() && allowRevive) {
				animator.SetBool ("Run", false);
				reviveUsed = true;
				dead = true;
				Revive._.OpenReviveMenu ();
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			} else {
				Invoke ("EndRun", 1);
			}

            AudioController._.Death();
            AudioController._.EndGame();
            // Game speed falls back to its start value; DoRevive restores the ramped value.
            SetGameSpeed(startTimeScale);
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

	/// <summary>
	/// Lowers the player 3 units over 1 second when a revive will be offered, or over 2 seconds
	/// otherwise; using timer or timer/2 makes the lerp run from 0 to 1 in both cases.
	/// </summary>
	IEnumerator sinkIntoLava(bool allowRevive){
		Vector3 startPos = player.position;
		Vector3 toPos = player.position + Vector3.down * 3;

		bool doRevive = allowRevive && Revive._.IsReviveReady ();

		float timer = doRevive ? 1 : 2;

		while(timer > 0){
			timer -= Time.deltaTime;
			player.position = Vector3.Lerp(startPos, toPos, 1 - (doRevive ? timer : timer/2));
			yield return null;
		}

		// Revive readiness is checked again once the sink has finished.
		if (Revive._.IsReviveReady () && allowRevive) {
			animator.SetBool ("Run", false);
			reviveUsed = true;
			dead = true;
			Revive._.OpenReviveMenu ();
        	GetComponent<Rigidbody>().velocity = Vector3.zero;
		} else {
			EndRun ();
		}
		yield break;
	}

	void Jump(){
		GameEventManager.Instance.Notify("OnJump", new GameEventArgs(1));
		AudioController._.Jump();
		// Clearing the queue means a buffered tap produces only one jump.
		jumpQueueTimer = 0;
		grounded = false;

		

		yspeed = -jumpSpeed;

		DoSpinCheck ();

		if(setJumpAnimationSpeed)
			animator.speed = jumpAnimationSpeed;
	}
	public void ResetJumpSpeed(){
		yspeed = 0;
	}
	/// <summary>
	/// Costs a heart but bounces the player up at lavaAutoJumpSpeed, gives 0.2 seconds of immunity
	/// and shows a heart that tracks the player for 5 seconds.
	/// </summary>
	void JumpLava(){
		AudioController._.LavaHit();
		AudioController._.Hurt();
		mercyInvincibility = 0.2f;
		jumpQueueTimer = 0;
		grounded = false;
		
		jumpOnFireParticles.Play (); 

        animator.SetBool ("Take Damage", true);

		GameObject heart = Instantiate (heartPrefab, player.transform);
		heart.transform.localPosition = player.position + Vector3.up * 2.5f;
		foreach(DOTweenAnimation d in heart.GetComponents<DOTweenAnimation>()){
			d.DOPlay ();
		}

		StartCoroutine (HeartCoroutine (heart));

		yspeed = -lavaAutoJumpSpeed;
	}

	IEnumerator HeartCoroutine(GameObject heart){
		float t = 0;
		while(t<5){
			heart.transform.position = player.position + Vector3.up * 2.5f;
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		Destroy (heart);
	}
	bool waitingAfterRevive;
	void ResetPositionRevive(){
		// Respawns the player respawnDistanceFromEdge units before the center of the box collider
		// on WorldCreator._.GetObject(3), then moves the camera back over about one second.
		Vector3 position = WorldCreator._.getCenter(WorldCreator._.GetObject(3).GetComponent<BoxCollider>());
		position += Vector3.forward * -respawnDistanceFromEdge;
		float dist = position.z - player.position.z;
		player.position = position;

		cameraAhead = Vector3.zero;

		StartCoroutine (ResetCamera());
	}
	IEnumerator ResetCamera(){
		Vector3 startPos = mainCamera.transform.position;
		Vector3 playerPos = player.position;
		float t = 0;
		while (t < 1){
			t += Time.deltaTime;
			mainCamera.transform.position = Vector3.Lerp (startPos, playerPos + beginCameraOffset, t);
			yield return new WaitForEndOfFrame ();
		}
		// dead stays true until the camera lerp ends; then the offsets return to their start
		// values, so the catch-up measure starts again from zero.
		dead = false;
		mainCamera.transform.position = playerPos + beginCameraOffset;
		targetCameraPosition = mainCamera.transform.position;
		activeCameraOffset = beginCameraOffset;
	}

	bool lastGrounded = false;

	void LavaCheck(Vector3 position){
		Ray ray = new Ray (position, Vector3.down);
		// RaycastAll takes no layer mask here, so a lava collider under any other collider is
		// still found.
		RaycastHit[] hits = Physics.RaycastAll (ray, groundedDistance * Time.timeScale);
		foreach (RaycastHit hit in hits) {
			if (hit.collider.tag == "Lava" && !dead && mercyInvincibility <= 0)
				HitLava ();
		}
	}

	GameObject lastPlatform;
	int layerMask;
	bool doLavaCheck;
    private GameObject hitObject;

    /// <summary>
    /// A downward ray on the obstacle layers, with length equal to this step's fall plus 0.1, gives
    /// a floor height; any Obstacle-tagged collider whose bounds contain the player overrides it
    /// with that collider's top. The value -1 means no hit, so the method returns false only when
    /// neither source found ground.
    /// </summary>
    bool IsGrounded(Vector3 position) {
		RaycastHit raycastHit = new RaycastHit();
		Ray ray = new Ray(position, Vector3.down);
		float bestHitHeigth = -1;

		if(Physics.Raycast(ray, out raycastHit,yspeed * Time.fixedDeltaTime + 0.1f, layerMask)) {
			if(raycastHit.point.y + 0.001f > bestHitHeigth){
				bestHitHeigth = raycastHit.point.y + 0.001f;
			}
			hitObject = raycastHit.transform.gameObject;
		}

        Collider[] hitColliders = Physics.OverlapBox(player.position, 0.3f  * Vector3.one);

        foreach (Collider hitCollider in hitColliders){
			if(hitCollider.tag == "Obstacle"){
                if (hitCollider.bounds.Contains(player.position))
                {
                    bestHitHeigth = hitCollider.bounds.center.y + hitCollider.bounds.extents.y;
                    doLavaCheck = false;
                    hitObject = hitCollider.transform.gameObject;
                }
			}
		}

		// Lava is checked only in the lava state and not while standing inside an obstacle.
		if (LavaFloorController._.CurrentState == WorldCreator.levelState.Lava && doLavaCheck) {
			LavaCheck (position);
		}

		if(bestHitHeigth != -1){
			floorHeigth = bestHitHeigth;
			return true;
		}
		return false;
	}

	void HitLava(){
		// With 3 hearts, the first three hits bounce the player and the fourth drives hearts to
		// -1, calls Die, and is then clamped to 0.
		hearts--;
		if(hearts < 0){
			Die(true);
			isDown = true;
		}
		else
			JumpLava();
        if(hearts < 0 ) {
            hearts = 0;
        }
	}


    /// <summary>
    /// Forward obstacle probe used at timeScale 1.4 and above; CheckCollisionsSlow is the longer
    /// one used below it.
    /// </summary>
    bool CheckCollisions(Vector3 position) {
        Ray ray = new Ray(position, Vector3.forward);
        RaycastHit raycastHit;
        return Physics.Raycast(ray, out raycastHit, 0.1f, layerMask);
    }

	bool CheckCollisionsSlow(Vector3 position){
		Ray ray = new Ray(position, Vector3.forward);
		RaycastHit raycastHit;
		return Physics.Raycast(ray, out raycastHit, 0.3f, layerMask);
	}

	bool reviveUsed;

	/// <summary>
	/// Resets score and revive use, sends a reset event for each tracked stat, then starts world
	/// generation.
	/// </summary>
	public void StartRun() {
        ScoreController._.isInGame = true;
        reviveUsed = false;

		ScoreController._.score = 0;

		GameEventManager.Instance.Notify("OnGameStart", new GameEventArgs());
		GameEventManager.Instance.Notify("OnScoreIncrease", new GameEventArgs(0, Stat.ResetCode));
		GameEventManager.Instance.Notify("UpdateScore", new GameEventArgs(0, Stat.ResetCode));
		GameEventManager.Instance.Notify("UpdateCurrency", new GameEventArgs(0, Stat.ResetCode));
		GameEventManager.Instance.Notify("OnLavaTrigger", new GameEventArgs(0, Stat.ResetCode));
		GameEventManager.Instance.Notify("OnJump", new GameEventArgs(0, Stat.ResetCode));
		GameEventManager.Instance.Notify("OnPickupHeart", new GameEventArgs(0, Stat.ResetCode));
        started = true;
        animator.SetBool("Run", true);
        AudioController._.StartGame();

        WorldCreator._.StartRun();
    }
	int runCount;

	/// <summary>
	/// Counts the run in both the session counter and the persistent counter, saves the persistent
	/// one, sends the end-of-run events and saves stats, then reloads the scene via ResetScene
	/// after 0.25 seconds.
	/// </summary>
	public void EndRun() {
        ScoreController._.isInGame = false;
        started = false;
        ended = true;
		ScoreController._.runCounter++;
		ScoreController._.persistentRunCounter ++;
		SaveManager.Save<int>(ScoreController._.persistentRunCounter, "RateRunCounter");

		float resetSceneDelay = 0.25f;
		ScoreController._.ResetObjects();
		GameEventManager.Instance.Notify("UpdateScore", new GameEventArgs(ScoreController._.score));
		GameEventManager.Instance.Notify("UpdateRuns", new GameEventArgs(1));
		GameEventManager.Instance.Notify("OnDeath", new GameEventArgs(1));
		Singleton<StatManager>.Instance.SaveAllStats();
		AudioController._.StopLava();
        Singleton<PowerupManager>.Instance.powerupActive = false;

        Invoke("ResetScene", resetSceneDelay);
    }

	void ResetScene() {
		GameEventManager.Instance.NotifyWithPriority("OnGameEnd", new GameEventArgs(1), true);

        StartCoroutine(ResetSceneCoroutine());
    }
	IEnumerator ResetSceneCoroutine(){
		// Waits for any challenge-complete animation before deciding on the rating prompt and the
		// ad.
		yield return new WaitWhile(() => ChallengeCompletedAnimationStages.IsActive);
        Debug.Log("RateMe: persistentcounter " + ScoreController._.persistentRunCounter + " / " + ScoreController._.runCounter);

		// For example, persistent 45 with session 3 prompts now, while persistent 45 with session
		// 4 defers the prompt to persistent 46 with session 5.
		if (ScoreController._.persistentRunCounter % 30 == 15 && ScoreController._.runCounter % 4 != 0   ||
			ScoreController._.persistentRunCounter % 30 == 16 && (ScoreController._.runCounter - 1) % 4 == 0)
		{
			RateMe._.DoCallRateMe();
		}

		// Every fourth run in the session shows an interstitial and waits one second before
		// reloading.
		if(ScoreController._.runCounter % 4 == 0){
			Ads._.PlayInterstitialAd();
			yield return new WaitForSeconds (1f);
		}


        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

    /// <summary>
    /// Resets hearts, immunity and the session run counter, then leaves the player paused in
    /// waitingAfterRevive until the next tap in Update.
    /// </summary>
    public void DoRevive() {
        ResetPositionRevive();
        runCount = 0;
        ScoreController._.runCounter = 0;
        deathParticles.SetActive(false);
        hearts = 3;
        isDown = false;
        mercyInvincibility = 0.25f;
        waitingAfterRevive = true;
        animator.SetBool ("Restart", true);
        reviveParticles.SetActive(true);
		SetGameSpeed (timeScale);
		shadowProjector.SetActive (true);
    }

	void DoSpinCheck(){
		// spinChance is a percentage, since Random.Range(0, 100) returns 0 to 99; a value of 25
		// spins on about a quarter of jumps.
		if (Random.Range (0, 100) < spinChance) {
			StartCoroutine (spinPlayer ());
		}
	}

	IEnumerator spinPlayer(){
		float timer = 0;
		// Turns the y angle from 0 toward 360 over spinTime, then sets it back to 0.
		while (timer < spinTime) {
			timer += Time.deltaTime;
			player.localEulerAngles = new Vector3 (player.localEulerAngles.x, 360 * (timer / spinTime), player.localEulerAngles.z);
			yield return null;
		}
		player.localEulerAngles = new Vector3 (player.localEulerAngles.x, 0, player.localEulerAngles.z);
	}
}
