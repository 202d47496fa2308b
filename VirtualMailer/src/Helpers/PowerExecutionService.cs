using System;
using System.Runtime.InteropServices;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Gives the app a narrow Windows power-management wrapper for active send and receive work.
    /// </summary>
    internal static class PowerExecutionService
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern ExecutionState SetThreadExecutionState(ExecutionState esFlags);

        [Flags]
        private enum ExecutionState : uint
        {
            ES_CONTINUOUS = 0x80000000,
            ES_SYSTEM_REQUIRED = 0x00000001
        }

        /// <summary>
        /// Tells Windows to stay awake while the program is doing real work.
        /// </summary>
        internal static void AcquireKeepAwake()
        {
            // ES_CONTINUOUS keeps this request in force until it is changed. The state belongs to
            // the calling thread, so the release must run on the same thread.
            SetThreadExecutionState(ExecutionState.ES_CONTINUOUS | ExecutionState.ES_SYSTEM_REQUIRED);
        }

        /// <summary>
        /// Clears the temporary keep-awake request after the long-running work finishes.
        /// </summary>
        internal static void ReleaseKeepAwake()
        {
            // Passing ES_CONTINUOUS alone clears ES_SYSTEM_REQUIRED, so idle sleep is allowed
            // again.
            SetThreadExecutionState(ExecutionState.ES_CONTINUOUS);
        }
    }
}
