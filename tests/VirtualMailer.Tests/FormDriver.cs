using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Xunit;

namespace VirtualMailer.Tests
{
    // Drives the program's modal dialogs as a user would: show() opens the first one on this thread, and the steps
    // run in turn on this thread inside whichever modal loop is running (posted there every 250 ms from a
    // background timer; a step returns true once it has acted). Whatever is still open after the time limit is
    // closed, so a test never hangs on a dialog.
    internal static class FormDriver
    {
        internal static void Run(Action show, params Func<bool>[] steps)
        {
            int next = 0, queued = 0;
            Exception failure = null;
            var clock = Stopwatch.StartNew();
            SynchronizationContext previous = SynchronizationContext.Current;
            using (var pump = new Control())
            {
                pump.CreateControl();
                // Mono's WindowsFormsSynchronizationContext posts to the thread that first made one, and xunit runs
                // tests on several threads: awaits in the forms come back to this thread through the pump instead.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new PumpContext(pump));
                Action tick = () =>
                {
                    queued = 0;
                    try
                    {
                        if (failure == null && next < steps.Length && steps[next]()) next++;
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    if (failure != null || clock.Elapsed > TimeSpan.FromSeconds(90))
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                };
                using (new System.Threading.Timer(_ => { if (Interlocked.Exchange(ref queued, 1) == 0) pump.BeginInvoke(tick); }, null, 250, 250))
                {
                    show();
                    // Steps that act after the first dialog has returned (on a modeless form) still get their turn.
                    while (failure == null && next < steps.Length && clock.Elapsed < TimeSpan.FromSeconds(90)) { Application.DoEvents(); Thread.Sleep(20); }
                }
                SynchronizationContext.SetSynchronizationContext(previous);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
            if (failure != null) throw new Exception("step " + next + " failed", failure);
            Assert.True(next == steps.Length, "the dialogs stopped before step " + next);
        }

        private sealed class PumpContext : SynchronizationContext
        {
            private readonly Control pump;
            internal PumpContext(Control pump) { this.pump = pump; }
            public override void Post(SendOrPostCallback d, object state) => pump.BeginInvoke(d, state);
            public override void Send(SendOrPostCallback d, object state) => pump.Invoke(d, state);
            public override SynchronizationContext CreateCopy() => this;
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

        // Names and describes the new item in the open properties dialog (frmItemProperties) and clicks OK.
        internal static bool FillItemProperties(string name, string description)
        {
            var properties = Open<frmItemProperties>();
            if (properties == null) return false;
            Find<Control>(properties, "txtName").Text = name;
            Find<Control>(properties, "txtDescription").Text = description;
            return Click(properties, "btnOK");
        }

        // Picks a file in the open file dialog as a user types its path and clicks Open (Mono's dialog is a form of
        // its own, owned by the OpenFileDialog).
        internal static bool ChooseFile(string path)
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
            if (form == null) return false;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            object dialog = form.GetType().GetField("owner", flags).GetValue(form);
            ((Control)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = path;
            form.BeginInvoke(new Action(((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(dialog)).PerformClick));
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
