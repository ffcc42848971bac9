// Stand-in for the More Effective Coroutines plugin: runs IEnumerator<float> coroutines in the
// player loop on a hidden object kept across scene loads. A coroutine yields the game time
// (Time.time) at which it wants its next step; anything already past means the next frame.

using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public class Timing : MonoBehaviour
    {
        static Timing instance;

        readonly List<IEnumerator<float>> coroutines = new List<IEnumerator<float>>();

        static Timing Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("[Timing]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<Timing>();
                }
                return instance;
            }
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, Segment.Update);
        }

        // Every segment runs in Update; the game only asks for Segment.Update.
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment)
        {
            Timing runner = Instance;
            // The first step runs at once, up to the first yield.
            if (Step(coroutine))
                runner.coroutines.Add(coroutine);
            return new CoroutineHandle();
        }

        public static float WaitForSeconds(float waitTime)
        {
            return Time.time + waitTime;
        }

        void Update()
        {
            foreach (IEnumerator<float> c in coroutines.ToArray())
            {
                if (Time.time >= c.Current && !Step(c))
                    coroutines.Remove(c);
            }
        }

        // Runs one step; false when the coroutine has ended or thrown.
        static bool Step(IEnumerator<float> coroutine)
        {
            try
            {
                return coroutine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
        }
    }
}
