/*
 * Drives the mailing-list dialogs with FormDriver: Run starts a modal call, and its step functions
 * act on whichever forms are open, each returning false when its form is not there yet. Every test
 * instance draws a short tag that ends each address and list name it creates. NewList records the
 * IDs of the lists it makes, and Dispose removes the tagged contacts, the recorded lists and their
 * memberships. The import tests feed a CSV through the preview and mapping dialogs. The add-member
 * test calls the list editor's private AddNewMember and works through the dialogs it opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.FormsMailList;
using Xunit;
using static VirtualMailer.Tests.FormDriver;

namespace VirtualMailer.Tests
{
    // The mailing-list jobs that run through their dialogs, on the program's own database (the Basic
    // tier an unlicensed install gets). Each test makes its own list and addresses and removes them again.
    public class MailingListFormsTests : IDisposable
    {
        /// <summary>
        /// Eight hex characters of a new Guid. xUnit makes a new instance for each test, so each
        /// test gets its own tag and Dispose only touches that test's rows.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The IDs of the lists this test made, which Dispose removes.
        /// </summary>
        private readonly List<int> lists = new List<int>();

        /// <summary>
        /// Each test starts by making sure the database schema is in place.
        /// </summary>
        public MailingListFormsTests()
        {
            Assert.True(VirtualMailer.Helpers.MigrationLogic.CheckAndMigrate());
            // The contact editor is owned by the main window; one that a test of Program.Main closed is gone.
            if (Program.MainForm != null && Program.MainForm.IsDisposed) Program.MainForm = null;
        }

        private MailingList NewList()
        {
            // The name ends with the count of lists made so far, for example "Test list
            // ab12cd34-0" and then "-1". Update is called before the ID is read and recorded.
            var list = new MailingList("Test list " + tag + "-" + lists.Count, "");
            list.Update();
            lists.Add(list.ID);
            return list;
        }

        private MailingListAddress NewContact(string local, MailingList memberOf = null)
        {
            using (var db = new ZenvaNoMailerEntities())
            {
                var contact = new MailingListAddress(local + "-" + tag + "@example.com");
                db.MailingListAddresses.Add(contact);
                if (memberOf != null) contact.MailingListMembers.Add(new MailingListMember(memberOf.ID, 0));
                db.SaveChanges();
                // The entity is returned after its context is disposed; the callers only read its
                // ID and EmailAddress.
                return contact;
            }
        }

        /// <summary>
        /// Returns the list's member addresses sorted, so the tests can compare them with a fixed
        /// order.
        /// </summary>
        private static List<string> MemberEmails(MailingList list)
        {
            using (var db = new ZenvaNoMailerEntities())
                return db.MailingListMembers.Where(m => m.MailingListID == list.ID).Select(m => m.MailingListAddress.EmailAddress).OrderBy(e => e).ToList();
        }

        /// <summary>
        /// Memberships are removed before the contacts and lists they point to, all in one
        /// SaveChanges.
        /// </summary>
        public void Dispose()
        {
            using (var db = new ZenvaNoMailerEntities())
            {
                // Contacts are found by the tag suffix, since NewContact and the CSV rows keep no
                // IDs here.
                var contacts = db.MailingListAddresses.Where(c => c.EmailAddress.EndsWith("-" + tag + "@example.com")).ToList();
                db.MailingListMembers.RemoveRange(db.MailingListMembers.Where(m => lists.Contains(m.MailingListID)).ToList());
                // Also drops the tagged contacts' memberships in lists this test did not make.
                foreach (var c in contacts) db.MailingListMembers.RemoveRange(c.MailingListMembers.ToList());
                db.MailingListAddresses.RemoveRange(contacts);
                db.MailingLists.RemoveRange(db.MailingLists.Where(l => lists.Contains(l.ID)).ToList());
                db.SaveChanges();
            }
        }

        private string WriteCsv(string header, IEnumerable<string> rows)
        {
            string path = Path.Combine(Path.GetTempPath(), "vm-import-" + tag + ".csv");
            // The header line comes first, then one line per row; the path depends only on the
            // tag, so each test writes its own file.
            File.WriteAllLines(path, new[] { header }.Concat(rows), Encoding.UTF8);
            return path;
        }

        // Each contact field has its drop-down of the CSV's columns, whose first item leaves the field out.
        private static void SetMapping(frmImportContactsMapping mapping, string field, string column) =>
            Find<RadDropDownList>(mapping, "cbo" + field).SelectedItem = Find<RadDropDownList>(mapping, "cbo" + field).FindItemExact(column, true);

        /// <summary>
        /// Returns the text of the column that a field's drop-down currently has selected.
        /// </summary>
        private static string Mapping(frmImportContactsMapping mapping, string field) =>
            Find<RadDropDownList>(mapping, "cbo" + field).SelectedItem.Text;

        [Fact]
        public void CsvImportMapsColumnsNeedsTheEmailFieldAndSkipsDuplicates()
        {
            MailingList list = NewList();
            NewContact("member", list);
            var other = NewContact("other");
            // Of the six rows, ann and bob are new, ANN repeats ann with different case, member is
            // already on the list, other exists as a contact outside the list, and the last has no
            // valid address.
            string csv = WriteCsv("E-mail,First Name,Company", new[]
            {
                $"ann-{tag}@example.com,Ann,Acme",
                $"bob-{tag}@example.com,Bob,",
                $"ANN-{tag}@example.com,Annie,Other",
                $"member-{tag}@example.com,Mia,",
                $"other-{tag}@example.com,Olga,Globex",
                "not-an-address,Nobody,"
            });
            // The preview dialog gets the file to parse and the list that receives the contacts.
            var preview = new frmImportDataPreview { FileToParse = new FileInfo(csv), ImportToMailingList = list };
            DialogResult result = DialogResult.None;
            string missingMessage = null;

            // The steps: Next on the preview; on the mapping dialog, check the columns matched
            // from the header, clear the e-mail mapping and import; dismiss the refusal and keep
            // its text; once that box has closed, restore the e-mail mapping and import again;
            // dismiss the summary.
            Run(() => result = preview.ShowDialog(),
                () => Click(Open<frmImportDataPreview>(), "btnNext"),
                () =>
                {
                    var mapping = Open<frmImportContactsMapping>();
                    if (mapping == null) return false;
                    Assert.Equal("E-mail", Mapping(mapping, "EmailAddress"));
                    Assert.Equal("First Name", Mapping(mapping, "First"));
                    Assert.Equal("Company", Mapping(mapping, "Company"));
                    SetMapping(mapping, "EmailAddress", "(Do not import)");
                    return Click(mapping, "btnImport");
                },
                () => { bool answered = Answer(DialogResult.OK); missingMessage = MessageText; return answered; },
                () =>
                {
                    var mapping = Open<frmImportContactsMapping>();
                    // The mapping dialog stays open behind the message box, so this step waits
                    // until the box has gone before clicking.
                    if (mapping == null || Telerik.WinControls.RadMessageBox.Instance.Visible) return false;
                    SetMapping(mapping, "EmailAddress", "E-mail");
                    return Click(mapping, "btnImport");
                },
                () => Answer(DialogResult.OK));

            Assert.Contains("EmailAddress", missingMessage);
            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("2 contacts added", MessageText);
            Assert.Contains("2 duplicates skipped", MessageText);
            Assert.Contains("1 rows without a valid e-mail address", MessageText);
            // ANN is not added beside ann; other joins the list although it was not counted as
            // added.
            Assert.Equal(new[] { "ann", "bob", "member", "other" }.Select(n => n + "-" + tag + "@example.com"), MemberEmails(list));
            using (var db = new ZenvaNoMailerEntities())
            {
                var ann = db.MailingListAddresses.Single(c => c.EmailAddress == "ann-" + tag + "@example.com");
                // ann keeps the first row's name and company, not the later row's "Annie" and
                // "Other".
                Assert.Equal(new[] { "Ann", "Acme" }, new[] { ann.First, ann.Company });
                // The existing contact's first name is taken from the file.
                Assert.Equal("Olga", db.MailingListAddresses.Single(c => c.ID == other.ID).First);
            }
        }

        [Fact]
        public void CsvImportStopsAtTheLicencesRowLimit()
        {
            int allowed;
            using (var db = new ZenvaNoMailerEntities())
                allowed = Math.Min(500, 500 - db.MailingListAddresses.Count());
            Assert.True(allowed > 0, "the database already holds the Basic tier's 500 contacts");
            MailingList list = NewList();
            // Three rows more than allowed, so the import has to stop at the limit. The "Email"
            // header maps without any change.
            string csv = WriteCsv("Email", Enumerable.Range(0, allowed + 3).Select(i => $"row{i}-{tag}@example.com"));
            var preview = new frmImportDataPreview { FileToParse = new FileInfo(csv), ImportToMailingList = list };
            string limitMessage = null;

            // Yes accepts the offer to import only the first rows, and its text is kept. The
            // mapping is left as matched.
            Run(() => preview.ShowDialog(),
                () => Click(Open<frmImportDataPreview>(), "btnNext"),
                () => { bool answered = Answer(DialogResult.Yes); limitMessage = MessageText; return answered; },
                () => Click(Open<frmImportContactsMapping>(), "btnImport"),
                () => Answer(DialogResult.OK));

            Assert.Contains($"import the first {allowed} rows", limitMessage);
            Assert.Contains($"{allowed} contacts added", MessageText);
            // The list holds exactly the allowed number of new members.
            Assert.Equal(allowed, MemberEmails(list).Count);
        }

        // frmMailListEditor's "Add Member" asks frmAddMember for the address, then opens the contact editor with
        // the membership pending; saving it adds the member.
        private frmContactEditor AddMember(MailingList list, string email, params Func<bool>[] answers)
        {
            // Opens the list editor on the list without showing it, then runs AddNewMember as the
            // "Add Member" button would. The steps fill frmAddMember, then run the caller's
            // answers, and end once a contact editor is open.
            var editor = new frmMailListEditor { EditList = list };
            // AddNewMember is private, so it is found and called by reflection.
            MethodInfo addNewMember = typeof(frmMailListEditor).GetMethod("AddNewMember", BindingFlags.Instance | BindingFlags.NonPublic);
            frmContactEditor contactEditor = null;
            Run(() => addNewMember.Invoke(editor, null), new Func<bool>[]
            {
                () =>
                {
                    var dialog = Open<frmAddMember>();
                    if (dialog == null) return false;
                    Find<Control>(dialog, "txtEmail").Text = email;
                    return Click(dialog, "btnOK");
                }
            }.Concat(answers).Concat(new Func<bool>[] { () => (contactEditor = Open<frmContactEditor>()) != null }).ToArray());
            // The contact editor is returned still open; the caller saves or closes it.
            return contactEditor;
        }

        [Fact]
        public void AddMemberOpensANewOrTheExistingContactWithTheListMembershipPending()
        {
            MailingList list = NewList();
            var member = NewContact("member", list);
            var other = NewContact("other");

            string newEmail = "new-" + tag + "@example.com";
            frmContactEditor created = AddMember(list, newEmail);
            // A new, unsaved contact has ContactID -1.
            Assert.Equal(-1, created.ContactID);
            Assert.Equal(newEmail, Find<Control>(created, "txtEmail").Text);
            // Saving closes the editor, and the second step waits until it is hidden.
            Run(() => Click(created, "btnSave"), () => !created.Visible);

            // The address is given in upper case, yet it finds the existing contact, so the lookup
            // ignores case.
            frmContactEditor existing = AddMember(list, "OTHER-" + tag + "@example.com");
            Assert.Equal(other.ID, existing.ContactID);
            Run(() => Click(existing, "btnSave"), () => !existing.Visible);

            Assert.Equal(new[] { member.EmailAddress, newEmail, other.EmailAddress }.OrderBy(e => e), MemberEmails(list));

            // For an address already on the list, a message says so, and Yes opens that contact's
            // editor.
            frmContactEditor opened = AddMember(list, member.EmailAddress, () => Answer(DialogResult.Yes));
            Assert.Contains("already a member", MessageText);
            Assert.Equal(member.ID, opened.ContactID);
            // The editor is closed without saving, so the list keeps its three members.
            opened.Close();
        }
    }
}
