/*
 * Uploads and downloads small UTF-8 text files over FTP, explicit-TLS FTPS or SFTP, and keeps a
 * per-user JSON store of pinned FTPS certificates and SFTP host keys. TrackingTransferClient
 * builds one FluentFTP or SSH.NET client from the account, connects lazily before each operation
 * and releases it on Dispose. SFTP host keys are pinned on first sight through
 * FtpsCertificateTrustStore. For FTPS, a certificate whose only error is a name mismatch can be
 * accepted by a per-instance session fingerprint, a stored pin or the caller's decision handler.
 * Any other failure throws FtpsCertificateNameMismatchException carrying the certificate details.
 */
using FluentFTP;
using Newtonsoft.Json;
using Renci.SshNet;
using Renci.SshNet.Common;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using VirtualMailer.Helpers;

namespace VirtualMailer.Services
{
	/// <summary>
	/// Holds exactly one live client: sftpClient for Sftp, ftpClient otherwise, with the other left
	/// null. Each public operation calls Connect first, so callers only construct, call and
	/// dispose.
	/// </summary>
	internal sealed class TrackingTransferClient : IDisposable
	{
		private readonly string password;
		private readonly TrackingTransferProtocol protocol;
		private readonly FtpClient ftpClient;
		private readonly SftpClient sftpClient;
		/// <summary>
		/// Optional callback asked how to handle an FTPS name mismatch; its result decides whether
		/// the handshake continues.
		/// </summary>
		private readonly Func<FtpsCertificatePromptInfo, FtpsCertificateDecision> certificateDecisionHandler;
		private readonly string ftpsHost;
		private readonly int ftpsPort;
		/// <summary>
		/// Fingerprint the user accepted during this instance's lifetime; it is never persisted and
		/// is lost when the instance is discarded.
		/// </summary>
		private string trustedSessionCertificateFingerprint;

