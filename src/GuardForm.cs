using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorsaLor.TouchGuard
{
    /// <summary>
    /// Black, see-through window over one screen that takes the touches meant for what lies under
    /// it, with an owned controller window that holds the dim slider and the exit button.
    /// </summary>
    internal sealed class GuardForm : Form
    {
        private readonly UserSettingsStore _store;
        private readonly UserSettings _settings;
        private readonly DimSlider _slider;
        private readonly Form _controller;

        internal GuardForm(UserSettingsStore store)
        {
            _store = store;
            _settings = store.Load();

            Screen screen = Screen.PrimaryScreen;
            foreach (Screen candidate in Screen.AllScreens)
            {
                if (candidate.DeviceName == _settings.ScreenDeviceName)
                {
                    screen = candidate;
                }
            }

            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            ShowInTaskbar = false;
            BackColor = Color.Black;
            Bounds = screen.Bounds;
            Opacity = _settings.DimPercent / 100d;

            // 44x212 and 80x30 are the sizes DimSlider's and RoundedButton's comments assume.
            _slider = new DimSlider();
            _slider.Bounds = new Rectangle(26, 8, 44, 212);
            _slider.Value = _settings.DimPercent;
            _slider.ValueChanged += OnSliderValueChanged;

            RoundedButton exitButton = new RoundedButton();
            exitButton.Bounds = new Rectangle(8, 228, 80, 30);
            exitButton.Text = "Exit";
            exitButton.BackColor = Color.FromArgb(14, 165, 233);
            exitButton.Click += OnExitClick;

            _controller = new Form();
            _controller.FormBorderStyle = FormBorderStyle.None;
            _controller.StartPosition = FormStartPosition.Manual;
            _controller.TopMost = true;
            _controller.ShowInTaskbar = false;
            _controller.BackColor = Color.FromArgb(15, 23, 42);
            _controller.ClientSize = new Size(96, 266);
            _controller.Controls.Add(_slider);
            _controller.Controls.Add(exitButton);

            // The fraction places the controller's top within the height it leaves free, so 1
            // puts it flush with the bottom edge.
            Rectangle bounds = screen.Bounds;
            _controller.Location = new Point(
                _settings.ControllerOnRight ? bounds.Right - _controller.Width : bounds.Left,
                bounds.Top + (int)Math.Round((bounds.Height - _controller.Height) * _settings.ControllerYFraction));
        }

        protected override void OnShown(EventArgs eventArgs)
        {
            base.OnShown(eventArgs);
            _controller.Show(this);
        }

        private void OnSliderValueChanged(object sender, EventArgs eventArgs)
        {
            Opacity = _slider.Value / 100d;
            _settings.DimPercent = _slider.Value;
            _store.Save(_settings);
        }

        private void OnExitClick(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}
