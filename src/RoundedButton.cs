/*
 * Makes a flat, borderless button whose window region is cut to a rounded rectangle, rebuilt
 * whenever the size or CornerRadius changes so clicks and drawing stay inside the rounded shape.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorsaLor.TouchGuard
{
    internal sealed class RoundedButton : Button
    {
        private int _cornerRadius;

        internal RoundedButton()
        {
            _cornerRadius = 18;
            Cursor = Cursors.Hand;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            ForeColor = Color.White;
            UseVisualStyleBackColor = false;
        }

        internal int CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                // Values below 1 become 1, and the region is rebuilt at once.
                _cornerRadius = Math.Max(1, value);
                UpdateRegion();
            }
        }

        protected override void OnResize(EventArgs eventArgs)
        {
            base.OnResize(eventArgs);
            UpdateRegion();
        }

        private void UpdateRegion()
        {
            if (Width <= 0 || Height <= 0)
            {
                return;
            }

            // The radius is capped at half the shorter side, e.g. a 100 by 30 button with radius
            // 18 gets 15, which gives fully round ends.
            int effectiveRadius = Math.Min(_cornerRadius, Math.Min(Width, Height) / 2);
            using (GraphicsPath path = RoundedRectangle.Create(
                new Rectangle(0, 0, Width, Height),
                effectiveRadius))
            {
                // The previous region is disposed only after the new one is assigned, so the
                // control never holds a disposed region.
                Region oldRegion = Region;
                Region = new Region(path);
                if (oldRegion != null)
                {
                    oldRegion.Dispose();
                }
            }
        }
    }
}
