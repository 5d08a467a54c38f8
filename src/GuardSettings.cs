using System;

namespace DorsaLor.TouchGuard
{
    internal static class GuardSettings
    {
        /// <summary>
        /// Holds a dim percent to 20..80, the range of DimSlider.
        /// </summary>
        internal static int ClampDimPercent(int value)
        {
            return Math.Max(20, Math.Min(80, value));
        }
    }
}
