using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace DorsaLor.TouchGuard.Tests
{
    public class UserSettingsStoreTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own file.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.ini");

        [Fact]
        public void SaveThenLoadGivesTheSameValuesUnderACommaCulture()
        {
            CultureInfo original = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma for decimals, yet the file must still hold 0.25 with a dot.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                UserSettingsStore store = new UserSettingsStore(_path);
                UserSettings settings = new UserSettings();
                settings.DimPercent = 35;
                settings.ControllerOnRight = false;
                settings.ControllerYFraction = 0.25F;
                settings.ScreenDeviceName = "DISPLAY2";
                store.Save(settings);

                Assert.Contains("y=0.25", File.ReadAllLines(_path));
                UserSettings loaded = store.Load();
                Assert.Equal(35, loaded.DimPercent);
                Assert.False(loaded.ControllerOnRight);
                Assert.Equal(0.25F, loaded.ControllerYFraction);
                Assert.Equal("DISPLAY2", loaded.ScreenDeviceName);
            }
            finally
            {
                // Restore the culture so later tests on this thread are not affected.
                Thread.CurrentThread.CurrentCulture = original;
            }
        }

        [Fact]
        public void PartlyCorruptFileLoadsGoodKeysClampedAndDefaultsForTheRest()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            // Malformed and unknown lines are skipped, the later dim=95 overrides dim=30 and is
            // clamped to 80, right=maybe keeps the default true, and y=1.5 clamps to 1.
            File.WriteAllLines(_path, new string[]
            {
                "dim=30", "no separator", "=40", "colour=red", "right=maybe", "dim=95", "y=1.5"
            });

            UserSettings loaded = new UserSettingsStore(_path).Load();

            Assert.Equal(80, loaded.DimPercent);
            Assert.True(loaded.ControllerOnRight);
            Assert.Equal(1F, loaded.ControllerYFraction);
            Assert.Equal(string.Empty, loaded.ScreenDeviceName);
        }

        [Fact]
        public void MissingFileGivesTheDefaults()
        {
            // The folder is never created, so the file is missing and every value is its default.
            UserSettings loaded = new UserSettingsStore(_path).Load();

            Assert.Equal(55, loaded.DimPercent);
            Assert.True(loaded.ControllerOnRight);
            Assert.Equal(0.5F, loaded.ControllerYFraction);
        }

        [Fact]
        public void ScreenNameWithALineBreakIsSavedOnOneLine()
        {
            UserSettingsStore store = new UserSettingsStore(_path);
            UserSettings settings = new UserSettings();
            // Saved as is, the line break would add a line and dim=20 would be read as a setting.
            settings.ScreenDeviceName = "DISPLAY\r\ndim=20";
            store.Save(settings);

            Assert.Equal(4, File.ReadAllLines(_path).Length);
            Assert.Equal(55, store.Load().DimPercent);
            Assert.Equal("DISPLAYdim=20", store.Load().ScreenDeviceName);
        }
    }
}
