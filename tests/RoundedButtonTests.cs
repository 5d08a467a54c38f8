using System.Drawing;
using Xunit;

namespace DorsaLor.TouchGuard.Tests
{
    public class RoundedButtonTests
    {
        [Fact]
        public void RegionClipsTheCornersAndFollowsCornerRadius()
        {
            RoundedButton button = new RoundedButton();
            button.Size = new Size(80, 30);

            // With the default radius, the corner pixel (1,1) is cut off.
            Assert.False(button.Region.IsVisible(1, 1));
            Assert.True(button.Region.IsVisible(40, 15));

            // A radius of 1 leaves almost no corner to clip.
            button.CornerRadius = 1;
            Assert.True(button.Region.IsVisible(1, 1));
        }
    }
}
