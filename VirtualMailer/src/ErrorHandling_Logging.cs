/*
 * Writes messages to the Windows event log under one fixed source registered in the Application
 * log. Each LogActivity method writes one entry of its own type and returns the message unchanged,
 * so callers can log and reuse the text in one expression. ExceptionHandler builds a multi-line
 * report and logs it as an error. CreateEventSource registers the source when it is missing, then
 * logs a start message.
 */
using System;

    public class ErrorHandling_Logging
    {

        /// <summary>
        /// Every entry uses this source name, and CreateEventSource registers it under
        /// "Application".
        /// </summary>
        static string logName = "VNV74TraceabilityWindowsService";

        public static void CreateEventSource(string startMessage)
        {
            if (!System.Diagnostics.EventLog.SourceExists(logName))
            {
                System.Diagnostics.EventLog.CreateEventSource(logName, "Application");
            }

            LogActivityInformation(startMessage);
        }

        /// <summary>
        /// The report is the given message with nothing in between, then "Exception:" and
        /// ex.Message, the inner exception's full ToString or "Nothing", and
        /// Environment.StackTrace, which is the call stack at this call rather than ex's stack.
        /// </summary>
        public static string ExceptionHandler(Exception ex, string message = "")
        {

            message = message + "Exception: " + System.Environment.NewLine + ex.Message.ToString() + System.Environment.NewLine + System.Environment.NewLine;


            if (ex.InnerException != null)
            {
                message = message + "Inner Exception: " + System.Environment.NewLine + ex.InnerException.ToString() + System.Environment.NewLine + System.Environment.NewLine;
            }
            else
            {
                message = message + "Inner Exception:  Nothing" + System.Environment.NewLine + System.Environment.NewLine;
            }

            if (System.Environment.StackTrace != null)
            {
                message = message + "Stack Trace:" + System.Environment.NewLine + System.Environment.StackTrace.ToString();
            }
            else
            {
                message = message + "Stack Trace: Nothing" + System.Environment.NewLine;
            }
            LogActivityError(message);

            return message;
        }

        public static string LogActivityError(string p_msg)
        {
            System.Diagnostics.EventLog.WriteEntry(logName, p_msg, System.Diagnostics.EventLogEntryType.Error);

            return p_msg;
        }

        public static string LogActivityWarning(string p_msg)
        {
            System.Diagnostics.EventLog.WriteEntry(logName, p_msg, System.Diagnostics.EventLogEntryType.Warning);

            return p_msg;
        }

        //Informational
        public static string LogActivityInformation(string p_msg)
        {

            System.Diagnostics.EventLog.WriteEntry(logName, p_msg, System.Diagnostics.EventLogEntryType.Information);

            return p_msg;
        }

        public static string LogActivitySuccessAudit(string p_msg)
        {

            System.Diagnostics.EventLog.WriteEntry(logName, p_msg, System.Diagnostics.EventLogEntryType.SuccessAudit);

            return p_msg;
        }
        public static string LogActivityFaiureAudit(string p_msg)
        {

            System.Diagnostics.EventLog.WriteEntry(logName, p_msg, System.Diagnostics.EventLogEntryType.FailureAudit);

            return p_msg;
        }



    }
