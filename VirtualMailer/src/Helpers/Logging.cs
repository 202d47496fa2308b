/*
 * Writes timestamped text lines and XML-formatted exception records to a per-host, per-day log
 * file under the user's local application data folder, and prunes stale log files there.
 * LogFilePath creates the folder on demand, LogFileName derives the file from it, and LogEntry,
 * ErrLogger and DeleteOldLogs all serialize their file work through one shared lock. The static
 * LogFileError flag is shared state: once a path lookup or a LogEntry write fails, it is set for
 * the rest of the process and both writers return false without touching the disk.
 */
using Telerik.WinControls;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Telerik.WinControls.UI;



namespace VirtualMailer.Helpers
{
    public static class Logging
    {
        // =============================================================================================================
        // LOGFILE METHODS:
        private static bool LogFileError = false;

        /// <summary>
        /// A file is deleted only when its whole-day age exceeds this, so it needs at least 11 full
        /// days since its last write.
        /// </summary>
        private const int LogFileDeleteDays = 10;

        private static readonly object _logLock = new object();

        internal static string LogFilePath
        {
            get
            {
                try
                {
                    // Resolves to LocalApplicationData\ZenvaNoSoftware\VirtualMailer\Logs, which
                    // is created on every read if absent.
                    string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenvaNoSoftware", "VirtualMailer", "Logs");
                    if (!Directory.Exists(logPath)) Directory.CreateDirectory(logPath);
                    return logPath;
                }
                catch
                {
                    LogFileError = true;
                    return null;
                }
            }
        }

        internal static string LogFileName
        {
            get
            {
                string logPath = LogFilePath;
                if (logPath == null) return null;
                try
                {
                    // One file per host per calendar day; the month has no leading zero while the
                    // day does, so names sort by text rather than by date.
                    string FileName = string.Format("{0}-{1:M-dd-yyyy}.log", Dns.GetHostName(), DateTime.Now);
                    return Path.Combine(logPath, FileName);
                }
                catch
                {
                    LogFileError = true;
                    return null;
                }
            }
        }

        public static bool LogEntry(string logEntry, bool addDate=true, bool consoleOut=false)
        {
            if (consoleOut) Console.WriteLine(logEntry);
            // The flag is never reset, so a single failed write turns off file logging until
            // restart; console output above still happens.
            if (LogFileError) return false;
            string logname = LogFileName;
            if (logname == null) return false;
            lock (_logLock)
            {
                try
                {
                    // With addDate false the entry is written bare, with no timestamp prefix.
                    string date = addDate ? string.Format("{0:M-dd-yyyy HH:mm:ss} - ", DateTime.Now) : "";
                    File.AppendAllText(logname, date + logEntry + Environment.NewLine, Encoding.UTF8);
                    return true;
                }
                catch (Exception)
                {
                    LogFileError = true;
                    return false;
                }
            }
        }

        
	    
        /// <summary>
        /// Unlike LogEntry, a failure here returns false without setting LogFileError, so later
        /// calls still try to write; a null ex throws on ex.Source and is caught the same way.
        /// </summary>
        public static bool ErrLogger(Exception ex, string additionalInfo = "")
        {
            if (LogFileError) return false;
            string logname = LogFileName;
            if (logname == null) return false;
            lock (_logLock)
            {
                try
                {
                    
                    StringBuilder stringBuilder = new StringBuilder();
                    using (var stringWriter = new StringWriter(stringBuilder))
                    {
                        using (var xmlWriter = new XmlTextWriter(stringWriter))
                        {
                            xmlWriter.Formatting = Formatting.Indented;
                            xmlWriter.WriteStartElement("LogEntry");
                            xmlWriter.WriteElementString("Time", DateTime.Now.ToString());
                            xmlWriter.WriteElementString("Source", ex.Source);
                            xmlWriter.WriteElementString("AdditionalInfo", additionalInfo);
                            xmlWriter.WriteElementString("Message", ex.Message);
                            xmlWriter.WriteElementString("StackTrace", ex.StackTrace);
                            
                            // Only the first inner exception's message is kept; deeper inner
                            // exceptions and the inner stack trace are dropped.
                            if (ex.InnerException != null) 
                                xmlWriter.WriteElementString("InnerException", ex.InnerException.Message);
                            
                            xmlWriter.WriteEndElement();
                        }
                    }
                    // Each call appends one standalone LogEntry element, so the file as a whole is
                    // not a single well-formed XML document.
                    File.AppendAllText(logname, stringBuilder.ToString() + Environment.NewLine, Encoding.UTF8);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        internal static void DeleteOldLogs()
        {
            string logPath = LogFilePath;
            if (logPath == null) return;
            if (!Directory.Exists(logPath)) return;
            var logCutoff = DateTime.Now;

            lock (_logLock)
            {
                try
                {
                    string[] logFiles = Directory.GetFiles(logPath, "*.log");
                    bool cleanLogMessaged = false;
                    foreach (string logfileName in logFiles)
                    {
                        DateTime lastModifyDate = File.GetLastWriteTime(logfileName);
                        // TimeSpan.Days truncates, so an age of 10 days and 23 hours gives 10 and
                        // the file is kept.
                        if (logCutoff.Subtract(lastModifyDate).Days > LogFileDeleteDays)
                        {
                            try
                            {
                                // LogEntry takes _logLock again while this method holds it; the C#
                                // lock is reentrant on the same thread, so this does not block.
                                LogEntry("Deleting old log file: " + Path.GetFileName(logfileName), true);
                                File.Delete(logfileName);
                                cleanLogMessaged = true;
                            }
                            catch (Exception ex)
                            {
                                LogEntry("Unable to delete old log file " + Path.GetFileName(logfileName) + " - " + ex.Message, true);
                            }
                        }
                    }
                    // The summary line is written only when no file was deleted, including when
                    // the delete attempts all failed.
                    if (!cleanLogMessaged) LogEntry($"No log files older than {LogFileDeleteDays} days.", true);
                }
                catch
                {
                    // Do not fail on delete
                }
            }
        }
    }
}
