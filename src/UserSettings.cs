namespace DorsaLor.TouchGuard
{
    /// <summary>
    /// Per-user settings as kept by <see cref="UserSettingsStore"/>; a new instance holds the
    /// defaults that a missing or empty settings file gives.
    /// </summary>
    internal sealed class UserSettings
    {
        internal UserSettings()
        {
            // 55 is where DimSlider starts; an empty screen name means the primary screen.
            DimPercent = 55;
            ControllerOnRight = true;
            ControllerYFraction = 0.5F;
            ScreenDeviceName = string.Empty;
        }

        internal int DimPercent { get; set; }

        internal bool ControllerOnRight { get; set; }

        internal float ControllerYFraction { get; set; }

        internal string ScreenDeviceName { get; set; }
    }
}
