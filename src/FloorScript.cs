using DG.Tweening;
using UnityEngine;

/// <summary>
/// Floor tile whose walls are lowered and raised by the global "moveDown" and "moveUp" tweens.
/// </summary>
public class FloorScript : MonoBehaviour
{

    /// <summary>
    /// For a tile spawned during lava, which missed the "moveDown" restart: jumps its walls
    /// straight to the lowered pose the tiles already there have.
    /// </summary>
    public void WallsDownInstant()
    {
        foreach (DOTweenAnimation anim in GetComponentsInChildren<DOTweenAnimation>())
        {
            if (anim.id == "moveDown")
            {
                anim.DOComplete();
            }
        }
    }
}
