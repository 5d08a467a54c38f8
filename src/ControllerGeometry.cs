using System;

namespace DorsaLor.TouchGuard
{
    internal static class ControllerGeometry
    {
        /// <summary>
        /// Holds the controller's height, as a fraction of the screen, to 0..1.
        /// </summary>
        internal static float ClampFraction(float value)
        {
            return Math.Max(0F, Math.Min(1F, value));
        }
    }
}
