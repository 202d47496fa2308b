/*
 * Shows a message in a status strip label and blanks it after a delay or on user activity. Update
 * sets the text and restarts a timer whose tick calls Clear, which empties the label and stops the
 * timer. Both switch onto the strip's UI thread when needed, and HookFormEvents routes form
 * activity to Clear.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace VirtualMailer
{
    public class StatusBarManager
    {
        private readonly RadStatusStrip _statusStrip;
        private readonly RadLabelElement _statusLabel;
        private readonly Timer _clearTimer;
        private readonly int _clearIntervalMs;

        public StatusBarManager(RadStatusStrip statusStrip, RadLabelElement statusLabel, int clearIntervalMs = 5000)
        {
            _statusStrip = statusStrip ?? throw new ArgumentNullException(nameof(statusStrip));
            _statusLabel = statusLabel ?? throw new ArgumentNullException(nameof(statusLabel));
            _clearIntervalMs = clearIntervalMs;

            // A Windows Forms timer ticks on the UI thread, so Clear runs there; an interval of
            // zero or less throws here.
            _clearTimer = new Timer { Interval = _clearIntervalMs };
            _clearTimer.Tick += (s, e) => Clear();

            var tp = Helpers.TelerikThemeHelper.FindFirstDescendant<Telerik.WinControls.Primitives.TextPrimitive>(_statusLabel);
            if (tp != null) tp.ForeColor = VirtualMailer.Classes.AppTheme.PrimaryTextColor;
        }

        public void Update(string message)
        {
            if (_statusStrip.InvokeRequired)
            {
                _statusStrip.Invoke(new Action(() => Update(message)));
                return;
            }

            _statusLabel.Text = message;
            var tp = Helpers.TelerikThemeHelper.FindFirstDescendant<Telerik.WinControls.Primitives.TextPrimitive>(_statusLabel);
            if (tp != null) tp.ForeColor = VirtualMailer.Classes.AppTheme.PrimaryTextColor;
            // Stop then Start restarts the countdown, so each new message gets the full interval,
            // e.g. 5000 ms counted from its own Update.
            _clearTimer.Stop();
            _clearTimer.Start();
        }

        public void Clear()
        {
            if (_statusStrip.InvokeRequired)
            {
                _statusStrip.Invoke(new Action(Clear));
                return;
            }

            _statusLabel.Text = string.Empty;
            _clearTimer.Stop();
        }

        public void HookFormEvents(Form form)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));

            form.Click += (s, e) => Clear();
            form.KeyPress += (s, e) => Clear();
            form.MouseMove += (s, e) => Clear();

            // Only direct child buttons are hooked, not ones inside panels or other containers,
            // and each call adds another set of handlers.
            foreach (Control c in form.Controls)
            {
                if (c is Button btn)
                {
                    btn.Click += (s, e) => Clear();
                }
            }
        }
    }
}
