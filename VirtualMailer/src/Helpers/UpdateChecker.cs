/*
 * Finds out whether a newer release exists by downloading JSON version metadata and comparing its
 * latestVersion with the executing assembly's version. The method always returns an UpdateInfo. A
 * non-success HTTP status, missing or unreadable metadata, a timeout, a network error or any other
 * exception is logged. Each of those cases yields UpdateAvailable false, with only CurrentVersion
 * filled in. Nothing is downloaded here; callers act on DownloadUrl and PackageSha256.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VirtualMailer.Helpers
{
    public static class UpdateChecker
    {
        /// <summary>
        /// This 5-second limit is applied to the request and is also quoted in the timeout log
        /// message.
        /// </summary>
        private const int TimeoutSeconds = 5;

        /// <summary>
        /// Constants.VersionCheckUrl, unless the appSettings entry "VersionCheckUrl" names another address.
        /// </summary>
        private static string VersionCheckUrl => ConfigurationManager.AppSettings["VersionCheckUrl"] ?? Constants.VersionCheckUrl;

        public static async Task<UpdateInfo> CheckForUpdateAsync()
        {
            Logging.LogEntry("Starting update check...", true);
            try
            {
                string currentVersion = GetCurrentVersion();
                Logging.LogEntry($"Current application version: {currentVersion}", true);
                Logging.LogEntry("Fetching version metadata from: " + VersionCheckUrl, true);

                // A new client is created for each check and disposed when the check ends.
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(TimeoutSeconds);
                    HttpResponseMessage response = await client.GetAsync(VersionCheckUrl);
                    if (!response.IsSuccessStatusCode)
                    {
                        Logging.LogEntry($"Update check failed: HTTP {response.StatusCode}", true);
                        return new UpdateInfo { UpdateAvailable = false, CurrentVersion = currentVersion };
                    }

                    string json = await response.Content.ReadAsStringAsync();
                    Logging.LogEntry("Successfully downloaded version metadata", true);

                    // Empty or "null" JSON deserializes to null, and that case is handled by the
                    // check below.
                    VersionMetadata metadata = JsonConvert.DeserializeObject<VersionMetadata>(json);
                    if (metadata == null || string.IsNullOrEmpty(metadata.LatestVersion))
                    {
                        Logging.LogEntry("Update check failed: Invalid version metadata", true);
                        return new UpdateInfo { UpdateAvailable = false, CurrentVersion = currentVersion };
                    }

                    Logging.LogEntry($"Latest available version: {metadata.LatestVersion}", true);

                    bool updateAvailable = IsNewerVersion(currentVersion, metadata.LatestVersion);
                    if (updateAvailable)
                    {
                        Logging.LogEntry($"Update available: {metadata.LatestVersion} (current: {currentVersion})", true);
                    }
                    else
                    {
                        Logging.LogEntry("Application is up to date", true);
                    }

                    return new UpdateInfo
                    {
                        UpdateAvailable = updateAvailable,
                        LatestVersion = metadata.LatestVersion,
                        ReleaseDate = metadata.ReleaseDate,
                        DownloadUrl = metadata.DownloadUrl,
                        CurrentVersion = currentVersion,
                        PackageSha256 = !string.IsNullOrWhiteSpace(metadata.PackageSha256) ? metadata.PackageSha256 : metadata.Sha256
                    };
                }
            }
            catch (TaskCanceledException)
            {
                // In this framework an HttpClient timeout surfaces as TaskCanceledException, so it
                // is caught here. The two specific catches must stay ahead of the general
                // Exception catch.
                Logging.LogEntry($"Update check timed out after {TimeoutSeconds} seconds", true);
                return new UpdateInfo { UpdateAvailable = false, CurrentVersion = GetCurrentVersion() };
            }
            catch (HttpRequestException ex)
            {
                Logging.LogEntry($"Update check failed: Network error - {ex.Message}", true);
                return new UpdateInfo { UpdateAvailable = false, CurrentVersion = GetCurrentVersion() };
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"Update check failed: {ex.Message}", true);
                Logging.ErrLogger(ex, "UpdateChecker.CheckForUpdateAsync");
                return new UpdateInfo { UpdateAvailable = false, CurrentVersion = GetCurrentVersion() };
            }
        }

        private static string GetCurrentVersion()
        {
            try
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                return $"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
            }
            catch
            {
                return "0.0.0.0";
            }
        }

        private static bool IsNewerVersion(string currentVersion, string remoteVersion)
        {
            try
            {
                Version current = new Version(currentVersion);
                return new Version(remoteVersion) > current;
            }
            catch
            {
                return false;
            }
        }

        private class VersionMetadata
        {
            [JsonProperty("latestVersion")]
            public string LatestVersion { get; set; }

            [JsonProperty("releaseDate")]
            public string ReleaseDate { get; set; }

            [JsonProperty("downloadUrl")]
            public string DownloadUrl { get; set; }

            [JsonProperty("sha256")]
            public string Sha256 { get; set; }

            [JsonProperty("packageSha256")]
            public string PackageSha256 { get; set; }

            [JsonProperty("releaseNotes")]
            public string ReleaseNotes { get; set; }

            [JsonProperty("minimumVersion")]
            public string MinimumVersion { get; set; }

            [JsonProperty("changelogUrl")]
            public string ChangelogUrl { get; set; }
        }
    }

    /// <summary>
    /// This is a plain result carrier. On failure paths every field except CurrentVersion and
    /// UpdateAvailable is left null.
    /// </summary>
    public class UpdateInfo
    {
        public bool UpdateAvailable { get; set; }
        public string LatestVersion { get; set; }
        public string ReleaseDate { get; set; }
        public string DownloadUrl { get; set; }
        public string CurrentVersion { get; set; }
        public string PackageSha256 { get; set; }
    }
}
