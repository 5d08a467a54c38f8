/*
 * Builds a closed path of four quarter arcs, clockwise from the top-left corner, for filling or
 * for regions; callers own and dispose it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DorsaLor.TouchGuard
{
    internal static class RoundedRectangle
    {
        internal static GraphicsPath Create(Rectangle rectangle, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            // Radius is held between 1 and half the shorter side; an 8-wide track with radius 4
            // keeps 4, so its ends are semicircles.
            int effectiveRadius = Math.Max(1, Math.Min(radius, Math.Min(rectangle.Width, rectangle.Height) / 2));
            int diameter = effectiveRadius * 2;
            Rectangle arc = new Rectangle(rectangle.Location, new Size(diameter, diameter));
            path.AddArc(arc, 180F, 90F);
            arc.X = rectangle.Right - diameter;
            path.AddArc(arc, 270F, 90F);
            arc.Y = rectangle.Bottom - diameter;
            path.AddArc(arc, 0F, 90F);
            arc.X = rectangle.Left;
            path.AddArc(arc, 90F, 90F);
            path.CloseFigure();
            return path;
        }
    }
}
