/*
 * Spawns one object from the assigned pool at this object every time it is enabled.
 */
using UnityEngine;

namespace Alrenix.Framework
{
    public class OnEnableParticleInstantiate : MonoBehaviour
    {
        public ObjectPool particlePool;

        void OnEnable()
        {
            particlePool.SpawnObjectAt(this.gameObject);
        }
    }
}
