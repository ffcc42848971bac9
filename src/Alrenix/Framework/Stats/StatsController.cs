/*
 * Enumerates how a statistic is reported and whether it resets daily or never.
 */
using UnityEngine;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Saving;

namespace Alrenix.Framework.Stats
{
    public enum StatType
    {
        Average,
        AverageTop,
        Current,
        Top,
        Total
    }

    public enum StatResetPeriod
    {
        Never,
        Daily
    }
}
