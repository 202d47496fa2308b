/*
 * Holds a contact's display name and address for editor dialogs, and checks addresses with the
 * MailBee validator. A single address is checked by pattern alone with no network calls. A list is
 * checked with DNS queries, using servers found by autodetection or, failing that, read from
 * active network adapters. The list check shows the user a summary and logs each failure with its
 * ID. The async bulk form logs failures the same way, but it reports progress and leaves any
 * summary to its caller.
 */
using MailBee.AddressCheck;
using Telerik.WinControls.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace VirtualMailer.Helpers
{
    internal class EmailProperties
    {
        internal string Name
        {
            get; set;
        }
        internal string Email
        {
            get; set;
        }
        /// <summary>
        /// Starts false, and nothing in this class sets it to true, so it carries an editor's
        /// result to whoever reads it.
        /// </summary>
        internal bool EditorOKButtonClicked
        {
            get; set;
        }
        internal EmailProperties()
        {
            Name = "";
            Email = "";
            EditorOKButtonClicked = false;
        }
        /// <summary>
        /// Null arguments become empty strings, so this constructor never leaves Name or Email
        /// null; note that the address comes first and the display name second.
        /// </summary>
        internal EmailProperties(string emailAddress, string displayName)
            : this()
        {
            Name = displayName ?? "";
            Email = emailAddress ?? "";
        }
        internal string FormatForDisplay()
        {
            string Results = "";
            if (Name != "")
            {
                Results = Name + " [" + Email + "]";
            }
            else
            {
                Results = Email;
            }
            return Results;
        }
        /// <summary>
        /// Pattern-only check, since RegexCheck makes no network calls. Blank input returns false
        /// at once. Any exception from the validator is swallowed, so the method returns the false
        /// it started with.
        /// </summary>
        internal static bool IsValidEmail(string email)
        {
            bool validEmail = false;

            if (String.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                EmailAddressValidator validator = new EmailAddressValidator();
                validator.ValidationLevel = AddressValidationLevel.RegexCheck;

                if (validator.Verify(email) == AddressValidationLevel.OK)
                    validEmail = true;
                else
                    validEmail = false;
            }
            catch { }

            return validEmail;
        }
        /// <summary>
        /// Checks every address with DNS queries and then shows a summary dialog. A null or empty
        /// list counts as valid and shows nothing. Returns true only when no address failed, and an
        /// unexpected error shows the exception and returns false. The sequence is enumerated up to
        /// three times (Any, the loop, Count), so a lazily built query runs again each time.
        /// </summary>
        internal static bool IsValidEmail(IEnumerable<MailingListAddress>? addresses)
        {
            if (addresses == null || !addresses.Any())
                return true;

            int passed = 0;
            int failed = 0;
            var failedAddresses = new List<string>();

            try
            {
                var validator = new EmailAddressValidator();
                validator.ValidationLevel = AddressValidationLevel.DnsQuery;

                // Try to autodetect DNS servers first
                try
                {
                    validator.DnsServers.Autodetect();
                }
                catch (Exception ex)
                {
                    // A failed autodetect is only logged; the adapter fallback below then fills
                    // the server list instead.
                    Logging.ErrLogger(ex, "DNS Autodetect failed in IsValidEmail");
                }

                // If autodetect returned nothing, try to get DNS servers from network interfaces manually
                if (validator.DnsServers.Count == 0)
                {
                    try
                    {
                        // Collects the DNS addresses of adapters that are up, de-duplicated as
                        // strings; if this also throws or finds none, validation still goes ahead
                        // with whatever the list holds.
                        var networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                            .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                            .SelectMany(nic => nic.GetIPProperties().DnsAddresses)
                            .Select(dns => dns.ToString())
                            .Distinct();

                        foreach (var dnsServer in networkInterfaces)
                        {
                            validator.DnsServers.Add(dnsServer);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.ErrLogger(ex, "Manual DNS retrieval failed in IsValidEmail");
                    }
                }

                foreach (MailingListAddress address in addresses)
                {
                    string email = address.EmailAddress;
                    bool isValid = false;

                    // Null or blank entries skip Verify and are counted as failures.
                    if (!string.IsNullOrWhiteSpace(email))
                    {
                        if (validator.Verify(email) == AddressValidationLevel.OK)
                        {
                            isValid = true;
                        }
                    }

                    if (isValid)
                    {
                        passed++;
                    }
                    else
                    {
                        failed++;
                        // Only a null address is shown as "EMPTY"; a whitespace-only address is
                        // logged as it is.
                        string displayEmail = email ?? "EMPTY";

                        string reason = string.Format("DNS Validation Failed: {0} (ID: {1})", displayEmail, address.ID);
                        failedAddresses.Add(displayEmail);
                        Logging.LogEntry(reason, true);
                    }
                }

                // Example: five addresses with one blank give Total 5, Passed 4, Failed 1, plus
                // the note below, and the method returns false.
                string message = "Email Validation Complete." + Environment.NewLine + Environment.NewLine +
                                 string.Format("Total: {0}{1}", addresses.Count(), Environment.NewLine) +
                                 string.Format("Passed: {0}{1}", passed, Environment.NewLine) +
                                 string.Format("Failed: {0}", failed);

                if (failed > 0)
                {
                    message += Environment.NewLine + Environment.NewLine + "Failed addresses have been logged.";
                }

                Common.DisplayAndLogMessage(message, "Email Validation Results");
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "during bulk email validation");
                return false;
            }

            return failed == 0;
        }
        /// <summary>
        /// Bulk check for long lists that returns counts instead of a bool and shows no dialog.
        /// Cancellation is checked before each address, and neither the resulting
        /// OperationCanceledException nor exceptions from Verify are caught here, so callers must
        /// handle both. When the loop finishes, successCount plus failureCount equals
        /// addresses.Count.
        /// </summary>
        internal static async System.Threading.Tasks.Task<(int successCount, int failureCount)> ValidateBulkAsync(IList<MailingListAddress> addresses, IProgress<(int processed, int total, string current)>? progress, System.Threading.CancellationToken cancellationToken)
        {
            int successCount = 0;
            int failureCount = 0;

            // Builds the validator and runs DNS discovery on the thread pool so the caller's
            // thread is not blocked; it uses the same autodetect-then-adapter fallback as the list
            // overload.
            var validator = await System.Threading.Tasks.Task.Run(() =>
            {
                var v = new EmailAddressValidator();
                v.ValidationLevel = AddressValidationLevel.DnsQuery;
                try
                {
                    v.DnsServers.Autodetect();
                }
                catch (Exception ex) { Logging.ErrLogger(ex, "DNS Autodetect failed in ValidateBulkAsync"); }

                if (v.DnsServers.Count == 0)
                {
                    try
                    {
                        var servers = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                            .Where(n => n.OperationalStatus == OperationalStatus.Up)
                            .SelectMany(n => n.GetIPProperties().DnsAddresses)
                            .Select(d => d.ToString())
                            .Distinct();
                        foreach (var dns in servers) v.DnsServers.Add(dns);
                    }
                    catch (Exception ex) { Logging.ErrLogger(ex, "Manual DNS retrieval failed in ValidateBulkAsync"); }
                }
                return v;
            }, cancellationToken);

            int total = addresses.Count;
            for (int i = 0; i < total; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var item = addresses[i];
                // A null address becomes an empty string here, so it is logged blank rather than
                // as "EMPTY".
                var email = item.EmailAddress ?? string.Empty;

                // Reported before the check with a 1-based position: the third of ten addresses
                // reports (3, 10, address).
                progress?.Report((i + 1, total, email));

                bool isValid = false;
                if (!string.IsNullOrWhiteSpace(email))
                {
                    // Each lookup runs on the thread pool; the token only cancels a task that has
                    // not started yet, so a Verify already running completes.
                    isValid = await System.Threading.Tasks.Task.Run(() => validator.Verify(email) == AddressValidationLevel.OK, cancellationToken);
                }

                if (isValid)
                    successCount++;
                else
                {
                    failureCount++;
                    Logging.LogEntry(string.Format("DNS Validation Failed: {0} (ID: {1})", email, item.ID), true);
                }
            }

            return (successCount, failureCount);
        }
    }
}
