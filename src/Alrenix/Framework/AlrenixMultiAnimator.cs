/*
 * Keeps one wrapper per GameObject, built from the referenced AlrenixAnimator's wrapper, and runs
 * each of them through that single animator's DOAnimate, StopAnimation and MultiLerpDisable.
 * Wrappers are created lazily by GetAnimation or CreateAnimation, and nothing here removes them.
 * The play methods first check that the animator's GameObject is active, because the coroutines
 * run on it, and log a warning instead of playing when it is not.
 */
using UnityEngine;
using System.Collections.Generic;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework
{
	/// <summary>
	/// Shares one AlrenixAnimator's settings across many objects by keeping a separate wrapper per
	/// object, created the first time it is needed.
	/// </summary>
	public class AlrenixMultiAnimator : MonoBehaviour
	{
		#region VARIABLES
		[Header("Animation To Multiply")]
		[Tooltip("The animation you wish to multiply")]
		public AlrenixAnimator animator;

		/// <summary>
		/// Keyed by GameObject reference; each object keeps its own start and end values and its
		/// own coroutine list.
		/// </summary>
		private Dictionary<GameObject, AlrenixAnimationWrapper> animations = new Dictionary<GameObject, AlrenixAnimationWrapper>();
		#endregion

		#region	PUBLIC METHODS
		public AlrenixAnimationWrapper CreateAnimation(GameObject ObjectToAnimate, float curveOffset = 0f, float delay = 0f, float duration = 0f) 
		{
			// A repeat call returns the existing wrapper, and its new arguments are ignored.
			if (animations.ContainsKey(ObjectToAnimate))
			{
				return animations[ObjectToAnimate];
			}
				
			// Arguments of zero or less fall back to the animator's own values, so zero cannot be
			// requested. Example: delay 0 with an animator startDelay of 0.5 gives 0.5.
			AlrenixAnimationWrapper newWrapper = new AlrenixAnimationWrapper(
				(duration <= 0f ? animator.animationWrapper.duration : duration), 
				(curveOffset <= 0f ? animator.animationWrapper.curveOffset : curveOffset), 
				(delay <= 0f ? animator.animationWrapper.startDelay : delay), 
				ObjectToAnimate, 
				animator.animationWrapper
			);

			// Setup runs at once, so even a FROM wrapper has values taken from the object's
			// current state before its first play.
			animator.SetAnimationData(newWrapper);
			animations.Add(ObjectToAnimate, newWrapper);
			return newWrapper;
		}

		public AlrenixAnimationWrapper GetAnimation(GameObject objectToAnimate) 
		{
			// A linear scan with the same result as a key lookup. Unknown objects get a wrapper
			// created with default arguments.
			foreach (KeyValuePair<GameObject, AlrenixAnimationWrapper> kvp in animations)
			{
				if (kvp.Key.Equals(objectToAnimate))
				{
					return kvp.Value;
				}
			}

			return CreateAnimation(objectToAnimate);
		}

		public void AnimateBackwards(GameObject objectToAnimate)
		{
			if (animator.gameObject.activeInHierarchy)
			{
                AlrenixAnimationWrapper wrapper = GetAnimation(objectToAnimate);
				animator.DOAnimate(true, true, 0f, false, wrapper);
			}
			else
			{
				Debug.LogWarning("AlrenixMultiAnimator '" + gameObject + "' could not start the animation for '" + objectToAnimate + "' because animation is inactive.");
			}
		}

		public void AnimateBackwards(GameObject objectToAnimate, bool setupLerp, bool setAnimationData)
		{
			if (animator.gameObject.activeInHierarchy)
			{
                AlrenixAnimationWrapper wrapper = GetAnimation(objectToAnimate);

				// The optional SetupLerp runs before the optional data refresh; DOAnimate then
				// recomputes data again for TO wrappers.
				if (setupLerp)
					AlrenixAnimationHandler.Instance.SetupLerp(wrapper, true);
                
				if (setAnimationData)
					animator.SetAnimationData(wrapper);
                
				animator.DOAnimate(true, true, 0f, false, wrapper);
			}
			else
			{
				Debug.LogWarning("AlrenixMultiAnimator '" + gameObject + "' could not start the animation for '" + objectToAnimate + "' because animation is inactive.");
			}	
		}

		public void AnimateBackwardsWithoutDelay(GameObject objectToAnimate)
		{
			if (animator.gameObject.activeInHierarchy)
			{
                AlrenixAnimationWrapper wrapper = GetAnimation(objectToAnimate);
				animator.DOAnimate(false, true, 0f, false, wrapper);
			}
			else
			{
				Debug.LogWarning("AlrenixMultiAnimator '" + gameObject + "' could not start the animation for '" + objectToAnimate + "' because animation is inactive.");
			}	
		}
		
		public void Animate(GameObject objectToLerp)
		{
			if(animator.gameObject.activeInHierarchy)
			{
				AlrenixAnimationWrapper wrapper = GetAnimation(objectToLerp);
				animator.DOAnimate(true, false, 0f, false, wrapper);
			}
			else
			{
				Debug.LogWarning("AlrenixMultiAnimator '" + gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
			}
		}

		public void Animate(GameObject objectToLerp, bool setupLerp, bool setAnimationData)
		{
			if(animator.gameObject.activeInHierarchy)
			{
				AlrenixAnimationWrapper wrapper = GetAnimation(objectToLerp);

				if (setupLerp)
					AlrenixAnimationHandler.Instance.SetupLerp(wrapper, false);

				if (setAnimationData)
					animator.SetAnimationData(wrapper);

				animator.DOAnimate(true, false, 0f, false, wrapper);
			}
			else
			{
				Debug.LogWarning("AlrenixMultiAnimator '" + gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
			}
		}

		public void AnimateWithoutDelay(GameObject objectToLerp)
		{
			if(animator.gameObject.activeInHierarchy)
			{
				AlrenixAnimationWrapper wrapper = GetAnimation(objectToLerp);		
				animator.DOAnimate(false, false, 0f, false, wrapper);
			}
			else
			{
				Debug.LogWarning("AlrenixMultiAnimator '" + gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
			}
		}

		public void AnimateBackwardsWithNewDelay(GameObject objectToLerp, float delay)
		{
			if(animator.gameObject.activeInHierarchy)
			{
				AlrenixAnimationWrapper wrapper = GetAnimation(objectToLerp);		
				// The given delay replaces startDelay for this call only.
				animator.DOAnimate(true, true, delay, true, wrapper);
			}
			else
			{
				Debug.LogWarning("AlrenixMultiAnimator '" + gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
			}			
		}

		public void Disable(GameObject objectToLerp)
		{
			// GetAnimation creates a wrapper for an unseen object before it is disabled.
			AlrenixAnimationWrapper wrapper = GetAnimation(objectToLerp);
			animator.MultiLerpDisable(wrapper);
		}

		public void StopAnimating(GameObject objectToLerp)
		{
			AlrenixAnimationWrapper wrapper = GetAnimation(objectToLerp);
			animator.StopAnimation(wrapper);
		}

        public void StopAllAnimations() 
        {
            animator.StopAnimation();
        }
		#endregion
	}
}
