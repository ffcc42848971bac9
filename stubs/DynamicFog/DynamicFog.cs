// Stand-in for the Dynamic Fog & Mist plugin: keeps the fog's alpha (0 hidden, 1 full) and draws
// nothing.

using UnityEngine;

namespace DynamicFogAndMist
{
    public class DynamicFog : MonoBehaviour
    {
        public float alpha = 1;
    }
}
