/*
 * Fetches the current UTC time from a remote service and accepts it only after several checks. The
 * response must echo a fresh random nonce and name the expected key ID. It must also carry a valid
 * RSA SHA-256 signature over its time, nonce and key ID. Its time must parse and lie within 10
 * minutes of the local clock. Every failure, including network errors, is logged and returns null,
 * so the method never throws to its caller. One shared HttpClient with a 10-second timeout serves
 * all calls.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VirtualMailer.Helpers
{
    internal static class TrustedTimeClient
    {
        /// <summary>
        /// This single instance is reused across calls. Its timeout bounds each request at 10
        /// seconds.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        // Public key used to verify trusted time signatures.
        private const string PublicKeyXml =
            "<RSAKeyValue><Modulus>t7N5LVYdpPjpReS1Expt8UHfqjLr28/+xmwfBnhdLAxCSmjPvWhNsRTCgzq9VZxt3ksWL/R/Uj6OzbTSgaxVAP1tdVDKhyOF68bf7OYKMxW3jFoq2oQ4EoazVz0tEx36XAhgj4pUuUjGug1a2Ee8w4OMji/IAZyagJLpSM3LqpG/brI2hZIcyCHTkUA0OL63vwe+7FBVY+j1FvfkiBrEOw1VXElYnj0jGhcRunfBukcZWVQprP2BFVc1IEvhLYp6gX5ub0Dvw5XU8wD/tKJ+agh6wLjRZw3u6zP7G1/v3SvDa3szphRbANmwbjkgTdunmfXja9ayLc2sNpYG0oku9Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public static async Task<DateTime?> GetTrustedUtcNowAsync()
        {
            try
            {
                // A new GUID is used for each call and must come back unchanged. An earlier
                // response replayed later carries a different nonce and is rejected.
                string nonce = Guid.NewGuid().ToString();
                string url = $"https://vendor.example/api/licensing/v1/trusted-time/?nonce={Uri.EscapeDataString(nonce)}";

                string jsonResponse = await _httpClient.GetStringAsync(url);
                TimeResponse data = JsonConvert.DeserializeObject<TimeResponse>(jsonResponse);

                // All four fields are required. A missing field ends the call before any signature
                // work.
                if (data == null || string.IsNullOrEmpty(data.Utc) || string.IsNullOrEmpty(data.Nonce) || string.IsNullOrEmpty(data.Kid) || string.IsNullOrEmpty(data.Sig))
                {
                    Logging.LogEntry("TrustedTime: Invalid response structure.", true);
                    return null;
                }

                if (data.Nonce != nonce)
                {
                    Logging.LogEntry("TrustedTime: Nonce mismatch.", true);
                    return null;
                }

                // Only key ID "k1" is accepted. Supporting another key needs a change here and a
                // matching public key.
                if (data.Kid != "k1")
                {
                    Logging.LogEntry($"TrustedTime: Unexpected key ID '{data.Kid}'.", true);
                    return null;
                }

                if (!VerifySignature(data))
                {
                    Logging.LogEntry("TrustedTime: Signature verification failed.", true);
                    return null;
                }

                // RoundtripKind keeps a "Z" or offset suffix. A string with no zone parses as
                // Unspecified, and ToUniversalTime then treats it as local time.
                if (!DateTime.TryParse(data.Utc, null, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime serverTime))
                {
                    Logging.LogEntry("TrustedTime: Invalid UTC format.", true);
                    return null;
                }

                serverTime = serverTime.ToUniversalTime();

                // Freshness check (±10 minutes)
                DateTime now = DateTime.UtcNow;
                // Example: a server time of 12:00:00 against a local time of 12:12:00 gives a
                // drift of −12 minutes, so the result is null. A local clock more than 10 minutes
                // off makes every call fail.
                TimeSpan drift = serverTime - now;
                
                if (Math.Abs(drift.TotalMinutes) > 10)
                {
                    Logging.LogEntry($"TrustedTime: Freshness check failed. Drift: {drift.TotalMinutes:F2} minutes.", true);
                    return null;
                }

                return serverTime;
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"TrustedTime: Request failed. {ex.Message}", true);
                return null;
            }
        }

        /// <summary>
        /// The signed text is the utc, nonce and kid strings joined by "\n" exactly as received and
        /// encoded as UTF-8. RSACryptoServiceProvider checks the base64 signature using PKCS#1 v1.5
        /// padding with SHA-256. Bad base64 or any other error is logged and returns false.
        /// </summary>
        private static bool VerifySignature(TimeResponse data)
        {
            try
            {
                string canonical = $"{data.Utc}\n{data.Nonce}\n{data.Kid}";
                byte[] canonicalBytes = Encoding.UTF8.GetBytes(canonical);
                byte[] sigBytes = Convert.FromBase64String(data.Sig);

                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(PublicKeyXml);
                    return rsa.VerifyData(canonicalBytes, CryptoConfig.MapNameToOID("SHA256"), sigBytes);
                }
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"TrustedTime: Signature verification error. {ex.Message}", true);
                return false;
            }
        }

        /// <summary>
        /// This maps the four lowercase JSON fields of the time response onto properties.
        /// </summary>
        private class TimeResponse
        {
            [JsonProperty("utc")]
            public string Utc { get; set; }

            [JsonProperty("nonce")]
            public string Nonce { get; set; }

            [JsonProperty("kid")]
            public string Kid { get; set; }

            [JsonProperty("sig")]
            public string Sig { get; set; }
        }
    }
}
