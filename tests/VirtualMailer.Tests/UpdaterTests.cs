/*
 * Loads the updater's private static Main by reflection and calls it with command-line arguments,
 * reading its exit code. A WinForms timer runs alongside each call and closes every open form
 * whenever it ticks, so a failure box can't block the test. One test runs a full install, in which
 * Main waits for a parent process, runs msiexec from a folder placed first on PATH and restarts a
 * target script. The other checks the exit code for four incomplete argument sets.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VirtualMailer.Tests
{
    // Runs the updater's own Main in this process. Its failure path shows a modal MessageBox, which a
    // WinForms timer (ticking inside the box's modal loop) closes, so Main can return its exit code.
    public class UpdaterTests
    {
        /// <summary>
        /// Main is found by name on the updater assembly's Program type, as a non-public static
        /// method.
        /// </summary>
        private static readonly MethodInfo UpdaterMain = Assembly.Load("VirtualMailer.Updater")
            .GetType("VirtualMailer.Updater.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);

        internal static int RunUpdater(params string[] args)
        {
            // Ticks every 300 ms, but only while a message loop is running, as inside the modal
            // box; OpenForms is copied to a list first because closing a form changes it.
            using (var closer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close(); };
                closer.Start();
                // The string array is passed as the single element of the argument array, matching
                // Main's one parameter, and its result is cast to int.
                return (int)UpdaterMain.Invoke(null, new object[] { args });
            }
        }

        private static string NewFolder()
        {
            // A new GUID-named folder for each call, so the tests never share files.
            string dir = Path.Combine(Path.GetTempPath(), "vm-updater-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void InstallsThePackageThroughMsiexecAndRestartsTheTarget()
        {
            string dir = NewFolder();
            // msiexec.exe is the stand-in script in stubs/msiexec, found on PATH as on Windows.
            string stub = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(UpdaterTests).Assembly.Location), "../../../../../stubs/msiexec"));
            Environment.SetEnvironmentVariable("PATH", stub + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            string package = Path.Combine(dir, "VirtualMailer-9.9.9.msi");
            File.WriteAllText(package, "package");
            string marker = Path.Combine(dir, "restarted");
            string target = Path.Combine(dir, "target.exe");
            // The target is a shell script that writes the marker file, so a restart can be seen;
            // chmod makes it executable.
            File.WriteAllText(target, "#!/bin/sh\necho started > \"" + marker + "\"\n");
            Process.Start("chmod", "+x \"" + target + "\"").WaitForExit();
            // Back-dated by a second, so a log written within the same second as the start still
            // counts as this run's.
            DateTime started = DateTime.Now.AddSeconds(-1);

            // The sleep process is the parent that the updater must wait for.
            using (var parent = Process.Start("sleep", "2"))
            {
                var clock = Stopwatch.StartNew();
                // Main must return 0 only after the parent has exited, and at least 2.5 s must
                // have passed.
                Assert.Equal(0, RunUpdater("--msi", package, "--targetExe", target, "--parentPid", parent.Id.ToString()));
                Assert.True(parent.HasExited);
                Assert.True(clock.Elapsed >= TimeSpan.FromSeconds(2.5), "the updater did not wait for its parent");
            }

            string logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MisaTro", "VirtualMailer", "Logs");
            // Takes the newest msiexec log written since the start; the msiexec on PATH records
            // its arguments there.
            string msiLog = new DirectoryInfo(logDir).GetFiles("Updater-msiexec-*.log")
                .Where(f => f.LastWriteTime >= started).OrderBy(f => f.LastWriteTime).Last().FullName;
            Assert.Contains("install " + package, File.ReadAllText(msiLog));
            // The restart may finish after Main returns, so the marker is polled up to 50 times
            // 100 ms, 5 s in all.
            for (int i = 0; i < 50 && !File.Exists(marker); i++) Thread.Sleep(100);
            Assert.True(File.Exists(marker), "the target was not restarted");
        }

        [Fact]
        public void FailsWithExitCodeOneWhenAnArgumentIsMissing()
        {
            string package = Path.Combine(NewFolder(), "update.msi");
            File.WriteAllText(package, "package");

            // Four failing cases: no --msi, an empty --msi, an --msi naming a missing file, and,
            // last, no --targetExe although the package exists. Each must return 1 once the timer
            // has closed the failure box.
            Assert.Equal(1, RunUpdater("--targetExe", "/tmp/VirtualMailer.exe"));
            Assert.Equal(1, RunUpdater("--msi", "", "--targetExe", "/tmp/VirtualMailer.exe"));
            Assert.Equal(1, RunUpdater("--msi", package + ".missing", "--targetExe", "/tmp/VirtualMailer.exe"));
            Assert.Equal(1, RunUpdater("--msi", package));
        }
    }
}
