using UnityEngine;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Progress
{
    /// <summary>
    /// Shows an overall percentage from all progress items.
    /// </summary>
    public class ProgressTotalItem : ProgressItem
    {
        /// <summary>
        /// Every total item reports under the same fixed name.
        /// </summary>
        public override string GetName { get { return GetProgressName(); } }

        /// <summary>
        /// Gets the name of the progress.
        /// </summary>
        /// <returns>The progress name.</returns>
        public static string GetProgressName()
        {
            return "OnProgressUpdate";
        }

        /// <summary>
        /// Returns the total progress as a fraction of 1000.
        /// </summary>
        /// <returns>The progress.</returns>
        protected override ProgressFraction GetProgress()
        {
            // Percentage is scaled by 10 and truncated, so 57.36% becomes 573/1000 and the
            // fraction keeps one decimal.
            int divident = (int)(Singleton<ProgressManager>.Instance.ProgressPercentage * 10f);
            return new ProgressFraction(divident, 1000);
        }
    }
}
