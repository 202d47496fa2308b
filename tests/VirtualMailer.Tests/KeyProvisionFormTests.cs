/*
 * Shows frmKeyProvision, clicks its Import radio button, and checks the form has switched to
 * import mode. Generate is unchecked, the key box is editable, the action button is relabelled and
 * the warning is hidden.
 */
using System.Reflection;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // frmKeyProvision as its designer builds it, on the Telerik stand-in (stubs/Telerik/WinControls).
    public class KeyProvisionFormTests
    {
        /// <summary>
        /// Reads a private designer field by reflection.
        /// </summary>
        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        [Fact]
        public void ChoosingImportTurnsTheFormToImportMode()
        {
            using (var form = new frmKeyProvision())
            {
                form.Show();
                var generate = Field<RadRadioButton>(form, "btnGenerate");
                var import = Field<RadRadioButton>(form, "btnImport");

                import.PerformClick();

                Assert.True(import.IsChecked);
                Assert.False(generate.IsChecked);
                Assert.False(Field<RadTextBox>(form, "txtKeyDisplay").ReadOnly);
                // In WinForms text a single & marks a mnemonic, so "&&" is how the label displays
                // one ampersand.
                Assert.Equal("Validate && Save", Field<RadButton>(form, "btnAction").Text);
                Assert.False(Field<RadLabel>(form, "lblWarning").Visible);
                form.Close();
            }
        }
    }
}
