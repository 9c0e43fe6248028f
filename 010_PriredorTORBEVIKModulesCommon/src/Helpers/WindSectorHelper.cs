/*
 * Splits a full circle into equal whole-degree sectors for a turbine sector diagram. The sectors
 * begin at a given angle, wrap past 360 and are returned as From/To pairs in degrees.
 */
using System;
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.Common.Helpers
{
    /// <summary>
    /// helper class for display and compute turbine sector diagram i.e the sector section around a turbine
    /// </summary>
    public class WindSectorHelper
    {
        /// <summary>
        /// this method helps divide a 360 diagram into blocks of intervals, e.g. 36 intervals i.e 360/36 = 10 degrees each
        /// </summary>
        /// <param name="startAngle">angle at which to start the intervals, commonly 0</param>
        /// <param name="intervals">number of sectors the diagram should be divided into</param>
        /// <returns></returns>
        public static List<SectorSpan> CalculateSectorSpans(int startAngle, int intervals)
        {
            List<SectorSpan> result = new List<SectorSpan>();

            // Uses integer division: 7 intervals give 51 degrees with remainder 3, which is added
            // to the last span, so starting from 0 the last span runs from 306 to 360. Zero
            // intervals throws DivideByZeroException.
            int intervalAngle = 360 / intervals;

            int remainder;
            Math.DivRem(360, intervals, out remainder);

            for (int i = 0; i < intervals; i++)
            {
                int from = startAngle + (i * intervalAngle);
                int to = from + intervalAngle;

                // Wraps once past north. Starting at 90 with 4 intervals, the last span goes from
                // 360 to 450 and becomes 0 to 90, while an end of exactly 360 is kept.
                if (from > 359)
                {
                    from = from - 359 - 1;
                }

                if (i == intervals - 1) // last item in the seq
                {
                    to = to + remainder;
                }

                if (to > 360)
                {
                    to = to - 360;
                }

                result.Add(new SectorSpan(from, to));
            }

            return result;
        }
    }

    public class SectorSpan
    {
        public SectorSpan(int from, int to)
        {
            From = from;
            To = to;
        }

        public int From { get; private set; }
        public int To { get; private set; }

    }
}
