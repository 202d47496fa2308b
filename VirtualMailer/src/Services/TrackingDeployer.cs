/*
 * Uploads the tracking PHP scripts shipped with the application to an account's web server over
 * FTP, SFTP or FTPS. DeployScript checks the account settings, picks the local scripts and the
 * upload names, and opens one TrackingTransferClient for all uploads. It passes each script to
 * DeployFile, which asks before overwriting an existing file and turns transfer errors into
 * readable messages. All outcomes come back as a TrackingDeployResult with counts and a per-script
 * report, and exceptions are not passed on to the caller.
 */
using System;
using System.Text;
using VirtualMailer.Helpers;
using FluentFTP;
using System.IO;
using System.Windows.Forms;

namespace VirtualMailer.Services
{
    internal class TrackingDeployer
    {
        /// <summary>
        /// confirmOverwrite is asked before any existing remote file is replaced; if it is null,
        /// files are overwritten without asking. certificatePrompt is passed to the transfer client
        /// for FTPS certificate decisions. When deployPixelTrackingScript is false, only the
        /// unsubscribe script is uploaded.
        /// </summary>
        internal static TrackingDeployResult DeployScript(MailAccount account, Func<string, bool> confirmOverwrite = null, bool deployPixelTrackingScript = true, Func<FtpsCertificatePromptInfo, FtpsCertificateDecision> certificatePrompt = null)
        {
            Logging.LogEntry("TrackingDeployer.DeployScript: Starting deployment process.", true);
            Logging.LogEntry($"TrackingDeployer.DeployScript: Account '{account.AccountName}' (ID: {account.ID}) using {account.TransferProtocol}.", true);

            if (string.IsNullOrEmpty(account.FTPHost))
            {
                return BuildValidationFailure("FTP Host not configured.");
            }

            if (string.IsNullOrEmpty(account.FTPUser))
            {
                return BuildValidationFailure("FTP User not configured.");
            }
            // Accepts any FTPProtocol value defined in TrackingTransferProtocol and rejects
            // anything else before connecting.
            if (!Enum.IsDefined(typeof(TrackingTransferProtocol), account.FTPProtocol))
            {
                return BuildValidationFailure("Only FTP, SFTP, and FTPS are currently supported.");
            }

            try
            {
                string path = Application.StartupPath;
                string pixelScriptUploadName = "pixel_tracking.php";
                string unsubscribeScriptUploadName = "unsubscribe.php";

                // A custom script name is used only when it normalizes cleanly; otherwise the
                // default name is kept. The local source file keeps its fixed name either way.
                if (TrackingScriptHelper.TryNormalizeScriptFileName(account.TrackingPixelScriptName, out var normalizedPixelScriptName, out _, "pixel_tracking.php"))
                {
                    pixelScriptUploadName = normalizedPixelScriptName;
                }

                if (TrackingScriptHelper.TryNormalizeScriptFileName(account.UnsubscribeScriptName, out var normalizedUnsubscribeScriptName, out _, "unsubscribe.php"))
                {
                    unsubscribeScriptUploadName = normalizedUnsubscribeScriptName;
                }

                (string LocalScriptName, string UploadScriptName)[] deployTargets = deployPixelTrackingScript
                    ? new[]
                    {
                        (LocalScriptName: "pixel_tracking.php", UploadScriptName: pixelScriptUploadName),
                        (LocalScriptName: "unsubscribe.php", UploadScriptName: unsubscribeScriptUploadName)
                    }
                    : new[]
                    {
                        (LocalScriptName: "unsubscribe.php", UploadScriptName: unsubscribeScriptUploadName)
                    };
                var results = new StringBuilder();
                var successCount = 0;

                using (var client = new TrackingTransferClient(account, certificatePrompt))
                {
                    foreach (var deployTarget in deployTargets)
                    {
                        // Scripts are read from the Additional Resources folder next to the
                        // executable. A missing file is noted in the report and not counted, and
                        // the other scripts still go ahead.
                        string localSource = Path.Combine(path, "Additional Resources", deployTarget.LocalScriptName);
                        if (!File.Exists(localSource))
                        {
                            results.AppendLine("  ! " + deployTarget.LocalScriptName + ": Not found");
                            continue;
                        }

                        string content = File.ReadAllText(localSource);
                        string remoteUrl = TrackingTransferClient.BuildRemotePath(
                            account,
                            deployTarget.UploadScriptName);
                        // DeployFile either returns a Success or Cancelled message or throws. A
                        // throw skips the remaining scripts and ends in the catch blocks below.
                        string message = DeployFile(client, remoteUrl, content, confirmOverwrite);

                        if (message.Contains("Success"))
                        {
                            successCount++;
                            results.AppendLine("  OK " + deployTarget.UploadScriptName + ": Deployed successfully");
                        }
                        else if (message.Contains("Cancelled"))
                        {
                            results.AppendLine("  X " + deployTarget.UploadScriptName + ": Cancelled by user");
                        }
                        else
                        {
                            results.AppendLine("  X " + deployTarget.UploadScriptName + ": " + message);
                        }
                    }
                }

                // Success requires every target to deploy. For example, 1 of 2 gives Success false
                // with the message "1/2 scripts deployed".
                return new TrackingDeployResult
                {
                    Success = successCount == deployTargets.Length,
                    SuccessCount = successCount,
                    TotalCount = deployTargets.Length,
                    Message = $"Deployment Complete: {successCount}/{deployTargets.Length} scripts deployed\n{results}",
                    OfferViewLogs = false
                };
            }
            catch (FtpsCertificateNameMismatchException ex) when (ex.Decision == FtpsCertificateDecision.Cancel)
            {
                // The user's Cancel in the certificate prompt is reported with the exception's own
                // message and no Error prefix.
                Logging.LogEntry(
                    "TrackingDeployer.DeployScript: FTPS certificate prompt ended deployment. "
                    + $"Decision={ex.Decision}; Message={ex.Message}",
                    true);
                return new TrackingDeployResult
                {
                    Success = false,
                    SuccessCount = 0,
                    TotalCount = 0,
                    Message = ex.Message,
                    OfferViewLogs = false
                };
            }
            catch (Exception ex)
            {
                // This is the only path that leaves OfferViewLogs at its default of true.
                Logging.LogEntry("TrackingDeployer.DeployScript: Deployment error - " + ex.Message, true);
                return new TrackingDeployResult
                {
                    Success = false,
                    SuccessCount = 0,
                    TotalCount = 0,
                    Message = "Error: " + ex.Message
                };
            }
        }

