/*
 * Holds string constants naming the reasons a bounce does or does not lead to suppression. Each
 * constant's text equals its own identifier, so a stored or logged code can be matched back to the
 * constant by name.
 */
namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Being const, the values are copied into each caller at compile time, so changing one needs
    /// callers rebuilt.
    /// </summary>
    internal static class BounceSuppressionReasonCodes
    {
        internal const string NoSuppression = "NoSuppression";
        internal const string DetailedTypeHard = "DetailedTypeHard";
        internal const string DetailedTypeAddressChanged = "DetailedTypeAddressChanged";
        internal const string DetailedTypeSoftOption = "DetailedTypeSoftOption";
        internal const string DetailedTypeTemporaryOption = "DetailedTypeTemporaryOption";
        /// <summary>
        /// The Heuristic constants from here down form a group apart from the DetailedType ones
        /// above.
        /// </summary>
        internal const string HeuristicCategoryHard = "HeuristicCategoryHard";
        internal const string HeuristicRecipientAccessDenied541 = "HeuristicRecipientAccessDenied541";
        internal const string HeuristicRecipientInvalid511 = "HeuristicRecipientInvalid511";
        internal const string HeuristicRecipientNotFound510 = "HeuristicRecipientNotFound510";
        internal const string HeuristicNoSuchUser = "HeuristicNoSuchUser";
        internal const string HeuristicRecipientNotFound = "HeuristicRecipientNotFound";
        internal const string HeuristicDoesNotExist = "HeuristicDoesNotExist";
    }
}
