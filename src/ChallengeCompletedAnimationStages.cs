using UnityEngine;

/// <summary>
/// Sits on the run-end challenge popup: IsActive is true while the popup shows, and false once it
/// has hidden or gone. The scene reload waits on it.
/// </summary>
public class ChallengeCompletedAnimationStages : MonoBehaviour
{
    public static bool IsActive;

    void OnEnable()
    {
        IsActive = true;
    }

    void OnDisable()
    {
        IsActive = false;
    }
}
