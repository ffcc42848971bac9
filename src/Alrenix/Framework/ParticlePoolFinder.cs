using UnityEngine;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework
{
    public class ParticlePoolFinder : MonoBehaviour
    {
        [HideInInspector]
        public string particleName;

        private ObjectPool particlePool;

        void Start()
        {
            particlePool = Singleton<ParticlePoolManager>.Instance.GetParticlePool(particleName);
        }

        public void Spawn(GameObject posToSpawn)
        {
            // The lookup done in Start finds nothing for a pool not made yet, so it is retried on
            // the first spawn.
            if(particlePool == null)
            {
                particlePool = Singleton<ParticlePoolManager>.Instance.GetParticlePool(particleName);
            }
            particlePool.SpawnObjectAt(posToSpawn);
        }

    }
}
