using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using VirtualMailer.Models;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Enforces a hard expiration date for beta builds using trusted UTC time.
    /// Disabled builds (IsEnabled = false) bypass all checks with zero overhead on send path.
    /// Operational grace windows (72h startup, 24h send) with 6-hour refresh interval.
    /// </summary>
    internal static class BetaGate
    {
        // Configuration
        public static bool IsEnabled { get; set; } = false;
        public static DateTime ExpirationUtc { get; set; } = new DateTime(2026, 4, 1, 4, 0, 0, DateTimeKind.Utc);

        // Network tolerance and grace period constants
        private const double ClockToleranceMinutes = 10.0;
        private const double StartupGraceHours = 72.0;  // Grace period for app startup URL fetch
        private const double SendGraceHours = 24.0;     // Grace period for send operation
        
        // Time refresh behavior
        private const double CacheTrustedHours = 6.0;   // Refresh trusted time every 6 hours

        // Runtime state
        private static BetaState _currentState;
        /// <summary>
        /// Null until a trusted fetch succeeds in this process, so the first EnsureNotExpired call
        /// always schedules a background refresh.
        /// </summary>
        private static DateTime? _lastTrustedSessionUtc;
        /// <summary>
        /// Feeds only the warning log at three or more failures; blocking depends solely on the
        /// grace-window check.
        /// </summary>
        private static int _consecutiveRefreshFailures = 0;

        static BetaGate()
        {
            // State is loaded once per process. Later changes are written back through
            // KeyStore.SaveBetaState and are never re-read here.
            _currentState = KeyStore.LoadBetaState();
        }

        /// <summary>
        /// Check expiration with context-aware grace period applied.
        /// 'Startup' context = 72-hour grace for app start, blocks if online and very stale
        /// 'Batch-Send' context = 24-hour grace for send, blocks immediately when stale
        /// Called before any send operation.
        /// </summary>
        public static void EnsureNotExpired(string context)
        {
            // Returns before any clock, network or save work. The static constructor has still
            // loaded the state by the time IsEnabled is read.
            if (!IsEnabled) return;

            // May block the caller on a synchronous online fetch, on first run or once the grace
            // window is exceeded.
            var result = CheckExpirationSync(context);
            if (!result.IsValid)
            {
                Logging.LogEntry($"Beta Gate Blocked [InstallId: {_currentState.InstallId}] [Context: {context}]: {result.Message}", true);
                MessageBox.Show(result.Message, "Beta Period Expired", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Graceful shutdown
                Application.Exit();
                // Application.Exit only asks message loops to close and then returns. Without
                // Environment.Exit the caller would go on with the send after the message box.
                Environment.Exit(0);
            }

            // Background refresh check (non-blocking)
            if (ShouldRefreshTrustedTime())
            {
                // Fire-and-forget. RefreshTrustedTimeAsync catches its own exceptions, so the
                // discarded task does not fault. It can run alongside later checks and writes the
                // same _currentState.
                _ = Task.Run(async () => await RefreshTrustedTimeAsync());
            }
        }

        public static void CleanupBetaState()
        {
        }

        /// <summary>
        /// First-run validation requires immediate network connection.
        /// Subsequent checks use grace period before attempting refresh.
        /// </summary>
        private static GateResult CheckExpirationSync(string context)
        {
            var nowUtc = DateTime.UtcNow;

            // Check if already explicitly expired
            if (_currentState.LastGoodUtc > ExpirationUtc)
            {
                // Checked before the local clock so that a saved LastGoodUtc past ExpirationUtc
                // still blocks after the system clock has been set back before the cut-off.
                return new GateResult(false, $"This beta release has expired (previously validated). Please update to a newer version.");
            }

            // Check if current time exceeds hard expiration date
            if (nowUtc > ExpirationUtc)
            {
                return new GateResult(false, $"This beta release expired on {ExpirationUtc.ToLocalTime():D}. Please update to a newer version.");
            }

            // Check for clock rollback (user trying to backdate time)
            if (_currentState.LastGoodUtc != DateTime.MinValue)
            {
                // Lets the local clock sit up to 10 minutes behind the highest recorded time. With
                // LastGoodUtc at 12:00, 11:50 passes and 11:49 is treated as a rollback.
                if (nowUtc < _currentState.LastGoodUtc.AddMinutes(-ClockToleranceMinutes))
                {
                    return new GateResult(false, $"System clock rollback detected. Please correct your system time to continue using this beta.");
                }
            }

            // FIRST-RUN CHECK: If we have no previous validation, require synchronous online check
            if (_currentState.LastCheckUtc == DateTime.MinValue)
            {
                // LastCheckUtc stays MinValue until an online fetch succeeds, so every start
                // blocks until the first one does.
                Logging.LogEntry($"Beta Gate: First run detected [InstallId: {_currentState.InstallId}]. Attempting online validation...", true);
                try
                {
                    var fetchTask = TrustedTimeClient.GetTrustedUtcNowAsync();
                    // Waits synchronously on the calling thread for at most ten seconds.
                    if (fetchTask.Wait(TimeSpan.FromSeconds(ClockToleranceMinutes)))
                    {
                        var trustedUtcNow = fetchTask.Result;
                        if (trustedUtcNow != null)
                        {
                            // LastCheckUtc takes the local time of the check and LastGoodUtc takes
                            // the server's time, so grace age is measured on the local clock.
                            _currentState.LastCheckUtc = DateTime.UtcNow;
                            _currentState.LastGoodUtc = trustedUtcNow.Value;
                            _currentState.LastTrustedSource = "Production-API";
                            KeyStore.SaveBetaState(_currentState);
                            Logging.LogEntry($"Beta Gate: First-run validation successful [InstallId: {_currentState.InstallId}]. Trusted: {trustedUtcNow.Value:u}", true);
                        }
                        else
                        {
                            // Server returned no valid date - block
                            return new GateResult(false, "Internet connection required for initial beta validation. Server validation failed. Please check your connection and restart the application.");
                        }
                    }
                    else
                    {
                        // Network timeout on first run - block immediately
                        return new GateResult(false, "Internet connection required for initial beta validation. Connection timeout. Please ensure you are online and restart the application.");
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogEntry($"Beta Gate: First-run validation failed [InstallId: {_currentState.InstallId}]. {ex.Message}", true);
                    return new GateResult(false, "Internet connection required for initial beta validation. Please ensure you are online and restart the application.");
                }
            }

            // GRACE PERIOD: Context-aware grace window
            // Startup: 72 hours (generous, allows cache hits)
            // Send: 24 hours (tighter, blocks if too stale)
            double graceHours = context.Equals("Startup", StringComparison.OrdinalIgnoreCase)
                ? StartupGraceHours
                : SendGraceHours;

            // Check cache age and attempt refresh if exceeded
            if (_currentState.LastCheckUtc != DateTime.MinValue)
            {
                // With the last check 30 hours ago, this exceeds the 24-hour send window but not
                // the 72-hour startup window.
                double cacheAgeHours = (nowUtc - _currentState.LastCheckUtc).TotalHours;
                
                if (cacheAgeHours > graceHours)
                {
                    // Grace period exceeded. Attempt lenient refresh.
                    Logging.LogEntry(
                        $"Beta Gate: Grace period exceeded ({cacheAgeHours:F1}h > {graceHours}h). Attempting synchronous online refresh before blocking [InstallId: {_currentState.InstallId}]...",
                        true);

                    try
                    {
                        var fetchTask = TrustedTimeClient.GetTrustedUtcNowAsync();
                        if (fetchTask.Wait(TimeSpan.FromSeconds(ClockToleranceMinutes)))
                        {
                            var trustedUtcNow = fetchTask.Result;
                            if (trustedUtcNow != null)
                            {
                                // Refresh succeeded. Update state and continue.
                                _currentState.LastCheckUtc = DateTime.UtcNow;
                                // A server time behind the saved LastGoodUtc never lowers it, so
                                // rollback detection keeps its highest reference.
                                if (trustedUtcNow.Value > _currentState.LastGoodUtc)
                                {
                                    _currentState.LastGoodUtc = trustedUtcNow.Value;
                                }
                                _currentState.LastTrustedSource = "Production-API";
                                KeyStore.SaveBetaState(_currentState);
                                // Counts as a trusted session, which postpones the background
                                // refresh for six hours.
                                _lastTrustedSessionUtc = DateTime.UtcNow;
                                _consecutiveRefreshFailures = 0;
                                Logging.LogEntry(
                                    $"Beta Gate: Grace-period refresh succeeded [InstallId: {_currentState.InstallId}]. Trusted: {trustedUtcNow.Value:u}. Continuing.",
                                    true);
                            }
                            else
                            {
                                // Refresh returned null. Block.
                                Logging.LogEntry(
                                    $"Beta Gate: Grace-period refresh returned null [InstallId: {_currentState.InstallId}]. Blocking.",
                                    true);
                                return new GateResult(false, "Internet connection required. This beta requires periodic online validation to continue.");
                            }
                        }
                        else
                        {
                            // Refresh timed out. Block.
                            Logging.LogEntry(
                                $"Beta Gate: Grace-period refresh timed out [InstallId: {_currentState.InstallId}]. Blocking.",
                                true);
                            return new GateResult(false, "Internet connection required. This beta requires periodic online validation to continue.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Refresh threw exception. Block.
                        Logging.LogEntry(
                            $"Beta Gate: Grace-period refresh failed [InstallId: {_currentState.InstallId}]. {ex.Message}. Blocking.",
                            true);
                        return new GateResult(false, "Internet connection required. This beta requires periodic online validation to continue.");
                    }
                }
            }

            // Update last seen time
            if (nowUtc > _currentState.LastGoodUtc)
            {
                // Local time also advances LastGoodUtc, so setting the clock back more than ten
                // minutes from any passed check is caught as rollback. State is saved on every
                // check where time moved forward.
                _currentState.LastGoodUtc = nowUtc;
                KeyStore.SaveBetaState(_currentState);
            }

            return new GateResult(true, null);
        }

        /// <summary>
        /// Check if trusted time needs refresh based on cache interval.
        /// </summary>
        private static bool ShouldRefreshTrustedTime()
        {
            if (_lastTrustedSessionUtc == null) return true;
            // After a success at 09:00, the next call after 15:00 triggers a refresh. A failure
            // leaves this timestamp unchanged, so each following call schedules another attempt.
            return (DateTime.UtcNow - _lastTrustedSessionUtc.Value).TotalHours > CacheTrustedHours;
        }

        /// <summary>
        /// Refresh trusted time in background (non-blocking).
        /// Called asynchronously after send checks to update cache without blocking UI.
        /// </summary>
        private static async Task RefreshTrustedTimeAsync()
        {
            try
            {
                var trustedUtcNow = await TrustedTimeClient.GetTrustedUtcNowAsync();

                if (trustedUtcNow != null)
                {
                    _lastTrustedSessionUtc = DateTime.UtcNow;
                    _consecutiveRefreshFailures = 0;
                    // Keeping LastCheckUtc current here lets later checks stay inside the grace
                    // window without a blocking fetch.
                    _currentState.LastCheckUtc = DateTime.UtcNow;
                    _currentState.LastTrustedSource = "Production-API";

                    if (trustedUtcNow.Value > _currentState.LastGoodUtc)
                    {
                        _currentState.LastGoodUtc = trustedUtcNow.Value;
                    }
                    KeyStore.SaveBetaState(_currentState);

                    Logging.LogEntry($"Beta Gate: Trusted time refreshed [InstallId: {_currentState.InstallId}]. Trusted: {trustedUtcNow.Value:u}", true);
                }
                else
                {
                    _consecutiveRefreshFailures++;
                    Logging.LogEntry(
                        $"Beta Gate: Refresh returned null [InstallId: {_currentState.InstallId}]. Consecutive failures: {_consecutiveRefreshFailures}",
                        true);

                    if (_consecutiveRefreshFailures >= 3)
                    {
                        Logging.LogEntry(
                            $"Beta Gate: WARNING - {_consecutiveRefreshFailures} consecutive refresh failures [InstallId: {_currentState.InstallId}]. User may be blocked soon.",
                            true);
                    }
                }
            }
            catch (Exception ex)
            {
                _consecutiveRefreshFailures++;
                Logging.LogEntry(
                    $"Beta Gate: Background refresh failed [InstallId: {_currentState.InstallId}]. {ex.Message}. Consecutive failures: {_consecutiveRefreshFailures}",
                    true);

                if (_consecutiveRefreshFailures >= 3)
                {
                    Logging.LogEntry(
                        $"Beta Gate: WARNING - {_consecutiveRefreshFailures} consecutive refresh failures [InstallId: {_currentState.InstallId}]. User may be blocked soon.",
                        true);
                }
            }
        }

        /// <summary>
        /// Result of expiration check
        /// </summary>
        private class GateResult
        {
            public bool IsValid { get; }
            public string Message { get; }

            public GateResult(bool isValid, string message = null)
            {
                IsValid = isValid;
                Message = message;
            }
        }
    }
}
