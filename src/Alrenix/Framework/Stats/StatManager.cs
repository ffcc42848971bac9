/*
 * Loads the stats listed in a StatsData asset into a lookup keyed by name, connects each one to
 * the game event system and stores their values through SaveManager. On awake, when enabled, it
 * builds the lookup and subscribes each stat's OnEvent to its event name. Current and Total stats
 * also get CallEvent subscribed to "Reward" plus the stat name. It then restores saved values or
 * applies test values. Saving writes each stat under keys built from its name and runs on destroy
 * when enabled, and other code reads stats by name through GetStatValue and GetStatFromName.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Utility;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Assertions;
using System;

namespace Alrenix.Framework.Stats
{
    public class StatManager : Singleton<StatManager>
    {
        [SerializeField]
        private StatsData statsData;

        [SerializeField]
        private bool loadStatsOnAwake = true;

        [SerializeField]
        private bool saveStatsOnDestroy = true;

        Dictionary<string, Stat> stats = new Dictionary<string, Stat>();
        public bool LoggingEnabled;


        [HideInInspector]
        public string OutOfCurrencyEvent;

        protected override void AwakeSingleton()
        {
            if (loadStatsOnAwake)
                GetStatsFromStatsData();

            // Copied from the asset so Stat.TrySpendCurrency can raise it through this singleton.
            OutOfCurrencyEvent = statsData.OutOfCurrencyEvent;
        }
        public void LoadAllStats()
        {
            GetStatsFromStatsData();
        }
        public void SaveAllStats()
        {
            // Each stat writes name+"Value", name+"AverageCount", name+"Date" and name+"Values";
            // StatValue.Save also writes a "Type" key beside its payload, and an empty sample list
            // writes nothing.
            foreach (var i in stats)
            {

                Stat stat = i.Value;

                StatValue value = stat.value;

                DateTime date = stat.GetStatDate();

                LogString("Saving stat " + stat.GetStatName() + " with value " + value.ToString(null));

                StatValue.Save(value, stat.GetStatName() + "Value");
                StatValue.Save(stat.GetStatAVG(), stat.GetStatName() + "AverageCount");
                SaveManager.Save(date, stat.GetStatName() + "Date");

                StatValue.SaveArray(stat.GetStatValues().ToArray(), stat.GetStatName() + "Values");
               
            }
        }
        public StatValue GetStatValue(string statName)
        {
            // An unknown name yields Int 0 rather than an error.
            StatValue value = 0;
            Stat stat;
            if (stats.TryGetValue(statName, out stat))
            {
                value = stat.value;
            }

            return value;
        }
        public Stat GetStatFromName(string statName)
        {
            Stat stat = null;
            if (stats.TryGetValue(statName, out stat))
            {
               if (stat != null)
                    return stat;
            }
            // Also reached when the name maps to null, and that null is returned to the caller.
            LogString(string.Format("Could not find stat with name {0}!", statName));
            return stat;
        }

        void GetStatsFromStatsData()
        {
            // Reloading drops the subscriptions made by an earlier load and starts from an empty
            // lookup, so each stat stays subscribed once.
            foreach (Stat stat in stats.Values)
            {
                GameEventManager.Instance.Unsubscribe(stat.GetStatEvent(), stat.OnEvent);
                GameEventManager.Instance.Unsubscribe("Reward" + stat.GetStatName(), stat.CallEvent);
            }
            stats = new Dictionary<string, Stat>();

            if (statsData != null)
            {
                foreach (Stat stat in statsData.GetStats())
                {
                    string statName = stat.GetStatName();

                    // On a duplicate name the first stat keeps the entry, and later ones get no
                    // subscriptions and no loaded values.
                    if (stats.ContainsKey(statName))
                    {
                        LogString("Duplicate stat name " + statName + " found!");
                    }
                    else
                    {
                        stats.Add(statName, stat);

                        GameEventManager.Instance.Subscribe(stat.GetStatEvent(), stat.OnEvent);

                        // Only Current and Total stats accept reward events, which CallEvent
                        // passes on to the stat's own event.
                        if ((stat.GetStatType() == StatType.Current || stat.GetStatType() == StatType.Total)) {
                            GameEventManager.Instance.Subscribe("Reward" + stat.GetStatName(), stat.CallEvent);
                        }
                        
                        if (statsData.StatTestValueIsAllowed()) {

                            ApplyStatTestValues(stat);
                        }
                        else {
                            LoadStatValues(stat);                           
                        }
                    }

                    // Runs for duplicates too; a value still Undefined after loading gets the zero
                    // of the configured variableType, e.g. 0f for Float.
                    if (stat.value.type == StatValue.StatValueType.Undefined)
                        stat.value.SetType(stat.variableType);
                }
            }
            else
            {
                LogString("No StatsData assigned to StatManager!");
            }

        }

        void ApplyStatTestValues(Stat stat) {

            StatValue value = stat.GetStatTestValue();
            stat.SetStatValue(value);

            // Ten copies match AverageTop's cap and make the list's mean equal the test value.
            if (stat.GetStatType() == StatType.Average || stat.GetStatType() == StatType.AverageTop) {
                List<StatValue> values = new List<StatValue>();
                for (int i = 0; i < 10; i++) {
                    values.Add(value);
                }
                stat.SetStatValues(values);
            }
        }

        void LoadStatValues(Stat stat) {

            StatValue[] statValues = StatValue.LoadArray<object>(stat.GetStatName() + "Values");

            StatValue statValue = StatValue.Load<object>(stat.GetStatName() + "Value");

            StatValue averageCount = StatValue.Load<int>(stat.GetStatName() + "AverageCount");

            DateTime date = SaveManager.Load<DateTime>(stat.GetStatName() + "Date");


            List<StatValue> valueList = ToList(statValues);

            // The order matters: SetStatValues overwrites value with the list's mean, and
            // SetStatValue then puts the saved value back.
            stat.SetStatValues(valueList);

            stat.SetStatValue(statValue);

            stat.SetStatAVG(averageCount);         

            LogString("Loaded stat " + stat.GetStatName() + " with value " + statValue.ToString(null));

            // Temporary stats get their saved date back, and IsExpired clears them if that date
            // falls on another day; its result is not needed here.
            if (stat.IsTemporary())
            {
                stat.SetStatDate(date);
                stat.IsExpired();
            }
        }

        /// <summary>
        /// Removes the saved entries by the same name-based keys, including the "Type" key that
        /// SaveArray writes for the sample list.
        /// </summary>
        public static void DeleteStat(Stat stat) {

            SaveManager.Delete(stat.GetStatName() + "ValuesType");
            SaveManager.Delete(stat.GetStatName() + "Values");
            SaveManager.Delete(stat.GetStatName() + "Value");
            SaveManager.Delete(stat.GetStatName() + "AverageCount");

            SaveManager.Delete(stat.GetStatName() + "Date");
        }

        /// <summary>
        /// A null array, which LoadArray returns when nothing or an empty list was saved, becomes
        /// an empty list.
        /// </summary>
        List<StatValue> ToList(StatValue[] array) {
            List<StatValue> returnList = new List<StatValue>();
            if (array != null) {
                foreach (var i in array) {
                    returnList.Add(i);
                }
            }

            return returnList;
        }

        void OnDestroy() {
            if (saveStatsOnDestroy)
                SaveAllStats();
        }
        /// <summary>
        /// Messages are dropped unless LoggingEnabled is set.
        /// </summary>
        void LogString(string str)
        {
            if (LoggingEnabled)
                Debug.Log(str);
        }
    }
}
