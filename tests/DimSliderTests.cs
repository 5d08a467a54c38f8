using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorsaLor.TouchGuard.Tests
{
    /// <summary>
    /// The slider runs from 20 to 80 in steps of 5 and starts at 55.
    /// </summary>
    public class DimSliderTests
    {
        // DimSlider is sealed, so its protected input handlers are reached by reflection.
        private static void Raise(DimSlider slider, string handler, EventArgs eventArgs)
        {
            typeof(DimSlider)
                .GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(slider, new object[] { eventArgs });
        }

        [Fact]
        public void KeysStepByFiveAndStopAtTheEnds()
        {
            DimSlider slider = new DimSlider();
            int changes = 0;
            slider.ValueChanged += delegate { changes++; };

            // Up from the default 55 gives 60.
            Raise(slider, "OnKeyDown", new KeyEventArgs(Keys.Up));
            Assert.Equal(60, slider.Value);
            Raise(slider, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Assert.Equal(55, slider.Value);
            Raise(slider, "OnKeyDown", new KeyEventArgs(Keys.Home));
            Assert.Equal(20, slider.Value);
            Raise(slider, "OnKeyDown", new KeyEventArgs(Keys.End));
            Assert.Equal(80, slider.Value);
            Raise(slider, "OnKeyDown", new KeyEventArgs(Keys.Up));
            Assert.Equal(80, slider.Value);
            // Only the four presses that changed the value raise ValueChanged; Up at 80 does not.
            Assert.Equal(4, changes);
        }

        [Fact]
        public void PressAndDragMapYToValue()
        {
            DimSlider slider = new DimSlider();
            slider.Size = new Size(44, 212);

            // Y 106 is the middle of the 212-pixel height and gives 50, the midpoint of 20 to 80.
            Raise(slider, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 22, 106, 0));
            Assert.Equal(50, slider.Value);
            // Dragging above the top clamps to 80, so a smaller Y gives a larger value.
            Raise(slider, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 22, -30, 0));
            Assert.Equal(80, slider.Value);
            Raise(slider, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 22, -30, 0));
            // After release, moves no longer change the value.
            Raise(slider, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 22, 200, 0));
            Assert.Equal(80, slider.Value);
        }

        [Fact]
        public void WheelMovesFiveWhateverTheDelta()
        {
            DimSlider slider = new DimSlider();

            // A delta of 360 still moves one step of 5, and a delta of -1 still steps down.
            Raise(slider, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 360));
            Assert.Equal(60, slider.Value);
            Raise(slider, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -1));
            Assert.Equal(55, slider.Value);
        }

        [Fact]
        public void AccessibleValueReadsAndSetsPercent()
        {
            DimSlider slider = new DimSlider();
            AccessibleObject accessible = slider.AccessibilityObject;

            Assert.Equal("55 percent (range 20 to 80 percent)", accessible.Value);
            accessible.Value = "65 percent";
            Assert.Equal(65, slider.Value);
            // A bare number is accepted and clamped to 80; empty text leaves the value as it is.
            accessible.Value = "95";
            Assert.Equal(80, slider.Value);
            accessible.Value = string.Empty;
            Assert.Equal(80, slider.Value);
        }
    }
}
