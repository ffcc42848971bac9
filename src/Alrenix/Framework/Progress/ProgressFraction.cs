/*
 * Holds a count over a total and reports it as a 0–1 fraction or a percentage, both recomputed on
 * each read.
 */
using UnityEngine;

namespace Alrenix.Framework.Progress
{
    public struct ProgressFraction
    {
        public int Divident;
        public int Divisor;

        public ProgressFraction(int divident, int divisor)
        {
            Divident = divident;
            Divisor = divisor;
        }

        public float Fraction
        {
            // Both ints are cast to float first, so 3 over 4 gives 0.75 rather than 0; a zero
            // Divisor gives infinity or NaN.
            get { return (float)Divident / (float)Divisor; }
        }

        public float Percentage
        {
            get { return ((float)Divident / (float)Divisor) * 100f; }
        }
   }
}
