/*
 * Draws a vertical slider for a dimming percentage and turns keyboard, mouse, wheel and
 * accessibility input into changes of its Value. Every input path goes through the Value setter,
 * which clamps with GuardSettings.ClampDimPercent, repaints and raises ValueChanged only when the
 * stored number actually changes. OnPaint and SetValueFromY derive the same scale and margin from
 * the control size, so a pointer position and the drawn thumb map to the same value. The _dragging
 * flag ties mouse down, move and up together, and a nested accessible object reports and accepts
 * the value as text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorsaLor.TouchGuard
{
    internal sealed class DimSlider : Control
    {
        /// <summary>
        /// Stored percentage, written directly by the constructor and otherwise only by the Value
        /// setter, which clamps it.
        /// </summary>
        private int _value;
        /// <summary>
        /// True between a left-button press and its release, so mouse moves adjust the value only
        /// while dragging.
        /// </summary>
        private bool _dragging;

        internal DimSlider()
        {
            DoubleBuffered = true;
            // Width 44 is the reference width: OnPaint and SetValueFromY divide by 44, giving a
            // scale of 1 at this size.
            MinimumSize = new Size(44, 100);
            TabStop = true;
            Cursor = Cursors.Hand;
            _value = 55;
            AccessibleName = "Dimming level";
            AccessibleDescription = "20 to 80 percent. Use arrow keys or drag vertically to adjust screen darkness.";
            AccessibleRole = AccessibleRole.Slider;
        }

        internal event EventHandler ValueChanged;

        internal int Value
        {
            get { return _value; }
            set
            {
                // Clamping happens before the comparison, so a request that clamps to the current
                // value, such as pressing Up again at the limit, changes nothing and raises no
                // event.
                int clamped = GuardSettings.ClampDimPercent(value);
                if (_value == clamped)
                {
                    return;
                }
                _value = clamped;
                Invalidate();
                // The delegate is copied to a local before the null check so a handler removed in
                // between cannot cause a null call.
                EventHandler handler = ValueChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Modifier bits are masked off so Shift+Up and the like count too; without returning
            // true these keys may be consumed by the form's dialog-key handling and never reach
            // OnKeyDown, while Left and Right stay with the base behavior.
            Keys key = keyData & Keys.KeyCode;
            if (key == Keys.Up || key == Keys.Down || key == Keys.Home || key == Keys.End)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DimSliderAccessibleObject(this);
        }

        protected override void OnGotFocus(EventArgs eventArgs)
        {
            base.OnGotFocus(eventArgs);
            // Repaints so the focus rectangle drawn in OnPaint follows the focus.
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs eventArgs)
        {
            base.OnLostFocus(eventArgs);
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs eventArgs)
        {
            base.OnKeyDown(eventArgs);
            // Steps of 5 rely on the Value setter to clamp, e.g. 78 plus 5 gives 83, which the
            // setter then clamps; Home and End set 20 and 80 directly.
            if (eventArgs.KeyCode == Keys.Up)
            {
                Value += 5;
                eventArgs.Handled = true;
            }
            else if (eventArgs.KeyCode == Keys.Down)
            {
                Value -= 5;
                eventArgs.Handled = true;
            }
            else if (eventArgs.KeyCode == Keys.Home)
            {
                Value = 20;
                eventArgs.Handled = true;
            }
            else if (eventArgs.KeyCode == Keys.End)
            {
                Value = 80;
                eventArgs.Handled = true;
            }
        }

        protected override void OnMouseDown(MouseEventArgs eventArgs)
        {
            base.OnMouseDown(eventArgs);
            if (eventArgs.Button != MouseButtons.Left)
            {
                return;
            }
            // Focus lets later arrow keys reach this control, and Capture keeps mouse moves
            // arriving while the pointer is dragged outside the bounds.
            Focus();
            _dragging = true;
            Capture = true;
            // The value jumps to the pressed point at once rather than waiting for the first move.
            SetValueFromY(eventArgs.Y);
        }

        protected override void OnMouseMove(MouseEventArgs eventArgs)
        {
            base.OnMouseMove(eventArgs);
            // A move with the left button up means the press ended without reaching OnMouseUp,
            // as when capture is lost mid-drag, so hovering alone never changes the value.
            if ((eventArgs.Button & MouseButtons.Left) == 0)
            {
                _dragging = false;
            }
            if (_dragging)
            {
                SetValueFromY(eventArgs.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs eventArgs)
        {
            base.OnMouseUp(eventArgs);
            // Releasing capture pairs with setting it in OnMouseDown.
            _dragging = false;
            Capture = false;
        }

        protected override void OnMouseWheel(MouseEventArgs eventArgs)
        {
            base.OnMouseWheel(eventArgs);
            // Each wheel event moves one step of 5 whatever the size of Delta, and a positive
            // Delta raises the value.
            Value = Value + (eventArgs.Delta > 0 ? 5 : -5);
        }

        protected override void OnPaint(PaintEventArgs eventArgs)
        {
            base.OnPaint(eventArgs);
            Graphics graphics = eventArgs.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Scale is the width relative to 44 pixels with a floor of 0.75, so every size below
            // grows with a wider control; at 44 by 200 the scale is 1, the track is 8 wide with
            // margin 12 and corner radius 4, and it runs from y 12 to 188, a height of 176.
            float scale = Math.Max(0.75F, Width / 44F);
            int trackWidth = Math.Max(4, (int)Math.Round(8F * scale));
            int margin = Math.Max(8, (int)Math.Round(12F * scale));
            int cornerRadius = Math.Max(2, trackWidth / 2);
            Rectangle trackRectangle = new Rectangle(
                Width / 2 - trackWidth / 2,
                margin,
                trackWidth,
                Math.Max(margin, Height - margin * 2));

            using (SolidBrush trackBrush = new SolidBrush(Color.FromArgb(71, 85, 105)))
            using (GraphicsPath trackPath = RoundedRectangle.Create(trackRectangle, cornerRadius))
            {
                graphics.FillPath(trackBrush, trackPath);
            }

            // Maps 20 to 80 onto the track from bottom to top; for a value of 50 the fraction is
            // 0.5 and thumbCenterY is 188 minus 88, that is 100.
            double fraction = (_value - 20) / 60d;
            int thumbCenterY = trackRectangle.Bottom - (int)Math.Round(trackRectangle.Height * fraction);

            // The filled part runs from the thumb down to the track bottom; at the lowest value
            // its height would be 0, and the floor of 1 keeps the path non-empty.
            Rectangle fillRectangle = new Rectangle(
                trackRectangle.Left,
                thumbCenterY,
                trackRectangle.Width,
                Math.Max(1, trackRectangle.Bottom - thumbCenterY));
            using (SolidBrush fillBrush = new SolidBrush(Color.FromArgb(14, 165, 233)))
            using (GraphicsPath fillPath = RoundedRectangle.Create(fillRectangle, cornerRadius))
            {
                graphics.FillPath(fillBrush, fillPath);
            }

            // The thumb is a circle centered on the track, so at the ends it reaches past the
            // track by its radius, which at scale 1 is 9 pixels inside a margin of 12.
            int thumbRadius = Math.Max(6, (int)Math.Round(9F * scale));
            Rectangle thumbRectangle = new Rectangle(
                Width / 2 - thumbRadius,
                thumbCenterY - thumbRadius,
                thumbRadius * 2,
                thumbRadius * 2);
            using (SolidBrush thumbBrush = new SolidBrush(Color.White))
            using (Pen thumbPen = new Pen(Color.FromArgb(14, 165, 233), 3F))
            {
                graphics.FillEllipse(thumbBrush, thumbRectangle);
                graphics.DrawEllipse(thumbPen, thumbRectangle);
            }

            if (Focused)
            {
                ControlPaint.DrawFocusRectangle(graphics, ClientRectangle);
            }
        }

        /// <summary>
        /// Inverts the OnPaint mapping with the same scale and margin: y is clamped to the track
        /// span and measured from the bottom. At 44 by 200, y 100 gives (188 minus 100) divided by
        /// 176, that is 0.5, and a value of 50, while any y of 12 or less gives 80. The top plus 1
        /// floor keeps the divisor non-zero on very short controls.
        /// </summary>
        private void SetValueFromY(int y)
        {
            float scale = Math.Max(0.75F, Width / 44F);
            int margin = Math.Max(8, (int)Math.Round(12F * scale));
            int top = margin;
            int bottom = Math.Max(top + 1, Height - margin);
            int clampedY = Math.Max(top, Math.Min(bottom, y));
            double fraction = (bottom - clampedY) / (double)(bottom - top);
            Value = 20 + (int)Math.Round(fraction * 60d);
        }

        /// <summary>
        /// Exposes the slider to accessibility clients with the Slider role and a text value that
        /// can also be set, which goes through the owner's clamping Value setter.
        /// </summary>
        private sealed class DimSliderAccessibleObject : ControlAccessibleObject
        {
            private readonly DimSlider _owner;

            internal DimSliderAccessibleObject(DimSlider owner)
                : base(owner)
            {
                _owner = owner;
            }

            public override AccessibleRole Role
            {
                get { return AccessibleRole.Slider; }
            }

            public override string Value
            {
                get
                {
                    return _owner.Value + " percent (range 20 to 80 percent)";
                }
                set
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }
                    // Joins every digit in the text, keeping a minus sign only if it comes before
                    // the first digit, so "45 percent" gives 45. Text with no digits, or with a
                    // digit run too long for an int, fails TryParse and leaves the value
                    // unchanged.
                    string digits = string.Empty;
                    foreach (char character in value)
                    {
                        if (char.IsDigit(character) ||
                            (character == '-' && digits.Length == 0))
                        {
                            digits += character;
                        }
                    }
                    int parsed;
                    if (int.TryParse(digits, out parsed))
                    {
                        _owner.Value = parsed;
                    }
                }
            }
        }
    }
}
