using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Xunit;

namespace VirtualMailer.Tests
{
    // Drives the program's modal dialogs as a user would: show() opens the first one on this thread, and a
    // WinForms timer, ticking inside each modal loop, runs the steps in turn (a step returns true once it has
    // acted). Whatever is still open after the time limit is closed, so a test never hangs on a dialog.
    internal static class FormDriver
    {
        internal static void Run(Action show, params Func<bool>[] steps)
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            int next = 0;
            var clock = Stopwatch.StartNew();
            using (var timer = new System.Windows.Forms.Timer { Interval = 250 })
            {
                timer.Tick += (s, e) =>
                {
                    if (next < steps.Length && steps[next]()) next++;
                    if (clock.Elapsed > TimeSpan.FromSeconds(90))
                    {
                        timer.Stop();
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                    }
                };
                timer.Start();
                show();
                // Steps that act after the first dialog has returned (on a modeless form) still get their turn.
                while (next < steps.Length && clock.Elapsed < TimeSpan.FromSeconds(90)) { Application.DoEvents(); Thread.Sleep(20); }
            }
            Assert.True(next == steps.Length, "the dialogs stopped before step " + next);
        }

        internal static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);

        internal static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        // The click is posted, so a dialog it opens runs its modal loop outside the timer's tick.
        internal static bool Click(Form form, string button)
        {
            if (form == null) return false;
            var control = Find<Control>(form, button);
            form.BeginInvoke(new Action(() => ((IButtonControl)control).PerformClick()));
            return true;
        }

        internal static string MessageText { get; private set; }

        // Answers the open message box and keeps its text.
        internal static bool Answer(DialogResult result)
        {
            Form box = RadMessageBox.Instance;
            if (!box.Visible) return false;
            MessageText = string.Join("\n", Descendants(box).OfType<Label>().Select(l => l.Text));
            box.DialogResult = result;
            return true;
        }

        private static Control[] Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x))).ToArray();
    }
}
