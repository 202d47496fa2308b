/*
 * Loads, verifies and holds the active license, and falls back to a Basic license whenever the
 * stored token is missing, invalid or no longer valid. A token is stored on disk encrypted with
 * DPAPI and must carry an RSA-PSS signature made over its JSON payload. Initialize sets
 * CurrentLicense, and the Can* checks read CurrentLicense and the policy built from it.
 * Time-limited Professional licenses are treated as trials. They are checked against a timestamp
 * kept through KeyStore, which only moves forward, and against a trusted network clock, so turning
 * the system clock back does not extend the trial.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using VirtualMailer.Helpers;

namespace VirtualMailer.Licensing
{
    public static class LicenseManager
    {
        // 2048-bit RSA Public Key XML
        private const string PublicKeyXml =
            "<RSAKeyValue><Modulus>zkFRhxc30EzeZW86Yws5jzZGZPp70ie8XvDJdZCBH7Qo3I1tq9DVB3MxT0dRl4whk2p/pTNzuFnjzb8T0b8q9T65lLcg9ZMSc5FdALaXTM7LSYDdpI7bh9vwJum8Pts2q17ttRiv/umJSo3bptNFfC0nmDDU779QI81sl8OGJQogA+zXtdrhPwzik5eFnGbWEEbPFutxNi+VR+fI/5Y6lv5a52wnAKGhcKIP80Bw6G7qAHCGhCXfBmBJTEg6Bp9GLI9rqpAtJh5ginb9KDvT1cG/+cKnYPy9xO1sDDOPSqGNGlNlY/KGPdCKVCaNWFfPvengNQ5zj+bQyDEgeSd7mQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        /// <summary>
        /// A local clock may fall up to 10 minutes behind the last good time before it counts as
        /// rolled back. Trusted time is fetched again once 72 hours have passed since the last
        /// check, and each fetch may wait up to 10 seconds.
        /// </summary>
        private const double TrialClockToleranceMinutes = 10;
        private const double TrialRefreshGraceHours = 72;
        private const int TrialTrustedTimeTimeoutSeconds = 10;

        public static License CurrentLicense { get; private set; }

        /// <summary>
        /// Built fresh from CurrentLicense on every read, so it always matches the license now in
        /// use. With no license it gives the Basic policy.
        /// </summary>
        public static LicensePolicy CurrentPolicy
        {
            get
            {
                return LicensePolicy.ForType(CurrentLicense != null ? CurrentLicense.Type : LicenseType.Basic);
            }
        }

        /// <summary>
        /// Sets CurrentLicense. Any exception in verification or trial checks is swallowed, and the
        /// code falls through to the Basic fallback at the end.
        /// </summary>
        public static void Initialize()
        {
            string token = LoadLicenseString();
            if (!string.IsNullOrEmpty(token))
            {
                try
                {
                    License license = Verify(token);
                    DateTime expirationUtc = NormalizeToUtc(license.Expiration);

                    // Perpetual licenses need no trial tracking, so any saved trial state is
                    // deleted.
                    if (IsPerpetualExpiration(expirationUtc))
                    {
                        CurrentLicense = license;
                        KeyStore.DeleteLicenseState();
                        return;
                    }

                    // A Professional license with a real expiration goes through the trial checks.
                    // If they fail, the license is not used and the code falls through to Basic.
                    if (license.Type == LicenseType.Professional)
                    {
                        if (ValidateProfessionalTrialLicense(license, expirationUtc))
                        {
                            CurrentLicense = license;
                            return;
                        }
                    }
                    else if (expirationUtc > DateTime.UtcNow)
                    {
                        // Other licenses with a real expiration are used only until that UTC time,
                        // with no clock checks.
                        CurrentLicense = license;
                        return;
                    }
                }
                catch (Exception)
                {
                    // Invalid token/signature; fall back to Basic
                }
            }

            // Fallback to Basic Perpetual Edition
            CurrentLicense = new License { Id = Guid.NewGuid(), Type = LicenseType.Basic, Name = "Basic User", Email = "", IssuedAt = DateTime.UtcNow, Expiration = DateTime.MaxValue };
        }

        /// <summary>
        /// Returns true only when the trial is still within its term, judged by the local clock
        /// and, when a check is due, by trusted time. It saves the updated state on success, and
        /// also when the trial is found expired.
        /// </summary>
        private static bool ValidateProfessionalTrialLicense(License license, DateTime expirationUtc)
        {
            if (expirationUtc <= DateTime.UtcNow)
                return false;

            var state = KeyStore.LoadLicenseState();
            // State saved for a different license, or for none, is reset, so a new license starts
            // with a new first-run check.
            if (state.LicenseId == Guid.Empty || state.LicenseId != license.Id)
            {
                state.LicenseId = license.Id;
                state.LastGoodUtc = DateTime.MinValue;
                state.LastCheckUtc = DateTime.MinValue;
                state.LastTrustedSource = "None";
            }

            DateTime localUtc = DateTime.UtcNow;
            // Example: if the last good time is 12:00, a local clock at 11:55 passes and one at
            // 11:45 is blocked as a rollback.
            if (state.LastGoodUtc != DateTime.MinValue &&
                localUtc < state.LastGoodUtc.AddMinutes(-TrialClockToleranceMinutes))
            {
                Logging.LogEntry($"License Trial Blocked [InstallId: {state.InstallId}] Clock rollback detected.", true);
                return false;
            }

            DateTime judgeUtc = localUtc;

            // Trusted time is needed on the first check and again once 72 hours have passed since
            // the last one. In between, the local clock is used to judge.
            if (state.LastCheckUtc == DateTime.MinValue ||
                (localUtc - state.LastCheckUtc).TotalHours >= TrialRefreshGraceHours)
            {
                DateTime? trustedUtc = GetTrustedUtcNowSync();
                if (trustedUtc.HasValue)
                {
                    judgeUtc = trustedUtc.Value;
                    state.LastCheckUtc = localUtc;
                    state.LastTrustedSource = "time.php";
                }
                else
                {
                    // When the fetch fails on the first run, the trial is blocked, since no
                    // trusted check has ever passed.
                    if (state.LastCheckUtc == DateTime.MinValue)
                    {
                        Logging.LogEntry($"License Trial Blocked [InstallId: {state.InstallId}] First-run trusted time unavailable.", true);
                        return false;
                    }

                    // When a check is due but trusted time cannot be fetched, the trial is blocked
                    // until a fetch succeeds.
                    if ((localUtc - state.LastCheckUtc).TotalHours >= TrialRefreshGraceHours)
                    {
                        Logging.LogEntry($"License Trial Blocked [InstallId: {state.InstallId}] Trusted time refresh overdue.", true);
                        return false;
                    }
                }
            }

            // Once a saved good time lies past expiration, the trial stays blocked even if the
            // clock is later set back.
            if (state.LastGoodUtc != DateTime.MinValue && state.LastGoodUtc > expirationUtc)
            {
                Logging.LogEntry($"License Trial Blocked [InstallId: {state.InstallId}] Trial previously passed expiration.", true);
                return false;
            }

            // Saving the time seen past expiration makes the check above block every later run.
            if (judgeUtc > expirationUtc)
            {
                state.LastGoodUtc = judgeUtc;
                KeyStore.SaveLicenseState(state);
                return false;
            }

            // Moves the last good time forward to the larger of the judging time and the local
            // time, so it never goes back.
            if (judgeUtc > state.LastGoodUtc)
            {
                state.LastGoodUtc = judgeUtc;
            }
            else if (localUtc > state.LastGoodUtc)
            {
                state.LastGoodUtc = localUtc;
            }

            KeyStore.SaveLicenseState(state);
            return true;
        }

        /// <summary>
        /// Blocks the caller for up to 10 seconds. A timeout or any exception, which is logged,
        /// returns null, so the caller treats trusted time as unavailable.
        /// </summary>
        private static DateTime? GetTrustedUtcNowSync()
        {
            try
            {
                var task = TrustedTimeClient.GetTrustedUtcNowAsync();
                if (task.Wait(TimeSpan.FromSeconds(TrialTrustedTimeTimeoutSeconds)))
                    return task.Result;
            }
            catch (Exception ex)
            {
                Logging.LogEntry("License Trial trusted-time check failed: " + ex.Message, true);
            }

            return null;
        }

        /// <summary>
        /// Checks the token's signature with the embedded public key and returns the license parsed
        /// from it. It throws with a short message on any format, encoding, signature, JSON or type
        /// error, and Initialize catches these.
        /// </summary>
        public static License Verify(string licenseToken)
        {
            if (string.IsNullOrWhiteSpace(licenseToken))
                throw new ArgumentException("License token cannot be empty.");

            // Expected form: "VMLicense||", then base64 JSON, then "||.||", then the base64
            // signature. Base64 never contains '|', so a valid token splits into exactly two
            // parts.
            string[] parts = licenseToken.Split(new[] { "||.||" }, StringSplitOptions.None);
            if (parts.Length != 2)
                throw new Exception("Invalid license format.");

            string payloadPart = parts[0];
            string signaturePart = parts[1];

            if (!payloadPart.StartsWith("VMLicense||"))
                throw new Exception("Invalid license prefix.");

            string payloadBase64 = payloadPart.Substring("VMLicense||".Length);

            byte[] payloadBytes;
            byte[] signatureBytes;
            try
            {
                payloadBytes = Convert.FromBase64String(payloadBase64);
                signatureBytes = Convert.FromBase64String(signaturePart);
            }
            catch (FormatException)
            {
                throw new Exception("Invalid license encoding.");
            }

            License license;
            // BouncyCastle's PSS verifier (MGF1 and a salt as long as the hash, as RSASignaturePadding.Pss):
            // Mono has no RSACng, and its RSA classes have no PSS padding.
            var rsa = new PssSigner(new RsaEngine(), new Sha256Digest());
            {
                try
                {
                    RSAParameters key = ParseRsaPublicKeyXml(PublicKeyXml);
                    rsa.Init(false, new RsaKeyParameters(false, new Org.BouncyCastle.Math.BigInteger(1, key.Modulus), new Org.BouncyCastle.Math.BigInteger(1, key.Exponent)));
                }
                catch (Exception)
                {
                    throw new Exception("Public key configuration error.");
                }

                // The signature covers the raw payload bytes, checked before they are decoded. A
                // CryptoException during the check counts as a failed signature.
                rsa.BlockUpdate(payloadBytes, 0, payloadBytes.Length);
                bool verified;
                try { verified = rsa.VerifySignature(signatureBytes); }
                catch (CryptoException) { verified = false; }

                if (!verified)
                    throw new Exception("License signature is invalid or tampered.");
            }

            // JSON is parsed only after the signature has passed.
            string jsonStr = Encoding.UTF8.GetString(payloadBytes);

            license = JsonConvert.DeserializeObject<License>(jsonStr);
            if (license == null)
                throw new Exception("License payload is malformed.");

            // Rejects numeric type values that are not in LicenseType, which the JSON parser would
            // otherwise accept.
            if (!Enum.IsDefined(typeof(LicenseType), license.Type))
                throw new Exception("License type is invalid.");

            return license;
        }

        /// <summary>
        /// Reads the base64 Modulus and Exponent from the RSAKeyValue XML into big-endian byte
        /// arrays. The caller turns them into unsigned BigIntegers.
        /// </summary>
        private static RSAParameters ParseRsaPublicKeyXml(string xml)
        {
            XElement root = XDocument.Parse(xml).Root;
            if (root == null || root.Name.LocalName != "RSAKeyValue")
                throw new Exception("Invalid RSA public key format.");

            string modulusText = root.Element("Modulus")?.Value;
            string exponentText = root.Element("Exponent")?.Value;
            if (string.IsNullOrWhiteSpace(modulusText) || string.IsNullOrWhiteSpace(exponentText))
                throw new Exception("RSA public key is missing Modulus or Exponent.");

            return new RSAParameters
            {
                Modulus = Convert.FromBase64String(modulusText),
                Exponent = Convert.FromBase64String(exponentText)
            };
        }

        /// <summary>
        /// Stores the token in the per-user application data folder, creating the folder if needed,
        /// and then reloads. A token that fails verification is still written, but the reload
        /// leaves the Basic license active.
        /// </summary>
        public static void SaveLicenseString(string licenseToken)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string dir = Path.Combine(appData, "ZenvaNoSoftware", "VirtualMailer");
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            string path = Path.Combine(dir, "vmlicense.dat");
            
            // Encrypt using DPAPI before writing
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(licenseToken);
            // CurrentUser scope means only the same Windows user can decrypt the file.
            byte[] protectedBytes = ProtectedData.Protect(plainTextBytes, null, DataProtectionScope.CurrentUser);
            
            File.WriteAllBytes(path, protectedBytes);

            // Immediately re-initialize to update the active license
            Initialize();
        }

        /// <summary>
        /// Describes CurrentLicense for display. Trials that failed validation never become
        /// CurrentLicense, so they show as Basic.
        /// </summary>
        public static string GetLicenseStatus()
        {
            if (CurrentLicense == null)
                return "No License Found";

            if (CurrentLicense.Type == LicenseType.Professional)
            {
                DateTime expirationUtc = NormalizeToUtc(CurrentLicense.Expiration);
                if (IsPerpetualExpiration(expirationUtc))
                    return "Professional License - Perpetual";

                if (expirationUtc > DateTime.UtcNow)
                {
                    // Rounds up, so 2.1 days left shows as 3 Days Remaining.
                    int daysRemaining = (int)Math.Ceiling((expirationUtc - DateTime.UtcNow).TotalDays);
                    return $"Professional Trial - {Math.Max(0, daysRemaining)} Days Remaining";
                }
                else
                    return "Professional Trial Expired - Basic Version Enabled";
            }
            else if (CurrentLicense.Type == LicenseType.Agency)
            {
                DateTime expirationUtc = NormalizeToUtc(CurrentLicense.Expiration);
                if (IsPerpetualExpiration(expirationUtc))
                    return "Agency License - Perpetual (Multiple Database Support Enabled)";
                
                if (expirationUtc <= DateTime.UtcNow)
                    return $"Agency License Expired - Basic Version Enabled";
                
                return $"Agency License Active (Expires {expirationUtc:MMMM d, yyyy})";
            }
            else if (CurrentLicense.Type == LicenseType.Basic)
            {
                return "Basic Version (Free Perpetual Edition)";
            }
            else
            {
                return $"Current Status: {CurrentLicense.Type}";
            }
        }

        public static bool IsPerpetualExpiration(DateTime expirationUtc)
        {
            DateTime normalized = NormalizeToUtc(expirationUtc);
            // Expirations at DateTime.MaxValue, or 50 or more years ahead, count as perpetual.
            return normalized == DateTime.MaxValue || normalized >= DateTime.UtcNow.AddYears(50);
        }

        private static DateTime NormalizeToUtc(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Utc)
                return dateTime;

            if (dateTime.Kind == DateTimeKind.Local)
                return dateTime.ToUniversalTime();

            // An expiration with unspecified kind, as can come from JSON, is taken as already UTC
            // and not converted.
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }

        private static string LoadLicenseString()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string path = Path.Combine(appData, "ZenvaNoSoftware", "VirtualMailer", "vmlicense.dat");
            if (File.Exists(path))
            {
                try
                {
                    byte[] protectedBytes = File.ReadAllBytes(path);
                    // If decryption fails for any reason, the file is read again as plain UTF-8
                    // text. That text still has to pass Verify. Any read error returns null.
                    byte[] unprotectedBytes = ProtectedData.Unprotect(protectedBytes, null, DataProtectionScope.CurrentUser);
                    return Encoding.UTF8.GetString(unprotectedBytes);
                }
                catch
                {
                    // Fallback for unencrypted file
                    try
                    {
                        return File.ReadAllText(path, Encoding.UTF8);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            return null;
        }
    }
}
