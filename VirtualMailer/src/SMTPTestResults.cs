/*
 * Carries one result: the success flag starts false, error and log start as empty strings, and the
 * exception stays null until set.
 */
using System;

namespace VirtualMailer
{
    internal class SMTPTestResults
    {
        internal bool Success { get; set; }
        internal string ErrorMessage { get; set; }
        internal string Log { get; set; }

        internal Exception ex { get; set; }

        internal SMTPTestResults()
        {
            this.Success = false;
            this.ErrorMessage = "";
            this.Log = "";
            this.ex = null;
        }
    }
}