		internal TrackingTransferClient(MailAccount account, Func<FtpsCertificatePromptInfo, FtpsCertificateDecision> certificateDecisionHandler = null)
		{
			if (account == null)
			{
				throw new ArgumentNullException(nameof(account));
			}

			protocol = account.TransferProtocol;
			password = Encryption.Decrypt(account.FTPPassword);
			this.certificateDecisionHandler = certificateDecisionHandler;
			ftpsHost = account.FTPHost ?? string.Empty;
			ftpsPort = GetPort(account);

			// When decryption yields an empty result but a stored value exists, the stored text
			// itself is used as the password.
			if (string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(account.FTPPassword))
			{
				password = account.FTPPassword;
			}

			if (protocol == TrackingTransferProtocol.Sftp)
			{
				sftpClient = new SftpClient(account.FTPHost, GetPort(account), account.FTPUser, password);
				// The first host key seen for this host and port is pinned; a different key later is
				// refused before the password is sent.
				sftpClient.HostKeyReceived += (_, e) => e.CanTrust = FtpsCertificateTrustStore.TrustSftpHostKey(ftpsHost, ftpsPort, e.FingerPrintSHA256);
				return;
			}

			// Ftps uses explicit TLS and every other non-SFTP protocol uses no encryption; both
			// use passive data connections.
			var config = new FtpConfig
			{
				EncryptionMode = protocol == TrackingTransferProtocol.Ftps ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None,
				DataConnectionType = FtpDataConnectionType.PASV
			};

			ftpClient = new FtpClient(account.FTPHost, account.FTPUser, password, ftpsPort, config);

			if (protocol == TrackingTransferProtocol.Ftps)
			{
				ftpClient.ValidateCertificate += (_, e) =>
				{
					// A certificate with no policy errors is accepted at once, without consulting
					// the session fingerprint, pins or the handler.
					if (e.PolicyErrors == SslPolicyErrors.None)
					{
						e.Accept = true;
						return;
					}

					var promptInfo = BuildPromptInfo(e.Certificate, e.PolicyErrorMessage);
					// Only a pure name mismatch can be overridden; combined flags such as a name
					// mismatch plus a chain error are not equal to this value and always end in
					// the final exception.
					var canPromptForMismatch = e.PolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch;

					if (canPromptForMismatch && IsTrustedForCurrentSession(promptInfo))
					{
						Logging.LogEntry($"TrackingTransferClient: Accepted FTPS certificate for current session. Host={ftpsHost}; Port={ftpsPort}; Fingerprint={promptInfo.FingerprintSha256}", true);
						e.Accept = true;
						return;
					}

					// Pins are consulted only for name mismatches, so a pinned fingerprint never
					// overrides a chain or availability error.
					if (canPromptForMismatch &&
						FtpsCertificateTrustStore.IsTrusted(ftpsHost, ftpsPort, promptInfo.FingerprintSha256))
					{
						Logging.LogEntry($"TrackingTransferClient: Accepted pinned FTPS certificate. Host={ftpsHost}; Port={ftpsPort}; Fingerprint={promptInfo.FingerprintSha256}", true);
						e.Accept = true;
						return;
					}

					// The exception message gets a list cut to 220 characters, while the log entry
					// below records the full list.
					var errorNames = TruncateForDisplay(promptInfo.CertificateNamesDisplay, 220);
					var certificateErrorDetails = string.IsNullOrWhiteSpace(e.PolicyErrorMessage) ? e.PolicyErrors.ToString() : e.PolicyErrorMessage;

					Logging.LogEntry($"TrackingTransferClient: FTPS certificate validation failed. Host={ftpsHost}; Port={ftpsPort}; PolicyErrors={e.PolicyErrors}; CertificateNames={promptInfo.CertificateNamesDisplay}; Fingerprint={promptInfo.FingerprintSha256}", true);

					if (canPromptForMismatch)
					{
						var decision = FtpsCertificateDecision.None;
						// With no handler the decision stays None and control falls through to the
						// generic failure exception. A handler that throws is treated as Cancel.
						if (certificateDecisionHandler != null)
						{
							try
							{
								decision = certificateDecisionHandler(promptInfo);
							}
							catch (Exception ex)
							{
								Logging.ErrLogger(ex, "TrackingTransferClient: FTPS certificate prompt failed.");
								decision = FtpsCertificateDecision.Cancel;
							}
						}

						switch (decision)
						{
							case FtpsCertificateDecision.ContinueOnce:
								// Stores the fingerprint so later validations on this same
								// instance are accepted by the session check above without asking
								// again.
								trustedSessionCertificateFingerprint = promptInfo.FingerprintSha256;
								Logging.LogEntry($"TrackingTransferClient: User accepted FTPS certificate once. Host={ftpsHost}; Port={ftpsPort}; Fingerprint={promptInfo.FingerprintSha256}", true);
								e.Accept = true;
								return;
							case FtpsCertificateDecision.TrustAlways:
								// Persists the pin and also trusts it for this session.
								// AddOrUpdateTrust logs and swallows save errors, so the
								// connection proceeds even if the pin was not written.
								FtpsCertificateTrustStore.AddOrUpdateTrust(ftpsHost, ftpsPort, promptInfo);
								trustedSessionCertificateFingerprint = promptInfo.FingerprintSha256;
								Logging.LogEntry($"TrackingTransferClient: User pinned FTPS certificate. Host={ftpsHost}; Port={ftpsPort}; Fingerprint={promptInfo.FingerprintSha256}", true);
								e.Accept = true;
								return;
							case FtpsCertificateDecision.Cancel:
								// Cancel aborts with a short message; None and any other value
								// fall through to the detailed exception below.
								throw new FtpsCertificateNameMismatchException(BuildCancelledMessage(), promptInfo, decision);
						}
					}

					var message =
						"FTPS certificate validation failed: " + certificateErrorDetails + "." + Environment.NewLine + Environment.NewLine +
						"Server certificate names: " + errorNames + Environment.NewLine + Environment.NewLine +
						"To be fully secure, the FTP host should match the server certificate name.";

					throw new FtpsCertificateNameMismatchException(message, promptInfo, FtpsCertificateDecision.None);
				};
			}
		}

		/// <summary>
		/// Ftps maps to "FTPS" and other values to their upper-cased enum name, so Sftp becomes
		/// "SFTP".
		/// </summary>
		internal string ProtocolDisplayName => protocol == TrackingTransferProtocol.Ftps ? "FTPS" : protocol.ToString().ToUpperInvariant();

		/// <summary>
		/// A zero or negative configured port selects the default: 22 for Sftp, 21 for FTP and
		/// FTPS. For example, port 0 with Ftps gives 21, and port 2222 is returned unchanged.
		/// </summary>
		internal static int GetPort(MailAccount account)
		{
			if (account.FTPPort > 0)
			{
				return account.FTPPort;
			}

			return account.TransferProtocol == TrackingTransferProtocol.Sftp ? 22 : 21;
		}

