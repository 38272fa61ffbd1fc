/*
 * Measures frame time with a Stopwatch that CalcTime reads and restarts, so each call covers the
 * time since the previous one. The last 120 intervals are kept newest-first, and their average
 * becomes the delta time and the FPS figure. Two scale factors, the main one at index 0 and the
 * other at index 1, multiply the delta on the way out, while the running total stays unscaled.
 */
using System.Diagnostics;

namespace JaldaFen
{
    public class DdTimeController
    {
        public DdMain BaseDdMain;

        private int FPS;

        private Stopwatch Sw;

        /// <summary>
        /// Newest interval at index 0; a zero entry marks where the history filled so far ends.
        /// </summary>
        private double[] DeltaTimeForCalc;

        private double DeltaTime;

        private double AllTime;

        /// <summary>
        /// Index 0 is the main rate, picked by passing true; index 1 is picked by false. Both start
        /// at 1.
        /// </summary>
        private float[] TimeRate;

        private bool SpeedUpForDebug;

        public DdTimeController(DdMain base_DdMain)
        {
            BaseDdMain = base_DdMain;
            Sw = new Stopwatch();
            Sw.Start();
            DeltaTimeForCalc = new double[120];
            for (int i = 0; i < DeltaTimeForCalc.Length; i++)
            {
                DeltaTimeForCalc[i] = 0.0;
            }
            TimeRate = new float[2];
            TimeRate[0] = 1f;
            TimeRate[1] = 1f;
        }

        public void SetSpeedUpForDebug(bool isspeed)
        {
        }

        /// <summary>
        /// Scales the averaged delta by the main rate when istimerate is true, otherwise by the
        /// second rate.
        /// </summary>
        public double GetDeltaTime(bool istimerate)
        {
            if (istimerate)
            {
                return DeltaTime * (double)TimeRate[0];
            }
            return DeltaTime * (double)TimeRate[1];
        }

        /// <summary>
        /// Uses the second rate, index 1, not the main one.
        /// </summary>
        public float GetDeltaTime()
        {
            return (float)GetDeltaTime(false);
        }

        public float GetFPS()
        {
            return FPS;
        }

        public double GetAllTime()
        {
            return AllTime;
        }

        public float GetTimeRate(bool ismain)
        {
            if (ismain)
            {
                return TimeRate[0];
            }
            return TimeRate[1];
        }

        public void SetTimeRate(bool ismain, float rate)
        {
            if (ismain)
            {
                TimeRate[0] = rate;
            }
            else
            {
                TimeRate[1] = rate;
            }
        }

        /// <summary>
        /// Meant to run once a frame; the interval measured is whatever has passed since the last
        /// Reset.
        /// </summary>
        public void CalcTime()
        {
            int num = 0;
            // Shifts the history one slot older, dropping the oldest of the 120 entries.
            for (int i = DeltaTimeForCalc.Length - 1; i > 0; i--)
            {
                DeltaTimeForCalc[i] = DeltaTimeForCalc[i - 1];
            }
            DeltaTimeForCalc[0] = (double)Sw.ElapsedTicks / (double)Stopwatch.Frequency;
            // The running total adds the raw interval, unaffected by either time rate.
            AllTime += DeltaTimeForCalc[0];
            DeltaTime = 0.0;
            for (int j = 0; j < DeltaTimeForCalc.Length; j++)
            {
                // Stops at the first zero, so early on only the intervals filled so far are
                // averaged.
                if (DeltaTimeForCalc[j] == 0.0)
                {
                    break;
                }
                DeltaTime += DeltaTimeForCalc[j];
                num++;
            }
            // Example: with 0.02 s and 0.01 s stored, DeltaTime is 0.03 / 2 = 0.015 and FPS
            // becomes (int)66.67 = 66.
            DeltaTime /= (double)num;
            // Frames per second over the average; at 1/60 s per frame this gives 60.
            FPS = (int)(1.0 / DeltaTime);
            Sw.Reset();
            Sw.Start();
        }
    }
}
