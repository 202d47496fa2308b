/*
 * Names a progress-reporting task and writes one log entry for it when it is constructed.
 */
using System;
using System.Windows.Forms;
using VirtualMailer.Helpers;

namespace VirtualMailer.Models {
    internal class TaskProgress {
        internal string Activity { get; set; }
        internal string LoggingActivity { get; set; }
        internal string StatusMessage { get; set; }
        internal int Progress { get; set; }
        internal int Minimum { get; set; }
        internal int Maximum { get; set; }

        internal TaskProgress(string activity, string loggingActivity = "") {
            this.Activity = activity;
            // An empty loggingActivity, including the default, makes the log text fall back to the
            // activity; a null value is kept as null.
            if (loggingActivity != "") {
                this.LoggingActivity = loggingActivity;
            } else { 
                this.LoggingActivity = activity;
            }
            Progress = 0;
            Minimum = 0;
            Maximum = 0;
            Progress = 0;

            // Logging runs in the constructor, so creating each TaskProgress writes one entry.
            Logging.LogEntry(LoggingActivity, true);
        }

    }
}
