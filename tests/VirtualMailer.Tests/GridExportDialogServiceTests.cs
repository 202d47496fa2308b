/*
 * Shows a form holding a RadGridView with a hidden ID column and two visible ones, answers the
 * "Export Members" save dialog from a WinForms timer, and checks that
 * GridExportDialogService.ExportWithPrompt returns the chosen path and writes a CSV of the visible
 * columns only. The two rows test CSV quoting: a value with a comma, and a value with double
 * quotes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Models;
using VirtualMailer.Services;
using Xunit;

namespace VirtualMailer.Tests
{
    public class GridExportDialogServiceTests
    {
        // Mono's save dialog is answered by a WinForms timer ticking in its modal loop: the file name box gets the
        // path, then Save is clicked.
        [Fact]
        public void SavesTheGridsVisibleColumnsAsCsvWhereTheUserChose()
        {
            // A new GUID in the name keeps repeated or parallel runs from reading each other's
            // file.
            string path = Path.Combine(Path.GetTempPath(), "vm-export-" + Guid.NewGuid().ToString("N") + ".csv");
            using (var form = new Form())
            using (var answer = new Timer { Interval = 200 })
            {
                var grid = new RadGridView { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                grid.Columns.Add(new GridViewTextBoxColumn { Name = "ID", HeaderText = "ID", IsVisible = false });
                grid.Columns.Add(new GridViewTextBoxColumn { Name = "Email", HeaderText = "Email" });
                grid.Columns.Add(new GridViewTextBoxColumn { Name = "Name", HeaderText = "Display Name" });
                grid.Rows.Add(1, "ann@test.example", "Lee, Ann");
                grid.Rows.Add(2, "bob@test.example", "Bob \"B\"");
                form.Show();
                answer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Export Members");
                    if (dialog == null) return;
                    // The timer stops before acting, so a later tick cannot reach the dialog again
                    // while Save's click is being handled.
                    answer.Stop();
                    // The file name box is found by the name the dialog proposes, "Members.csv".
                    dialog.Controls.OfType<ComboBox>().Single(c => c.Text == "Members.csv").Text = path;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                };
                answer.Start();

                // The call blocks in the dialog's modal loop, which is where the timer ticks.
                Assert.Equal(path, GridExportDialogService.ExportWithPrompt(form, grid, GridExportFormat.Csv, "Members", "Members"));
            }

            // The header row uses HeaderText ("Display Name"), not Name, and leaves out the hidden
            // ID. Lee, Ann holds a comma, so it is quoted. Bob "B" is quoted and each inner quote
            // is doubled, giving "Bob ""B""".
            Assert.Equal(new[] { "Email,Display Name", "ann@test.example,\"Lee, Ann\"", "bob@test.example,\"Bob \"\"B\"\"\"" }, File.ReadAllLines(path));
            File.Delete(path);
        }
    }
}
