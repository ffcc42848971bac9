/*
 * Singleton that averages the progress of every registered ProgressItem into one overall
 * percentage, keeps per-item names and percentages for display, and broadcasts the result as a
 * game event. Items register themselves and are kept sorted by priority. The totals are recomputed
 * in Start, and afterwards in Update only while the dirty flag is set.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework.Progress
{
    public class ProgressManager : Singleton<ProgressManager>
    {
        public const string ProgressUpdate = "OnProgressUpdate";

        public List<ProgressItem> ProgressItems;

        public float ProgressPercentage = 0f;


        public string[] ProgressItemNames;

        public float[] ProgressItemPercentages;

        public Text ProgressText;

        public bool LoggingEnabled = false;

        /// <summary>
        /// Starts true, so the first Update recalculates again after Start; adding an item does not
        /// set it.
        /// </summary>
        private bool isDirty = true;

        public bool hasInitialized = false;

        protected override void AwakeSingleton()
        {
            if (ProgressItems == null)
            {
                ProgressItems = new List<ProgressItem>();
            }
        }

        void Start()
        {
            RecalculateProgress();
            hasInitialized = true;
        }

        public void SetDirty()
        {
            isDirty = true;
        }

        void Update()
        {
            if (isDirty)
            {
                isDirty = false;
                RecalculateProgress();
            }
        }

        public void AddProgressItem(ProgressItem instance)
        {
            ProgressItems.Add(instance);
            SortProgressItems();
        }

        private void SortProgressItems()
        {
            ProgressItems.Sort((x, y) =>
            {
                if (x == null && y == null)
                    return 0;

                if (x == null)
                    return 1;
                if (y == null)
                    return -1;

                // The negated comparison sorts by descending SortPriority, so 1, 5, 3 becomes 5,
                // 3, 1; null entries go to the end.
                return -x.SortPriority.CompareTo(y.SortPriority);
            });
        }

        private void RecalculateProgress()
        {
            // fraction of complete item
            int count = ProgressItems.Count;
            float total = 0f;

            ProgressItemNames = new string[count];
            ProgressItemPercentages = new float[count];

            for (int i = 0; i < count; i++)
            {

                float percent = ProgressItems[i].Progress.Percentage;
                // Each item weighs equally: two items at 50 and 100 give 0.5 * 50 + 0.5 * 100 =
                // 75. With no items the loop is skipped and the total stays 0.
                total += 1f / count * percent;

                ProgressItemNames[i] = ProgressItems[i].ID;
                ProgressItemPercentages[i] = percent;
            }

            ProgressPercentage = total;

            // always do 4%
            if(ProgressPercentage < 4.05f)
            {
                // Anything under 4.05, including the result for an empty list, is raised to
                // exactly 4.
                ProgressPercentage = 4f;
            }


            LogString("Progress: " + ProgressPercentage);

            if (ProgressText != null)
            {
                ProgressText.text = PrintProgress();

            }

            // Sends the percentage times ten truncated to an int, so 75.37 becomes 753, along with
            // the constant 1000.
            GameEventManager.Instance.Notify(ProgressUpdate, new GameEventArgs((int)(ProgressPercentage * 10f), 1000));
        }

        private string PrintProgress()
        {
            int count = ProgressItems.Count;
            string result = string.Empty;
            // Reads the arrays filled by RecalculateProgress, which calls this only after
            // rebuilding them.
            result += "Progress: " + ProgressPercentage.ToString("F2") + "%\n";

            for (int i = 0; i < count; i++)
            {
                result += ProgressItemNames[i] + ": " + ProgressItemPercentages[i].ToString("F2") + "%\n";
            }

            return result;
        }

        private void LogString(string str)
        {
            if (LoggingEnabled)
                Debug.Log(str);
        }
    }
}
