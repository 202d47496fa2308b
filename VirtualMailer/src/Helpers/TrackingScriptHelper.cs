/*
 * Validates and normalizes a user-entered tracking folder URL and PHP script file names, then
 * joins them into pixel-tracking and unsubscribe URLs. Blank input is valid and normalizes to an
 * empty string. The URL builders return "" whenever the base is blank or invalid, so callers can
 * treat "" as no tracking configured. An invalid script name falls back to the default name rather
 * than failing the URL.
 */
using System;
using System.IO;

namespace VirtualMailer.Helpers
{
    internal static class TrackingScriptHelper
    {
        /// <summary>
        /// The two source names are the script file names removed from old full-script URLs. The
        /// two default names hold the same values and serve as fallbacks in the URL builders.
        /// </summary>
        internal const string PixelTrackingSourceFileName = "pixel_tracking.php";
        internal const string UnsubscribeSourceFileName = "unsubscribe.php";
        internal const string DefaultPixelTrackingFileName = "pixel_tracking.php";
        internal const string DefaultUnsubscribeFileName = "unsubscribe.php";

        /// <summary>
        /// Blank input returns true with both outputs empty. Otherwise the input must be an
        /// absolute http or https URL with no query string and no fragment. A last path segment
        /// that contains a dot is treated as a file name. Example: path "/track/Pixel_Tracking.PHP"
        /// is lowercased to match a known script, which is stripped to leave "/track/". Path
        /// "/track" has no dot, so it stays as is and becomes "/track/". Path "/track/index.html"
        /// and path "/v1.2" are both rejected.
        /// </summary>
        internal static bool TryNormalizeTrackingBaseUrl(string input, out string normalizedUrl, out string errorMessage)
        {
            normalizedUrl = "";
            errorMessage = "";

            if (string.IsNullOrWhiteSpace(input))
            {
                return true;
            }

            if (!Uri.TryCreate(input.Trim(), UriKind.Absolute, out Uri uriResult))
            {
                errorMessage = "Tracking URL must be a full URL including http:// or https://.";
                return false;
            }

            if (uriResult.Scheme != Uri.UriSchemeHttp && uriResult.Scheme != Uri.UriSchemeHttps)
            {
                errorMessage = "Tracking URL must start with http:// or https://.";
                return false;
            }

            if (!string.IsNullOrEmpty(uriResult.Query) || !string.IsNullOrEmpty(uriResult.Fragment))
            {
                errorMessage = "Tracking URL should not include query parameters or fragments.";
                return false;
            }

            string normalizedPath = uriResult.AbsolutePath ?? "";
            string fileName = Path.GetFileName(normalizedPath);
            if (!string.IsNullOrEmpty(fileName) && fileName.Contains("."))
            {
                string normalizedFileName = fileName.ToLowerInvariant();
                // Legacy compatibility: migrate old full script URLs by stripping known script filenames.
                if (normalizedFileName == PixelTrackingSourceFileName || normalizedFileName == UnsubscribeSourceFileName)
                {
                    normalizedPath = normalizedPath.Substring(0, normalizedPath.Length - fileName.Length);
                }
                else
                {
                    errorMessage = "Please enter only the folder URL (do not include a file name).";
                    return false;
                }
            }

            // Trailing slashes are collapsed to exactly one, so a script name can be appended
            // directly.
            normalizedPath = normalizedPath.TrimEnd('/') + "/";

            // Passing -1 for a default port makes UriBuilder leave the port out. Only the scheme,
            // host, port and path carry over, so any user info in the input is dropped.
            UriBuilder normalizedBuilder = new UriBuilder(uriResult.Scheme, uriResult.Host, uriResult.IsDefaultPort ? -1 : uriResult.Port, normalizedPath);
            normalizedUrl = normalizedBuilder.Uri.ToString();
            return true;
        }

        /// <summary>
        /// This returns true only when the input normalizes to a non-empty URL with the https
        /// scheme.
        /// </summary>
        internal static bool IsHttpsTrackingBaseUrl(string input)
        {
            if (!TryNormalizeTrackingBaseUrl(input, out string normalizedUrl, out _))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(normalizedUrl))
            {
                return false;
            }
            return Uri.TryCreate(normalizedUrl, UriKind.Absolute, out Uri uri) && uri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// The out value is preset to defaultFileName, so blank input and failed validation both
        /// leave the default in place. The name must contain no folder part, which is why
        /// "scripts/open.php" fails. It must also end in ".php" in any letter case. A valid name is
        /// returned trimmed, with its case kept as typed.
        /// </summary>
        internal static bool TryNormalizeScriptFileName(string input, out string normalizedFileName, out string errorMessage, string defaultFileName)
        {
            normalizedFileName = defaultFileName ?? "";
            errorMessage = "";

            if (string.IsNullOrWhiteSpace(input))
            {
                return true;
            }

            string trimmed = input.Trim();
            string fileName = Path.GetFileName(trimmed);
            if (!string.Equals(trimmed, fileName, StringComparison.OrdinalIgnoreCase))
            {
                errorMessage = "Script name must be a file name only (no folders).";
                return false;
            }

            if (!fileName.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
            {
                errorMessage = "Script name must end with .php.";
                return false;
            }

            normalizedFileName = fileName;
            return true;
        }

        /// <summary>
        /// Example: base path "/track" with script name " Open.php " gives the normalized base
        /// ending in "/track/", followed by "Open.php".
        /// </summary>
        internal static string GetPixelTrackingUrl(string baseUrl, string scriptFileName)
        {
            if (!TryNormalizeTrackingBaseUrl(baseUrl, out string normalizedBaseUrl, out _))
            {
                return "";
            }
            if (string.IsNullOrEmpty(normalizedBaseUrl))
            {
                return "";
            }
            if (!TryNormalizeScriptFileName(scriptFileName, out string normalizedPixelFileName, out _, DefaultPixelTrackingFileName))
            {
                normalizedPixelFileName = DefaultPixelTrackingFileName;
            }
            return normalizedBaseUrl + normalizedPixelFileName;
        }

        /// <summary>
        /// This overload passes the default name, so the result is the normalized base followed by
        /// the default pixel script name.
        /// </summary>
        internal static string GetPixelTrackingUrl(string baseUrl)
        {
            return GetPixelTrackingUrl(baseUrl, DefaultPixelTrackingFileName);
        }

        internal static string GetUnsubscribeUrl(string baseUrl, string scriptFileName)
        {
            if (!TryNormalizeTrackingBaseUrl(baseUrl, out string normalizedBaseUrl, out _))
            {
                return "";
            }
            if (string.IsNullOrEmpty(normalizedBaseUrl))
            {
                return "";
            }
            if (!TryNormalizeScriptFileName(scriptFileName, out string normalizedUnsubscribeFileName, out _, DefaultUnsubscribeFileName))
            {
                normalizedUnsubscribeFileName = DefaultUnsubscribeFileName;
            }
            return normalizedBaseUrl + normalizedUnsubscribeFileName;
        }

        /// <summary>
        /// This overload passes the default name, so the result is the normalized base followed by
        /// the default unsubscribe script name.
        /// </summary>
        internal static string GetUnsubscribeUrl(string baseUrl)
        {
            return GetUnsubscribeUrl(baseUrl, DefaultUnsubscribeFileName);
        }
    }
}
