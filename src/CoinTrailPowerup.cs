/*
 * Turns a collected pickup into a trail of coins. Activation hides the pickup's mesh and collider,
 * and a coroutine then places GetValue() coins one spacing apart along z, each dropped onto ground
 * found by a downward raycast against the Obstacle and TransparentFX layers. When the ground under
 * the next spot lies more than 0.2 below the previous hit, a separate coroutine instead lays coins
 * along a parabola starting at the last hit object's box collider center and stops at the first
 * blocked spot. spawningSpecial pauses the straight trail while the arc runs, and both coroutines
 * share zPreviousSpawn, lastHeight and coinsLeft. When no coins are left, the powerup clears the
 * manager's active flag and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alrenix.Module.Powerup;
using Alrenix.Framework.Utility;

public class CoinTrailPowerup : Powerup
{
    /// <summary>
    /// Coins still to place, from GetValue truncated to int; both the straight and the arc spawners
    /// decrement it.
    /// </summary>
    int coinsLeft;

    public float distanceBetweenCoins = 0.8f;
    public float distanceBetweenCoinsArc = 0.4f;
    public float arcDistance = 2.4f;
    public float arcHeigth = 1.2f;
    public float delayBetweenCoinSpawns = 0.05f;

    public float coinTrailHeigth = 0.5f;

    public int amountOfCoinParticles = 10;

    /// <summary>
    /// z of the most recent spawn spot, advanced by both spawners.
    /// </summary>
    float zPreviousSpawn;

    int layerMask;
    GameObject lastObject;
    GameObject lastCoin;
    Vector3 lastHitPosition;

    /// <summary>
    /// True while an arc coroutine runs; the main loop keeps ticking but places no straight coins.
    /// </summary>
    bool spawningSpecial = false;

    /// <summary>
    /// Coins placed by this trail, so the arc's overlap cleanup never destroys them.
    /// </summary>
    List<GameObject> trailObjects;

    public ParticleSystem pickupParticles;
    public GameObject passiveParticles;
    public override void Activate()
    {
        base.Activate();

        // Only the visuals and collider are turned off; the object stays alive to run the trail
        // coroutine.
        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<SphereCollider>().enabled = false;
        trailObjects = new List<GameObject>();
        coinsLeft = (int)GetValue();
        zPreviousSpawn = transform.position.z - 1 * distanceBetweenCoins; // to account for spawning wallet closer to player
        // Only these layers count as ground for the raycasts and as blocking for the arc checks.
        // Set before the trail starts, since its first coin is placed before the first yield.
        layerMask = LayerMask.GetMask("Obstacle", "TransparentFX");
        StartCoroutine(SpawnCoinTrail());

        pickupParticles.Play();
        passiveParticles.SetActive(false);
    }

    public override void SetPosition(Vector3 position)
    {
        base.SetPosition(position);
        GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
    }

    float jSpeed = 1;
    float gravity = 1;
    float ArcPositionOnEdge = 0.2f;
    /// <summary>
    /// -1 marks that no previous ground height is known, so the next SpawnCoin cannot start an arc.
    /// </summary>
    float lastHeight = -1;
    IEnumerator SpawnCoinTrail()
    {
        while (coinsLeft > 0)
        {
            // A coin is placed only while the last spot is more than one spacing behind
            // GetLastZPosition: with that at 10 and a spacing of 0.8, coins are placed while
            // zPreviousSpawn is below 9.2.
            if (zPreviousSpawn < ScoreController._.GetLastZPosition - distanceBetweenCoins)
            {
                if(!spawningSpecial)
                {
                    SpawnCoin();
                }
                
                // Delays at or below 0.01 s wait a single frame instead.
                if (delayBetweenCoinSpawns > 0.01f)
                {
                    yield return new WaitForSeconds(delayBetweenCoinSpawns);
                }
                else
                {
                    yield return null;
                }
            }
            else
            {
                yield return null;
            }
        }

        // Reached only when coinsLeft hits zero, which the arc coroutine can also cause.
        Singleton<PowerupManager>.Instance.powerupActive = false;

        Destroy(gameObject);

    }

    void SpawnCoin()
    {
        zPreviousSpawn += distanceBetweenCoins;
        // Casts from the powerup's x and y at the next z, straight down for up to 60 units.
        Ray ray = new Ray(new Vector3(this.transform.position.x, this.transform.position.y, zPreviousSpawn), Vector3.down); 
        RaycastHit hit;
        bool hasHit = Physics.Raycast(ray, out hit, 60f, layerMask);

        // Without a hit, hit.point is the zero vector, but the difference is only used when hasHit
        // is true.
        float heightDifference = lastHeight - hit.point.y;

        // A drop larger than 0.2, for example from 2.0 to 1.5, starts an arc instead of a coin;
        // StartCoroutine runs the arc up to its first yield before returning, so its first coin is
        // placed and spawningSpecial is set before the lines below run.
        if (lastHeight != -1 && heightDifference > 0.2f && hasHit)
        {
            Vector3 center = WorldCreator._.getCenter(lastObject.GetComponent<BoxCollider>());
            StartCoroutine(SpawnCoinJumpTrail(center));
        }
        else if (hasHit)
        {
            lastCoin = WorldCreator._.SpawnCurrency(hit.point + Vector3.up * coinTrailHeigth);
            lastCoin.GetComponent<CurrencyScript>().particles[0].maxParticles = amountOfCoinParticles;
            trailObjects.Add(lastCoin);
            coinsLeft--;
        }

        if (hasHit)
        {
            lastHeight = hit.point.y;
            lastHitPosition = hit.point;
        }
        if (hit.collider != null && hit.collider.gameObject != null)
        {
            lastObject = hit.collider.gameObject;
        }
    }

    IEnumerator SpawnCoinJumpTrail(Vector3 startPosition)
    {
        // Moves the spawn z back to the collider center minus ArcPositionOnEdge.
        zPreviousSpawn = startPosition.z - ArcPositionOnEdge; // spawn a bit infront of the platform
        float position = 0;
        spawningSpecial = true;
        int i = 0;
        bool noObstacles = true;
        while(noObstacles && coinsLeft > 0)
        {
            position += distanceBetweenCoinsArc;

            //Linear x spawn location over distanceBetweenCoins will create arc effect

            float height = startPosition.y + position/ arcDistance * (jSpeed - gravity * (position / arcDistance)) * arcHeigth * 5; // can adjust height a bit by hand
            // The next spot is tested with a coin-sized sphere against layerMask, and the first
            // blocked spot ends the arc.
            if (Physics.CheckSphere(new Vector3(startPosition.x, height, zPreviousSpawn + distanceBetweenCoinsArc), 0.3235813f, layerMask)) // sphere radius from coin
            {
                noObstacles = false;
            } else
            {
                zPreviousSpawn += distanceBetweenCoinsArc;
                lastCoin = WorldCreator._.SpawnCurrency(new Vector3(startPosition.x, height + coinTrailHeigth, zPreviousSpawn));
                lastCoin.GetComponent<CurrencyScript>().particles[0].maxParticles = amountOfCoinParticles;
                trailObjects.Add(lastCoin);
                coinsLeft--;
                lastHeight = height;

                // No layer mask here, so any object tagged Pickup that overlaps the new coin and
                // is not part of this trail is destroyed.
                Collider[] hitColliders = Physics.OverlapSphere(new Vector3(startPosition.x, height, zPreviousSpawn), 0.3235813f);
                foreach (var hitCollider in hitColliders)
                {
                    if (hitCollider.tag == "Pickup")
                    {
                        if (!trailObjects.Contains(hitCollider.gameObject))
                        {
                            Destroy(hitCollider.gameObject);
                        }
                    }
                }
            } 

            i++;

            // The wait scales with spacing; with the defaults, 0.05 × (0.4 / 0.8) = 0.025 s per
            // arc coin, the same time per unit of distance as the straight trail.
            yield return new WaitForSeconds(delayBetweenCoinSpawns *(distanceBetweenCoinsArc/ distanceBetweenCoins));
        }

        spawningSpecial = false;
        // Cleared so the next straight coin does not compare ground height with the arc's height.
        lastHeight = -1;
        // SpawnCoin adds distanceBetweenCoins first, so with the defaults the next straight coin
        // lands 0.4 past the last arc coin.
        zPreviousSpawn -= distanceBetweenCoinsArc;
        yield return null;
    }

    IEnumerator SpawnCoinJumpTrailUp(Vector3 startPosition, float targetHeigth)
    {
        // A rising arc over 0.6 of arcDistance with factor 4; it also stops once height reaches
        // targetHeigth, and its coins are not added to trailObjects.
        float shorterArc = arcDistance * 0.6f;
        zPreviousSpawn = startPosition.z - ArcPositionOnEdge; // spawn a bit infront of the platform
        float position = 0;
        float height = 0;
        spawningSpecial = true;
        int i = 0;
        bool noObstacles = true;
        while (noObstacles && coinsLeft > 0 && height < targetHeigth)
        {
            position += distanceBetweenCoinsArc;

            //Linear x spawn location over distanceBetweenCoins will create arc effect

            height = startPosition.y + position / shorterArc * (jSpeed - gravity * (position / shorterArc)) * arcHeigth * 4; // can adjust height a bit by hand
            if (Physics.CheckSphere(new Vector3(startPosition.x, height, zPreviousSpawn + distanceBetweenCoinsArc), 0.3235813f, layerMask)) // sphere radius from coin
            {
                noObstacles = false;
            }
            else
            {
                zPreviousSpawn += distanceBetweenCoinsArc;
                lastCoin = WorldCreator._.SpawnCurrency(new Vector3(startPosition.x, height + coinTrailHeigth, zPreviousSpawn));
                coinsLeft--;
                lastHeight = height;
            }
            i++;

            yield return new WaitForSeconds(delayBetweenCoinSpawns * (distanceBetweenCoinsArc / distanceBetweenCoins));
        }

        spawningSpecial = false;
        lastHeight = -1;
        yield return null;
    }
}
