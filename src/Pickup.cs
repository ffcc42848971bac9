/*
 * Base for collectible items: SetCreator stores the spawning world creator and turns rendering and
 * collision back on, while subclasses define reset, pickup and disable behavior.
 */
using UnityEngine;

public abstract class Pickup : MonoBehaviour {

    public MeshRenderer meshRenderer;
    public SphereCollider sphereCollider;

    protected WorldCreator creator;

    public void SetCreator(WorldCreator creator) {
        this.creator = creator;
        meshRenderer.enabled = true;
        sphereCollider.enabled = true;
    }

    public abstract void Reset();

    public abstract void PickUp();

    protected abstract void Disable();

}
