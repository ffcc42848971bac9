// Stand-in for the DOTween plugin: a small tween engine run by the player loop. Each component
// moves, scales, rotates or fades its target (linear) and is never killed, so it can be replayed.

using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        // Every animation whose Awake has run and that is not destroyed, for the calls by id.
        internal static readonly List<DOTweenAnimation> Live = new List<DOTweenAnimation>();

        public string id = "";
        public DOTweenAnimationType animationType = DOTweenAnimationType.Move;
        public Component target;                // null: this object's transform
        public Vector3 endValueV3;
        public float endValueFloat;             // Fade: the end alpha
        public bool isRelative;                 // end = start + endValueV3
        public float duration = 1;
        public float delay;
        public int loops = 1;                   // -1: forever
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public bool isIndependentUpdate;        // unscaled time

        bool captured;
        Vector3 startV3;
        float startFloat;
        float time;                             // position on the whole timeline, loops included
        float delayLeft;
        bool playing;
        bool backwards;

        void Awake()
        {
            Live.Add(this);
        }

        void OnDestroy()
        {
            Live.Remove(this);
        }

        void Start()
        {
            if (autoPlay)
                DOPlay();
        }

        void Update()
        {
            if (!playing)
                return;
            float dt = isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (backwards)
            {
                time -= dt;
                if (time <= 0)
                {
                    time = 0;
                    playing = false;
                }
            }
            else
            {
                if (delayLeft > 0)
                {
                    delayLeft -= dt;
                    if (delayLeft > 0)
                        return;
                    dt = -delayLeft;
                }
                time += dt;
                if (loops >= 0 && time >= Total)
                {
                    time = Total;
                    playing = false;
                }
            }
            Apply();
        }

        /// <summary>
        /// The fromHere argument is ignored: the tween always rewinds to the start pose captured on
        /// first use, whereas DOTween with fromHere true restarts from where the target is now.
        /// </summary>
        public void DORestart(bool fromHere = false)
        {
            DORewind();
            playing = true;
        }

        /// <summary>
        /// Only animations on this same GameObject are searched, whereas DOTween's DORestartById
        /// restarts every tween with that id in the game.
        /// </summary>
        public void DORestartById(string id)
        {
            foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
            {
                if (a.id == id)
                    a.DORestart();
            }
        }

        public void DORewind()
        {
            Capture();
            time = 0;
            delayLeft = delay;
            playing = false;
            backwards = false;
            Apply();
        }

        public void DOPlay()
        {
            Capture();
            backwards = false;
            playing = loops < 0 || time < Total;
        }

        public void DOPause()
        {
            playing = false;
        }

        public void DOComplete()
        {
            if (loops < 0)
                return;
            Capture();
            time = Total;
            delayLeft = 0;
            playing = false;
            Apply();
        }

        public void DOPlayBackwards()
        {
            Capture();
            backwards = true;
            playing = time > 0;
        }

        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (changeDelayTo >= 0)
                delay = changeDelayTo;
            DORestart();
            if (!includeDelay)
                delayLeft = 0;
        }

        float Total
        {
            get { return duration * loops; }
        }

        Transform Tr
        {
            get { return target != null ? target.transform : transform; }
        }

        // The start pose is taken the first time the tween is used, so later calls return to it.
        void Capture()
        {
            if (captured)
                return;
            captured = true;
            delayLeft = delay;
            Transform t = Tr;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: startV3 = t.position; break;
                case DOTweenAnimationType.LocalMove: startV3 = t.localPosition; break;
                case DOTweenAnimationType.Rotate: startV3 = t.eulerAngles; break;
                case DOTweenAnimationType.LocalRotate: startV3 = t.localEulerAngles; break;
                case DOTweenAnimationType.Scale: startV3 = t.localScale; break;
                case DOTweenAnimationType.Fade: startFloat = GetAlpha(); break;
            }
        }

        void Apply()
        {
            float local = time;
            int loop = 0;
            if (duration > 0)
            {
                if (loops >= 0 && time >= Total)
                {
                    loop = loops - 1;
                    local = duration;
                }
                else
                {
                    loop = (int)(time / duration);
                    local = time - loop * duration;
                }
            }
            float p = duration > 0 ? local / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                p = 1 - p;

            Vector3 end = isRelative ? startV3 + endValueV3 : endValueV3;
            // Progress is always linear, whereas DOTween applies the animation's ease, which is
            // OutQuad unless set otherwise.
            Vector3 v = startV3 + (end - startV3) * p;
            Transform t = Tr;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: t.position = v; break;
                case DOTweenAnimationType.LocalMove: t.localPosition = v; break;
                case DOTweenAnimationType.Rotate: t.eulerAngles = v; break;
                case DOTweenAnimationType.LocalRotate: t.localEulerAngles = v; break;
                case DOTweenAnimationType.Scale: t.localScale = v; break;
                case DOTweenAnimationType.Fade: SetAlpha(startFloat + (endValueFloat - startFloat) * p); break;
            }
        }

        float GetAlpha()
        {
            CanvasGroup group = Tr.GetComponent<CanvasGroup>();
            if (group != null)
                return group.alpha;
            Graphic graphic = Tr.GetComponent<Graphic>();
            return graphic != null ? graphic.color.a : 1;
        }

        void SetAlpha(float alpha)
        {
            CanvasGroup group = Tr.GetComponent<CanvasGroup>();
            if (group != null)
            {
                group.alpha = alpha;
                return;
            }
            Graphic graphic = Tr.GetComponent<Graphic>();
            if (graphic != null)
            {
                Color c = graphic.color;
                c.a = alpha;
                graphic.color = c;
            }
        }
    }
}
