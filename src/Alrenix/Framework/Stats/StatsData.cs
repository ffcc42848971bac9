/*
 * Asset that lists the configured stats along with the name of the out-of-currency event, which
 * StatManager reads on awake. Lookups by name scan the array in order, and WipeAllStats overwrites
 * each stat's saved entries with zero, an empty list and the current time.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Saving;
using UnityEngine;


namespace Alrenix.Framework.Stats
{
    /// <summary>
    /// This class serves as a collection of all the stats for 
    /// applications which use stats.
    /// </summary>
    [CreateAssetMenu(fileName = "StatsData", menuName = "Stats Data")] 
	public class StatsData : ScriptableObject
    {
        [SerializeField]
        EventData eventData;

        [SerializeField]
        bool allowTestValue;
        public int OutOfCurrencyEventInt;
        public string OutOfCurrencyEvent;

        [SerializeField]
        Stat[] stats;

        /// <summary>
        /// Returns false, so StatManager loads saved values instead of applying test values.
        /// </summary>
        public bool StatTestValueIsAllowed()
        {
            return false;
        }
        public Stat[] GetStats()
        {
            return stats;
        }

        /// <summary>
        /// Returns a stat based on it's name identifier.
        /// </summary>
        public Stat GetStat(string statName)
        {
            Stat returnStat = null;

            // Linear scan with an exact, case-sensitive name match, where the first match wins.
            for (int i = 0; i < stats.Length; i++)
            {
                returnStat = stats[i];
                if (returnStat.GetStatName().Equals(statName))
                {
                    return returnStat;
                }
            }

            return returnStat;
        }

        /// <summary>
        /// Returns a stat based on it's array location.
        /// </summary>
        public Stat GetStat(int id)
        {
            return stats[id];
        }


        /// <summary>
        /// Names come out in array order, so index i here matches GetStat(i).
        /// </summary>
        public string[] GetStatStrings()
        {
            string[] statNames = new string[stats.Length];

            for (int i = 0; i < stats.Length; i++)
            {
                statNames[i] = stats[i].GetStatName();
            }
            return statNames;
        }

        public void WipeAllStats()
        {
            foreach (Stat stat in stats)
            {
                SaveManager.Save<object>(0, stat.GetStatName() + "Value");

                SaveManager.SaveArray(new object[] { }, stat.GetStatName() + "Values");
                // Stamping the current time makes a Daily stat count as already dated today on the
                // next load.
                SaveManager.Save(System.DateTime.Now, stat.GetStatName() + "Date");
            }
        }
    }
}
