/*
 * Downloads an update installer into a per-user updates folder, checks its SHA-256 against the
 * metadata, and returns a PendingUpdateInstall describing what to run and which executable it
 * replaces. DownloadUpdateAsync drives the flow: it prunes stale files, reuses a cached installer
 * whose hash still matches, or streams the body to a ".download" side file, verifies it, and only
 * then renames it to the final name. Progress goes through the optional IProgress as
 * UpdateDownloadProgress snapshots, which are flagged indeterminate when no size is known. The
 * file name comes from the sanitized version plus the URL's extension, so a given version maps to
 * the same cached path.
 */
using GenericParsing;
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Result of a successful download: the verified installer on disk, the running executable it
    /// targets, and the version string taken from the metadata.
    /// </summary>
    internal sealed class PendingUpdateInstall
    {
        public string InstallerPath { get; set; }

        public string TargetExecutablePath { get; set; }

        public string TargetVersion { get; set; }
    }

    /// <summary>
    /// Snapshot handed to the progress callback; its setters are private, so only the factory
    /// methods below fill it in.
    /// </summary>
    internal sealed class UpdateDownloadProgress
    {
        public string StatusText { get; private set; }

        public long BytesDownloaded { get; private set; }

        public long? TotalBytes { get; private set; }

        public bool IsIndeterminate { get; private set; }

        /// <summary>
        /// IsIndeterminate is true when the length is unknown or not positive. For example, a
        /// response without Content-Length gives TotalBytes null, so a UI can show activity without
        /// a percentage.
        /// </summary>
        public static UpdateDownloadProgress CreateProgress(long bytesDownloaded, long? totalBytes, string statusText)
        {
            return new UpdateDownloadProgress
            {
                BytesDownloaded = bytesDownloaded,
                TotalBytes = totalBytes,
                StatusText = statusText,
                IsIndeterminate = !totalBytes.HasValue || totalBytes.Value <= 0L
            };
        }

        /// <summary>
        /// Text-only message with zero byte counts and no total, used around hash checks where
        /// there is no byte progress to show.
        /// </summary>
        public static UpdateDownloadProgress CreateStatus(string statusText)
        {
            return new UpdateDownloadProgress
            {
                StatusText = statusText,
                IsIndeterminate = true
            };
        }

        /// <summary>
        /// Final message once the installer is in place; it has the same indeterminate, zero-count
        /// shape as a status message.
        /// </summary>
        public static UpdateDownloadProgress CreateCompleted(string statusText)
        {
            return new UpdateDownloadProgress
            {
                StatusText = statusText,
                IsIndeterminate = true
            };
        }
    }

    internal static class AppUpdateManager
    {
        /// <summary>
        /// Size of the copy buffer, 80 KiB per read. Each chunk that is read also triggers one
        /// progress report.
        /// </summary>
        private const int BufferSize = 81920;

        /// <summary>
        /// Throws on null metadata, a missing URL, a non-success HTTP status, or a hash mismatch
        /// after download. A cached installer that fails verification is deleted and downloaded
        /// again.
        /// </summary>
        public static async Task<PendingUpdateInstall> DownloadUpdateAsync(UpdateInfo updateInfo, IProgress<UpdateDownloadProgress> progress = null)
        {
            if (updateInfo == null)
            {
                throw new ArgumentNullException("updateInfo");
            }

            if (string.IsNullOrWhiteSpace(updateInfo.DownloadUrl))
            {
                throw new InvalidOperationException("The update metadata did not include a direct installer URL.");
            }

            string updatesDirectory = GetUpdatesDirectory();
            Directory.CreateDirectory(updatesDirectory);
            // Runs before the cached-file check, so an installer older than 14 days is removed and
            // fetched again even if its hash would still match.
            DeleteOldPackages(updatesDirectory);

            string installerPath = Path.Combine(updatesDirectory, BuildInstallerFileName(updateInfo));
            // Writing to a side file keeps a partial or unverified download from ever sitting at
            // installerPath, which the reuse branch below accepts as soon as its hash matches.
            string downloadPath = installerPath + ".download";

            if (File.Exists(installerPath))
            {
                progress?.Report(UpdateDownloadProgress.CreateStatus("Validating downloaded update..."));

                // When the metadata has no usable expected hash, this returns false, so the cached
                // file is deleted and the download goes ahead.
                if (await VerifyPackageHashAsync(installerPath, updateInfo.PackageSha256).ConfigureAwait(false))
                {
                    Logging.LogEntry("Reusing previously downloaded installer: " + installerPath, true);

                    return CreatePendingInstall(updateInfo, installerPath);
                }

                Logging.LogEntry("Discarding cached installer because verification failed: " + installerPath, true);
                File.Delete(installerPath);
            }

            using (HttpClient httpClient = new HttpClient())
            {
                // The timeout covers the whole request, including reading the body. It is raised
                // well above HttpClient's 100-second default so a large installer is not cut off.
                httpClient.Timeout = TimeSpan.FromMinutes(15.0);

                // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                // streamed to disk instead of being buffered in memory first.
                using (HttpResponseMessage response = await httpClient.GetAsync(updateInfo.DownloadUrl, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();

                    // Null when the server sends no Content-Length, which makes every progress
                    // report in this download indeterminate.
                    long? totalBytes = response.Content.Headers.ContentLength;
                    progress?.Report(UpdateDownloadProgress.CreateProgress(0L, totalBytes, "Downloading update..."));

                    using (Stream responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    using (FileStream fileStream = new FileStream(downloadPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        byte[] buffer = new byte[BufferSize];
                        long totalRead = 0L;
                        int read;

                        while ((read = await responseStream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                        {
                            await fileStream.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                            totalRead += read;

                            progress?.Report(UpdateDownloadProgress.CreateProgress(totalRead, totalBytes, "Downloading update..."));
                        }
                    }
                }
            }

            progress?.Report(UpdateDownloadProgress.CreateStatus("Validating downloaded update..."));

            // Verification runs after the file streams are disposed, so the hash reads the fully
            // written file. A missing expected hash also ends up here and throws.
            if (!await VerifyPackageHashAsync(downloadPath, updateInfo.PackageSha256).ConfigureAwait(false))
            {
                File.Delete(downloadPath);
                throw new InvalidOperationException("The downloaded update package failed integrity verification.");
            }

            // File.Move throws if the target already exists, so any installer already at that path
            // is removed first.
            if (File.Exists(installerPath))
            {
                File.Delete(installerPath);
            }

            File.Move(downloadPath, installerPath);

            Logging.LogEntry("Update installer downloaded to: " + installerPath, true);

            progress?.Report(UpdateDownloadProgress.CreateCompleted("Update downloaded. Closing Virtual Mailer..."));

            return CreatePendingInstall(updateInfo, installerPath);
        }

        /// <summary>
        /// TargetExecutablePath is the path of the currently running executable, not a value read
        /// from the update metadata.
        /// </summary>
        private static PendingUpdateInstall CreatePendingInstall(UpdateInfo updateInfo, string installerPath)
        {
            return new PendingUpdateInstall
            {
                InstallerPath = installerPath,
                TargetExecutablePath = Application.ExecutablePath,
                TargetVersion = updateInfo.LatestVersion
            };
        }

        /// <summary>
        /// Returns false rather than throwing when there is no usable expected hash, and callers
        /// treat that the same as a mismatch.
        /// </summary>
        private static async Task<bool> VerifyPackageHashAsync(string filePath, string expectedSha256)
        {
            if (string.IsNullOrWhiteSpace(expectedSha256))
            {
                return false;
            }

            // Everything except hex digits is stripped, so spaces or colons in the metadata value
            // do not matter. The computed hash is hex without dashes and is compared ignoring
            // case.
            string normalizedExpected = NormalizeHash(expectedSha256);
            if (normalizedExpected.Length == 0)
            {
                return false;
            }

            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (SHA256 sha256 = SHA256.Create())
            {
                // ComputeHash is synchronous and installers can be large, so hashing runs on a
                // thread-pool thread.
                byte[] hashBytes = await Task.Run(() => sha256.ComputeHash(fileStream)).ConfigureAwait(false);
                string actual = BitConverter.ToString(hashBytes).Replace("-", string.Empty);
                return string.Equals(actual, normalizedExpected, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static string NormalizeHash(string value)
        {
            return Regex.Replace(value ?? string.Empty, "[^A-Fa-f0-9]", string.Empty);
        }

        private static string GetUpdatesDirectory()
        {
            string localAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(localAppDataDir, "MisaTro", "VirtualMailer", "Updates");
        }

        private static void DeleteOldPackages(string updatesDirectory)
        {
            try
            {
                // The pattern matches both finished installers and leftover .download files. Any
                // error is logged and swallowed, so a failed cleanup does not stop the download.
                foreach (string filePath in Directory.GetFiles(updatesDirectory, "VirtualMailer-*.*"))
                {
                    // Age is judged by the last write time, so files written within the last 14
                    // days are kept.
                    if (File.GetLastWriteTimeUtc(filePath) < DateTime.UtcNow.AddDays(-14.0))
                    {
                        File.Delete(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogEntry("Non-critical error cleaning old update packages: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Example: version "1.2 beta" with a URL ending in /setup.exe gives
        /// "VirtualMailer-1.2-beta.exe". A version that sanitizes to nothing is replaced by a UTC
        /// timestamp, and a URL without an extension falls back to .msi.
        /// </summary>
        private static string BuildInstallerFileName(UpdateInfo updateInfo)
        {
            string safeVersion = SanitizeFileNamePart(updateInfo.LatestVersion);
            if (string.IsNullOrWhiteSpace(safeVersion))
            {
                safeVersion = DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }

            string extension = ".msi";
            Uri downloadUri;
            if (Uri.TryCreate(updateInfo.DownloadUrl, UriKind.Absolute, out downloadUri))
            {
                // AbsolutePath excludes the query string, so a URL like .../app.msi?token=x still
                // yields .msi.
                string fromUrl = Path.GetExtension(downloadUri.AbsolutePath);
                if (!string.IsNullOrWhiteSpace(fromUrl))
                {
                    extension = fromUrl;
                }
            }

            return "VirtualMailer-" + safeVersion + extension;
        }

        /// <summary>
        /// Example: " v1/2 " trims to "v1/2", and the slash becomes "-", giving "v1-2". Runs of
        /// dashes collapse to one and dashes at the ends are dropped, so "--" on its own yields an
        /// empty string.
        /// </summary>
        private static string SanitizeFileNamePart(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            string sanitized = Regex.Replace(value.Trim(), "[^A-Za-z0-9._-]", "-");
            sanitized = Regex.Replace(sanitized, "-{2,}", "-");
            return sanitized.Trim('-');
        }
    }
}
