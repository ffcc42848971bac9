using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Alrenix.Framework
{
    /// <summary>
    /// The settings of one animation (set in the inspector) and its run-time state: the captured
    /// start and end values, the render targets and the running coroutines.
    /// </summary>
    [System.Serializable]
    public class AlrenixAnimationWrapper
    {
        #region SETTINGS
        public GameObject objectToLerp;
        public AnimationType animationType;
        public AnimationPositionType animationPositionType;
        public AnimationColorType animationColorType;
        public AnimationColorShiftType animationColorShiftType;
        public ToOrFrom animationToOrFrom;
        public LoopType loopType;
        public MaterialColorName materialPropertyName;
        public string materialId;
        public bool isRelative;

        public Vector3 position;
        public GameObject target;
        public Vector3 targetOffset;
        public Vector2 UI_Position;
        public Vector3 scale;
        public Vector3 rotation;
        public float alpha;
        public Color color;

        /// <summary>
        /// Seconds of one pass.
        /// </summary>
        public float duration;
        public float curveOffset;
        public float startDelay;
        public bool startOnEnable;
        public bool applyToChildren;
        /// <summary>
        /// Number of passes, counting the first; -1 loops forever.
        /// </summary>
        public int amountOfLoops = 1;
        public bool loopWithDelay;

        /// <summary>
        /// Played at the start of every pass and at its finish.
        /// </summary>
        public AlrenixAnimator[] StartAnimations = new AlrenixAnimator[0];
        public AlrenixAnimator[] FinishAnimations = new AlrenixAnimator[0];

        public UnityEvent OnStarted = new UnityEvent();
        public UnityEvent OnFinished = new UnityEvent();
        #endregion

        #region STATE
        public Vector3 startPos, endPos;
        public Vector2 UI_StartPosition, UI_EndPosition;
        public Vector3 startScale, endScale;
        public Vector3 startRotation, endRotation;
        public float startAlpha, endAlpha;
        public Color startColor, endColor;
        public Color startHueColor;
        public bool didSetUp;
        public bool isDone;
        public int currentLoops;
        public List<Coroutine> currentLerps = new List<Coroutine>();
        public RectTransform rectTransform;
        public Rigidbody rigid;

        public List<Material> lerpChildMaterials = new List<Material>();
        /// <summary>
        /// The object of each material in lerpChildMaterials, at the same index.
        /// </summary>
        public List<GameObject> lerpChilds = new List<GameObject>();
        public List<Image> lerpChildImages = new List<Image>();
        public List<RawImage> lerpChildRawImages = new List<RawImage>();
        public List<Text> lerpChildTexts = new List<Text>();
        public MeshRenderer renderer;
        public ParticleSystemRenderer particleSystem;
        #endregion

        public AlrenixAnimationWrapper()
        {
        }

        /// <summary>
        /// A wrapper for another object with the source's settings, and its own state and events.
        /// </summary>
        public AlrenixAnimationWrapper(float duration, float curveOffset, float startDelay, GameObject objectToLerp, AlrenixAnimationWrapper source)
        {
            this.duration = duration;
            this.curveOffset = curveOffset;
            this.startDelay = startDelay;
            this.objectToLerp = objectToLerp;

            animationType = source.animationType;
            animationPositionType = source.animationPositionType;
            animationColorType = source.animationColorType;
            animationColorShiftType = source.animationColorShiftType;
            animationToOrFrom = source.animationToOrFrom;
            loopType = source.loopType;
            materialPropertyName = source.materialPropertyName;
            materialId = source.materialId;
            isRelative = source.isRelative;
            position = source.position;
            target = source.target;
            targetOffset = source.targetOffset;
            UI_Position = source.UI_Position;
            scale = source.scale;
            rotation = source.rotation;
            alpha = source.alpha;
            color = source.color;
            startOnEnable = source.startOnEnable;
            applyToChildren = source.applyToChildren;
            amountOfLoops = source.amountOfLoops;
            loopWithDelay = source.loopWithDelay;
            StartAnimations = source.StartAnimations;
            FinishAnimations = source.FinishAnimations;
            // Point to point values are authored, not captured.
            startPos = source.startPos;
            endPos = source.endPos;
            UI_StartPosition = source.UI_StartPosition;
            UI_EndPosition = source.UI_EndPosition;
        }

        /// <summary>
        /// Collects the object's own render targets for a colour animation. Targets gathered
        /// before (also by InitApplyToChildren) are kept.
        /// </summary>
        public void Init()
        {
            CollectTargets(false);
        }

        /// <summary>
        /// Adds the render targets of the object's children too.
        /// </summary>
        public void InitApplyToChildren()
        {
            CollectTargets(true);
        }

        /// <summary>
        /// Plays each entry's own animation.
        /// </summary>
        public void PlayAnimationSequence(AlrenixAnimator[] sequence)
        {
            for (int i = 0; i < sequence.Length; i++)
                sequence[i].DoAnimate();
        }

        private void CollectTargets(bool withChildren)
        {
            if (!animationType.Equals(AnimationType.Color))
                return;

            AddNew(lerpChildImages, withChildren ? objectToLerp.GetComponentsInChildren<Image>() : objectToLerp.GetComponents<Image>());
            AddNew(lerpChildRawImages, withChildren ? objectToLerp.GetComponentsInChildren<RawImage>() : objectToLerp.GetComponents<RawImage>());
            AddNew(lerpChildTexts, withChildren ? objectToLerp.GetComponentsInChildren<Text>() : objectToLerp.GetComponents<Text>());

            renderer = objectToLerp.GetComponent<MeshRenderer>();
            particleSystem = objectToLerp.GetComponent<ParticleSystemRenderer>();
            Renderer[] renderers = withChildren ? objectToLerp.GetComponentsInChildren<Renderer>() : objectToLerp.GetComponents<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                Material material = renderers[i].material;
                if (material != null && !lerpChildMaterials.Contains(material))
                {
                    lerpChildMaterials.Add(material);
                    lerpChilds.Add(renderers[i].gameObject);
                }
            }
        }

        private static void AddNew<T>(List<T> list, T[] found)
        {
            for (int i = 0; i < found.Length; i++)
            {
                if (!list.Contains(found[i]))
                    list.Add(found[i]);
            }
        }
    }
}
