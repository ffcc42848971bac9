/*
 * Keeps the run score by tracking the z positions of spawned objects. Each frame, once the player
 * passes the oldest recorded position, that entry is dropped and a point is added, or two while
 * the multiplier is active. Other code fills the list through AddPosition and clears it with
 * ResetObjects, and SetPlayer resets the score for a new run. Each point is announced as its own
 * "OnScoreIncrease" event.
 */
using System.Collections.Generic;
using UnityEngine;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;

public class ScoreController : MonoBehaviour
{
    public static ScoreController _;

    public GameObject player;
    public int score;
    public int runCounter;
    public int persistentRunCounter;
    public bool firstRun = true;

    public bool isInGame;

    public int platformsPassed;

    public int SpawnHeartInterval;

    /// <summary>
    /// Only the first entry is compared with the player, so positions are expected in increasing z
    /// order.
    /// </summary>
    List<float> objectPositions = new List<float>();

    private void Awake()
    {
        if (_ == null)
        {
            _ = this;
        }
        else
        {
            // On a duplicate, only this component is destroyed, not its GameObject.
            Destroy(this);
        }

        SpawnHeartInterval = -1;
    }

    /// <summary>
    /// Reads the newest position; it throws when the list is empty.
    /// </summary>
    public float GetLastZPosition { get {return objectPositions[objectPositions.Count-1];} }

    // Use this for initialization
    private void Start()
    {
        // Without a saved "RateRunCounter" value, the persistent count starts at zero.
        if (SaveManager.Exists("RateRunCounter"))
        {
            persistentRunCounter = SaveManager.Load<int>("RateRunCounter");
        }
        else
        {
            persistentRunCounter = 0;
        }
    }

    /// <summary>
    /// Sets the player.
    /// </summary>
    /// <param name="player">Player.</param>
    public void SetPlayer(GameObject player)
    {
        this.player = player;
        score = 0;
        platformsPassed = 0;
    }

    /// <summary>
    /// Resets the objects list.
    /// </summary>
    public void ResetObjects()
    {
        objectPositions = new List<float>();
    }

    /// <summary>
    /// Adds the position for a new runtime object.
    /// </summary>
    /// <param name="zPosition">Z position.</param>
    public void AddPosition(float zPosition)
    {
        objectPositions.Add(zPosition);
    }

    private void LateUpdate()
    {
        if (player == null)
        {
            player = PlayerController._.gameObject;
        }
        if (objectPositions != null && objectPositions.Count > 0)
        {
            // At most one position is removed per frame, so passing two objects at once scores
            // over two frames.
            if (player.transform.position.z > objectPositions[0])
            {
                objectPositions.RemoveAt(0);

                AddScore();
            }
        }
    }

    public void AddScore()
    {
		score++;
        platformsPassed++;

        SingletonClass<GameEventManager>.Instance.Notify("OnScoreIncrease", new GameEventArgs(1));
        if (PlayerController._.IsMultiplierActive)
		{
			// Example: with the multiplier on, one passed object raises score by 2 and
			// platformsPassed by 1, and sends two events of 1.
			score++;

            SingletonClass<GameEventManager>.Instance.Notify("OnScoreIncrease", new GameEventArgs(1));

            //Do animation at the right position.
            multiplierScoreAnimation._.CreatePoppup();
            PlayerController._.PlayMultiplierParticles();
            AudioController._.MultiplierParticles();
        }
    }
}
