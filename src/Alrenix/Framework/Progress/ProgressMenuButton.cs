/*
 * Shows the overall progress percentage on a menu button and animates it from the last value seen
 * before the button was disabled. The first-run flag and the stored number are static, so they
 * carry across every instance and scene load. For the first five seconds after the first Start,
 * updates are applied instantly instead of animated.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Alrenix.Framework.Events;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Utility;
using System;
using MovementEffects;
using Random = UnityEngine.Random;

namespace Alrenix.Framework.Progress
{
    public class ProgressMenuButton : MonoBehaviour
    {
        public Text progressText;
        public float animationDelay;
        private static bool firstTime = true;

        private static float progressNumber = 0;

        int queueFirstUpdate = 5;


        void Start()
        {
            if (!firstTime)
            {
                progressText.GetComponent<NumbersUpdate>().SetNumberImmediate(progressNumber);
            }
            else
            {
                // Runs Reload on five frames once the manager has initialized, and
                // DisableFirstTime ends first-run mode after five seconds.
                StartCoroutine(QueueUpdate());
                Invoke("DisableFirstTime", 5f);
            }
        }

        void OnEnable()
        {
            if(ProgressManager.InstanceExists())
            {
                Reload();
            }
        }

        IEnumerator QueueUpdate()
        {
            while(queueFirstUpdate > 0)
            {
                if (ProgressManager.InstanceExists() && ProgressManager.Instance.hasInitialized)
                {
                    Reload();
                    queueFirstUpdate--;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        void DisableFirstTime()
        {
            firstTime = false;
        }

        void Reload()
        {
            // When the value has changed, the display snaps to the stored number and then moves to
            // the new one, for example from a stored 40 to a current 55. Outside first-run mode
            // the delay is at least 0.1.
            if (ProgressManager.Instance.ProgressPercentage != progressNumber || firstTime)
            {
                progressText.GetComponent<NumbersUpdate>().SetNumberImmediate(progressNumber);
                progressText.GetComponent<NumbersUpdate>().SetNumber(ProgressManager.Instance.ProgressPercentage, !firstTime, !firstTime ? Mathf.Max(0.1f, animationDelay) : 0);
            }
            else
            {
                progressText.GetComponent<NumbersUpdate>().SetNumberImmediate(ProgressManager.Instance.ProgressPercentage);
            }
        }

        void OnReloadEvent()
        {
            Reload();
        }

        void OnDisable()
        {
            if(ProgressManager.InstanceExists())
            {
                // The stored number is left unchanged once the player controller's ended flag is
                // set.
                if (!PlayerController._.ended)
                    ProgressMenuButton.progressNumber = ProgressManager.Instance.ProgressPercentage;
            }
        }
    }
}
