using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework
{
    /// <summary>
    /// Keeps copies of pooledObject (a particle effect) under this object. A copy that has been
    /// deactivated, for example by AutoDeactivateGameObject, is reused before a new one is made.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        public GameObject pooledObject;

        private List<GameObject> copies = new List<GameObject>();

        /// <summary>
        /// Places a copy at spawnAt's position and activates it, so every call shows another one.
        /// </summary>
        public GameObject SpawnObjectAt(GameObject spawnAt)
        {
            GameObject copy = copies.Find(c => !c.activeSelf);
            if (copy == null)
            {
                copy = Instantiate(pooledObject, transform);
                copies.Add(copy);
            }
            copy.transform.position = spawnAt.transform.position;
            copy.SetActive(true);
            return copy;
        }
    }
}
