/*
 * Holds a static set of identity keys, compared case-insensitively, under a single lock.
 * TryAcquire adds a key, or returns false if the key is already held. Release removes it, so each
 * successful acquire must be paired with one release to free the identity.
 */
using System;
using System.Collections.Generic;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Provides a lightweight, in-process reservation for shared SMTP sender identities so background work
    /// cannot overlap on the same identity.
    /// </summary>
    internal static class SharedSmtpIdentityLockManager
    {
        private static readonly object SyncRoot = new object();
        private static readonly HashSet<string> ActiveKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal static bool TryAcquire(string identityKey)
        {
            // Null or blank keys always succeed without being stored, and Release ignores them as
            // well, so they never block other work.
            if (string.IsNullOrWhiteSpace(identityKey))
            {
                return true;
            }

            // The check and the add happen under one lock, so two threads cannot both acquire the
            // same key.
            lock (SyncRoot)
            {
                if (ActiveKeys.Contains(identityKey))
                {
                    return false;
                }

                ActiveKeys.Add(identityKey);
                return true;
            }
        }

        internal static void Release(string identityKey)
        {
            if (string.IsNullOrWhiteSpace(identityKey))
            {
                return;
            }

            lock (SyncRoot)
            {
                ActiveKeys.Remove(identityKey);
            }
        }
    }
}
