using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework
{
    /// <summary>
    /// Holds the lerps of every AlrenixAnimator. Each coroutine returned here is started by the
    /// animator itself, runs one pass of wrapper.duration seconds (the start delay is already
    /// waited), sets the exact end value and then calls the animator's FinishAnimation once.
    /// </summary>
    public class AlrenixAnimationHandler : MonoBehaviour
    {
        private static AlrenixAnimationHandler instance;

        /// <summary>
        /// A handler placed in a scene registers itself; otherwise one is made on first use on its
        /// own object that survives scene loads, and made again if that object is destroyed.
        /// </summary>
        public static AlrenixAnimationHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject handlerObject = new GameObject("AlrenixAnimationHandler");
                    DontDestroyOnLoad(handlerObject);
                    instance = handlerObject.AddComponent<AlrenixAnimationHandler>();
                }
                return instance;
            }
        }

        void Awake()
        {
            if (instance == null)
                instance = this;
        }

        /// <summary>
        /// Puts the object on the first value of the coming pass (the end value when backwards)
        /// without starting anything.
        /// </summary>
        public void SetupLerp(AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            float t = isBackwards ? 1f : 0f;
            switch (wrapper.animationType)
            {
                case AnimationType.Position:
                    if (wrapper.animationPositionType.Equals(AnimationPositionType.UI_Point) || wrapper.animationPositionType.Equals(AnimationPositionType.UI_PointToPoint))
                        SetUIPosition(wrapper, t);
                    else if (!wrapper.animationPositionType.Equals(AnimationPositionType.None))
                        SetPosition(wrapper, t);
                    break;
                case AnimationType.Scale:
                    SetScale(wrapper, t);
                    break;
                case AnimationType.Rotation:
                    SetRotation(wrapper, t);
                    break;
                case AnimationType.Color:
                    if (wrapper.animationColorType.Equals(AnimationColorType.Fade))
                        SetAlphaOfAll(wrapper, t);
                    else if (wrapper.animationColorType.Equals(AnimationColorType.ColorShift))
                        SetColorOfAll(wrapper, Color.Lerp(wrapper.startColor, wrapper.endColor, t));
                    else if (wrapper.animationColorType.Equals(AnimationColorType.HueShift))
                        SetColorOfAll(wrapper, ShiftHue(wrapper.startHueColor, t));
                    break;
            }
        }

        #region LERPS
        public IEnumerator Scale(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetScale(wrapper, t));
        }

        public IEnumerator LerpRotationVectorTo(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetRotation(wrapper, t));
        }

        public IEnumerator LerpPositionFromObjectTo(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetPosition(wrapper, t));
        }

        public IEnumerator LerpPositionPointToPoint(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetPosition(wrapper, t));
        }

        /// <summary>
        /// The target's position was taken when the animation data was set; a moving target is
        /// not followed.
        /// </summary>
        public IEnumerator LerpPositionToTargetWithOffset(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetPosition(wrapper, t));
        }

        /// <summary>
        /// Moves the object along the straight line and leaves it at rest, so the rigidbody does
        /// not carry it further.
        /// </summary>
        public IEnumerator LerpPositionWithForce(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t =>
            {
                SetPosition(wrapper, t);
                if (wrapper.rigid != null)
                    wrapper.rigid.velocity = Vector3.zero;
            });
        }

        /// <summary>
        /// Eases in and out along the line instead of moving at a constant speed.
        /// </summary>
        public IEnumerator LerpPositionWithForceCurve(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetPosition(wrapper, t * t * (3f - 2f * t)));
        }

        public IEnumerator LerpUIPositionPointToPoint(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetUIPosition(wrapper, t));
        }

        /// <summary>
        /// Fades one image or raw image; its RGB is kept. Only the coroutine of the wrapper's first
        /// fade target reports the finish, so the pass ends once.
        /// </summary>
        public IEnumerator FadeImage(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards, bool first, Graphic graphic)
        {
            return Lerp(animator, wrapper, isBackwards, first && FirstFadeTarget(wrapper) == (object)graphic, t => SetAlpha(graphic, wrapper, t));
        }

        public IEnumerator FadeText(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards, bool first, Text text)
        {
            return FadeImage(animator, wrapper, isBackwards, first, text);
        }

        /// <summary>
        /// Fades the material colour named materialId through MaterialColorHelper.
        /// </summary>
        public IEnumerator FadeOtherMaterial(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards, bool first, Material material, GameObject materialObject)
        {
            return Lerp(animator, wrapper, isBackwards, first && FirstFadeTarget(wrapper) == (object)material, t =>
            {
                Color colour = MaterialColorHelper.GetColor(material, wrapper.materialId);
                colour.a = Mathf.Lerp(wrapper.startAlpha, wrapper.endAlpha, t);
                MaterialColorHelper.SetColor(material, colour, wrapper.materialId);
            });
        }

        public IEnumerator ColorShiftText(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetColor(wrapper.lerpChildTexts, Color.Lerp(wrapper.startColor, wrapper.endColor, t)));
        }

        public IEnumerator ColorShiftImage(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t =>
            {
                SetColor(wrapper.lerpChildImages, Color.Lerp(wrapper.startColor, wrapper.endColor, t));
                SetColor(wrapper.lerpChildRawImages, Color.Lerp(wrapper.startColor, wrapper.endColor, t));
            });
        }

        public IEnumerator ColorShift(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetMaterialColor(wrapper, Color.Lerp(wrapper.startColor, wrapper.endColor, t)));
        }

        /// <summary>
        /// The hue of the sampled base colour turns once round the colour wheel per pass, so a
        /// looping hue shift cycles smoothly.
        /// </summary>
        public IEnumerator HueShiftText(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetColor(wrapper.lerpChildTexts, ShiftHue(wrapper.startHueColor, t)));
        }

        public IEnumerator HueShiftImage(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t =>
            {
                SetColor(wrapper.lerpChildImages, ShiftHue(wrapper.startHueColor, t));
                SetColor(wrapper.lerpChildRawImages, ShiftHue(wrapper.startHueColor, t));
            });
        }

        public IEnumerator HueShift(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            return Lerp(animator, wrapper, isBackwards, true, t => SetMaterialColor(wrapper, ShiftHue(wrapper.startHueColor, t)));
        }
        #endregion

        #region HELPERS
        /// <summary>
        /// Applies the pass's progress every frame (1 to 0 when backwards), then the exact end, and
        /// reports the finish to the animator when asked.
        /// </summary>
        private IEnumerator Lerp(AlrenixAnimator animator, AlrenixAnimationWrapper wrapper, bool isBackwards, bool reportFinish, Action<float> apply)
        {
            float time = 0f;
            while (time < wrapper.duration)
            {
                float t = time / wrapper.duration;
                apply(isBackwards ? 1f - t : t);
                yield return null;
                time += Time.deltaTime;
            }
            apply(isBackwards ? 0f : 1f);

            if (reportFinish)
                animator.FinishAnimation(wrapper, isBackwards);
        }

        private void SetPosition(AlrenixAnimationWrapper wrapper, float t)
        {
            wrapper.objectToLerp.transform.position = Vector3.Lerp(wrapper.startPos, wrapper.endPos, t);
        }

        private void SetUIPosition(AlrenixAnimationWrapper wrapper, float t)
        {
            wrapper.rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(wrapper.UI_StartPosition.x, wrapper.UI_EndPosition.x, t), Mathf.Lerp(wrapper.UI_StartPosition.y, wrapper.UI_EndPosition.y, t));
        }

        private void SetScale(AlrenixAnimationWrapper wrapper, float t)
        {
            wrapper.objectToLerp.transform.localScale = Vector3.Lerp(wrapper.startScale, wrapper.endScale, t);
        }

        private void SetRotation(AlrenixAnimationWrapper wrapper, float t)
        {
            wrapper.objectToLerp.transform.localEulerAngles = Vector3.Lerp(wrapper.startRotation, wrapper.endRotation, t);
        }

        private void SetAlpha(Graphic graphic, AlrenixAnimationWrapper wrapper, float t)
        {
            Color colour = graphic.color;
            colour.a = Mathf.Lerp(wrapper.startAlpha, wrapper.endAlpha, t);
            graphic.color = colour;
        }

        private void SetAlphaOfAll(AlrenixAnimationWrapper wrapper, float t)
        {
            foreach (Graphic graphic in wrapper.lerpChildImages) SetAlpha(graphic, wrapper, t);
            foreach (Graphic graphic in wrapper.lerpChildRawImages) SetAlpha(graphic, wrapper, t);
            foreach (Graphic graphic in wrapper.lerpChildTexts) SetAlpha(graphic, wrapper, t);
            foreach (Material material in wrapper.lerpChildMaterials)
            {
                Color colour = MaterialColorHelper.GetColor(material, wrapper.materialId);
                colour.a = Mathf.Lerp(wrapper.startAlpha, wrapper.endAlpha, t);
                MaterialColorHelper.SetColor(material, colour, wrapper.materialId);
            }
        }

        private void SetColor<T>(List<T> graphics, Color colour) where T : Graphic
        {
            for (int i = 0; i < graphics.Count; i++)
                graphics[i].color = colour;
        }

        private void SetMaterialColor(AlrenixAnimationWrapper wrapper, Color colour)
        {
            for (int i = 0; i < wrapper.lerpChildMaterials.Count; i++)
                MaterialColorHelper.SetColor(wrapper.lerpChildMaterials[i], colour, wrapper.materialId);
        }

        /// <summary>
        /// The colour set by the shift type on every target of the wrapper.
        /// </summary>
        private void SetColorOfAll(AlrenixAnimationWrapper wrapper, Color colour)
        {
            SetColor(wrapper.lerpChildTexts, colour);
            SetColor(wrapper.lerpChildImages, colour);
            SetColor(wrapper.lerpChildRawImages, colour);
            SetMaterialColor(wrapper, colour);
        }

        /// <summary>
        /// The first target in the order AlrenixAnimator starts the fades.
        /// </summary>
        private object FirstFadeTarget(AlrenixAnimationWrapper wrapper)
        {
            if (wrapper.lerpChildImages.Count > 0) return wrapper.lerpChildImages[0];
            if (wrapper.lerpChildRawImages.Count > 0) return wrapper.lerpChildRawImages[0];
            if (wrapper.lerpChildMaterials.Count > 0) return wrapper.lerpChildMaterials[0];
            return wrapper.lerpChildTexts[0];
        }

        /// <summary>
        /// Turns the hue of the colour by the fraction t of a full turn (a rotation about the grey
        /// axis of the RGB cube); alpha is kept.
        /// </summary>
        private Color ShiftHue(Color colour, float t)
        {
            double angle = t * 2.0 * Math.PI;
            float cos = (float)Math.Cos(angle);
            float k = (1f - cos) / 3f;
            float s = (float)(Math.Sin(angle) / Math.Sqrt(3.0));
            return new Color(
                Mathf.Clamp01(colour.r * (cos + k) + colour.g * (k - s) + colour.b * (k + s)),
                Mathf.Clamp01(colour.r * (k + s) + colour.g * (cos + k) + colour.b * (k - s)),
                Mathf.Clamp01(colour.r * (k - s) + colour.g * (k + s) + colour.b * (cos + k)),
                colour.a);
        }

        #endregion
    }
}
