/*
 * Computes start and end values for a wrapper's position, scale, rotation or colour from the
 * object's current state, then hands the wrapper to AlrenixAnimationHandler coroutines that run on
 * this component. DOAnimate recomputes data for TO wrappers, prepares any start-sequence wrappers,
 * calls SetupLerp, clears old coroutines, and then either waits in LerpWithDelay or calls
 * StartAnimating directly. StartAnimating picks a handler coroutine from animationType and its
 * sub-type. FinishAnimation decides whether DoLoop starts another pass, then plays the finish
 * sequence and OnFinished. Every coroutine handle is kept in wrapper.currentLerps so that
 * StopAnimation can cancel a whole run, and ResetAnimation puts the object back at the rest pose
 * of a TO or FROM animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alrenix.Framework.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework
{
    /// <summary>
    /// Drives one AlrenixAnimationWrapper through the shared AlrenixAnimationHandler, and can
    /// also run any other wrapper passed in, so a single animator can serve many objects.
    /// </summary>
    public class AlrenixAnimator : AlrenixAnimation
    {
        #region VARIABLES
        #region MEMBERS
        /// <summary>
        /// Default wrapper. DOAnimate, DoLoop and StopAnimation fall back to it when passed null,
        /// and Awake, OnEnable and OnDisable act only on it.
        /// </summary>
        public AlrenixAnimationWrapper animationWrapper;
        /// <summary>
        /// Set only in Awake, after data is prepared for a wrapper that is not started on enable;
        /// nothing in this class reads it.
        /// </summary>
        public bool isLoaded;

        /// <summary>
        /// One cached wait object is reused by every LerpWithDelay tick, so no new object is
        /// allocated per step.
        /// </summary>
        private WaitForSeconds waitForSeconds = new WaitForSeconds(0.01f);
        /// <summary>
        /// Set by DOAnimate and cleared by ResetAnimation; OnDisable stops and resets only while it
        /// is set, so an animator that never played leaves its object where it is when disabled.
        /// </summary>
        private bool hasBeenCalled;
        #endregion

        #region EDITOR VARIABLES
        /// <summary>
        /// Neither editor field is read by the runtime code in this class.
        /// </summary>
        public Color animationColor;
        public string animationId;

        [HideInInspector]
        public bool isWrapperFolded;
        #endregion
        #endregion

        #region UNITY METHODS
        /// <summary>
        /// Wrappers that play on their own start compute their values in OnEnable, right before
        /// animating; all other wrappers get their values once here, at load.
        /// </summary>
        void Awake()
        {
            if (animationWrapper != null && !animationWrapper.startOnEnable)
            {
                SetAnimationData(animationWrapper);
                isLoaded = true;
            }
        }

        void OnEnable()
        {
            if (animationWrapper != null)
            {
                // A FROM animation that is not auto-started gets fresh values and a forward
                // SetupLerp on each enable, so it is prepared before any later DOAnimate call;
                // DOAnimate does not recompute FROM data itself.
                if (animationWrapper.animationToOrFrom.Equals(ToOrFrom.FROM) && !animationWrapper.startOnEnable)
                {
                    SetAnimationData(animationWrapper);
                    AlrenixAnimationHandler.Instance.SetupLerp(animationWrapper, false);
                }
                // Auto-start refreshes the data and then plays with DOAnimate's defaults:
                // forwards, with the start delay.
                if (animationWrapper.startOnEnable)
                {
                    SetAnimationData(animationWrapper);
                    DOAnimate();
                }
            }
        }

        /// <summary>
        /// Sets the animation data.
        /// </summary>
        /// <param name="wrapper">Wrapper</param>
        public void SetAnimationData(AlrenixAnimationWrapper wrapper)
        {
            if (wrapper != null)
            {
                // Init runs on every setup, before any wrapper value below is read.
                wrapper.Init();
                // TO means start is the object's current state and end is the configured value;
                // FROM swaps the two, so the object moves from the configured value back to where
                // it is now.
                bool isToProperty = wrapper.animationToOrFrom.Equals(ToOrFrom.TO);


                // Unless Other is chosen, the enum member's name becomes the material key passed
                // to MaterialColorHelper here and in ResetAnimation.
                if (!wrapper.materialPropertyName.Equals(MaterialColorName.Other))
                    wrapper.materialId = wrapper.materialPropertyName.ToString();

                #region POSITION
                if (wrapper.animationType.Equals(AnimationType.Position))
                {
                    if (wrapper.animationPositionType.Equals(AnimationPositionType.Force))
                    {
                        // The cached Rigidbody is what StopAnimation later brings to rest.
                        wrapper.rigid = wrapper.objectToLerp.GetComponent<Rigidbody>();
                    }
                    // All position types except PointToPoint derive start and end from the current
                    // world position; PointToPoint keeps the start and end values the wrapper
                    // already holds.
                    if (!wrapper.animationPositionType.Equals(AnimationPositionType.PointToPoint))
                    {
                        // Replay guard: when a TO animation was already set up and the object sits
                        // at its old end, the object is moved back to the old start first.
                        // Example: relative +5 on x from x=0 gives 0→5; on the second call x=5
                        // matches endPos, so x is reset to 0 and the path is 0→5 again instead of
                        // 5→10.
                        if (wrapper.objectToLerp.transform.position.EqualPosition(wrapper.endPos) && isToProperty && wrapper.didSetUp)
                        {
                            wrapper.objectToLerp.transform.position = wrapper.startPos;
                        }

                        Vector3 currentPosition = wrapper.objectToLerp.transform.position;
                        // Relative adds the offset per axis to the current position: current
                        // (1,2,0) with position (0,3,0) gives (1,5,0). Otherwise the configured
                        // position is used as it is.
                        Vector3 targetValue = wrapper.isRelative ? new Vector3(wrapper.position.x + currentPosition.x, wrapper.position.y + currentPosition.y, wrapper.position.z + currentPosition.z) : wrapper.position;
                        wrapper.startPos = isToProperty ? wrapper.objectToLerp.transform.position : targetValue;
                        wrapper.endPos = isToProperty ? targetValue : wrapper.objectToLerp.transform.position;
                    }
                    // ObjectWithOffset replaces the target side with the target's position plus
                    // the offset, read at setup time. That is the end for TO and the start for
                    // FROM; the other side keeps the value set above.
                    if (wrapper.animationPositionType.Equals(AnimationPositionType.ObjectWithOffset))
                    {
                        if (isToProperty)
                        {
                            wrapper.endPos = wrapper.target.transform.position + wrapper.targetOffset;
                        }
                        else
                        {
                            wrapper.startPos = wrapper.target.transform.position + wrapper.targetOffset;
                        }
                    }
                    // Any object with a RectTransform has it cached whatever the position type.
                    // Only UI_Point recomputes anchored positions; UI_PointToPoint keeps its
                    // stored UI start and end.
                    RectTransform rect = wrapper.objectToLerp.GetComponent<RectTransform>();
                    if (rect != null)
                    {
                        wrapper.rectTransform = rect;
                        if (wrapper.animationPositionType.Equals(AnimationPositionType.UI_Point))
                        {
                            // The same replay guard as for world position, applied in anchored
                            // space.
                            if (wrapper.rectTransform.anchoredPosition.EqualPosition(wrapper.UI_EndPosition) && isToProperty && wrapper.didSetUp)
                            {
                                wrapper.rectTransform.anchoredPosition = wrapper.UI_StartPosition;
                            }

                            Vector2 currentPosition = wrapper.rectTransform.anchoredPosition;
                            Vector2 targetValue = wrapper.isRelative ? new Vector2(wrapper.UI_Position.x + currentPosition.x, wrapper.UI_Position.y + currentPosition.y) : wrapper.UI_Position;
                            wrapper.UI_StartPosition = isToProperty ? wrapper.rectTransform.anchoredPosition : targetValue;
                            wrapper.UI_EndPosition = isToProperty ? targetValue : wrapper.rectTransform.anchoredPosition;
                        }
                    }
                }
                #endregion
                #region SCALE
                if (wrapper.animationType.Equals(AnimationType.Scale))
                {
                    // Scale uses the same replay guard and relative rule. Relative scale is added,
                    // not multiplied: localScale (1,1,1) with scale (0.5,0.5,0.5) gives
                    // (1.5,1.5,1.5).
                    if (wrapper.objectToLerp.transform.localScale.EqualPosition(wrapper.endScale) && isToProperty && wrapper.didSetUp)
                    {
                        wrapper.objectToLerp.transform.localScale = wrapper.startScale;
                    }

                    Vector3 currentScale = wrapper.objectToLerp.transform.localScale;
                    Vector3 targetValue = wrapper.isRelative ? new Vector3(wrapper.scale.x + currentScale.x, wrapper.scale.y + currentScale.y, wrapper.scale.z + currentScale.z) : wrapper.scale;
                    wrapper.startScale = isToProperty ? wrapper.objectToLerp.transform.localScale : targetValue;
                    wrapper.endScale = isToProperty ? targetValue : wrapper.objectToLerp.transform.localScale;
                }
                #endregion
                #region ROTATION
                if (wrapper.animationType.Equals(AnimationType.Rotation))
                {
                    if (wrapper.objectToLerp.transform.localEulerAngles.EqualPosition(wrapper.endRotation) && isToProperty && wrapper.didSetUp)
                    {
                        wrapper.objectToLerp.transform.localEulerAngles = wrapper.startRotation;
                    }

                    Vector3 currentRotation = wrapper.objectToLerp.transform.localEulerAngles;
                    // localEulerAngles come back in the 0–360 range and the relative sum is not
                    // wrapped: current (0,350,0) plus (0,20,0) gives an end of (0,370,0).
                    Vector3 targetValue = wrapper.isRelative ? new Vector3(wrapper.rotation.x + currentRotation.x, wrapper.rotation.y + currentRotation.y, wrapper.rotation.z + currentRotation.z) : wrapper.rotation;
                    wrapper.startRotation = isToProperty ? wrapper.objectToLerp.transform.localEulerAngles : targetValue;
                    wrapper.endRotation = isToProperty ? targetValue : wrapper.objectToLerp.transform.localEulerAngles;
                }
                #endregion
                #region COLOR
                if (wrapper.animationType.Equals(AnimationType.Color))
                {
                    // The current colour comes only from the first entry of the first non-empty
                    // list, checked in the order materials, images, raw images, texts. If all four
                    // lists are empty, the colour stays the all-zero default.
                    Color currentColor = new Color();

                    if(wrapper.lerpChildMaterials.Count > 0)
                        currentColor = MaterialColorHelper.GetColor(wrapper.lerpChildMaterials[0], wrapper.materialId);
                    else if(wrapper.lerpChildImages.Count > 0)
                        currentColor = wrapper.lerpChildImages[0].color;
                    else if (wrapper.lerpChildRawImages.Count > 0)
                        currentColor = wrapper.lerpChildRawImages[0].color;
                    else if (wrapper.lerpChildTexts.Count > 0)
                        currentColor = wrapper.lerpChildTexts[0].color;

                    if (wrapper.animationColorType.Equals(AnimationColorType.Fade))
                    {
                        // Fade compares only alpha. The guard rewinds the local copy's alpha,
                        // which then becomes the new TO start. Example: with startAlpha 0 and
                        // endAlpha 1, a replay that finds alpha 1 sets up 0→1 again.
                        if (currentColor.a.EqualPosition(wrapper.endAlpha) && isToProperty && wrapper.didSetUp)
                        {
                            currentColor.a = wrapper.startAlpha;
                        }

                        // TO fades from the current alpha to wrapper.alpha; FROM fades from
                        // wrapper.alpha to the current alpha.
                        wrapper.startAlpha = isToProperty ? currentColor.a : wrapper.alpha;
                        wrapper.endAlpha = isToProperty ? wrapper.alpha : currentColor.a;
                    }
                    else 
                    {
                        // ColorShift and HueShift compare and store the whole colour, not just
                        // alpha.
                        if (currentColor == wrapper.endColor && isToProperty && wrapper.didSetUp)
                        {
                            currentColor = wrapper.startColor;
                        }

                        wrapper.startColor = isToProperty ? currentColor : wrapper.color;
                        wrapper.endColor = isToProperty ? wrapper.color : currentColor;

                        if (wrapper.animationColorType.Equals(AnimationColorType.HueShift)) 
                        {
                            // In both directions, HueShift also records the current (or rewound)
                            // colour as startHueColor.
                            wrapper.startHueColor = currentColor;
                        }
                    }
                }
                #endregion

                // Marks that start and end values now exist, which turns on the replay guards
                // above; the first setup never moves the object.
                wrapper.didSetUp = true;
            }
        }
        /// <summary>
        /// After any DOAnimate call, disabling stops the coroutines and snaps the object to its
        /// rest pose. FinishAnimation is not called here, so no loop, finish sequence or OnFinished
        /// runs.
        /// </summary>
        void OnDisable()
        {
            if (hasBeenCalled)
            {
                StopAnimation(animationWrapper);
                ResetAnimation(animationWrapper);
            }
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Finishes, stops and resets the animation of the given wrapper.
        /// </summary>
        /// <param name="wrapper">Wrapper</param>
        public void MultiLerpDisable(AlrenixAnimationWrapper wrapper)
        {
            // FinishAnimation runs first, so OnFinished and the finish sequence still fire. Any
            // loop pass it starts goes into currentLerps and is cancelled by the StopAnimation
            // call that follows, and then the object is reset.
            FinishAnimation(wrapper, false);
            StopAnimation(wrapper);
            ResetAnimation(wrapper);
        }

        /// <summary>
        /// Seconds of one pass of this animator's own wrapper, with its start delay in front when
        /// withDelay is true. Loops and sequences are not counted.
        /// </summary>
        public float TotalDuration(bool withDelay)
        {
            // Example: startDelay 0.5 and duration 2 give 2.5 with the delay and 2 without it.
            return (withDelay ? animationWrapper.startDelay : 0f) + animationWrapper.duration;
        }
        #endregion

        #region PRIVATE METHODS
        private void ResetAnimation(AlrenixAnimationWrapper wrapper)
        {
            // Cleared before the null checks, so OnDisable will not repeat the reset until the
            // next DOAnimate.
            hasBeenCalled = false;
            if (wrapper != null)
            {
                // A destroyed object compares equal to null in Unity, so the reset is skipped for
                // it.
                if (wrapper.objectToLerp == null)
                    return;

                bool isToProperty = wrapper.animationToOrFrom.Equals(ToOrFrom.TO);

                #region POSITION
                if (wrapper.animationType.Equals(AnimationType.Position))
                {
                    if (!wrapper.animationPositionType.Equals(AnimationPositionType.PointToPoint))
                    {
                        // TO returns to its start and FROM to its end; in both cases that is where
                        // the object stood when the data was computed. PointToPoint is left where
                        // it is.
                        wrapper.objectToLerp.transform.position = isToProperty ? wrapper.startPos : wrapper.endPos;
                    }
                    // UI_Point sets world position above and then anchoredPosition, so the
                    // anchored value is the one that remains. It relies on rectTransform being
                    // cached by SetAnimationData.
                    if (wrapper.animationPositionType.Equals(AnimationPositionType.UI_Point))
                    {
                        wrapper.rectTransform.anchoredPosition = isToProperty ? wrapper.UI_StartPosition : wrapper.UI_EndPosition;
                    }
                }
                #endregion
                #region ROTATION
                if (wrapper.animationType.Equals(AnimationType.Rotation))
                {
                    wrapper.objectToLerp.transform.localEulerAngles = isToProperty ? wrapper.startRotation : wrapper.endRotation;
                }
                #endregion
                #region SCALE
                if (wrapper.animationType.Equals(AnimationType.Scale))
                {
                    wrapper.objectToLerp.transform.localScale = isToProperty ? wrapper.startScale : wrapper.endScale;
                }
                #endregion
                #region COLORS
                if (wrapper.animationType.Equals(AnimationType.Color))
                {
                    Color colorToUse = isToProperty ? wrapper.startColor : wrapper.endColor;

                    // Fade keeps the RGB of the first child's live colour and replaces only alpha.
                    // Example: current (1,0,0,0.3) with a TO startAlpha of 1 becomes (1,0,0,1).
                    if (wrapper.animationColorType.Equals(AnimationColorType.Fade))
                    {
                        if (wrapper.lerpChildMaterials.Count > 0)
                            colorToUse = MaterialColorHelper.GetColor(wrapper.lerpChildMaterials[0], wrapper.materialId);
                        else if (wrapper.lerpChildImages.Count > 0)
                            colorToUse = wrapper.lerpChildImages[0].color;
                        else if (wrapper.lerpChildRawImages.Count > 0)
                            colorToUse = wrapper.lerpChildRawImages[0].color;
                        else if (wrapper.lerpChildTexts.Count > 0)
                            colorToUse = wrapper.lerpChildTexts[0].color;

                        colorToUse.a = isToProperty ? wrapper.startAlpha : wrapper.endAlpha;
                    }

                    if (wrapper.lerpChildMaterials.Count > 0)
                        MaterialColorHelper.SetColor(wrapper.lerpChildMaterials[0], colorToUse, wrapper.materialId);
                    else if (wrapper.lerpChildImages.Count > 0)
                        wrapper.lerpChildImages[0].color = colorToUse;
                    else if (wrapper.lerpChildRawImages.Count > 0)
                        wrapper.lerpChildRawImages[0].color = colorToUse;
                    else if (wrapper.lerpChildTexts.Count > 0)
                        wrapper.lerpChildTexts[0].color = colorToUse;
                }
                #endregion
            }
        }
        #endregion

        #region COROUTINES
        /// <summary>
        /// These AlrenixAnimation overrides map to DOAnimate's animateWithDelay, isBackwards,
        /// overrideDelay and isOverrideDelay flags, and always act on this animator's own wrapper.
        /// </summary>
        public override void DoAnimate()
        {
            DOAnimate();
        }

        public override void DoAnimateBackwards()
        {
            DOAnimate(true, true);
        }

        public override void DoAnimateWithoutDelay()
        {
            DOAnimate(false);
        }

        public override void DoAnimateBackwardsWithoutDelay()
        {
            DOAnimate(false, true);
        }

        /// <summary>
        /// The given delay replaces startDelay for this call only.
        /// </summary>
        public override void DoAnimateBackwardsWithNewDelay(float delay)
        {
            DOAnimate(true, true, delay, true);
        }

        public void DOAnimate(bool animateWithDelay = true, bool isBackwards = false, float overrideDelay = 0.0f, bool isOverrideDelay = false, AlrenixAnimationWrapper wrapper = null)
        {
            // Passing a wrapper lets AlrenixMultiAnimator run another object's animation with this
            // component's coroutines; null means this animator's own wrapper.
            AlrenixAnimationWrapper WrapperToUse = wrapper == null ? animationWrapper : wrapper;
            // Set before the activity check, so OnDisable's stop and reset apply even when this
            // call returns early.
            hasBeenCalled = true;

            // Returns silently, with no events, when the animated object is inactive in the
            // hierarchy or no handler instance exists.
            if (!WrapperToUse.objectToLerp.activeInHierarchy || !AlrenixAnimationHandler.Instance)
                return;
            
            // InitApplyToChildren runs before SetAnimationData, so the setup sees the children it
            // prepares.
            if(WrapperToUse.applyToChildren)
                WrapperToUse.InitApplyToChildren();

            // Only TO wrappers are recomputed on each play, so they start from wherever the object
            // is now. FROM wrappers keep the values set in Awake, OnEnable or CreateAnimation.
            if (WrapperToUse.animationToOrFrom.Equals(ToOrFrom.TO))
                SetAnimationData(WrapperToUse);

            

            //start animating the sub animation sequence if any need to be done
            if (WrapperToUse.StartAnimations.Length > 0)
            {
                // Each start-sequence wrapper gets fresh data (TO only) and a SetupLerp in the
                // same direction now, before any delay. The sequence itself is launched from
                // StartAnimating.
                for (int i = 0; i < WrapperToUse.StartAnimations.Length; i++)
                {
                    if(WrapperToUse.StartAnimations[i].animationWrapper.animationToOrFrom.Equals(ToOrFrom.TO))
                        SetAnimationData(WrapperToUse.StartAnimations[i].animationWrapper);
                    
                    AlrenixAnimationHandler.Instance.SetupLerp(WrapperToUse.StartAnimations[i].animationWrapper, isBackwards);
                }
            }

            // SetupLerp runs for the main wrapper. The loop counter then goes back to 0, so a
            // fresh play gets the full amountOfLoops; StartAnimating raises it to 1.
            AlrenixAnimationHandler.Instance.SetupLerp(WrapperToUse, isBackwards);
            WrapperToUse.isDone = false;
            WrapperToUse.currentLoops = 0;

            //Cleaning Up
            if (WrapperToUse.currentLerps != null && WrapperToUse.currentLerps.Count > 0)
                StopCoroutines(WrapperToUse.currentLerps);

            // Waits when startDelay is positive, or when a positive override is requested, but
            // only if animateWithDelay is true. Example: startDelay 0 with isOverrideDelay and an
            // overrideDelay of 0.3 waits 0.3 s.
            if ((WrapperToUse.startDelay > 0.0f || (overrideDelay > 0.0f && isOverrideDelay)) && animateWithDelay)
            {
                
                // The wait coroutine is stored so that StopAnimation can cancel it mid-delay. With
                // isOverrideDelay and an overrideDelay of 0, a positive startDelay is bypassed:
                // the wait loop never runs, and animating starts at once.
                WrapperToUse.currentLerps.Add(StartCoroutine(LerpWithDelay(isBackwards, WrapperToUse, (!isOverrideDelay ? WrapperToUse.startDelay : overrideDelay))));
                
            }
            else
            {
                StartAnimating(isBackwards, WrapperToUse);
            }
        }

        /// <summary>
        /// Starts a further pass without resetting currentLoops, calling SetupLerp or recomputing
        /// data, so every pass reuses the first pass's start and end values. The wait is always
        /// startDelay, never an override.
        /// </summary>
        private void DoLoop(bool withDelay = true, bool isBackwards = false, AlrenixAnimationWrapper wrapper = null)
        {
            if (wrapper == null) wrapper = animationWrapper;
            if (!wrapper.objectToLerp.activeInHierarchy || !AlrenixAnimationHandler.Instance)
                return;
            wrapper.isDone = false;

            if (wrapper.startDelay > 0.0f && withDelay)
                wrapper.currentLerps.Add(StartCoroutine(LerpWithDelay(isBackwards, wrapper, wrapper.startDelay)));
            else
                StartAnimating(isBackwards, wrapper);
        }

        private IEnumerator LerpWithDelay(bool isBackwards, AlrenixAnimationWrapper wrapper, float overrideDelay)
        {
            // Time.time is scaled game time, so a timeScale of 0 holds the delay until time runs
            // again.
            float startTime = Time.time;

            while (Time.time - startTime < overrideDelay)
            {
                // Each tick waits about 0.01 s; the delay is measured in game time, so the real
                // wait is overrideDelay seconds whatever the frame rate or physics step.
                yield return waitForSeconds;
            }
            StartAnimating(isBackwards, wrapper);
        }

        private void StartAnimating(bool isBackwards, AlrenixAnimationWrapper wrapper)
        {
            // Counts passes started, including the first. FinishAnimation loops while this is
            // below amountOfLoops: 3 gives three passes, 0 or 1 gives one, and -1 never stops.
            wrapper.currentLoops++;

            // Stops any earlier coroutines, including the delay coroutine that led here, and
            // clears the list, so currentLerps holds only this pass.
            if(wrapper.currentLerps != null && wrapper.currentLerps.Count > 0)
                StopCoroutines(wrapper.currentLerps); 

            // Fires on every pass, loop passes included.
            if (wrapper.OnStarted != null)
                wrapper.OnStarted.Invoke();

            // Colour and position branch again by sub-type; scale goes straight to the handler.
            // Any other type starts no coroutine, but the sequence below still runs.
            switch (wrapper.animationType)
            {
                case AnimationType.Rotation:
                    DoRotationAnimation(isBackwards, wrapper);
                    break;

                case AnimationType.Position:
                    DoPositionAnimation(isBackwards, wrapper);
                    break;

                case AnimationType.Color:
                    DoColorAnimation(isBackwards, wrapper);
                    break;
                case AnimationType.Scale:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.Scale(this, wrapper, isBackwards)));
                    break;
            }

            //Start the next animation for the animation sequence if any
            if (wrapper.StartAnimations.Length > 0)
            {
                // The start sequence is replayed on every pass, but DOAnimate's SetupLerp for it
                // happens only on the first.
                wrapper.PlayAnimationSequence(wrapper.StartAnimations);
            }
        }

        private void DoColorAnimation(bool isBackwards, AlrenixAnimationWrapper wrapper)
        {
            switch (wrapper.animationColorType)
            {
                case AnimationColorType.Fade:
                    DoFadeAnimation(isBackwards, wrapper);
                    break;

                case AnimationColorType.HueShift:
                    DoHueShiftAnimation(isBackwards, wrapper);
                    break;
                case AnimationColorType.ColorShift:
                    DoColorShiftAnimation(isBackwards, wrapper);
                    break;
            }
        }

        private void DoFadeAnimation(bool isBackwards, AlrenixAnimationWrapper wrapper)
        {
            // One coroutine is started per child across all four lists, and (i == 0) flags the
            // first entry of each list, so up to four coroutines receive true.
            for (int i = 0; i < wrapper.lerpChildImages.Count; i++)
                wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.FadeImage(this, wrapper, isBackwards, (i == 0), wrapper.lerpChildImages[i])));

            for (int i = 0; i < wrapper.lerpChildRawImages.Count; i++)
                wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.FadeImage(this, wrapper, isBackwards, (i == 0), wrapper.lerpChildRawImages[i])));

            // Materials are paired by index with lerpChilds, so lerpChilds needs at least as many
            // entries as lerpChildMaterials.
            for (int i = 0; i < wrapper.lerpChildMaterials.Count; i++)
                wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.FadeOtherMaterial(this, wrapper, isBackwards, (i == 0), wrapper.lerpChildMaterials[i], wrapper.lerpChilds[i])));

            for (int i = 0; i < wrapper.lerpChildTexts.Count; i++)
                wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.FadeText(this, wrapper, isBackwards, (i == 0), wrapper.lerpChildTexts[i])));
        }

        private void DoColorShiftAnimation(bool isBackwards, AlrenixAnimationWrapper wrapper)
        {
            // Unlike Fade, a colour shift starts a single coroutine for the one target kind chosen
            // by animationColorShiftType.
            switch (wrapper.animationColorShiftType)
            {
                case AnimationColorShiftType.Text:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.ColorShiftText(this, wrapper, isBackwards)));
                    break;
                case AnimationColorShiftType.Image:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.ColorShiftImage(this, wrapper, isBackwards)));
                    break;
                case AnimationColorShiftType.Material:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.ColorShift(this, wrapper, isBackwards)));
                    break;
            }
        }

        private void DoHueShiftAnimation(bool isBackwards, AlrenixAnimationWrapper wrapper)
        {
            // Hue shift picks its target kind from the same animationColorShiftType field as
            // colour shift.
            switch (wrapper.animationColorShiftType)
            {
                case AnimationColorShiftType.Text:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.HueShiftText(this, wrapper, isBackwards)));
                    break;
                case AnimationColorShiftType.Image:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.HueShiftImage(this, wrapper, isBackwards)));
                    break;
                case AnimationColorShiftType.Material:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.HueShift(this, wrapper, isBackwards)));
                
                break;
            }
        }

        private void DoPositionAnimation(bool isBackwards, AlrenixAnimationWrapper wrapper)
        {
            switch (wrapper.animationPositionType)
            {
                case AnimationPositionType.ObjectWithOffset:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpPositionToTargetWithOffset(this, wrapper, isBackwards)));
                    break;

                case AnimationPositionType.Point:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpPositionFromObjectTo(this, wrapper, isBackwards)));
                    break;

                case AnimationPositionType.PointToPoint:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpPositionPointToPoint(this, wrapper, isBackwards)));
                    break;

                case AnimationPositionType.Force:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpPositionWithForce(this, wrapper, isBackwards)));
                    break;

                case AnimationPositionType.ForceWithCurve:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpPositionWithForceCurve(this, wrapper, isBackwards)));
                    break;

                // UI_PointToPoint and UI_Point run the same coroutine; they differ only in how
                // SetAnimationData fills the UI start and end.
                case AnimationPositionType.UI_PointToPoint:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpUIPositionPointToPoint(this, wrapper, isBackwards)));
                    break;

                case AnimationPositionType.UI_Point:
                    wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpUIPositionPointToPoint(this, wrapper, isBackwards)));
                    break;
            }
        }

        private void DoRotationAnimation(bool isBackwards, AlrenixAnimationWrapper wrapper)
        {
            wrapper.currentLerps.Add(StartCoroutine(AlrenixAnimationHandler.Instance.LerpRotationVectorTo(this, wrapper, isBackwards)));
        }

        /// <summary>
        /// Stops the given wrapper, or this animator's own wrapper when none is passed.
        /// </summary>
        public bool StopAnimation(AlrenixAnimationWrapper wrapper = null)
        {
            if (wrapper == null) wrapper = animationWrapper;
            // Marks the run done and cancels every coroutine in currentLerps, including a pending
            // delay.
            wrapper.isDone = true;
            if (wrapper != null)
                StopCoroutines(wrapper.currentLerps);
            else
                StopCoroutines(animationWrapper.currentLerps);
            
            if (wrapper.animationType.Equals(AnimationType.Position))
            {
                // A Rigidbody keeps its velocity after the coroutine stops, so Force motion is
                // halted by zeroing it; ForceWithCurve is not touched here.
                if (wrapper.animationPositionType.Equals(AnimationPositionType.Force))
                {
                    //Stop Force
                    wrapper.rigid.velocity = new Vector3(0, 0, 0);
                }
            }
            return true;
        }

        public void StopCoroutines(List<Coroutine> coroutines)
        {
            // Null handles are skipped. Clearing the list afterwards means old handles are never
            // stopped twice and new passes start from an empty list.
            for (int i = 0; i < coroutines.Count; i++)
            {
                if (coroutines[i] != null)
                    StopCoroutine(coroutines[i]);
            }
            coroutines.Clear();
        }


        public void FinishAnimation(AlrenixAnimationWrapper wrapper, bool isBackwards)
        {
            wrapper.isDone = true;
            // Ping-pong flips the direction on each pass and Restart keeps it. Example: with
            // amountOfLoops 2, a forward pass is followed by one backwards pass.
            if (wrapper.currentLoops < wrapper.amountOfLoops || wrapper.amountOfLoops == -1)
            {
                if (wrapper.loopType.Equals(LoopType.Restart))
                    DoLoop(wrapper.loopWithDelay, isBackwards, wrapper);
                else
                    DoLoop(wrapper.loopWithDelay, (!isBackwards), wrapper);
            }


            // The finish sequence and OnFinished run after every pass, loop passes included, not
            // only after the last.
            if (wrapper.FinishAnimations.Length > 0)
            {
                wrapper.PlayAnimationSequence(wrapper.FinishAnimations);
            }

            if (wrapper.OnFinished != null)
                wrapper.OnFinished.Invoke();
        }
        #endregion
    }
}
