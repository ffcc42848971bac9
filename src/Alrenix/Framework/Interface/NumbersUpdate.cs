/*
 * Counts a UI Text from its shown value to a new target over updateTime seconds, in integer or
 * float mode. SetNumber starts a coroutine that waits an optional delay, records the target and
 * shows the difference in numberIncreaseDisplay. It can also play a start animation before
 * releasing the count. Update then interpolates and writes the formatted text each frame while the
 * timer runs, and plays the end animation once. The coroutine and Update coordinate through timer,
 * animationStarted and animationBusy, while SetNumberImmediate bypasses all of this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework.Interface
{
	[RequireComponent(typeof(Text))]
	public class NumbersUpdate : MonoBehaviour
	{
		/// <summary>
		/// Sets how many seconds a count takes and how long the coroutine waits before requesting
		/// the end animation; Update divides by this value.
		/// </summary>
		public float updateTime = 0.5f;

		//UI Details
		private Text textUI;
		/// <summary>
		/// Optional Text showing the change; it is hidden when the end animation starts.
		/// </summary>
		public Text numberIncreaseDisplay;
		public string prefix = "";
		public string suffix = "";
        /// <summary>
        /// .NET numeric format string; N0 groups digits with no decimals, so 12345 shows as 12,345
        /// in an English culture.
        /// </summary>
        public string formatSpecifier = "N0";
        //Animations
        public GameObject animationObject;
		public GameObject animateOutObject;
		public string animationStart;
		public string animationEnd;
		
		AlrenixAnimator[] animations;
		AlrenixAnimator animationStartAnim;
		AlrenixAnimator animationEndAnim;
		/// <summary>
		/// currentNumber is where the running count starts, endNumber is its target, and
		/// interpolationNumber is the value on screen.
		/// </summary>
		private int currentNumber, interpolationNumber, endNumber;
        /// <summary>
        /// Float counterparts used while floatMode is set.
        /// </summary>
        private float currentNumberF, interpolationNumberF, endNumberF;
        /// <summary>
        /// Counts down from updateTime during a count; float.MaxValue keeps the lerp factor at 0,
        /// holding the start value while the start animation plays.
        /// </summary>
        private float timer = 0f;
		/// <summary>
		/// Counts down the end animation; zero means it has not started yet.
		/// </summary>
		private float closeTimer = 0f;
		private bool floatMode;
        private bool forceUpdate;

        /// <summary>
        /// Set by the coroutine after counting to request the end animation, and cleared when
        /// closeTimer runs out.
        /// </summary>
        private bool animationBusy;

		/// <summary>
		/// True from the start animation's launch until the end animation finishes, so later
		/// SetNumber coroutines wait on it.
		/// </summary>
		private bool animationStarted;

		void Start()
		{
			textUI = GetComponent<Text>();
			if(animationObject != null)
			{
				animations = animationObject.GetComponents<AlrenixAnimator>();
				foreach(AlrenixAnimator a in animations)
				{
					// Picks the start and end animators on animationObject by matching
					// animationId.
					if(a.animationId == animationStart)
					{
						animationStartAnim = a;
					}
					else if(a.animationId == animationEnd)
					{
						animationEndAnim = a;
						
					}
				}
			}
			// An end animator found on animateOutObject replaces any one found on animationObject,
			// because this loop runs second.
			if(animateOutObject != null)
			{
				animations = animateOutObject.GetComponents<AlrenixAnimator>();
				foreach(AlrenixAnimator a in animations)
				{
					if(a.animationId == animationEnd)
					{
						animationEndAnim = a;
					}
				}
			}
			
		}
		
		void Update()
		{
            if (!floatMode)
            {
                // The text is rewritten only while a count is pending, or once after a hidden
                // SetNumber sets forceUpdate.
                if (currentNumber != endNumber || forceUpdate)
                {
                    forceUpdate = false;
                    // The lerp factor is (updateTime - timer) / updateTime; for example,
                    // updateTime 0.5 and timer 0.25 give 0.5, so a count from 100 to 200 shows
                    // 150.
                    interpolationNumber = Mathf.RoundToInt(Mathf.Lerp(currentNumber, endNumber, Mathf.Max(0, updateTime - timer) * (1 / updateTime)));
                    textUI.text = FormatString(interpolationNumber);
                }
            }
            else
            {
                if (currentNumberF != endNumberF || forceUpdate)
                {
                    forceUpdate = false;
                    interpolationNumberF = Mathf.Lerp(currentNumberF, endNumberF, Mathf.Max(0, updateTime - timer) * (1 / updateTime));
                    textUI.text = FormatString(interpolationNumberF);
                }
            }
			if(timer > 0)
			{
				timer = timer - Time.deltaTime;
                // Once the countdown passes zero, the value snaps to the exact target, since the
                // lerp earlier in this frame used a positive timer; the equal values then stop
                // further rewrites.
                if(timer < 0)
                {
                    timer = 0f;
                    if (floatMode)
                    {
                        currentNumberF = interpolationNumberF = endNumberF;
                        textUI.text = FormatString(interpolationNumberF);
                    }
                    else
                    {
                        currentNumber = interpolationNumber = endNumber;
                        textUI.text = FormatString(interpolationNumber);
                    }
                }
			}
            if(animationObject != null && animationBusy == true && closeTimer == 0f)
            {
                // Reached once counting ends and the coroutine has set animationBusy, also while a
                // later SetNumber holds the timer. closeTimer is 0 only before the end animation
                // starts, so it plays once. animationEnd must match an animator found in Start.
                animationEndAnim.DoAnimate();
                closeTimer = animationEndAnim.TotalDuration(true);
                // The increase label is hidden together with the start of the end animation.
                if (numberIncreaseDisplay != null)
                {
                    numberIncreaseDisplay.gameObject.SetActive(false);
                }
            }

			if(closeTimer > 0)
			{
				closeTimer = closeTimer - Time.deltaTime;
				if(closeTimer < 0)
				{
					// Clearing animationStarted releases any coroutine waiting in WaitWhile to
					// start the next cycle.
					animationBusy = false;
					animationStarted = false;
					closeTimer = 0f;
					
				}
			}
		}

        /// <summary>
        /// Wraps the formatted number in prefix and suffix; for example, prefix "$" with N0 turns
        /// 1234 into "$1,234".
        /// </summary>
        public string FormatString(int number)
        {
            return prefix + number.ToString(formatSpecifier) + suffix;
        }

        public string FormatString(float number)
        {
            return prefix + number.ToString(formatSpecifier) + suffix;
        }

		/// <summary>
		/// Each call starts a separate coroutine, so calls made close together run concurrently
		/// over the same fields.
		/// </summary>
		public void SetNumber(int i, bool visible = true, float addDelay = 0f)
		{
			StartCoroutine(SetNumberCoroutine(i, visible, false, addDelay));
		}

        public void SetNumber(float i, bool visible = true, float addDelay = 0f)
        {
            StartCoroutine(SetNumberCoroutine(i, visible, true, addDelay));
        }

        /// <summary>
        /// Sets the start, shown and target float values to i and writes the text at once, with no
        /// difference display or animation. It fetches textUI itself in case Start has not run, and
        /// zeroing both timers stops any count or end countdown.
        /// </summary>
        public void SetNumberImmediate(float i)
        {
            floatMode = true;
            endNumberF = i;
            interpolationNumberF = i;
            currentNumberF = i;
            if (textUI == null)
            {
                textUI = GetComponent<Text>();
            }
            textUI.text = FormatString(i);
            timer = 0;
            closeTimer = 0;
        }

        IEnumerator SetNumberCoroutine(object i, bool visible = true, bool isFloat = true, float addDelay = 0f)
        {
            if (addDelay > 0)
            {
                yield return new WaitForSeconds(addDelay);
            }

            bool doAnimate = false;

            if (isFloat)
            {
                // Unboxes i, which must be a boxed float here and a boxed int in the other branch,
                // as the two SetNumber overloads pass.
                float floatNumber = (float)i;
                // A target equal to the current one ends the coroutine with no display, counting
                // or animation.
                if (floatNumber == endNumberF)
                    yield break;
                floatMode = true;
                // The new count starts from the value on screen, so a change made mid-count
                // continues from there instead of jumping.
                currentNumberF = interpolationNumberF;
                endNumberF = floatNumber;
                // A hidden update makes the start, shown value and target equal, so nothing is
                // counted.
                if (!visible)
                {
                    currentNumberF = interpolationNumberF = endNumberF;
                }
            }
            else
            {
                int intNumber = (int)i;
                if (intNumber == endNumber)
                    yield break;
                floatMode = false;
                currentNumber = interpolationNumber;
                endNumber = intNumber;
                if (!visible)
                {
                    currentNumber = interpolationNumber = endNumber;
                }
            }



            if (numberIncreaseDisplay != null)
            {
                if (visible)
                {
                    if (isFloat)
                    {
                        // Both values pass through the format before subtracting, so the
                        // difference matches the shown numbers; for example, with F1, 2.96 and
                        // 1.04 become 3.0 and 1.0, giving 2.
                        float floatDifference = float.Parse(endNumberF.ToString(formatSpecifier)) - float.Parse(currentNumberF.ToString(formatSpecifier));
                        string displayString = FormatString(floatDifference);

                        if (floatDifference != 0)
                        {
                            numberIncreaseDisplay.gameObject.SetActive(true);
                            numberIncreaseDisplay.text = displayString;
                        }
                    }
                    else
                    {
                        int difference = endNumber - currentNumber;
                        // Only a positive difference gets a "+" ahead of the prefix, so 150 to 200
                        // shows "+50"; a negative one keeps the minus from formatting.
                        string displayString = ((difference <= 0) ? "" : "+") + FormatString(difference);
                        if (difference != 0)
                        {
                            numberIncreaseDisplay.gameObject.SetActive(true);
                            numberIncreaseDisplay.text = displayString;
                        }
                    }
                }
            }

            // Holds the shown value at the start until the start animation has played (see timer).
            timer = float.MaxValue;
            if (animationObject != null && visible)
            {
                // Waits one second, then until an earlier start-to-end cycle clears
                // animationStarted, so a new cycle waits for the previous one to finish.
                yield return new WaitForSeconds(1f);
                yield return new WaitWhile(() => animationStarted);
                if (!animationStarted)
                {
                    doAnimate = true;
                    animationStarted = true;
                    // The duration is read before DoAnimate, and the coroutine waits it out so the
                    // count begins only after the start animation.
                    float delay = animationStartAnim.TotalDuration(true);
                    animationStartAnim.DoAnimate();
                    yield return new WaitForSeconds(delay);
                }
            }
            // Starts the countdown that Update interpolates against.
            timer = updateTime;

            if (!visible)
            {
                // A hidden update skips counting, and forceUpdate makes Update write the new value
                // once.
                forceUpdate = true;
                timer = 0;
            }

            if (doAnimate)
            {
                // Only the coroutine that launched the start animation reaches this; after the
                // count's duration it sets animationBusy so that Update plays the end animation.
                yield return new WaitForSeconds(updateTime);
                animationBusy = true;
            }

        }
    }
}
