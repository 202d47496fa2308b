/*
 * Serves a version file and an installer package from a loopback HttpListener on the address
 * App.config's VersionCheckUrl points to. It checks that the update check offers the newer version
 * and that the download keeps the package only when its SHA-256 matches. A background task answers
 * exactly three requests, in turn the check, a matching download and a mismatched download, and
 * the test awaits it at the end.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using VirtualMailer.Helpers;
using Xunit;

namespace VirtualMailer.Tests
{
    // The update check reads the version file at App.config's VersionCheckUrl, served here on loopback; the
    // download keeps the package only when its SHA-256 is the one the version file gives.
    public class UpdateCheckTests
    {
        [Fact]
        public async Task CheckOffersTheNewerVersionAndDownloadKeepsThePackageOnlyWhenItsHashMatches()
        {
            // A GUID makes the package, and therefore its hash, unique to each run.
            byte[] package = Encoding.ASCII.GetBytes("installer " + Guid.NewGuid());
            string hash;
            using (SHA256 sha = SHA256.Create())
                hash = BitConverter.ToString(sha.ComputeHash(package)).Replace("-", ":");
            // The version is above the assembly's own, so an update is offered.
            string versionFile = "{\"latestVersion\": \"99.1.0.0\", \"releaseDate\": \"2026-12-01\", \"packageSha256\": \"" + hash + "\"," +
                " \"downloadUrl\": \"http://127.0.0.1:18438/downloads/VirtualMailer.msi\"}";
            using (var listener = new HttpListener())
            {
                // The one prefix covers both the version file and the package; the port must be
                // the one in VersionCheckUrl.
                listener.Prefixes.Add("http://127.0.0.1:18438/downloads/");
                listener.Start();
                Task serve = Task.Run(async () =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        HttpListenerContext context = await listener.GetContextAsync();
                        // Any path other than version.json gets the package, so both downloads
                        // receive the same bytes.
                        byte[] body = context.Request.Url.AbsolutePath == "/downloads/version.json" ? Encoding.UTF8.GetBytes(versionFile) : package;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                UpdateInfo update = await UpdateChecker.CheckForUpdateAsync();

                Assert.True(update.UpdateAvailable);
                Assert.Equal(("99.1.0.0", "2026-12-01", hash), (update.LatestVersion, update.ReleaseDate, update.PackageSha256));
                // CurrentVersion is the version of the assembly holding UpdateChecker.
                Assert.Equal(typeof(UpdateChecker).Assembly.GetName().Version.ToString(), update.CurrentVersion);

                PendingUpdateInstall install = await AppUpdateManager.DownloadUpdateAsync(update);

                // The package is saved under an Updates folder in local application data, named
                // after the target version.
                string updates = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MisaTro", "VirtualMailer", "Updates");
                Assert.Equal((Path.Combine(updates, "VirtualMailer-99.1.0.0.msi"), "99.1.0.0"), (install.InstallerPath, install.TargetVersion));
                Assert.Equal(package, File.ReadAllBytes(install.InstallerPath));

                // A package that doesn't match its hash is refused and nothing is kept, the earlier download neither.
                update.PackageSha256 = new string('0', 64);
                // A hash that doesn't match the package throws, with a message about failed
                // integrity verification.
                var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => AppUpdateManager.DownloadUpdateAsync(update));
                Assert.Equal("The downloaded update package failed integrity verification.", refused.Message);
                // No file named after this version remains, neither the first download nor the
                // refused one.
                Assert.Empty(Directory.GetFiles(updates, "VirtualMailer-99.1.0.0*"));
                // The serve task ends only after three requests, so this also shows that the check
                // and both downloads reached the listener.
                await serve;
            }
        }
    }
}
