/*
 * Imports contacts from a parsed CSV table into the address store, and optionally into one mailing
 * list, and defines the contact entity itself. ImportContactsFromCSV runs on a worker thread in
 * three phases. It checks source rows and removes duplicates by email, ignoring case. It then
 * loads matching stored contacts and the list's existing memberships in batches. Finally it builds
 * inserts and fills blank fields on existing contacts before one save. Column values are written
 * through SafeSetProperty, which uses reflection to convert strings to the target property type,
 * and progress runs 0–20 for validation, 20–80 for processing and 80–100 for saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using VirtualMailer.Helpers;
using VirtualMailer.Models;

namespace VirtualMailer
{
    public class MailingListAddress
    {
        /// <summary>
        /// Keys in map are MailingListAddress property names and values are CSV column names, and
        /// EmailAddress must be present. The result counts added, duplicate and invalid rows. Any
        /// exception is logged and rethrown to the awaiting caller, so the result is returned only
        /// on success.
        /// </summary>
        internal static async Task<ImportResult> ImportContactsFromCSV(
        DataTable csvData,
        Dictionary<string, string> map,
        IProgress<TaskProgress> progressReporter, int? mailingListID = null)
        {
            var result = new ImportResult();

            // Passing an async lambda makes Task.Run return the inner task, so this await waits
            // for the final save and rethrown exceptions surface to the caller.
            await Task.Run(async () =>
            {
                try
                {
                    var progress = new TaskProgress("Initializing Import...", "");
                    progress.Maximum = 100;
                    // progressReporter must not be null, and the same progress instance is changed
                    // and reported again each time rather than a new one being created.
                    progressReporter.Report(progress);

                    // 1. Validate Email Mapping
                    string emailDestProp = "EmailAddress";
                    // Without an email column the rows cannot be keyed, so the import stops before
                    // reading or writing any data.
                    if (!map.ContainsKey(emailDestProp)) throw new Exception("Email Address is not mapped.");
                    string emailCsvCol = map[emailDestProp];

                    var uniqueSourceEmails = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);

                    // Group source by email to handle duplicates in source or conflicting rows
                    int totalRows = csvData.Rows.Count;
                    // Guards the percentage division below against an empty table, in which case
                    // the loop never runs.
                    if (totalRows == 0) totalRows = 1;
                    int currentRow = 0;

                    foreach (DataRow row in csvData.Rows)
                    {
                        // Throws if the mapped column is missing from the table. A DBNull cell
                        // gives an empty string, which lands in the Errors branch.
                        string email = row[emailCsvCol]?.ToString();
                        if (string.IsNullOrWhiteSpace(email) || !EmailProperties.IsValidEmail(email))
                        {
                            result.Errors++;
                        }
                        else if (uniqueSourceEmails.ContainsKey(email))
                        {
                            result.Duplicates++;
                        }
                        else
                        {
                            uniqueSourceEmails.Add(email, row);
                        }

                        currentRow++;

                        if (currentRow % 100 == 0 || currentRow == totalRows)
                        {
                            progress.Activity = $"Validating... {currentRow}/{totalRows}";
                            // Validation fills 0–20%: with 250 rows, row 100 reports 100/250*20 =
                            // 8 and row 250 reports 20. Reports happen every 100 rows and on the
                            // last row.
                            progress.Progress = (int)((double)currentRow / (double)totalRows * 20);
                            progressReporter.Report(progress);
                        }
                    }

                    Logging.LogEntry($"Found {uniqueSourceEmails.Count} valid unique emails in source.", true);

                    progress.Activity = "Checking database...";
                    progress.Progress = 20;
                    progressReporter.Report(progress);

                    // All lookups and inserts share this one context, so contacts loaded here stay
                    // tracked and blank fields filled on them below are saved by the final
                    // SaveChangesAsync.
                    using (var db = new ZenvaNoMailerEntities())
                    {
                        var incomingEmails = uniqueSourceEmails.Keys.ToList();
                        var existingContacts = new List<MailingListAddress>();
                        int batchSize = 2000;

                        // Load existing contacts in batches
                        for (int i = 0; i < incomingEmails.Count; i += batchSize)
                        {
                            // Emails are queried in chunks of 2000 so each Contains becomes a
                            // bounded IN list. For example, 4,500 emails take three queries of
                            // 2000, 2000 and 500.
                            var batch = incomingEmails.Skip(i).Take(batchSize).ToList();

                            // 1. FETCH DATA (Fast - uses index)
                            // We use ToList() immediately to force a single database query
                            var results = db.MailingListAddresses
                                .Where(x => batch.Contains(x.EmailAddress))
                                .ToList();

                            // 2. ADD TO MEMORY (Fast)
                            existingContacts.AddRange(results);
                        }

                        // Lets the processing loop match source emails to stored contacts ignoring
                        // case. ToDictionary throws, ending the import, if two stored addresses
                        // differ only by case.
                        var contactMap = existingContacts.ToDictionary(c => c.EmailAddress, c => c, StringComparer.OrdinalIgnoreCase);

                        // OPTIMIZATION: Load ALL existing Member IDs for this list into memory once.
                        // This uses less RAM than loading 50k email strings but makes lookup O(1).
                        var existingListMemberIds = new HashSet<int>();
                        // Memberships are only looked up for contacts that already exist, since
                        // new contacts cannot yet belong to the list.
                        if (mailingListID.HasValue)
                        {
                            var contactIds = existingContacts.Select(c => c.ID).ToList(); // These are from EXISTING contacts

                            // Load memberships in batches to be safe (IN clause limit is usually 2000)
                            int idBatchSize = 2000;
                            for (int i = 0; i < contactIds.Count; i += idBatchSize)
                            {
                                var batchIds = contactIds.Skip(i).Take(idBatchSize).ToList();

                                // 1. FETCH: Run the query and materialize immediately (Fast Number Query)
                                var memberIds = db.MailingListMembers
                                    .Where(m => m.MailingListID == mailingListID.Value && batchIds.Contains(m.MailingListAddressID))
                                    .Select(m => m.MailingListAddressID)
                                    .ToList(); // <--- This forces the DB to answer "Who is in the list?"

                                // 2. FILTER: Add to memory (Fast Local HashSet)
                                foreach (var id in memberIds)
                                {
                                    // The set ignores repeats, so duplicate membership rows for
                                    // one contact do no harm.
                                    existingListMemberIds.Add(id);
                                }
                            }
                        }

                        // Get mutable properties for mapping
                        var destProps = typeof(MailingListAddress).GetProperties();

                        var insertsAddr = new List<MailingListAddress>();
                        var insertsMem = new List<MailingListMember>();

                        int processed = 0;
                        int totalToProcess = uniqueSourceEmails.Count;
                        // Same zero guard as above, here for the 20–80% scaling.
                        if (totalToProcess == 0) totalToProcess = 1;

                        foreach (var kvp in uniqueSourceEmails)
                        {
                            string email = kvp.Key;
                            DataRow row = kvp.Value;

                            MailingListAddress contact = null;
                            bool isNew = false;

                            // For an existing contact only blank fields are filled, so stored data
                            // is never overwritten by the CSV.
                            if (contactMap.ContainsKey(email))
                            {
                                contact = contactMap[email];

                                // UPDATE LOGIC: Only fill empty fields
                                foreach (var pair in map)
                                {
                                    string destPropName = pair.Key;
                                    string csvCol = pair.Value;
                                    if (destPropName == "EmailAddress") continue;

                                    // Missing CSV columns and DBNull cells yield null, and these
                                    // are skipped along with whitespace values, so an empty cell
                                    // never blanks a field.
                                    var val = csvData.Columns.Contains(csvCol) && row[csvCol] != DBNull.Value ? row[csvCol].ToString() : null;
                                    if (string.IsNullOrWhiteSpace(val)) continue;

                                    // Property names match ignoring case. Map keys with no
                                    // matching writable property are skipped without notice.
                                    var prop = destProps.FirstOrDefault(p => p.Name.Equals(destPropName, StringComparison.OrdinalIgnoreCase));
                                    if (prop != null && prop.CanWrite)
                                    {
                                        // Only fill nulls
                                        var currentVal = prop.GetValue(contact);
                                        bool shouldSet = false;
                                        // A value counts as empty only when it is null or a
                                        // whitespace string. A non-nullable property such as
                                        // Created is never null and so is never replaced.
                                        if (currentVal == null) shouldSet = true;
                                        else if (currentVal is string s && string.IsNullOrWhiteSpace(s)) shouldSet = true;

                                        if (shouldSet) SafeSetProperty(prop, contact, val);
                                    }
                                }
                            }
                            else
                            {
                                // New contacts start from the constructor's defaults (empty
                                // strings, null numbers and dates) and take every non-blank mapped
                                // value.
                                contact = new MailingListAddress(email);
                                foreach (var pair in map)
                                {
                                    string destPropName = pair.Key;
                                    string csvCol = pair.Value;
                                    if (destPropName == "EmailAddress") continue;

                                    var val = csvData.Columns.Contains(csvCol) && row[csvCol] != DBNull.Value ? row[csvCol].ToString() : null;
                                    if (!string.IsNullOrWhiteSpace(val))
                                    {
                                        var prop = destProps.FirstOrDefault(p => p.Name.Equals(destPropName, StringComparison.OrdinalIgnoreCase));
                                        if (prop != null && prop.CanWrite) SafeSetProperty(prop, contact, val);
                                    }
                                }
                                insertsAddr.Add(contact);
                                isNew = true;
                            }

                            // Membership logic
                            if (mailingListID.HasValue)
                            {
                                if (isNew)
                                {
                                    if (contact.MailingListMembers == null) contact.MailingListMembers = new HashSet<MailingListMember>();
                                    // The membership is attached through the navigation collection
                                    // rather than by setting MailingListAddressID, because the new
                                    // contact has no ID until saved; the save links the two.
                                    contact.MailingListMembers.Add(new MailingListMember { MailingListID = mailingListID.Value, Created = DateTime.Now });
                                    result.Added++;
                                }
                                else
                                {
                                    // STRICT DUPLICATE CHECK
                                    // We check the memory HashSet instead of querying the DB again
                                    bool isMember = existingListMemberIds.Contains(contact.ID);

                                    // Uses the set loaded earlier instead of a query per row.
                                    // Contacts newly joined to the list here are counted in
                                    // neither Added nor Duplicates.
                                    if (!isMember)
                                    {
                                        // Existing contacts already carry database IDs, so the
                                        // member row can reference the key directly.
                                        insertsMem.Add(new MailingListMember { MailingListID = mailingListID.Value, MailingListAddressID = contact.ID, Created = DateTime.Now });
                                    }
                                    else
                                    {
                                        // Already in the list
                                        result.Duplicates++;
                                    }
                                }
                            }
                            else
                            {
                                // Without a list, a stored contact counts as a duplicate even if
                                // blank fields were filled on it.
                                if (isNew) result.Added++; else result.Duplicates++;
                            }

                            processed++;
                            // Processing fills 20–80%: with 300 contacts, 100 processed reports 20
                            // + 100/300*60 = 40. Reports come only on multiples of 50, so the last
                            // partial batch shows up as the 80% report.
                            if (processed % 50 == 0)
                            {
                                progress.Activity = $"Processing... {processed}/{totalToProcess}";
                                // Scale progress from 20% to 80%
                                progress.Progress = 20 + (int)((double)processed / (double)totalToProcess * 60);
                                progressReporter.Report(progress);
                            }
                        }

                        progress.Activity = "Saving changes...";
                        progress.Progress = 80;
                        progressReporter.Report(progress);

                        // Nothing has been written to the database before this point, so a failure
                        // in the earlier phases leaves it unchanged.
                        if (insertsAddr.Count > 0) db.MailingListAddresses.AddRange(insertsAddr);
                        if (insertsMem.Count > 0) db.MailingListMembers.AddRange(insertsMem);

                        // One save covers new contacts with their attached memberships, membership
                        // rows for existing contacts, and the filled-in fields.
                        await db.SaveChangesAsync();
                    }

                    progress.Activity = "Complete";
                    progress.Progress = 100;
                    progressReporter.Report(progress);
                }
                catch (Exception ex)
                {
                    Logging.ErrLogger(ex, "Error in ImportContactsFromCSV");
                    throw;
                }
            });

            return result;
        }
        /// <summary>
        /// Converts a CSV string to the property's type and assigns it. DateTime, int and byte, and
        /// their nullable forms, are parsed, and a failed parse keeps the old value; for example,
        /// "abc" or "300" for the byte Gender leaves it unchanged. Any other type gets the raw
        /// string, and any exception from SetValue is swallowed.
        /// </summary>
        private static void SafeSetProperty(PropertyInfo prop, object target, string value)
        {
            try
            {
                if (prop.PropertyType == typeof(DateTime) || prop.PropertyType == typeof(DateTime?))
                {
                    if (DateTime.TryParse(value, out var d)) prop.SetValue(target, d);
                }
                else if (prop.PropertyType == typeof(int) || prop.PropertyType == typeof(int?))
                {
                    if (int.TryParse(value, out var d)) prop.SetValue(target, d);
                }
                else if (prop.PropertyType == typeof(byte) || prop.PropertyType == typeof(byte?))
                {
                    if (byte.TryParse(value, out var d)) prop.SetValue(target, d);
                }
                else
                {
                    prop.SetValue(target, value);
                }
            }
            catch { }
        }

        /// <summary>
        /// Chains to the parameterless constructor for the collections. It then sets text fields to
        /// empty strings and optional numbers and dates to null, and stamps Created with the local
        /// time.
        /// </summary>
        public MailingListAddress(string emailAddress, string displayName = "") : this()
        {
            this.First = "";
            this.Last = "";
            this.FullName = "";
            this.EmailDisplayName = displayName;
            this.Gender = null;
            this.Age = null;
            this.BirthDate = null;
            this.MaritalStatus = null;
            this.Title = "";
            this.Company = "";
            this.Phone = "";
            this.Fax = "";
            this.Mobile = "";
            this.Address = "";
            this.Address2 = "";
            this.City = "";
            this.State = "";
            this.Postal = "";
            this.Country = "";
            this.WebSite = "";
            this.LastMailedDate = null;
            this.BounceDate = null;
            this.UnsubDate = null;
            this.Comments = "";
            this.Created = DateTime.Now;
            this.EmailAddress = emailAddress;
        }

        /// <summary>
        /// Saves the given address in its own context and commits at once. The instance being built
        /// takes none of the argument's values and, not chaining to this(), keeps null collections.
        /// </summary>
        public MailingListAddress(MailingListAddress mailAddress)
        {
            using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
            {
                db.MailingListAddresses.Add(mailAddress);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Works like the single-address constructor, but the whole list is saved in one
        /// SaveChanges call.
        /// </summary>
        public MailingListAddress(List<MailingListAddress> mailAddresses)
        {
            using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
            {
                db.MailingListAddresses.AddRange(mailAddresses);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Returns an open contact editor owned by the main form for this contact. It returns null
        /// when none is open or contactID is not positive, and it never opens a new editor.
        /// </summary>
        internal static frmContactEditor OpenInEditor(int contactID)
        {
            try
            {
                if (contactID > 0)
                {
                    foreach (var ownedWindow in Program.MainForm.OwnedForms)
                    {
                        if (ownedWindow is frmContactEditor w && w.ContactID == contactID)
                        {
                            return w;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.ErrLogger(ex, "");
            }

            return null;
        }

        /// <summary>
        /// Empty navigation collections let memberships be added to a new contact before it is
        /// saved.
        /// </summary>
        public MailingListAddress()
        {
            this.MailingListMembers = new HashSet<MailingListMember>();
            this.SentMessages = new HashSet<SentMessage>();
        }

        public int ID { get; set; }
        public string First { get; set; }
        public string Last { get; set; }
        public string FullName { get; set; }
        public string EmailDisplayName { get; set; }
        public byte? Gender { get; set; }
        public int? Age { get; set; }
        public DateTime? BirthDate { get; set; }
        public byte? MaritalStatus { get; set; }
        public string Title { get; set; }
        public string Company { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Postal { get; set; }
        public string Country { get; set; }
        public string WebSite { get; set; }
        public DateTime? LastMailedDate { get; set; }
        public DateTime? BounceDate { get; set; }
        public DateTime? UnsubDate { get; set; }
        public string Comments { get; set; }
        public DateTime Created { get; set; }
        public string EmailAddress { get; set; }

        public virtual ICollection<MailingListMember> MailingListMembers { get; set; }
        public virtual ICollection<SentMessage> SentMessages { get; set; }
    }
}
