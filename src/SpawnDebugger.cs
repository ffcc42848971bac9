/*
 * On Start, records a sequential id from WorldCreator and the spawn time as text.
 */
using UnityEngine;
using Alrenix.Framework.Utility;

public class SpawnDebugger : MonoBehaviour
{
    public int id;
    public string time;

    void Start()
    {
        id = WorldCreator._.GetIncremental();
        time = Time.time.ToString();
    }
}
