using System.Diagnostics;
using System.IO;
using Xunit;

namespace VirtualMailer.Tests
{
    // The campaign editor's pages (Resources/TinyMCE/editor.html, Resources/CodeMirror/source.html) as 001's build
    // ships them, driven in Debian's headless Chromium by tests/EditorPages/editor-pages.js with the functions,
    // arguments and messages of Controls/CampaignEmailEditor (WebView2 itself needs the Edge runtime).
    public class EditorPagesTests
    {
        [Theory]
        [InlineData("design")]
        [InlineData("source")]
        public void PageKeepsTheEditorControlsContract(string page)
        {
            string bin = Path.GetDirectoryName(typeof(EditorPagesTests).Assembly.Location);
            string configuration = Path.GetFileName(Path.GetDirectoryName(bin));
            string tests = Path.GetFullPath(Path.Combine(bin, "../../../.."));
            string resources = Path.Combine(tests, "../VirtualMailer/bin", configuration, "net48/Resources");
            var start = new ProcessStartInfo("node", $"editor-pages.js {page} \"{resources}\"")
            {
                WorkingDirectory = Path.Combine(tests, "EditorPages"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var node = Process.Start(start))
            {
                string output = node.StandardOutput.ReadToEnd();
                Assert.True(node.WaitForExit(120000), "node did not finish");
                Assert.True(node.ExitCode == 0, output);
                Assert.Equal(page + " page: ok", output.Trim());
            }
        }
    }
}
