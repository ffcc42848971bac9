/*
 * Singleton that keeps a list of the ObjectPool components on its child objects and finds a pool
 * by object name. A MEC coroutine started when the singleton wakes fills the list gradually, so
 * lookups fall back to searching the children directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using MovementEffects;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework
{
    public class ParticlePoolManager : Singleton<ParticlePoolManager>
    {
        [HideInInspector]
        public List<ObjectPool> particlePools;

        protected override void AwakeSingleton()
        {
            particlePools = new List<ObjectPool>();

            // Pools are listed one child per 0.01 s; GetParticlePool finds one not listed yet
            // among the children by name.
            Timing.RunCoroutine(GetChildPools());
        }

        IEnumerator<float> GetChildPools()
        {
            // childCount is read on each pass, so children added before the coroutine finishes are
            // also listed.
            for(int i = 0; i < transform.childCount; i++)
            {
                particlePools.Add(transform.GetChild(i).GetComponent<ObjectPool>());
                yield return Timing.WaitForSeconds(0.01f);

            }
        }

        public ObjectPool GetParticlePool(string name)
        {
            for (int i = 0; i < particlePools.Count; i++)
            {
                if (particlePools[i].gameObject.name.Equals(name))
                {
                    return particlePools[i];
                }
            }

            // Fallback for children not yet listed. Transform.Find treats a name containing '/' as
            // a path, and null is returned when nothing matches.
            Transform pool = transform.Find(name);
            return pool != null ? pool.GetComponent<ObjectPool>() : null;
        }






    }
}
