using UnityEngine;

/// <summary>
/// Trails the player along the course. WorldCreator removes the platforms and floors that fall
/// behind it, and its trigger hands every pickup or power-up the player left behind back to
/// WorldCreator. Needs a trigger collider and a kinematic Rigidbody.
/// </summary>
public class GarbageCollector : MonoBehaviour
{
    public float distanceBehindPlayer = 5f;

    void Update()
    {
        // The player is read every frame, because character setup replaces its transform.
        Vector3 position = transform.position;
        position.z = PlayerController._.player.position.z - distanceBehindPlayer;
        transform.position = position;
    }

    void OnTriggerEnter(Collider other)
    {
        // A missed power-up is disabled here, which clears powerupActive so later ones can spawn.
        if (other.tag == "Pickup" || other.tag == "Powerup")
        {
            WorldCreator._.DisableObject(other.gameObject);
        }
    }
}
