/*
 * Starts PHP's built-in web server and a pyftpdlib FTP server as child processes, on free loopback
 * ports, over a temporary copy of the tracking scripts. The first test calls the scripts with the
 * pixel and unsubscribe links of a sent message, then runs the sync service and checks what it
 * records in the database. The second test uploads the scripts with the deployer into a writable
 * FTP folder and checks the overwrite question. In both tests the servers are awaited before use
 * and killed in finally, before their folder is deleted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using VirtualMailer.Helpers;
using VirtualMailer.Services;
using Xunit;

namespace VirtualMailer.Tests
{
    // Open and unsubscribe tracking: the tracking scripts of "Additional Resources" run on a loopback PHP server
    // (php-cli) and are called with the links a campaign's messages carry; the program then downloads their logs
    // over FTP (python3-pyftpdlib, serving the same folder) and records the open and the unsubscribe.
    public class TrackingTests
    {
        [Fact]
        public void OpenAndUnsubscribeLoggedByTheScriptsAreRecordedBySync()
        {
            // This class has no fresh-database base, so it migrates the database itself and tags
            // every row with a GUID to keep it apart from other data.
            Assert.True(MigrationLogic.CheckAndMigrate());
            // The "N" format gives 32 hex digits without hyphens, usable in an address, in a
            // folder name and as the pass GUID.
            string tag = Guid.NewGuid().ToString("N");
            var contact = new MailingListAddress(tag + "@test.example", "Ann");
            var list = new MailingList("Tracked " + tag, "");
            var member = new MailingListMember { MailingList = list, MailingListAddress = contact, Created = DateTime.Now };
            var campaign = new Campaign("Tracked " + tag, "");
            // The sent message ties the contact to a campaign pass; its MessageGUID is the id that
            // both links carry.
            var sent = new SentMessage(DateTime.Now, 0, 0) { CampaignPass = new CampaignPass { CampaignPassGUID = tag, Campaign = campaign }, MailingListAddress = contact };
            using (var db = new ZenvaNoMailerEntities())
            {
                // Adding the member, the list selection and the sent message brings the related
                // list, address, campaign and pass in with them, so one SaveChanges inserts the
                // whole graph.
                db.MailingListMembers.Add(member);
                db.CampaignListsSelecteds.Add(new CampaignListsSelected { Campaign = campaign, MailingList = list, Created = DateTime.Now });
                db.SentMessages.Add(sent);
                db.SaveChanges();
            }

            string root = Path.Combine(Path.GetTempPath(), "vm-tracking-" + tag);
            Directory.CreateDirectory(root);
            // The scripts are copied into a folder of their own, so the logs they write land there
            // and are deleted with it.
            foreach (string script in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Additional Resources")))
                File.Copy(script, Path.Combine(root, Path.GetFileName(script)));
            int webPort = MailServers.FreePort(), ftpPort = MailServers.FreePort();
            // The web server serves root as its document root; standard error is redirected so the
            // server's request log doesn't reach the test output.
            var web = Process.Start(new ProcessStartInfo("php", $"-S 127.0.0.1:{webPort} -t \"{root}\"") { UseShellExecute = false, RedirectStandardError = true });
            // Without -w, pyftpdlib serves the folder read-only, which is enough here because the
            // sync only downloads the logs.
            var ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {ftpPort} -d \"{root}\"") { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                // Both ports are awaited, so the first request can't come before a server is
                // listening.
                MailServers.WaitForPort(webPort);
                MailServers.WaitForPort(ftpPort);
                // FTPWebRoot is "/" because the FTP root and the web root are the same folder; the
                // script names are left as the account gives them.
                var account = new MailAccount
                {
                    AccountName = "Tracking " + tag, TrackingUrl = $"http://127.0.0.1:{webPort}/",
                    FTPHost = "127.0.0.1", FTPPort = ftpPort, FTPUser = "anonymous", FTPProtocol = (int)TrackingTransferProtocol.Ftp, FTPWebRoot = "/"
                };

                // The links as Campaign.ExecuteCampaign writes them: the pixel, then the unsubscribe link, followed
                // (GET) and posted by a mail client's one-click unsubscribe.
                using (var http = new HttpClient())
                {
                    // The quotes in the agent are sent as written, without header validation; the
                    // stored agent checked below has them removed.
                    http.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", "Reader \"Mail\", 1.0");
                    // The pixel link carries the message GUID as id and the campaign ID as cid,
                    // and must answer with a GIF.
                    var pixel = http.GetAsync($"{TrackingScriptHelper.GetPixelTrackingUrl(account.TrackingUrl, account.TrackingPixelScriptName)}?id={sent.MessageGUID}&cid={campaign.ID}").Result;
                    Assert.Equal("image/gif", pixel.Content.Headers.ContentType.MediaType);
                    string unsubscribeUrl = TrackingScriptHelper.GetUnsubscribeUrl(account.TrackingUrl, account.UnsubscribeScriptName) + "?id=" + sent.MessageGUID;
                    // The unsubscribe link is requested twice, by GET and by a POST with the
                    // one-click body, yet the sync below expects one processed record.
                    Assert.Contains("unsubscribed", http.GetStringAsync(unsubscribeUrl).Result);
                    Assert.True(http.PostAsync(unsubscribeUrl, new StringContent("List-Unsubscribe=One-Click")).Result.IsSuccessStatusCode);
                }

                var service = new TrackingSyncService();
                // Result blocks this synchronous test until the download and recording finish; one
                // log record gives one new open.
                TrackingSyncResult opens = service.SyncOpensAsync(account).Result;
                Assert.True(opens.Success, opens.Message);
                Assert.Equal((1, 1), (opens.RecordsProcessed, opens.NewOpensRecorded));
                TrackingSyncResult unsubscribes = service.SyncUnsubscribesAsync(account).Result;
                Assert.True(unsubscribes.Success, unsubscribes.Message);
                Assert.Equal(1, unsubscribes.RecordsProcessed);

                using (var db = new ZenvaNoMailerEntities())
                {
                    SentMessage read = db.SentMessages.Single(m => m.ID == sent.ID);
                    Assert.True(read.MessageRead);
                    // The read date is stored in UTC and must fall within two minutes before, or
                    // one minute after, the check.
                    Assert.InRange(read.MessageReadDate.Value, DateTime.UtcNow.AddMinutes(-2), DateTime.UtcNow.AddMinutes(1));
                    TrackingLog open = db.TrackingLogs.Single(t => t.TrackingGUID == sent.MessageGUID);
                    // CampaignID comes from the cid parameter, the IP address is the loopback
                    // client, and the agent is stored without its quotes.
                    Assert.Equal((campaign.ID, "127.0.0.1", "Reader Mail, 1.0"), (open.CampaignID, open.IPAddress, open.UserAgent));
                    MailingListMember unsubscribed = db.MailingListMembers.Single(m => m.ID == member.ID);
                    Assert.True(unsubscribed.Unsubscribe);
                    // The member is unsubscribed and linked to the sent message whose GUID the
                    // link carried.
                    Assert.Equal(sent.ID, unsubscribed.UnsubscribedFromSentMessageId);
                }
            }
            finally
            {
                // Both servers are killed and then awaited for up to ten seconds, so they no
                // longer serve the folder when it is deleted.
                web.Kill();
                ftp.Kill();
                web.WaitForExit(10000);
                ftp.WaitForExit(10000);
                Directory.Delete(root, true);
            }
        }

        // Deploying the scripts from the account editor: the unsubscribe script goes to FTPWebRoot under the
        // account's name for it, the pixel script only where the licence allows open tracking (Basic doesn't);
        // a second deployment finds the file there and leaves it when the user declines to overwrite it.
        [Fact]
        public void DeployUploadsTheUnsubscribeScriptAloneOnBasicAndAsksBeforeOverwriting()
        {
            // The FTP root holds a www subfolder, which the account's FTPWebRoot "/www" points to.
            string root = Path.Combine(Path.GetTempPath(), "vm-deploy-" + Guid.NewGuid().ToString("N")), www = Path.Combine(root, "www");
            Directory.CreateDirectory(www);
            int ftpPort = MailServers.FreePort();
            // -w grants write permission, which the upload needs.
            var ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -w -i 127.0.0.1 -p {ftpPort} -d \"{root}\"") { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                MailServers.WaitForPort(ftpPort);
                // UnsubscribeScriptName sets the remote file name, so the local unsubscribe.php is
                // uploaded as leave.php.
                var account = new MailAccount(DateTime.Now)
                {
                    AccountName = "Deploy", FTPHost = "127.0.0.1", FTPPort = ftpPort, FTPUser = "anonymous",
                    FTPProtocol = (int)TrackingTransferProtocol.Ftp, FTPWebRoot = "/www", UnsubscribeScriptName = "leave.php"
                };
                // The pixel script is deployed only when the current licence policy allows open
                // tracking; the count of one below holds where it doesn't, as on Basic.
                bool deployPixelTrackingScript = Licensing.LicenseManager.CurrentPolicy.AllowTrackOpenRates;

                // No confirmation callback is passed, because the www folder is still empty.
                TrackingDeployResult result = TrackingDeployer.DeployScript(account, null, deployPixelTrackingScript);

                Assert.True(result.Success, result.Message);
                Assert.Equal((1, 1), (result.SuccessCount, result.TotalCount));
                // Exactly one file reaches www, under the account's name for it.
                Assert.Equal("leave.php", Path.GetFileName(Directory.GetFiles(www).Single()));
                string local = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Additional Resources", "unsubscribe.php");
                // The upload has the same text as the local script, so it is renamed but not
                // changed.
                Assert.Equal(File.ReadAllText(local), File.ReadAllText(Path.Combine(www, "leave.php")));

                string asked = null;
                // The callback records the question and declines, so the file already on the
                // server stays as it is and the deployment reports failure.
                result = TrackingDeployer.DeployScript(account, question => { asked = question; return false; }, deployPixelTrackingScript);
                Assert.False(result.Success);
                Assert.Equal("The file '/www/leave.php' already exists on the server. Overwrite it?", asked);
                // The result message gives a line for each declined file, marked X and naming the
                // reason.
                Assert.Contains("X leave.php: Cancelled by user", result.Message);
            }
            finally
            {
                ftp.Kill();
                ftp.WaitForExit(10000);
                Directory.Delete(root, true);
            }
        }
    }
}
