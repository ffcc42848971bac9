/*
 * Holds one configurable game statistic and updates it from game events. StatManager subscribes
 * OnEvent to the stat's event name. The first argument of each notification becomes a StatValue
 * and is folded into value according to statType: a running mean, the mean of a kept sample list,
 * a maximum, or a sum. A second argument of ResetCode or RewardCode can zero the value or bypass
 * the update. After every notification the progress manager is marked dirty and the same arguments
 * are raised again under the stat's Update event, while Daily stats clear themselves through
 * IsExpired when the day changes.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework.Stats
{
    [System.Serializable]
    public class Stat
    {
        /// <summary>
        /// Passed as the second event argument, this zeroes a Current stat and skips applying the
        /// first argument; for other stat types it has no effect and the first argument is applied
        /// as usual.
        /// </summary>
        public const int ResetCode = 878565631;
        /// <summary>
        /// Passed as the second event argument by rewards and by TrySpendCurrency on other than
        /// Current stats, this makes a Current stat skip DoEvent, so such a grant or spend never
        /// changes its value here.
        /// </summary>
        public const int RewardCode = 492876847;

        [SerializeField]
        int statEventIndex;
        [Event]                         
        [SerializeField]                        
        string statEvent;
        [SerializeField]
        string statName;
        [SerializeField]
        StatType statType;
        [SerializeField]                        
        public StatValue.StatValueType variableType = StatValue.StatValueType.Undefined;
        [SerializeField]                        
        StatResetPeriod statResetPeriod;
        [SerializeField]
        StatValue testValue;

        /// <summary>
        /// Day stamp used by Daily reset; a default DateTime means it has not been stamped yet.
        /// </summary>
        DateTime statDate;
        /// <summary>
        /// Sample count behind the running mean of Average stats; while its tag is Undefined it
        /// reads as 0, so the first sample starts the mean.
        /// </summary>
        StatValue averageCount;
        public StatValue value;
        /// <summary>
        /// Sample list used by AverageTop, which keeps at most ten entries, and by Average test
        /// values; value is recomputed as the list's mean whenever the list is replaced.
        /// </summary>
        List<StatValue> values = new List<StatValue>();          

        public string GetStatEvent()    {
            return statEvent;
        }
        public string GetStatUpdateEvent()
        {
            // Name of the event raised again after every OnEvent call, e.g. an event "Coins" gives
            // "CoinsUpdate".
            return statEvent + "Update";
        }
        public string GetStatName() {
            return statName;
        }       
        public StatResetPeriod GetStatResetPeriod() {
            return statResetPeriod;
        }       
        public StatType GetStatType() {
            return statType;
        }
        public List<StatValue> GetStatValues() {

            return values;
        }     
        public void SetStatValues(List<StatValue> values) {
            this.values = values;
            // Replacing the list also overwrites value with the list's mean, so a caller that
            // wants a different value must call SetStatValue afterwards.
            this.value = CalculateAverage();
        }     
        public void SetStatValue(StatValue value)
        {
            this.value = value;
        }     
        public void SetStatAVG(StatValue value)
        {
            this.averageCount = value;
        }    
       
        public DateTime GetStatDate()
        {
            return statDate;
        }     
        
        public void SetStatDate(DateTime statDate)
        {
            this.statDate = statDate;
        }     
        
        public StatValue GetStatTestValue()
        {
            return testValue;
        }     
        
        public StatValue GetStatAVG()
        {
            return averageCount;
        }

        /// <summary>
        /// Raises the received arguments again under this stat's own event, which lets StatManager
        /// route a "Reward" plus stat name event into OnEvent.
        /// </summary>
        public void CallEvent(object sender, GameEventArgs args)
        {
            GameEventManager.Instance.Notify(GetStatEvent(), args);
            
        }
        public void OnEvent(object sender, GameEventArgs args) 	{                   
			             
            bool resetStat = false;
            bool reward = false;
            if (args.GetArgs().Length > 0) {
                if (args.GetArgs().Length > 1) {
                    // The second argument must be a boxed int, because these casts unbox it and
                    // any other type throws InvalidCastException.
                    if ((int)args.GetArgs()[1] == ResetCode && statType == StatType.Current) {
                        resetStat = true;
                        // The reset zeroes the payload and leaves the tag Undefined, so the next
                        // added amount becomes the new value outright.
                        value.ResetValue();
                    }
                    if ((int)args.GetArgs()[1] == RewardCode) {
                        reward = true;
                    }
                }

                if (!resetStat) {
                    if (args.GetArgs()[0] != null) {               

                        // Do event for the Stat.
                        StatValue newValue = new StatValue(args.GetArgs()[0]);
                        // Non-Current stats apply the amount even when RewardCode is present.
                        if (!reward || statType != StatType.Current) {
                            DoEvent(newValue);

                        }
                    }
                    else {
                        Debug.LogError("Event argument at index 0 is null. Value needed.");
                    }
                }
            }
            else {
                Debug.LogError("Event argument at index 0 missing. Value needed.");
            }

            // The marking and the Update event below both happen on every call, including resets,
            // skipped rewards and the logged missing-argument cases.
            Singleton<ProgressManager>.Instance.SetDirty();

            GameEventManager.Instance.Notify(GetStatUpdateEvent(), args);
        }

        public bool HasCurrency(int cost) {
            // GetValue<int> truncates a Float value and reads an Undefined one as 0, so a value of
            // 2.9 against a cost of 3 fails.
            int valueAsInt = value.GetValue<int>();
            return valueAsInt >= cost;
        }

        /// <summary>
        /// On success this raises the stat's own event with -cost rather than changing the value
        /// directly, so every subscriber to that event sees the spend; RewardCode goes with it
        /// unless this stat is Current, which would skip it.
        /// </summary>
        public bool TrySpendCurrency(int cost)
        {
            int valueAsInt = value.GetValue<int>();
            if (valueAsInt < cost) {
                GameEventManager.Instance.Notify(StatManager.Instance.OutOfCurrencyEvent, new GameEventArgs());
                return false;
            }

            GameEventManager.Instance.Notify(GetStatEvent(), statType == StatType.Current ? new GameEventArgs(-cost) : new GameEventArgs(-cost, RewardCode));
            return true;
        }

        /// <summary>
        /// Dispatches on statType; a type not listed here leaves the value unchanged.
        /// </summary>
        void DoEvent(StatValue value) {
            switch (statType) {
                case StatType.Average:
                    DoAverageEvent(value);
                    break;
                
                case StatType.AverageTop:
                    DoAverageTopEvent(value);
                    break;

                case StatType.Current:
                    DoCurrentEvent(value);
                    break;
                
                case StatType.Top:
                    DoTopEvent(value);
                    break;
                
                case StatType.Total:
                    DoTotalEvent(value);
                    break;
            }
        }

        void DoAverageEvent(StatValue value) {          
            
            // An Undefined count reads as 0 here, so the first sample sets the mean directly.
            if (averageCount.GetValue<int>() < 1) {
                averageCount.SetValue(1);

                switch (variableType)
                {
                    case StatValue.StatValueType.Float:
                        this.value.SetValue(value.GetValue<float>());
                        break;
                    default:
                        Debug.LogWarning("Not handling average type that isn't float!");
                        break;
                }

                
            }
            else {
                switch (variableType) {
                    case StatValue.StatValueType.Float:
                     
                        float statValue = value.GetValue<float>();
                        float avgValue = this.value.GetValue<float>();            
                        int sampleCount = averageCount.GetValue<int>();
                        // Running mean: with a mean of 4 over 3 samples and a new sample of 8,
                        // (4*3+8)/4 gives 5 and the count becomes 4.
                        avgValue = (avgValue * ((float)sampleCount) + statValue) / ((float)sampleCount + 1);
                        this.value.SetValue(avgValue);
                        averageCount.SetValue(sampleCount + 1);
                        break;                   
                    default:
                        Debug.LogWarning("Not handling average type that isn't float!");
                        break;
                }
            }
        }


        void DoAverageTopEvent(StatValue value) {

            // Keeps at most ten samples. Once the list is full, the new value replaces the first
            // kept sample smaller than it, so the list is not sorted: with [5,3,...] a new 4
            // replaces the 3.
            if (values.Count < 10)
            {
                values.Add(value.GetValue<float>());                
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    if (value > values[i])
                    {
                        values[i] = value.GetValue<float>();
                        break;
                    }
                }
            }

            this.value = CalculateAverage();
        }

        void DoTopEvent(StatValue value) {

            // Only a larger value is kept, and the stored result is truncated to int by
            // GetValue<int>.
            if (value > this.value) {
                this.value.SetValue(value.GetValue<int>());
            }
        }

        void DoCurrentEvent(StatValue value) {
            // Current and Total both add the amount; they differ in how OnEvent and
            // TrySpendCurrency treat ResetCode and RewardCode.
            this.value += value;
        }

        void DoTotalEvent(StatValue value) {
            this.value += value;
        }

        public bool IsExpired()
        {
            switch (statResetPeriod) {
                case StatResetPeriod.Daily:

                    // An unstamped date is stamped with the current time and the stat counts as
                    // fresh.
                    if (statDate == new DateTime()) {
                        statDate = DateTime.Now;
                        return false;
                    }
                    else {
                        // Only the day of the year is compared; on a change the samples are
                        // cleared and value becomes Int 0.
                        if (DateTime.Now.DayOfYear != statDate.DayOfYear) {

                            statDate = DateTime.Now;
                            values = new List<StatValue>();
                            value = 0;
                            return true;
                        }
                    }

                    return false;
                case StatResetPeriod.Never:
                    return false;
                default:
                    return false;
            }
        }

        public bool IsTemporary() {
            // Any period other than Never counts as temporary, which makes StatManager restore the
            // saved date and run IsExpired on load.
            return statResetPeriod != StatResetPeriod.Never;
        }

        StatValue CalculateAverage()
        {
            // Sums the samples as floats and writes their mean into value as a Float; an empty
            // list gives 0/0, which is NaN.
            float averageValue = 0f;
            foreach (var i in values)
            {
                averageValue += i.GetValue<float>();
            }
            value.SetValue(averageValue / (float)(values.Count));
            return value;
        }
    }
}
