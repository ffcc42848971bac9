using System;
using Alrenix.Framework.Utility;

public class UnbiasedTimeHelper : Singleton<UnbiasedTimeHelper> {

    /// <summary>
    /// Pass false to get plain device time, which the user can change.
    /// </summary>
    public static DateTime GetTime(bool withCheatProtection = true)
    {
        //Check if the timezone was chenged before it returns needed details
       if (withCheatProtection)
            return UnbiasedTime.Instance.Now();

        return DateTime.Now;
    }
}
