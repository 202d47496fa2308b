using MailBee.BounceMail;
using System;
using System.IO;
using System.Reflection;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Centralized provider for MailBee bounce parser configuration.
    /// Handles database loading and provides a singleton parser instance.
    /// </summary>
    internal static class BounceDatabaseProvider
    {
        private const string ResourceName =
            "VirtualMailer.Resources.BounceDatabase.bouncedatabase.xdb";

        /// <summary>
        /// Returns a configured DeliveryStatusParser instance.
        /// The parser is lazily initialized once and reused throughout the application lifecycle.
        /// </summary>
        internal static DeliveryStatusParser Parser => ParserFactory.Value;

        /// <summary>
        /// Creates and configures a new parser with the embedded bounce database.
        /// Throws InvalidOperationException if the database resource is not found.
        /// </summary>
        private static DeliveryStatusParser CreateParser()
        {
            using (Stream bounceDbStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName))
            {
                if (bounceDbStream == null)
                    throw new InvalidOperationException(
                        $"Embedded bounce database not found: {ResourceName}");

                using (MemoryStream ms = new MemoryStream())
                {
                    bounceDbStream.CopyTo(ms);
                    // The parser takes a byte array, so the resource is read fully and both
                    // streams can be disposed before the parser is used.
                    return new DeliveryStatusParser(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Lazy in its default thread-safe mode runs CreateParser once, even under concurrent first
        /// access. If it throws, the same exception is rethrown on every later access.
        /// </summary>
        private static readonly Lazy<DeliveryStatusParser> ParserFactory =
            new Lazy<DeliveryStatusParser>(CreateParser);
    }
}
