/*
 * Stores three files in a folder under the user's local application data, each encrypted with
 * Windows DPAPI for the current user, so only the same user on the same machine can read them
 * back. The master key file holds 48 bytes: a 16-byte IV followed by a 32-byte key. The two JSON
 * state objects are written through a temp file and then moved or replaced. Key loading and saving
 * throw on failure. State loading falls back to a new default object, and state saving or deleting
 * only logs errors.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Text;
using Newtonsoft.Json.Linq;
using VirtualMailer.Models;

namespace VirtualMailer.Helpers
{
    internal static class KeyStore
    {
        private static readonly string KeyFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "ZenvaNoSoftware",
            "VirtualMailer",
            "master.key");

        internal static readonly string BetaStateFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "ZenvaNoSoftware",
            "VirtualMailer",
            "beta.state");

        internal static readonly string LicenseStateFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "ZenvaNoSoftware",
            "VirtualMailer",
            "license.state");

        /// <summary>
        /// Only checks that the file exists; it does not check that the file decrypts or has the
        /// right length.
        /// </summary>
        internal static bool KeyExists()
        {
            Logging.LogEntry($"Checking for master key: {KeyFilePath}", consoleOut:true);
            return File.Exists(KeyFilePath);
        }

        /// <summary>
        /// A missing file throws FileNotFoundException before the try block, so that case is not
        /// wrapped. Any failure after it is wrapped in a general Exception, including a decrypted
        /// length other than 48.
        /// </summary>
        internal static void LoadKeys(out byte[] key, out byte[] iv)
        {
            if (!File.Exists(KeyFilePath))
                throw new FileNotFoundException("Master Key file not found. Key Provisioning required.");

            try
            {
                byte[] encryptedData = File.ReadAllBytes(KeyFilePath);
                // Decrypt using Windows Data Protection API (User Scope)
                byte[] decryptedData = ProtectedData.Unprotect(encryptedData, null, DataProtectionScope.CurrentUser);

                // Format: [IV] + [Key] (16 bytes + 32 bytes = 48 bytes)
                if (decryptedData.Length != 48)
                    throw new Exception("Invalid Key File format.");

                // The slices must match SaveKeys' layout: bytes 0 to 15 are the IV and bytes 16 to
                // 47 are the key.
                iv = new byte[16];
                key = new byte[32];
                Array.Copy(decryptedData, 0, iv, 0, 16);
                Array.Copy(decryptedData, 16, key, 0, 32);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to load or decrypt Master Key. Ensure this is the same User/PC that provisioned it.", ex);
            }
        }

        /// <summary>
        /// Requires a 32-byte key and a 16-byte IV. The IV goes first in the combined buffer, and
        /// LoadKeys reads it back in that order.
        /// </summary>
        internal static void SaveKeys(byte[] key, byte[] iv)
        {
            if (key.Length != 32 || iv.Length != 16)
                throw new ArgumentException("Invalid Key/IV length.");

            try
            {
                // Combine IV + Key for storage
                byte[] combined = new byte[48];
                Array.Copy(iv, 0, combined, 0, 16);
                Array.Copy(key, 0, combined, 16, 32);

                // Encrypt with Windows DPAPI (User Scope)
                byte[] encrypted = ProtectedData.Protect(combined, null, DataProtectionScope.CurrentUser);
                // The encrypted bytes are written straight to the final path, overwriting any
                // existing file, with no temp-file step.
                File.WriteAllBytes(KeyFilePath, encrypted);
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to save secure key file to '{KeyFilePath}'. Check permissions.", ex);
            }
        }

        // --- Beta State Persistence ---
        internal static BetaState LoadBetaState()
        {
            // A missing file, a decryption or parse failure, and JSON null all give a new default
            // BetaState instead of an error.
            if (!File.Exists(BetaStateFilePath)) return new BetaState();
            try
            {
                byte[] encrypted = File.ReadAllBytes(BetaStateFilePath);
                byte[] decrypted = ProtectedData.Unprotect(encrypted, null, DataProtectionScope.CurrentUser);
                return JsonConvert.DeserializeObject<BetaState>(Encoding.UTF8.GetString(decrypted)) ?? new BetaState();
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"Failed to load Beta State: {ex.Message}. Resetting to new state.", consoleOut: true);
                return new BetaState();
            }
        }

        /// <summary>
        /// A null state is ignored. Every failure is logged and swallowed, so the caller cannot
        /// tell whether the write succeeded.
        /// </summary>
        internal static void SaveBetaState(BetaState state)
        {
            if (state == null) return;

            string tempPath = BetaStateFilePath + ".tmp";
            try
            {
                string json = JsonConvert.SerializeObject(state);
                byte[] data = Encoding.UTF8.GetBytes(json);
                byte[] encrypted = ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);

                // Ensure directory exists
                string dir = Path.GetDirectoryName(BetaStateFilePath);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                // Atomic Write: temp -> target
                File.WriteAllBytes(tempPath, encrypted);
                // File.Replace needs an existing target, so the first save moves the temp file
                // into place instead.
                if (File.Exists(BetaStateFilePath))
                    File.Replace(tempPath, BetaStateFilePath, null);
                else
                    File.Move(tempPath, BetaStateFilePath);
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"Failed to save Beta State: {ex.Message}", consoleOut: true);
                // Removes the partly written temp file. A failure to delete it is ignored, so
                // cleanup cannot raise a second error.
                if (File.Exists(tempPath)) try { File.Delete(tempPath); } catch { }
            }
        }

        // --- License Clock State Persistence ---
        internal static LicenseClockState LoadLicenseState()
        {
            // Works like LoadBetaState: any problem yields a new default LicenseClockState.
            if (!File.Exists(LicenseStateFilePath)) return new LicenseClockState();
            try
            {
                byte[] encrypted = File.ReadAllBytes(LicenseStateFilePath);
                byte[] decrypted = ProtectedData.Unprotect(encrypted, null, DataProtectionScope.CurrentUser);
                return JsonConvert.DeserializeObject<LicenseClockState>(Encoding.UTF8.GetString(decrypted)) ?? new LicenseClockState();
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"Failed to load License State: {ex.Message}. Resetting to new state.", consoleOut: true);
                return new LicenseClockState();
            }
        }

        /// <summary>
        /// Follows the same temp-write, Replace-or-Move and swallow-errors pattern as
        /// SaveBetaState, using the license state path.
        /// </summary>
        internal static void SaveLicenseState(LicenseClockState state)
        {
            if (state == null) return;

            string tempPath = LicenseStateFilePath + ".tmp";
            try
            {
                string json = JsonConvert.SerializeObject(state);
                byte[] data = Encoding.UTF8.GetBytes(json);
                byte[] encrypted = ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);

                // Ensure directory exists
                string dir = Path.GetDirectoryName(LicenseStateFilePath);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                // Atomic Write
                File.WriteAllBytes(tempPath, encrypted);
                if (File.Exists(LicenseStateFilePath))
                    File.Replace(tempPath, LicenseStateFilePath, null);
                else
                    File.Move(tempPath, LicenseStateFilePath);
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"Failed to save License State: {ex.Message}", consoleOut: true);
                if (File.Exists(tempPath)) try { File.Delete(tempPath); } catch { }
            }
        }

        /// <summary>
        /// A missing file counts as already deleted. Other failures are logged, not thrown.
        /// </summary>
        internal static void DeleteLicenseState()
        {
            try
            {
                if (File.Exists(LicenseStateFilePath))
                    File.Delete(LicenseStateFilePath);
            }
            catch (Exception ex)
            {
                Logging.LogEntry($"Failed to delete License State: {ex.Message}", consoleOut: true);
            }
        }
    }
}
