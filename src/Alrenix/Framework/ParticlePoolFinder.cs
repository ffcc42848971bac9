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
            // The manager adds pools over several frames, so the lookup done in Start may find
            // nothing; the first spawn then takes the pool from the manager's children by name.
            if(particlePool == null)
            {
                particlePool = Singleton<ParticlePoolManager>.Instance.transform.Find(particleName).GetComponent<ObjectPool>();
            }
            particlePool.SpawnObjectAt(posToSpawn);
        }

    }
}
