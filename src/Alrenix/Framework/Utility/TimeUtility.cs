namespace Alrenix.Framework.Utility
{
    public static class TimeUtility
    {
        /// <summary>
        /// Whether time should come from the unbiased clock rather than the device clock. Set by
        /// GameManager.SetTimeCheatPrevention.
        /// </summary>
        public static bool UnbiasedTimeEnabled = true;
    }
}