		/// <summary>
		/// Backslashes become slashes and one separator is placed between root and name. For
		/// example, root "\www\track\ " with "a.json" becomes "/www/track/a.json". A null, empty or
		/// whitespace-only root returns fileName unchanged.
		/// </summary>
		internal static string BuildRemotePath(MailAccount account, string fileName)
		{
			var path = account.FTPWebRoot ?? string.Empty;
			path = path.Replace("\\", "/").Trim();

			if (string.IsNullOrEmpty(path))
			{
				return fileName;
			}

			return path.TrimEnd('/') + "/" + fileName;
		}

		/// <summary>
		/// Connects only when not already connected, so it can be called at the start of every
		/// operation. For FTPS this is where the certificate callback can throw.
		/// </summary>
		internal void Connect()
		{
			if (protocol == TrackingTransferProtocol.Sftp)
			{
				if (!sftpClient.IsConnected)
				{
					sftpClient.Connect();
				}

				return;
			}

			if (!ftpClient.IsConnected)
			{
				ftpClient.Connect();
			}
		}

		internal bool FileExists(string remotePath)
		{
			Connect();

			if (protocol == TrackingTransferProtocol.Sftp)
			{
				return sftpClient.Exists(remotePath);
			}

			return ftpClient.FileExists(remotePath);
		}

		internal void UploadText(string remotePath, string content)
		{
			Connect();
			// Encoding.UTF8.GetBytes writes no byte-order mark, so the remote file holds exactly
			// the encoded text.
			var bytes = Encoding.UTF8.GetBytes(content);

			if (protocol == TrackingTransferProtocol.Sftp)
			{
				using (var stream = new MemoryStream(bytes))
				{
					sftpClient.UploadFile(stream, remotePath, true);
				}

				return;
			}

			// Overwrites any existing file and lets FluentFTP create missing directories. Any
			// status other than Success, including Skipped, is turned into an exception.
			var status = ftpClient.UploadBytes(bytes, remotePath, FtpRemoteExists.Overwrite, true);
			if (status != FtpStatus.Success)
			{
				throw new InvalidOperationException($"Upload failed with status {status}.");
			}
		}