        private static TrackingDeployResult BuildValidationFailure(string message)
        {
            Logging.LogEntry("TrackingDeployer.DeployScript: Validation failed - " + message, true);
            return new TrackingDeployResult
            {
                Success = false,
                SuccessCount = 0,
                TotalCount = 0,
                Message = message,
                OfferViewLogs = false
            };
        }

        /// <summary>
        /// Returns a status string that starts with "Success" or "Cancelled"; DeployScript tells
        /// the outcomes apart by these words.
        /// </summary>
        private static string DeployFile(TrackingTransferClient client, string remotePath, string content, Func<string, bool> confirmOverwrite)
        {
            try
            {
                Logging.LogEntry(
                    "TrackingDeployer.DeployFile: Preparing "
                    + client.ProtocolDisplayName
                    + " upload to "
                    + remotePath
                    + ".",
                    true);

                if (client.FileExists(remotePath))
                {
                    // A false answer from confirmOverwrite skips the upload without raising an
                    // error.
                    if (confirmOverwrite != null && !confirmOverwrite("The file '" + remotePath + "' already exists on the server. Overwrite it?"))
                    {
                        Logging.LogEntry("TrackingDeployer.DeployFile: Overwrite cancelled by user.", true);
                        return "Cancelled by user.";
                    }
                }

                client.UploadText(remotePath, content);

                string result = "Success: Upload via " + client.ProtocolDisplayName + " completed.";
                Logging.LogEntry("TrackingDeployer.DeployFile: " + result, true);
                return result;
            }
            catch (Exception ex)
            {
                Logging.LogEntry("TrackingDeployer.DeployFile: " + client.ProtocolDisplayName + " error - " + ex.Message, true);
                // The translated exception goes up to DeployScript's catch blocks.
                throw TranslateDeploymentError(ex, client.ProtocolDisplayName);
            }
        }

        /// <summary>
        /// Maps the error text to a category by substring, checked in order. For example, "530
        /// Login incorrect" becomes an authentication error, "Connection refused" a connection
        /// error, and any mention of "certificate", in any case, a certificate error. Other errors
        /// keep their message behind the protocol name. A certificate mismatch is returned
        /// unchanged so that its Decision reaches DeployScript.
        /// </summary>
        private static Exception TranslateDeploymentError(Exception ex, string protocol)
        {
            // Mono's TLS wraps an exception thrown from the certificate callback in an AuthenticationException.
            if (ex.GetBaseException() is FtpsCertificateNameMismatchException certificateError)
            {
                return certificateError;
            }

            string msg = ex.Message;

            // The broad "denied" test comes first, so any message containing it is reported as an
            // authentication error, even when it also mentions a connection problem.
            if (msg.Contains("Permission denied") || msg.Contains("Authentication failed") || msg.Contains("denied") || msg.Contains("530") || msg.Contains("Login incorrect"))
            {
                return new Exception($"{protocol} Authentication Error: Access denied. Please verify the host, port, username, and password. Original error: {ex.Message}");
            }
            else if (msg.Contains("No connection could be made") || msg.Contains("Connection refused") || msg.Contains("timed out") || msg.Contains("Unable to connect") || msg.Contains("host not found"))
            {
                return new Exception($"{protocol} Connection Error: Unable to connect to server. Please verify the host and port. Original error: {ex.Message}");
            }
            else if (msg.IndexOf("certificate", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return new Exception($"{protocol} Certificate Error: The server certificate could not be validated. Original error: {ex.Message}");
            }
            else
            {
                return new Exception($"{protocol} Error: {ex.Message}");
            }
        }
    }

    internal class TrackingDeployResult
    {
        public bool Success { get; set; }
        public int SuccessCount { get; set; }
        public int TotalCount { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Defaults to true, and only DeployScript's general error path leaves it unchanged.
        /// </summary>
        public bool OfferViewLogs { get; set; } = true;
    }
}
