using System;

namespace SelvaTor
{
    /// <summary>
    /// Scales values between the 0 to 1000 range of the window and the range each field has on
    /// the wire, rounding to the nearest whole number so that a value survives the round trip.
    /// </summary>
    public class PacketForm
    {
        /// <summary>
        /// Maps a value on the 0 to 1000 scale onto min to max.
        /// </summary>
        public int scale(int value, int min, int max)
        {
            return scale(value, 0, 1000, min, max);
        }

        /// <summary>
        /// Maps inMin to inMax linearly onto outMin to outMax.
        /// </summary>
        public int scale(int value, int inMin, int inMax, int outMin, int outMax)
        {
            return (int)Math.Round(outMin + (double)(value - inMin) * (outMax - outMin) / (inMax - inMin));
        }
    }
}