		/// <summary>
		/// Tries the paths in order and returns the text of the first one that can be read,
		/// skipping null or blank entries. When none succeeds it returns an empty string, so a
		/// missing file and an empty file look the same to the caller.
		/// </summary>
		internal string DownloadFirstAvailable(params string[] remotePaths)
		{
			Connect();

			foreach (var path in remotePaths)
			{
				if (string.IsNullOrWhiteSpace(path))
				{
					continue;
				}

				if (protocol == TrackingTransferProtocol.Sftp)
				{
					// SFTP checks existence first, so a missing path moves on to the next
					// candidate instead of throwing.
					if (!sftpClient.Exists(path))
					{
						continue;
					}

					using (var stream = new MemoryStream())
					{
						sftpClient.DownloadFile(path, stream);
						return Encoding.UTF8.GetString(stream.ToArray());
					}
				}

				// For FTP a failed download returns false and the loop tries the next path.
				if (ftpClient.DownloadBytes(out var bytes, path))
				{
					return Encoding.UTF8.GetString(bytes ?? Array.Empty<byte>());
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Disconnects SFTP explicitly before disposing it; FTP relies on its Dispose alone.
		/// </summary>
		public void Dispose()
		{
			ftpClient?.Dispose();
			if (sftpClient != null)
			{
				if (sftpClient.IsConnected)
				{
					sftpClient.Disconnect();
				}

				sftpClient.Dispose();
			}
		}

		private static string DescribeCertificateNames(X509Certificate certificate)
		{
			return string.Join(", ", GetCertificateNames(certificate));
		}

		/// <summary>
		/// Cuts at maxLength, trims a dangling comma or space and appends " ...". For example, a
		/// 230-character list ending mid-name keeps its first 220 characters plus the ellipsis.
		/// Blank or short values are returned unchanged.
		/// </summary>
		private static string TruncateForDisplay(string value, int maxLength)
		{
			if (string.IsNullOrWhiteSpace(value) || value.Length <= maxLength)
			{
				return value;
			}

			return value.Substring(0, maxLength).TrimEnd(',', ' ') + " ...";
		}

		private bool IsTrustedForCurrentSession(FtpsCertificatePromptInfo promptInfo)
		{
			// Matches case-insensitively and never when no fingerprint has been accepted yet.
			return !string.IsNullOrWhiteSpace(trustedSessionCertificateFingerprint) &&
				string.Equals(trustedSessionCertificateFingerprint, promptInfo.FingerprintSha256, StringComparison.OrdinalIgnoreCase);
		}

		private FtpsCertificatePromptInfo BuildPromptInfo(X509Certificate certificate, string policyErrorMessage)
		{
			// Converts to X509Certificate2 for the expiry, subject and issuer; a null certificate
			// leaves those fields as null or "Unknown".
			var certificate2 = certificate as X509Certificate2 ?? (certificate != null ? new X509Certificate2(certificate) : null);
			var names = GetCertificateNames(certificate).ToArray();

			return new FtpsCertificatePromptInfo
			{
				Host = ftpsHost,
				Port = ftpsPort,
				CertificateNames = names,
				CertificateNamesDisplay = names.Length == 0 ? "Unknown" : string.Join(", ", names),
				FingerprintSha256 = GetCertificateFingerprintSha256(certificate),
				FingerprintDisplay = GetCertificateFingerprintDisplay(certificate),
				NotAfterUtc = certificate2?.NotAfter.ToUniversalTime(),
				Subject = certificate2?.Subject ?? "Unknown",
				Issuer = certificate2?.Issuer ?? "Unknown",
				PolicyErrorMessage = string.IsNullOrWhiteSpace(policyErrorMessage) ? SslPolicyErrors.RemoteCertificateNameMismatch.ToString() : policyErrorMessage
			};
		}

		private static IEnumerable<string> GetCertificateNames(X509Certificate certificate)
		{
			if (certificate == null)
			{
				return new[] { "Unknown" };
			}

			var certificate2 = certificate as X509Certificate2 ?? new X509Certificate2(certificate);
			var names = new List<string>();

			var subjectName = certificate2.GetNameInfo(X509NameType.DnsName, false);
			if (!string.IsNullOrWhiteSpace(subjectName))
			{
				names.Add(subjectName);
			}

			foreach (var extension in certificate2.Extensions)
			{
				if (extension.Oid?.Value != "2.5.29.17")
				{
					continue;
				}

				var formatted = extension.Format(false);
				if (string.IsNullOrWhiteSpace(formatted))
				{
					continue;
				}

				foreach (var part in formatted.Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(part => part.Trim()))
				{
					if (part.StartsWith("DNS Name=", StringComparison.OrdinalIgnoreCase))
					{
						var value = part.Substring("DNS Name=".Length).Trim();
						if (!string.IsNullOrWhiteSpace(value))
						{
							names.Add(value);
						}
					}
				}
			}

			if (names.Count == 0)
			{
				names.Add(certificate2.Subject);
			}

			return names.Distinct(StringComparer.OrdinalIgnoreCase);
		}

		private static string GetCertificateFingerprintSha256(X509Certificate certificate)
		{
			if (certificate == null)
			{
				return string.Empty;
			}

			using (var sha256 = SHA256.Create())
			{
				// Hashes the raw certificate bytes and removes the dashes from the upper-case hex,
				// so bytes AB 01 give "AB01". A null certificate gives an empty string, which the
				// trust store rejects.
				return BitConverter.ToString(sha256.ComputeHash(certificate.GetRawCertData())).Replace("-", string.Empty);
			}
		}

		private static string GetCertificateFingerprintDisplay(X509Certificate certificate)
		{
			if (certificate == null)
			{
				return "Unknown";
			}

			using (var sha256 = SHA256.Create())
			{
				return BitConverter.ToString(sha256.ComputeHash(certificate.GetRawCertData()));
			}
		}

		private static string BuildCancelledMessage()
		{
			return "Deployment cancelled.";
		}
	}

	/// <summary>
	/// Details about a failing FTPS certificate, passed to the decision handler and carried on the
	/// mismatch exception.
	/// </summary>
	internal sealed class FtpsCertificatePromptInfo
	{
		internal string Host { get; set; }

		internal int Port { get; set; }

		internal string[] CertificateNames { get; set; } = Array.Empty<string>();

		internal string CertificateNamesDisplay { get; set; }

		internal string FingerprintSha256 { get; set; }

		internal string FingerprintDisplay { get; set; }

		internal DateTime? NotAfterUtc { get; set; }

		internal string Subject { get; set; }

		internal string Issuer { get; set; }

		internal string PolicyErrorMessage { get; set; }

		internal string PrimaryCertificateName => CertificateNames?.FirstOrDefault() ?? "Unknown";

		internal string SuggestedNamesDisplay
		{
			get
			{
				if (CertificateNames == null || CertificateNames.Length == 0)
				{
					return string.Empty;
				}

				// Shows at most the first five names and returns an empty string when there are
				// none.
				return string.Join(", ", CertificateNames.Take(5));
			}
		}
	}

	/// <summary>
	/// Decision is Cancel when the user aborted and None when no override was available or chosen.
	/// </summary>
	internal sealed class FtpsCertificateNameMismatchException : InvalidOperationException
	{
		internal FtpsCertificateNameMismatchException(string message, FtpsCertificatePromptInfo promptInfo, FtpsCertificateDecision decision)
			: base(message)
		{
			PromptInfo = promptInfo;
			Decision = decision;
		}

		internal FtpsCertificatePromptInfo PromptInfo { get; }

		internal FtpsCertificateDecision Decision { get; }
	}

	internal static class FtpsCertificateTrustStore
	{
		/// <summary>
		/// One JSON file in the user's local application data, shared by every account and every
		/// client instance.
		/// </summary>
		private static readonly string TrustFilePath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
			"MisaTro",
			"VirtualMailer",
			"ftps-cert-trust.json");

		internal static bool IsTrusted(string host, int port, string fingerprintSha256)
		{
			if (string.IsNullOrWhiteSpace(host) || string.IsNullOrWhiteSpace(fingerprintSha256))
			{
				return false;
			}

			var state = LoadState();
			var normalizedHost = NormalizeHost(host);
			var normalizedFingerprint = NormalizeFingerprint(fingerprintSha256);

			// Only FTPS entries match, so an SFTP pin for the same host and port never trusts a
			// certificate. Both sides are normalized before comparison.
			return state.Entries.Any(entry =>
				string.Equals(entry.Protocol, "FTPS", StringComparison.OrdinalIgnoreCase) &&
				string.Equals(entry.Host, normalizedHost, StringComparison.OrdinalIgnoreCase) &&
				entry.Port == port &&
				string.Equals(entry.CertificateSha256, normalizedFingerprint, StringComparison.OrdinalIgnoreCase));
		}

		internal static void AddOrUpdateTrust(string host, int port, FtpsCertificatePromptInfo promptInfo)
		{
			if (promptInfo == null || string.IsNullOrWhiteSpace(promptInfo.FingerprintSha256) || string.IsNullOrWhiteSpace(host))
			{
				return;
			}

			try
			{
				var state = LoadState();
				var normalizedHost = NormalizeHost(host);
				var normalizedFingerprint = NormalizeFingerprint(promptInfo.FingerprintSha256);

				// Removing first keeps at most one FTPS pin per host and port, so trusting a new
				// certificate replaces the old one.
				state.Entries.RemoveAll(entry =>
					string.Equals(entry.Protocol, "FTPS", StringComparison.OrdinalIgnoreCase) &&
					string.Equals(entry.Host, normalizedHost, StringComparison.OrdinalIgnoreCase) &&
					entry.Port == port);

				state.Entries.Add(new FtpsTrustedCertificateEntry
				{
					Protocol = "FTPS",
					Host = normalizedHost,
					Port = port,
					CertificateSha256 = normalizedFingerprint,
					TrustedOnUtc = DateTime.UtcNow,
					CertificateNotAfterUtc = promptInfo.NotAfterUtc,
					CertificateSubject = promptInfo.Subject
				});

				SaveState(state);
			}
			catch (Exception ex)
			{
				Logging.ErrLogger(ex, "FtpsCertificateTrustStore: Failed to save trusted FTPS certificate.");
			}
		}

		/// <summary>
		/// Accepts the SFTP host key pinned for this host and port, or pins the key when none is.
		/// A key that differs from the pinned one is refused.
		/// </summary>
		internal static bool TrustSftpHostKey(string host, int port, string fingerprintSha256)
		{
			var state = LoadState();
			var normalizedHost = NormalizeHost(host);
			// SFTP and FTPS entries for one host and port live side by side, distinguished by
			// Protocol.
			var pinned = state.Entries.FirstOrDefault(entry =>
				string.Equals(entry.Protocol, "SFTP", StringComparison.OrdinalIgnoreCase) &&
				string.Equals(entry.Host, normalizedHost, StringComparison.OrdinalIgnoreCase) &&
				entry.Port == port);

			if (pinned != null)
			{
				// The comparison is exact and case-sensitive against the fingerprint string as it
				// was stored, with no normalization.
				return string.Equals(pinned.CertificateSha256, fingerprintSha256, StringComparison.Ordinal);
			}

			try
			{
				state.Entries.Add(new FtpsTrustedCertificateEntry
				{
					Protocol = "SFTP",
					Host = normalizedHost,
					Port = port,
					CertificateSha256 = fingerprintSha256,
					TrustedOnUtc = DateTime.UtcNow
				});

				SaveState(state);
			}
			catch (Exception ex)
			{
				Logging.ErrLogger(ex, "FtpsCertificateTrustStore: Failed to save trusted SFTP host key.");
			}

			// The key is accepted even when saving the pin failed; the failure is only logged.
			return true;
		}

		/// <summary>
		/// A missing, blank or unreadable file gives an empty store, which trusts no certificate
		/// and pins the next SFTP host key. Entries without a host or fingerprint are dropped.
		/// </summary>
		private static FtpsTrustedCertificateState LoadState()
		{
			// The file is reread on every call, so changes from other instances are seen at once.
			try
			{
				if (!File.Exists(TrustFilePath))
				{
					return new FtpsTrustedCertificateState();
				}

				var json = File.ReadAllText(TrustFilePath);
				if (string.IsNullOrWhiteSpace(json))
				{
					return new FtpsTrustedCertificateState();
				}

				var state = JsonConvert.DeserializeObject<FtpsTrustedCertificateState>(json) ?? new FtpsTrustedCertificateState();
				state.Entries = state.Entries ?? new List<FtpsTrustedCertificateEntry>();
				state.Entries = state.Entries.Where(entry => !string.IsNullOrWhiteSpace(entry.Host) && !string.IsNullOrWhiteSpace(entry.CertificateSha256)).ToList();
				return state;
			}
			catch (Exception ex)
			{
				Logging.ErrLogger(ex, "FtpsCertificateTrustStore: Failed to load trusted FTPS certificates.");
				return new FtpsTrustedCertificateState();
			}
		}

		/// <summary>
		/// Writes the whole store to a temporary file first, then swaps it in. Replace is used when
		/// the target exists and Move when it does not. IO errors propagate to the caller.
		/// </summary>
		private static void SaveState(FtpsTrustedCertificateState state)
		{
			var directory = Path.GetDirectoryName(TrustFilePath);
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}

			var tempPath = TrustFilePath + ".tmp";
			var json = JsonConvert.SerializeObject(state, Formatting.Indented);
			File.WriteAllText(tempPath, json, Encoding.UTF8);

			if (File.Exists(TrustFilePath))
			{
				File.Replace(tempPath, TrustFilePath, null);
			}
			else
			{
				File.Move(tempPath, TrustFilePath);
			}
		}

		private static string NormalizeHost(string host)
		{
			// For example, " Ftp.Example.COM " becomes "ftp.example.com".
			return (host ?? string.Empty).Trim().ToLowerInvariant();
		}

		private static string NormalizeFingerprint(string fingerprint)
		{
			// Strips colon and dash separators and upper-cases, so "ab:01-cd" becomes "AB01CD",
			// the same form the fingerprint helper above produces.
			return (fingerprint ?? string.Empty)
				.Replace(":", string.Empty)
				.Replace("-", string.Empty)
				.Trim()
				.ToUpperInvariant();
		}
	}

	/// <summary>
	/// Root object of the trust file; Entries defaults to an empty list so a fresh state can be
	/// added to directly.
	/// </summary>
	internal sealed class FtpsTrustedCertificateState
	{
		public List<FtpsTrustedCertificateEntry> Entries { get; set; } = new List<FtpsTrustedCertificateEntry>();
	}

	/// <summary>
	/// One pin, used for both FTPS certificates and SFTP host keys. For SFTP, CertificateSha256
	/// holds the host key fingerprint exactly as SSH.NET reported it.
	/// </summary>
	internal sealed class FtpsTrustedCertificateEntry
	{
		public string Protocol { get; set; }

		public string Host { get; set; }

		public int Port { get; set; }

		public string CertificateSha256 { get; set; }

		public string CertificateSubject { get; set; }

		public DateTime TrustedOnUtc { get; set; }

		public DateTime? CertificateNotAfterUtc { get; set; }
	}
}
