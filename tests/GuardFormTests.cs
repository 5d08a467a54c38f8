using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorsaLor.TouchGuard.Tests
{
    public class GuardFormTests
    {
        [Fact]
        public void SettingsPlaceTheControllerAndTheSliderDimsAndSaves()
        {
            // A random folder keeps this file apart from other tests.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.ini");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, new string[] { "dim=30", "right=false", "y=0" });
            UserSettingsStore store = new UserSettingsStore(path);

            using (GuardForm guard = new GuardForm(store))
            {
                guard.Show();
                Application.DoEvents();

                // dim=30 gives opacity 0.3.
                Assert.Equal(0.3, guard.Opacity, 2);
                Form controller = Assert.Single(guard.OwnedForms);
                // With right=false, y=0 and no screen name, the controller sits at the primary
                // screen's top-left corner.
                Assert.Equal(Screen.PrimaryScreen.Bounds.Location, controller.Location);

                controller.Controls.OfType<DimSlider>().Single().Value = 70;
                Assert.Equal(0.7, guard.Opacity, 2);
                // Moving the slider saves the new value at once.
                Assert.Equal(70, store.Load().DimPercent);
            }
        }
    }
}
